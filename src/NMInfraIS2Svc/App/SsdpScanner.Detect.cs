using System;
using System.Collections.Generic;
using System.Threading;
using Fendavel.MSystemHlp;
using TRtrAgentI2;

namespace App
{
    /// <summary>
    /// The detect half of SsdpScanner: detects the TR-064 I2 router at its SSDP location, then reads
    /// its status again and again until the pool stops the worker. A failed detect or status read
    /// waits the next step of Tr64Intervals (0, 6, 12, 18, 80, 240 s); a successful one goes back
    /// to the 6 s step (2 s while transfer rates are scanned). The commands of the pool
    /// (RouterScanPool.Command*) are run between the reads. All results after the detection are
    /// signalled under the router's serial number.
    /// </summary>
    internal sealed partial class SsdpScanner
    {
        internal const string CommandExtData = "GetExtData";

        internal const string CommandHostList = "GetHostList";

        internal const string CommandEasySupportState = "GetEasySupportState";

        private const int TransferRateIntervalMs = 2000;

        private readonly ManualResetEvent breakEvent = new ManualResetEvent(false);

        private ITr64Signals signals;

        private string serialNumber;

        /// <summary>
        /// The base address (scheme, host and port) of the SSDP location.
        /// </summary>
        private bool TryResolveUrl(out string url)
        {
            url = null;
            Uri location;
            if (string.IsNullOrEmpty(ssdpData.m_SSDP_Location)
                || !Uri.TryCreate(ssdpData.m_SSDP_Location, UriKind.Absolute, out location))
            {
                return false;
            }
            url = location.GetLeftPart(UriPartial.Authority);
            return true;
        }

        private ScanStartResult StartDetect()
        {
            signals = PoolSignals as ITr64Signals;
            if (signals == null)
            {
                ErrorOut("no TR-064 signals");
                return ScanStartResult.MissingParameters;
            }

            int step = 0;
            while (true)
            {
                bool ok = string.IsNullOrEmpty(serialNumber) ? Detect() : ReadStatus();
                step = ok ? 1 : Math.Min(step + 1, Tr64Intervals.Length - 1);

                int wait = (ok && TransferRateScanning) ? TransferRateIntervalMs : Tr64Intervals[step];
                List<object> commands;
                if (WaitForMessage(wait, out commands))
                {
                    breakEvent.Set();
                    return ScanStartResult.Started;
                }
                foreach (object command in commands)
                {
                    RunCommand(command as string);
                }
            }
        }

        private bool Detect()
        {
            var detectResult = new TR64I2DetectResult();
            bool ok = routerAgent.DoTR64Detect(ref dataContainer, ref detectResult, breakEvent)
                && detectResult.m_bLastDetectSuccessfull
                && !string.IsNullOrEmpty(detectResult.m_SerialNumber);
            signals.SignalDetectResult(new Tr64DetectResultEventArgs(ssdpData.mac, detectResult));
            if (ok)
            {
                serialNumber = detectResult.m_SerialNumber;
                DebugOut("detected " + serialNumber + " at " + pendingUrl);
            }
            return ok;
        }

        private bool ReadStatus()
        {
            var status = new TR64I2StatusResult();
            bool ok = routerAgent.DoGetStatus(ref dataContainer, ref status, breakEvent) && status.m_bLastStatusSuccessfull;
            if (ok)
            {
                signals.SignalStatusResult(new Tr64StatusResultEventArgs(serialNumber, status));
            }
            else
            {
                signals.SignalMessage(new Tr64MessageEventArgs("status of " + serialNumber + " failed"));
            }
            return ok;
        }

        /// <summary>
        /// One command of the pool; the data commands need a detected router.
        /// </summary>
        private void RunCommand(string command)
        {
            if (RouterScanPool.TransferRateOnText == command || RouterScanPool.TransferRateOffText == command)
            {
                lock (dataLock)
                {
                    TransferRateScanning = RouterScanPool.TransferRateOnText == command;
                }
                return;
            }
            if (string.IsNullOrEmpty(serialNumber))
            {
                signals.SignalMessage(new Tr64MessageEventArgs(command + ": no router detected"));
                return;
            }
            if (CommandExtData == command)
            {
                var extra = new TR64I2ExtraData();
                if (routerAgent.DoGetExtraData(ref dataContainer, ref extra, breakEvent))
                {
                    signals.SignalExtraData(new Tr64ExtraDataEventArgs(serialNumber, extra));
                }
            }
            else if (CommandHostList == command)
            {
                var hosts = new TR64I2GetHostEntryList();
                if (routerAgent.DoGetHostEntries(ref dataContainer, ref hosts, breakEvent))
                {
                    signals.SignalHostEntryList(new Tr64HostEntryListEventArgs(serialNumber, hosts));
                }
            }
            else if (CommandEasySupportState == command)
            {
                var state = new TR64I2GetEasySupportState();
                if (routerAgent.GetEnableEasySupportState(ref dataContainer, ref state, breakEvent))
                {
                    signals.SignalEasySupportState(new Tr64EasySupportEventArgs(serialNumber, state));
                }
            }
        }

        private void ErrorOut(string message)
        {
            OutputHelper.WriteLine("SsdpScanner ERROR: " + message);
        }

        private void DebugOut(string message)
        {
            OutputHelper.WriteLine("SsdpScanner: " + message);
        }
    }
}
