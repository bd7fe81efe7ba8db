using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using MInfraIS2Agents;
using TRtrAgentI2;

namespace App
{
    /// <summary>
    /// The scan half of RouterScanPool. Start takes either a router's SSDP location (one router
    /// scanner, the master worker) or an adapter address (a master discovery worker that searches
    /// the routers over SSDP and then has a router scanner started for each). The router scanners
    /// report their results here, and they are written to the object database as
    /// CMIOB_TR64Router, keyed by the serial number. The data requests are sent to the running
    /// scanners as commands.
    /// </summary>
    internal sealed partial class RouterScanPool
    {
        private readonly Dictionary<string, string> macBySerial = new Dictionary<string, string>();

        internal AgentReturn Start(AgentPrio priority, string ssdpLocationOrAdapterIp, Guid uuid)
        {
            if (string.IsNullOrEmpty(ssdpLocationOrAdapterIp))
            {
                return AgentReturn.ErrorParameter;
            }
            scanId = uuid;
            bool registered;
            Uri location;
            if (Uri.TryCreate(ssdpLocationOrAdapterIp, UriKind.Absolute, out location) && !location.IsFile)
            {
                var ssdp = new SSDP_Data();
                ssdp.m_SSDP_Location = ssdpLocationOrAdapterIp;
                ssdp.mac = RouterMac(location.Host);
                registered = RegisterWorker<SsdpScanner, SsdpStartParams>(SsdpServiceName + location.Authority, true,
                    new SsdpStartParams(this, ssdp, new TRtrAgentI2.TRtrAgentI2()));
            }
            else
            {
                registered = RegisterWorker<TransferRateScanner, TransferRateStartParams>(AgentTag + ssdpLocationOrAdapterIp, true,
                    new TransferRateStartParams(this, ssdpLocationOrAdapterIp, transferRateAgent));
            }
            if (!registered)
            {
                DebugOut("worker not registered for " + ssdpLocationOrAdapterIp);
            }
            return Start(priority);
        }

