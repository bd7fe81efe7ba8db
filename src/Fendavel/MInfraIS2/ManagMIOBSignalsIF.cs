/*
 * Declares the contract through which changes to CMIOB records are signalled: a caller passes one
 * changed record per call, through one Info...Change operation per record type, and can poll the
 * manager's state. No operation here is one-way, so each change call waits for the service to
 * reply.
 */
namespace Fendavel.MInfraIS2
{
    using System.ServiceModel;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp.WMI;
    using Fendavel.MSystemHlp.Web;
    using Fendavel.MSystemHlp.Container;

    [ServiceContract(CallbackContract = typeof(IManagMIOBSignalsCallback), Namespace = "Fendavel.MInfraIS2")]
    public interface IManagMIOBSignals
    {
        [OperationContract]
        void InfoCMIOB_AdapterChange(CMIOB_Adapter CMIOB_Adapter);
        [OperationContract]
        void InfoCMIOB_IPMacChange(CMIOB_IPMac CMIOB_IPMac);
          [OperationContract]
        void InfoCMIOB_ComputerExtendedChange(CMIOB_ComputerExtended CMIOB_ComputerExtended);
          [OperationContract]
        void InfoCMIOB_ConnectionChange(CMIOB_Connection CMIOB_Connection);
        [OperationContract]
        void InfoCMIOB_TR64RouterChange(CMIOB_TR64Router CMIOB_TR64Router);
        [OperationContract]
        void InfoCMIOB_RASEntryChange(CMIOB_RASEntry CMIOB_RASEntry);
        [OperationContract]
        void InfoCMIOB_WLanBssidChange(CMIOB_WLanBssid CMIOB_WLanBssid);
        [OperationContract]
        void InfoCMIOB_WLanProfileChange(CMIOB_WLanProfile CMIOB_WLanProfile);
        [OperationContract]
        void InfoCMIOB_UPnPDeviceChange(CMIOB_UPnPDevice CMIOB_UPnPDevice);
        [OperationContract]
        void InfoCMIOB_MedienCenterChange(CMIOB_MedienCenter CMIOB_MedienCenter);
        [OperationContract]
        ManagerState GetState();
        /// <summary>
        /// Unlike the database contract's GetAlive, this one also receives a ServiceState, so a
        /// ServiceState value goes to the manager with each poll.
        /// </summary>
        [OperationContract]
        ManagerState GetAlive(bool WithCallback, ServiceState ServiceState);

        [OperationContract]
        void InfoCMIOB_MBDeviceChange(CMIOB_MBDevice CMIOB_MBDevice);
    }

    /// <summary>
    /// Mirrors the database callback, with the same two one-way notices.
    /// </summary>
    public interface IManagMIOBSignalsCallback
    {
        [OperationContract(IsOneWay = true)]
        void IsInited(ManagerState State);
        [OperationContract(IsOneWay = true)]
        void IsAlive();
    }
}
