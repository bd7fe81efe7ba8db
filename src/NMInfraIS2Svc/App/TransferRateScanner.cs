/*
 * Starts transfer-rate scans for a named router as a pool scanner, returning the result of
 * StartTransferRateScan cast to int. It also defines the params type and the SSDP discovery
 * signal, which RouterScanPool implements.
 */
using System;
using System.Collections.Generic;
using MInfraIS2Agents.Scan;
using TRtrAgentI2;

namespace App
{
    internal sealed partial class TransferRateScanner : PoolScannerBase
    {
        private const int MaxParallel = 5;

        /// <summary>
        /// Six rising values starting at 0. As with any readonly array, the entries can still be
        /// changed.
        /// </summary>
        private readonly int[] ScanIntervals = new int[] {0, 5000, 10000, 20000, 40000, 80000};

        public TransferRateScanner()
        {
        }

        protected override int StartScan(PoolScannerStartParams startParams)
        {
            // Precondition: startParams must be a TransferRateStartParams. Any other type becomes
            // null here, and reading routerName on the next line then throws
            // NullReferenceException.
            var transferParams = startParams as TransferRateStartParams;
            DebugOut(string.Format(StringResources.GetString(5505), transferParams.routerName));
            return (int)StartTransferRateScan(transferParams);
        }

        internal sealed class SsdpDiscoveredEventArgs : EventArgs
        {
            /// <summary>
            /// The list is stored by reference, so the receiver sees the same list object.
            /// </summary>
            internal readonly List<SSDP_Data> DiscoveredItems;

            internal SsdpDiscoveredEventArgs(List<SSDP_Data> discoveredItems)
            {
                DiscoveredItems = discoveredItems;
            }
        }
    }

    /// <summary>
    /// Carries the router name used in the start log line and the agent that does the scan.
    /// </summary>
    internal sealed class TransferRateStartParams : PoolScannerStartParams
    {
        internal readonly string routerName;

        internal readonly TRtrAgentI2.TRtrAgentI2 routerAgent;

        internal TransferRateStartParams(IPoolScannerSignals signals, string routerName, TRtrAgentI2.TRtrAgentI2 routerAgent) : base(signals)
        {
            this.routerName = routerName;
            this.routerAgent = routerAgent;
        }
    }

    internal interface ISsdpDiscoverySignals : IPoolScannerSignals
    {
        void SignalSsdpDiscovered(TransferRateScanner.SsdpDiscoveredEventArgs args);
    }
}
