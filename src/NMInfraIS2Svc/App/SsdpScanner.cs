/*
 * Runs one SSDP-found router through TR-64 detection as a pool scanner. StartScan needs
 * SsdpStartParams with both the SSDP data and the router agent. It stores them, wraps the data in
 * a TOTR64I2DataContainer, resolves a URL into pendingUrl and only then calls StartDetect. It
 * returns a ScanStartResult cast to int. The nested event-args classes each carry one TR-64 result
 * to the matching ITr64Signals method, an interface that RouterScanPool implements.
 */
using System;
using System.Net.NetworkInformation;
using MInfraIS2Agents.Scan;
using TRtrAgentI2;

namespace App
{
    internal sealed partial class SsdpScanner : PoolScannerBase
    {
        private TOTR64I2DataContainer dataContainer;

        private TRtrAgentI2.TRtrAgentI2 routerAgent;

        private SSDP_Data ssdpData;

        private string pendingUrl;

        private bool transferRateFlag;

        /// <summary>
        /// Six rising values starting at 0. readonly fixes the array reference, but its entries can
        /// still be written.
        /// </summary>
        private readonly int[] Tr64Intervals = new int[] {0, 6000, 12000, 18000, 80000, 240000};

        private object dataLock = new object();

        public SsdpScanner()
        {
            // A new scanner starts with transfer-rate scanning off.
            TransferRateScanning = false;
        }

        /// <summary>
        /// A plain wrapper around transferRateFlag with no checks or side effects.
        /// </summary>
        private bool TransferRateScanning
        {
            get
            {
                return transferRateFlag;
            }
            set
            {
                transferRateFlag = value;
            }
        }

        protected override int StartScan(PoolScannerStartParams startParams)
        {
            var result = ScanStartResult.Started;
            // A params object of any other type becomes null through "as" and is then reported as
            // MissingParameters, not thrown.
            var ssdpParams = startParams as SsdpStartParams;
            // If the params, the router agent or the SSDP data is null, the result is
            // MissingParameters (1) and no field is changed.
            if (ssdpParams == null || null == ssdpParams.routerAgent || null == ssdpParams.ssdpData)
            {
                ErrorOut(StringResources.GetString(7583));
                result = ScanStartResult.MissingParameters;
            }
            else
            {
                DebugOut(string.Format(StringResources.GetString(7704), ssdpParams.ssdpData.mac, ssdpParams.ssdpData.m_SSDP_Location));
                // The container, agent and data are stored before the URL is resolved, so they
                // stay set even when the result is ResolveFailed.
                dataContainer = new TOTR64I2DataContainer(ssdpParams.ssdpData);
                routerAgent = ssdpParams.routerAgent;
                ssdpData = ssdpParams.ssdpData;
                // On success, TryResolveUrl fills pendingUrl. On failure the method returns
                // ResolveFailed (2) and StartDetect is not called.
                if (!TryResolveUrl(out pendingUrl))
                {
                    ErrorOut(StringResources.GetString(7791));
                    result = ScanStartResult.ResolveFailed;
                }
                else
                {
                    // Whatever StartDetect returns is passed on unchanged.
                    result = StartDetect();
                }
            }
            // The caller sees the enum's number, for example 0 for Started or 2 for ResolveFailed.
            return (int)result;
        }

        /// <summary>
        /// Each args class pairs a key (a MAC address, URL, session, host or device id) with one
        /// TR-64 result. Its fields are readonly and are set only in the constructor.
        /// </summary>
        internal sealed class Tr64DetectResultEventArgs : EventArgs
        {
            internal readonly PhysicalAddress PhysicalAddress;

            internal readonly TR64I2DetectResult DetectResult;

            internal Tr64DetectResultEventArgs(PhysicalAddress physicalAddress, TR64I2DetectResult detectResult)
            {
                PhysicalAddress = physicalAddress;
                DetectResult = detectResult;
            }
        }

        internal sealed class Tr64StatusResultEventArgs : EventArgs
        {
            internal readonly string HostUrl;

            internal readonly TR64I2StatusResult StatusResult;

            internal Tr64StatusResultEventArgs(string hostUrl, TR64I2StatusResult statusResult)
            {
                HostUrl = hostUrl;
                StatusResult = statusResult;
            }
        }

        internal sealed class Tr64ExtraDataEventArgs : EventArgs
        {
            internal readonly string SessionId;

            internal readonly TR64I2ExtraData ExtraData;

            internal Tr64ExtraDataEventArgs(string sessionId, TR64I2ExtraData extraData)
            {
                SessionId = sessionId;
                ExtraData = extraData;
            }
        }

        /// <summary>
        /// Carries a single message string to SignalMessage.
        /// </summary>
        internal sealed class Tr64MessageEventArgs : EventArgs
        {
            internal readonly string Message;

            internal Tr64MessageEventArgs(string message)
            {
                Message = message;
            }
        }

        internal sealed class Tr64HostEntryListEventArgs : EventArgs
        {
            internal readonly string HostId;

            internal readonly TR64I2GetHostEntryList EntryList;

            internal Tr64HostEntryListEventArgs(string hostId, TR64I2GetHostEntryList entryList)
            {
                HostId = hostId;
                EntryList = entryList;
            }
        }

        internal sealed class Tr64EasySupportEventArgs : EventArgs
        {
            internal readonly string DeviceId;

            internal readonly TR64I2GetEasySupportState EasySupportState;

            internal Tr64EasySupportEventArgs(string deviceId, TR64I2GetEasySupportState easySupportState)
            {
                DeviceId = deviceId;
                EasySupportState = easySupportState;
            }
        }
    }

    /// <summary>
    /// StartScan rejects these params as MissingParameters if either field is null.
    /// </summary>
    internal sealed class SsdpStartParams : PoolScannerStartParams
    {
        internal readonly SSDP_Data ssdpData;

        internal readonly TRtrAgentI2.TRtrAgentI2 routerAgent;

        internal SsdpStartParams(IPoolScannerSignals signals, SSDP_Data ssdpData, TRtrAgentI2.TRtrAgentI2 routerAgent) : base(signals)
        {
            this.ssdpData = ssdpData;
            this.routerAgent = routerAgent;
        }
    }

    /// <summary>
    /// Adds six TR-64 signal methods, one for each event-args class of SsdpScanner, on top of the
    /// general pool-scanner signals.
    /// </summary>
    internal interface ITr64Signals : IPoolScannerSignals
    {
        void SignalDetectResult(SsdpScanner.Tr64DetectResultEventArgs args);

        void SignalStatusResult(SsdpScanner.Tr64StatusResultEventArgs args);

        void SignalExtraData(SsdpScanner.Tr64ExtraDataEventArgs args);

        void SignalMessage(SsdpScanner.Tr64MessageEventArgs args);

        void SignalHostEntryList(SsdpScanner.Tr64HostEntryListEventArgs args);

        void SignalEasySupportState(SsdpScanner.Tr64EasySupportEventArgs args);
    }

    /// <summary>
    /// The numbers are fixed because StartScan passes them out as int. StartScan sets only the
    /// first three values directly, and any value can also come back from StartDetect.
    /// </summary>
    internal enum ScanStartResult
    {
        Started = 0,
        MissingParameters = 1,
        ResolveFailed = 2,
        Pending = 3
    }
}
