namespace MInfraIS2Mgmt
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.OS;
    using Fendavel.MSystemHlp.Container;
    using Fendavel.MSystemHlp.SELROLIA.Firmware;

    /// <summary>
    /// The callback channels of one client session, keyed by client id and full session id.
    /// ClientInfoIF builds one per Register and hands it to ISrvManagSignals, which calls it like
    /// the client's own IClientInfoCallback; each call goes to every channel held, and a dead
    /// channel does not stop the others.
    /// </summary>
    public sealed class ClientInfoCallbackHandler : IClientInfoCallback
    {
        public ClientInfoCallbackHandler(string shortSessionID, string sessionID)
        {
            ShortSessionID = shortSessionID;
            SessionID = sessionID;
            Callbacks = new Dictionary<KeyValuePair<Guid, string>, IClientInfoCallback>();
        }

        public string ShortSessionID { get; private set; }

        public string SessionID { get; private set; }

        public Dictionary<KeyValuePair<Guid, string>, IClientInfoCallback> Callbacks { get; private set; }

        void Each(Action<IClientInfoCallback> call)
        {
            List<IClientInfoCallback> targets;
            lock (Callbacks)
                targets = new List<IClientInfoCallback>(Callbacks.Values);

            foreach (IClientInfoCallback cb in targets)
            {
                try
                {
                    call(cb);
                }
                catch (CommunicationException ex)
                {
                    OutputHelper.WriteLine("ClientInfoCallbackHandler " + ShortSessionID + ": " + ex.Message);
                }
                catch (ObjectDisposedException ex)
                {
                    OutputHelper.WriteLine("ClientInfoCallbackHandler " + ShortSessionID + ": " + ex.Message);
                }
                catch (TimeoutException ex)
                {
                    OutputHelper.WriteLine("ClientInfoCallbackHandler " + ShortSessionID + ": " + ex.Message);
                }
            }
        }

        public void InfoCMIOB_Adapter(SignalTyp typ, CMIOB_Adapter ob) { Each(c => c.InfoCMIOB_Adapter(typ, ob)); }
        public void InfoCMIOB_IPMac(SignalTyp typ, CMIOB_IPMac ob) { Each(c => c.InfoCMIOB_IPMac(typ, ob)); }
        public void InfoCMIOB_ComputerExtended(SignalTyp typ, CMIOB_ComputerExtended ob) { Each(c => c.InfoCMIOB_ComputerExtended(typ, ob)); }
        public void InfoCMIOB_Connection(SignalTyp typ, CMIOB_Connection ob) { Each(c => c.InfoCMIOB_Connection(typ, ob)); }
        public void InfoCMIOB_TR64Router(SignalTyp typ, CMIOB_TR64Router ob) { Each(c => c.InfoCMIOB_TR64Router(typ, ob)); }
        public void InfoCMIOB_RASEntry(SignalTyp typ, CMIOB_RASEntry ob) { Each(c => c.InfoCMIOB_RASEntry(typ, ob)); }
        public void InfoCMIOB_WLanBssid(SignalTyp typ, CMIOB_WLanBssid ob) { Each(c => c.InfoCMIOB_WLanBssid(typ, ob)); }
        public void InfoCMIOB_WLanProfile(SignalTyp typ, CMIOB_WLanProfile ob) { Each(c => c.InfoCMIOB_WLanProfile(typ, ob)); }
        public void InfoCMIOB_UPnPDevice(SignalTyp typ, CMIOB_UPnPDevice ob) { Each(c => c.InfoCMIOB_UPnPDevice(typ, ob)); }
        public void InfoCMIOB_MedienCenter(SignalTyp typ, CMIOB_MedienCenter ob) { Each(c => c.InfoCMIOB_MedienCenter(typ, ob)); }
        public void InfoCMIOB_MBDevice(SignalTyp typ, CMIOB_MBDevice ob) { Each(c => c.InfoCMIOB_MBDevice(typ, ob)); }
        public void RequestAlive(ServiceState serviceState) { Each(c => c.RequestAlive(serviceState)); }
        public void InfoServiceState(SignalTyp typ, ServiceState serviceState) { Each(c => c.InfoServiceState(typ, serviceState)); }
        public void ClientCommand(Guid guid, ClientCommand cmd, string param1, string param2) { Each(c => c.ClientCommand(guid, cmd, param1, param2)); }
        public void LEASpeedportFWUpgrade(HomeplugUpgradeProgress progress, SystemErrorCodes ec, LEAUpgradeResult res, MACAddress mac) { Each(c => c.LEASpeedportFWUpgrade(progress, ec, res, mac)); }
    }
}
