using System;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The worker thread of the shares and drives agent: reads both at once, then again after each
    /// watch interval, and the list asked for on a forced refresh, until the agent aborts.
    /// </summary>
    internal sealed class CompExtendedScanner : ThreadScannerBase
    {
        /// <returns>0 when aborted.</returns>
        protected override int StartScan(ThreadScannerStartParams startParams)
        {
            CompExtendedScanContext context = (CompExtendedScanContext)startParams.ScannerSignals;
            context.Refresh(true);
            while (true)
            {
                ScannerMsg msg = this.WaitForMessage(context.Interval, null);
                if (msg == ScannerMsg.Abort)
                    return 0;
                context.Refresh(msg == ScannerMsg.NoMsg);
            }
        }
    }
}
