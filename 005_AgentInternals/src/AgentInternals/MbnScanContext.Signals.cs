namespace AgentInternals
{
    using System;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using MInfraIS2Agents;
    using MInfraIS2Agents.Mbn.Scan;

    /// <summary>
    /// The signal half of MbnScanContext: starts the scanner and writes each reported interface to
    /// the object database as CMIOB_MBDevice (keyed by its interface id).
    /// </summary>
    sealed partial class MbnScanContext
    {
        internal AgentReturn ah(AgentPrio prio)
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
            }
        }

        void IMbnScanSignals.NotifyMessage(string message)
        {
            OutputHelper.WriteLine("MbnAgentMain SID #" + sessionId + ": " + message);
        }
    }
}