        /// <summary>
        /// The MAC address that the object database knows for the router's address (so that the
        /// router credentials stored for it apply), null when there is none.
        /// </summary>
        private PhysicalAddress RouterMac(string host)
        {
            try
            {
                CMIOB_IPMac[] entries = database == null ? null : database.FindCMIOB_IPMac4IP(host);
                foreach (CMIOB_IPMac entry in entries ?? new CMIOB_IPMac[0])
                {
                    if (entry.MacAddress != null && !entry.MacAddress.IsNull())
                    {
                        return new PhysicalAddress(entry.MacAddress.MAC);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugOut("no address table: " + ex.Message);
            }
            return null;
        }

        internal AgentReturn GetExtData()
        {
            return SendCommand(SsdpScanner.CommandExtData, ScanIntervalMs) ? AgentReturn.OK : AgentReturn.NotPossible;
        }

        /// <summary>
        /// Marks the routers as waiting for their host list, then asks the scanners for it.
        /// </summary>
        internal AgentReturn GetHostList()
        {
            if (dbWorker != null)
            {
                foreach (string serial in KnownSerials())
                {
                    dbWorker.TA_TR64RouterFindWriteData(serial, Label, ChangeFilter.Instance.FilterRouterChange);
                }
            }
            return SendCommand(SsdpScanner.CommandHostList, ScanIntervalMs) ? AgentReturn.OK : AgentReturn.NotPossible;
        }

        internal AgentReturn GetEasySupportState()
        {
            return SendCommand(SsdpScanner.CommandEasySupportState, ScanIntervalMs) ? AgentReturn.OK : AgentReturn.NotPossible;
        }

        internal AgentReturn SetTransferRateScanning(bool on)
        {
            return SendCommand(on ? TransferRateOnText : TransferRateOffText, ScanIntervalMs) ? AgentReturn.OK : AgentReturn.NotPossible;
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = MainAgent.GetState().actState.ToString();
            footprint.Table["Prio"] = Prio == null ? "" : Prio.Prio.ToString();
            footprint.Table["Workers"] = Workers.Count.ToString();
            footprint.Table["Routers"] = KnownSerials().Count.ToString();
            lock (stateLock)
            {
                footprint.Table["Status"] = statusText ?? "";
            }
            footprint.Table["ScanId"] = scanId.ToString();
            return footprint;
        }

        /// <summary>
        /// Stops the scanners: the running ones are told to stop, the finished ones unregistered.
        /// </summary>
        private void StopScans()
        {
            foreach (string workerId in Workers.Keys)
            {
                StopWorker(workerId);
                UnregisterWorker(workerId);
            }
        }

        private string Label
        {
            get { return string.Format(StringResources.GetString(384), StringResources.GetString(401), ShortUUID); }
        }

        private List<string> KnownSerials()
        {
            lock (stateLock)
            {
                return new List<string>(macBySerial.Keys);
            }
        }

        private void SetStatus(string text)
        {
            lock (stateLock)
            {
                statusText = text;
            }
            DebugOut(text);
        }

        private void DebugOut(string message)
        {
            OutputHelper.WriteLine(AgentTag + " [" + ShortUUID + "] " + message);
        }

        void ISsdpDiscoverySignals.SignalSsdpDiscovered(TransferRateScanner.SsdpDiscoveredEventArgs args)
        {
            foreach (SSDP_Data ssdp in args.DiscoveredItems)
            {
                string workerId = SsdpServiceName + (ssdp.mac == null ? ssdp.m_SSDP_Location : ssdp.mac.ToString());
                if (RegisterWorker<SsdpScanner, SsdpStartParams>(workerId, false, new SsdpStartParams(this, ssdp, new TRtrAgentI2.TRtrAgentI2())))
                {
                    StartWorker(workerId);
                }
            }
        }

        void ITr64Signals.SignalDetectResult(SsdpScanner.Tr64DetectResultEventArgs args)
        {
            TR64I2DetectResult detect = args.DetectResult;
            if (detect != null && detect.m_bLastDetectSuccessfull && string.IsNullOrEmpty(detect.m_SerialNumber))
            {
                // the router answered, but without the serial number that keys it in the database
                SetStatus("detected without serial number");
                return;
            }
            if (detect == null || !detect.m_bLastDetectSuccessfull)
            {
                SetStatus("detect failed: " + (detect == null || detect.methodResp == null ? "" : detect.methodResp.eResult.ToString())
                    + (args.PhysicalAddress == null ? " (no MAC)" : ""));
                return;
            }
            lock (stateLock)
            {
                macBySerial[detect.m_SerialNumber] = args.PhysicalAddress == null ? "" : args.PhysicalAddress.ToString();
            }
            WriteRouter(detect.m_SerialNumber, delegate(ref CMIOB_TR64Router ob)
            {
                ob.Modelname = detect.m_ModelName;
                ob.Firmwareversion = detect.m_FirmwareVersion;
                ob.LocalIPAddr = detect.m_LocalIP;
                ob.IsTR_064_I2 = true;
                if (args.PhysicalAddress != null)
                {
                    ob.MacAddressRtr = new MACAddress(args.PhysicalAddress.GetAddressBytes());
                }
                return true;
            });
            SetStatus("detected " + detect.m_SerialNumber);
        }

        void ITr64Signals.SignalStatusResult(SsdpScanner.Tr64StatusResultEventArgs args)
        {
            TR64I2StatusResult status = args.StatusResult;
            WriteRouter(args.HostUrl, delegate(ref CMIOB_TR64Router ob)
            {
                ob.ProvisioningCode = status.m_ProvisioningCode;
                ob.UpTime = status.m_UpTime;
                ob.WANAccessMode = status.m_WAN_AccessType;
                ob.IsWANConnected = status.m_bIsWANConnected;
                ob.WANIpAddr = status.m_IPAddress_IP_WAN;
                ob.LastConnectionError = status.m_LastConnectionErrorPPP;
                ob.LastAuthErrorInfo = status.m_LastAuthErrorInfoPPP;
                ob.PhysicalLinkStatus = status.m_LinkStatus_DSL_Line;
                ob.UpstreamBitRate = status.m_UpstreamCurrRate_DSLChannel;
                ob.DownstreamBitRate = status.m_DownstreamCurrRate_DSLChannel;
                ob.TotalBytesSent = status.m_BytesSent_IP_WAN;
                ob.TotalBytesReceived = status.m_BytesReceived_IP_WAN;
                ob.Connection_Status = (Fendavel.MInfraIS2.Info.RTR_CONNECTION_STATUS)(int)status.GetPPPConnectionState();
                return true;
            });
        }

        void ITr64Signals.SignalExtraData(SsdpScanner.Tr64ExtraDataEventArgs args)
        {
            TR64I2ExtraData extra = args.ExtraData;
            WriteRouter(args.SessionId, delegate(ref CMIOB_TR64Router ob)
            {
                var ext = ob.StatusExtData ?? new TR64StatusExtData();
                if (extra.m_TR64I2ExtraDataWLAN.Count > 0)
                {
                    ext.WLANSSID = extra.m_TR64I2ExtraDataWLAN[0].m_S_SSID;
                }
                ext.VoIPEntries = new System.Collections.ArrayList(extra.GetVoIPEntries());
                ob.StatusExtData = ext;
                return true;
            });
        }

        void ITr64Signals.SignalMessage(SsdpScanner.Tr64MessageEventArgs args)
        {
            SetStatus(args.Message);
        }

        void ITr64Signals.SignalHostEntryList(SsdpScanner.Tr64HostEntryListEventArgs args)
        {
            List<Fendavel.RtrAgent.HostEntry> hosts = args.EntryList.m_HostEntryList ?? new List<Fendavel.RtrAgent.HostEntry>();
            WriteRouter(args.HostId, delegate(ref CMIOB_TR64Router ob)
            {
                var list = new List<HostEntry>();
                foreach (Fendavel.RtrAgent.HostEntry h in hosts)
                {
                    list.Add(new HostEntry
                    {
                        Active = h.Active,
                        AddressSource = (HostsAddressSource)(int)h.AddressSource,
                        HostName = h.HostName,
                        InterfaceType = (HostsInterfaceTyp)(int)h.InterfaceType,
                        IPAddress = h.IPAddress,
                        LeaseTimeRemaining = h.LeaseTimeRemaining,
                        MACAddress = h.MACAddress,
                    });
                }
                ob.HostEntryList = list.ToArray();
                ob.ForceHostListInProgress = false;
                return true;
            });
        }

        void ITr64Signals.SignalEasySupportState(SsdpScanner.Tr64EasySupportEventArgs args)
        {
            bool enabled = args.EasySupportState.m_EasySupportState;
            WriteRouter(args.DeviceId, delegate(ref CMIOB_TR64Router ob)
            {
                ob.EasySupportState = enabled ? EasySupportStates.ENABLED : EasySupportStates.DISABLED;
                return true;
            });
        }

        private void WriteRouter(string serial, DBCMIOBWorker.RefCMIOBChanged<CMIOB_TR64Router> change)
        {
            DBCMIOBWorker worker = dbWorker;
            if (worker == null || string.IsNullOrEmpty(serial))
            {
                return;
            }
            worker.TA_TR64RouterCreateWriteData(serial, Label, delegate(ref CMIOB_TR64Router ob)
            {
                change(ref ob);
                ob.isSignaled = true;
                ob.LastModifiedDateTime = DateTime.Now;
                return true;
            });
        }
    }
}
