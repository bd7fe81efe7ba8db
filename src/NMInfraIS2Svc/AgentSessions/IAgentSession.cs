/*
 * Contract for a session that exposes its label, id, agent, scan-phase configuration, and its stop
 * and wake wait handles.
 */
#region UsingDirectives

using Fendavel.RtrAgent;
#endregion

namespace AgentSessions
{
    internal interface IAgentSession
    {
        string GetLabel();
        int GetId();
        TRtrAgent GetAgent();
        RouterAgentCore.ScanPhase GetConfig();
        System.Threading.ManualResetEvent GetStopSignal();
        /// <summary>
        /// Unlike the manual-reset stop event, this auto-reset event releases one waiter per
        /// signal.
        /// </summary>
        System.Threading.AutoResetEvent GetWakeSignal();
    }
}
