using System;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The RAS agent's worker thread: reads everything at once, then again after each refresh
    /// interval and, as asked, on a forced refresh, until the agent aborts or RAS is missing.
    /// </summary>
    internal sealed class RasScanner : ThreadScannerBase
    {
        /// <returns>0 when aborted, else the RAS error that ended the watch.</returns>
        protected override int StartScan(ThreadScannerStartParams startParams)
        {
            RasScanContext context = (RasScanContext)startParams.ScannerSignals;
            int error = context.Refresh(true);
            while (error == 0)
            {
                ScannerMsg msg = this.WaitForMessage(RasScanContext.RefreshInterval, null);
                if (msg == ScannerMsg.Abort)
                    break;
                error = context.Refresh(msg == ScannerMsg.NoMsg);
            }
            return error;
        }
    }
}
