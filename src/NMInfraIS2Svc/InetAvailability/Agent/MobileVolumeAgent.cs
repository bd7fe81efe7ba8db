/*
 * Declares the state of an agent that implements connection, volume-callback and disposal
 * contracts.
 */
using System;
using Fendavel.MInfraIS2;

namespace InetAvailability.Agent
{
    internal sealed partial class MobileVolumeAgent : IAgentBaseCallback, IAgentalvoZoVolumeCallback, IConnectionAgent, IDisposable
    {
        private string agentName;

        /// <summary>
        /// Volatile so reads on other threads see the latest disposed value.
        /// </summary>
        private volatile bool disposed;

        private IAgentalvoZoVolume mobileVolume;
    }
}
