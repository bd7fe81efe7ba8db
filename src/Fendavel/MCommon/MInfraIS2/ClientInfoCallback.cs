using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SELROLIA.Firmware;

namespace MCommon.MInfraIS2
{
    /// <summary>
    /// The callback object of the duplex channel to the service: hands each call on to the client's
    /// IClientInfoCallback. Calls are taken on WCF's own threads and may overlap, so the receiver must
    /// not rely on the caller's synchronization context.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class ClientInfoCallback : IClientInfoCallback
    {
        readonly IClientInfoCallback _ccb;

        internal ClientInfoCallback(IClientInfoCallback ccb)
        {
            _ccb = ccb;
        }

        public void InfoCMIOB_Adapter(SignalTyp typ, CMIOB_Adapter cMIOB_Adapter) { _ccb.InfoCMIOB_Adapter(typ, cMIOB_Adapter); }
        public void InfoCMIOB_IPMac(SignalTyp typ, CMIOB_IPMac cMIOB_IPMac) { _ccb.InfoCMIOB_IPMac(typ, cMIOB_IPMac); }
        public void InfoCMIOB_ComputerExtended(SignalTyp typ, CMIOB_ComputerExtended cMIOB_ComputerExtended) { _ccb.InfoCMIOB_ComputerExtended(typ, cMIOB_ComputerExtended); }
        public void InfoCMIOB_Connection(SignalTyp typ, CMIOB_Connection cMIOB_Connection) { _ccb.InfoCMIOB_Connection(typ, cMIOB_Connection); }
        public void InfoCMIOB_TR64Router(SignalTyp typ, CMIOB_TR64Router cMIOB_TR64Router) { _ccb.InfoCMIOB_TR64Router(typ, cMIOB_TR64Router); }
        public void InfoCMIOB_RASEntry(SignalTyp typ, CMIOB_RASEntry cMIOB_RASEntry) { _ccb.InfoCMIOB_RASEntry(typ, cMIOB_RASEntry); }
        public void InfoCMIOB_WLanBssid(SignalTyp typ, CMIOB_WLanBssid cMIOB_WLanBssid) { _ccb.InfoCMIOB_WLanBssid(typ, cMIOB_WLanBssid); }
        public void InfoCMIOB_WLanProfile(SignalTyp typ, CMIOB_WLanProfile cMIOB_WLanProfile) { _ccb.InfoCMIOB_WLanProfile(typ, cMIOB_WLanProfile); }
        public void InfoCMIOB_UPnPDevice(SignalTyp typ, CMIOB_UPnPDevice cMIOB_UPnPDevice) { _ccb.InfoCMIOB_UPnPDevice(typ, cMIOB_UPnPDevice); }
        public void InfoCMIOB_MedienCenter(SignalTyp typ, CMIOB_MedienCenter cMIOB_MedienCenter) { _ccb.InfoCMIOB_MedienCenter(typ, cMIOB_MedienCenter); }
        public void InfoCMIOB_MBDevice(SignalTyp typ, CMIOB_MBDevice cMIOB_MBDevice) { _ccb.InfoCMIOB_MBDevice(typ, cMIOB_MBDevice); }
        public void RequestAlive(ServiceState serviceState) { _ccb.RequestAlive(serviceState); }
        public void InfoServiceState(SignalTyp typ, ServiceState serviceState) { _ccb.InfoServiceState(typ, serviceState); }
        public void ClientCommand(Guid guid, ClientCommand cmd, string param1, string param2) { _ccb.ClientCommand(guid, cmd, param1, param2); }
        public void LEASpeedportFWUpgrade(HomeplugUpgradeProgress progress, SystemErrorCodes ec, LEAUpgradeResult res, MACAddress mac) { _ccb.LEASpeedportFWUpgrade(progress, ec, res, mac); }
    }
}
