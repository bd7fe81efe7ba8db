using System.Collections.Generic;
using Fendavel.MSystemHlp;
using TRtrAgentI2;

namespace App
{
    /// <summary>
    /// The discovery half of TransferRateScanner: searches the routers behind the adapter address
    /// (routerName) over SSDP, waiting the steps of ScanIntervals between searches, and hands the
    /// first ones found (at most MaxParallel) to the pool, which starts a router scanner for each.
    /// </summary>
    internal sealed partial class TransferRateScanner
    {
        /// <summary>
        /// How long one SSDP search listens, in milliseconds.
        /// </summary>
        private const int SearchDurationMs = 3000;

        private ScanStartResult StartTransferRateScan(TransferRateStartParams p)
        {
            var signals = PoolSignals as ISsdpDiscoverySignals;
            if (signals == null || p.routerAgent == null || string.IsNullOrEmpty(p.routerName))
            {
                DebugOut("missing parameters");
                return ScanStartResult.MissingParameters;
            }

            int step = 0;
            while (true)
            {
                List<object> commands;
                if (WaitForMessage(ScanIntervals[step], out commands))
                {
                    return ScanStartResult.Started;
                }

                var found = new List<SSDP_Data>();
                p.routerAgent.FindRouters(p.routerName, SearchDurationMs, ref found);
                if (found.Count > 0)
                {
                    if (found.Count > MaxParallel)
                    {
                        found = found.GetRange(0, MaxParallel);
                    }
                    signals.SignalSsdpDiscovered(new SsdpDiscoveredEventArgs(found));
                    return ScanStartResult.Started;
                }
                if (step < ScanIntervals.Length - 1)
                {
                    step++;
                }
            }
        }

        private void DebugOut(string message)
        {
            OutputHelper.WriteLine("TransferRateScanner: " + message);
        }
    }
}
