namespace AgentInternals
{
    using System;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Mbn;
    using MInfraIS2Agents;
    using MInfraIS2Agents.Mbn.Scan;

    /// <summary>
    /// The signal half of MbnScanContext: starts the scanner and writes each reported interface to
    /// the object database as CMIOB_MBDevice (keyed by its interface id) and, once its connection
    /// state is known, the interface's connection (CMIOB_Connection of type MBN keyed by the
    /// interface id; connected: L3IP_Up), which the internet availability agent follows.
    /// </summary>
    sealed partial class MbnScanContext
    {
        internal AgentReturn StartDetect(AgentPrio prio)
        {
            return Start(prio, new MbnScanStartParams("MbnScanner" + sessionId, this));
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = MainAgent.GetState().actState.ToString();
            footprint.Table["Prio"] = Prio == null ? "" : Prio.Prio.ToString();
            return footprint;
        }

        void IMbnScanSignals.NotifyInterfaceChanged(MbnInterfaceData interfaceData)
        {
            DBCMIOBWorker worker = miobWorker;
            if (null == worker || null == interfaceData)
            {
                return;
            }
            lock (lockObject)
            {
                bool isNew;
                worker.TA_MBDeviceCreateWriteData(interfaceData.InterfaceID, out isNew, "MbnAgentMain" + sessionId, delegate(ref CMIOB_MBDevice ob)
                {
                    ob.InterfaceID = interfaceData.InterfaceID;
                    ob.DeviceReadyState = interfaceData.ReadyState;
                    if (null != interfaceData.InterfaceCaps)
                    {
                        ob.DeviceID = interfaceData.InterfaceCaps.DeviceID;
                        ob.Manufacturer = interfaceData.InterfaceCaps.Manufacturer;
                        ob.Model = interfaceData.InterfaceCaps.Model;
                        ob.Firmware = interfaceData.InterfaceCaps.FirmwareInfo;
                    }
                    if (null != interfaceData.Pin)
                    {
                        ob.Pin = interfaceData.Pin;
                    }
                    if (null != interfaceData.SubscriberInfo)
                    {
                        ob.SubscriberID = interfaceData.SubscriberInfo.SubscriberID;
                        ob.SimIccID = interfaceData.SubscriberInfo.SimIccID;
                        ob.TelephoneNumbers = interfaceData.SubscriberInfo.TelephoneNumbers;
                    }
                    if (null != interfaceData.ConnectionStateInfo)
                    {
                        ob.ConnectionState = interfaceData.ConnectionStateInfo.ActivationState;
                    }
                    if (null != interfaceData.Signal)
                    {
                        ob.SignalStrength = (int)interfaceData.Signal.SignalStrength;
                        ob.SignalError = interfaceData.Signal.SignalError;
                    }
                    ob.isSignaled = true;
                    ob.LastModifiedDateTime = DateTime.Now;
                    return true;
                });
                ConnectionStateInfo state = interfaceData.ConnectionStateInfo;
                Guid guid;
                if (null != state && Guid.TryParse(interfaceData.InterfaceID, out guid))
                {
                    worker.TA_ConnectionCreateWriteData(ConnectionType.MBN, interfaceData.InterfaceID, "MbnAgentMain" + sessionId, delegate(ref CMIOB_Connection ob)
                    {
                        ob.AdapterGUID = guid;
                        ob.WLANorRtrDeviceID = guid.ToString().ToUpper();
                        ob.RASEntryName = state.ProfileName;
                        ob.LanAdapterState = state.ActivationState == MbnConnectionState.Activated ? AdapterStateValues.L3IP_Up : AdapterStateValues.L3IP_Down;
                        ob.Visibility = Visibility.Detected;
                        ob.isSignaled = true;
                        ob.LastModifiedDateTime = DateTime.Now;
                        return true;
                    });
                }
            }
        }

        void IMbnScanSignals.NotifyMessage(string message)
        {
            OutputHelper.WriteLine("MbnAgentMain SID #" + sessionId + ": " + message);
        }
    }
}
