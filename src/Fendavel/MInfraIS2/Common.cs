/*
 * Declares the contract a service uses to call back into a connected client, plus the
 * data-contract enums those calls carry. Most callbacks pair one discovered object with a
 * SignalTyp saying whether it is new, changed or removed, so a client can keep its own copy of the
 * service's objects by adding, replacing or dropping entries. The remaining callbacks carry
 * service state, a generic command with string parameters, and upgrade progress. ServiceCmd,
 * ScanningModus and IFVersion are enums shared by both sides, so their numeric values must stay
 * fixed.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Fendavel.MSystemHlp.Container;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.OS;
using Fendavel.MInfraIS2;


namespace Fendavel.MInfraIS2
{
    #region Info

    #region InfoDataObjs600
    
    /// <summary>
    /// Operations invoked from the other side of a WCF channel. Every one is IsOneWay, so a call
    /// returns once the message is sent, gets no reply, and an exception in the receiver's handler
    /// does not reach the caller. That is why all of them return void.
    /// </summary>
    public interface IClientInfoCallback
    {
        /// <summary>
        /// Each Info operation below takes a SignalTyp (New, Update or Remove) and the object
        /// itself; a receiver that keeps copies adds, replaces or drops its entry according to the
        /// SignalTyp.
        /// </summary>
        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_Adapter(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_Adapter cMIOB_Adapter);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_IPMac(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_IPMac cMIOB_IPMac);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_ComputerExtended(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended cMIOB_ComputerExtended);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_Connection(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_Connection cMIOB_Connection);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_TR64Router(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_TR64Router cMIOB_TR64Router);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_RASEntry(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_RASEntry cMIOB_RASEntry);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_WLanBssid(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_WLanBssid cMIOB_WLanBssid);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_WLanProfile(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_WLanProfile cMIOB_WLanProfile);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_UPnPDevice(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice cMIOB_UPnPDevice);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_MedienCenter(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_MedienCenter cMIOB_MedienCenter);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoCMIOB_MBDevice(SignalTyp typ, Fendavel.MInfraIS2.Info.CMIOB_MBDevice cMIOB_MBDevice);


        /// <summary>
        /// RequestAlive carries only the state, with no SignalTyp, unlike InfoServiceState below.
        /// </summary>
        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void RequestAlive(ServiceState serviceState);

        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void InfoServiceState(SignalTyp typ, ServiceState serviceState);


        /// <summary>
        /// Parameters travel as two untyped strings, so sender and receiver must agree on their
        /// format for each cmd value. Being one-way, this call returns no result.
        /// </summary>
        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void ClientCommand(Guid guid, ClientCommand cmd, string param1, string param2);

        /// <summary>
        /// Progress, error code and result arrive together in one message; the MAC address
        /// identifies the device they belong to.
        /// </summary>
        [System.ServiceModel.OperationContract(IsOneWay = true)]
        void LEASpeedportFWUpgrade(HomeplugUpgradeProgress progress, SystemErrorCodes ec, LEAUpgradeResult res, MACAddress mac);

    }
   
    /// <summary>
    /// Each _VirtualOff member equals its base mode plus 3, e.g. IPMacOnDemandMiddle (2) and
    /// IPMacOnDemandMiddle_VirtualOff (5). undefined (0) is the value of a field that was never
    /// set.
    /// </summary>
    [DataContract]
    public enum ScanningModus
    {
        [EnumMember]
        undefined = 0,

        [EnumMember]
        IPMacOnDemandLow = 1,

        [EnumMember]
        IPMacOnDemandMiddle = 2,

        [EnumMember]
        IPMacContinuous = 3,

        [EnumMember]
        IPMacOnDemandLow_VirtualOff = 4,

        [EnumMember]
        IPMacOnDemandMiddle_VirtualOff = 5,

        [EnumMember]
        IPMacContinuous_VirtualOff = 6,

    }

    /// <summary>
    /// Numbering starts at 1, so default(ServiceCmd) is 0, which has no EnumMember. The
    /// DataContractSerializer rejects an enum value with no matching member, so a ServiceCmd field
    /// must be set before serializing.
    /// </summary>
    [DataContract]
    public enum ServiceCmd
    {
        [EnumMember]
        ForceRasRefresh = 1,

        [EnumMember]
        ForceWLanRefresh = 2,

        [EnumMember]
        ForceAdapterDorrolorCheck = 3,

        [EnumMember]
        ForceComputerExtendedShareListRefresh = 4,

        [EnumMember]
        ForceComputerExtendedDrivesListRefresh = 5,

        [EnumMember]
        ForceAdapterActionMode = 6,

        [EnumMember]
        ForceRouterAcquireExtData = 7,

        [EnumMember]
        ForceRouterAcquireDeviceInfoData = 8,

        [EnumMember]
        ForceUPnPRefresh = 9,

        [EnumMember]
        ForceScanningMode = 10,

        [EnumMember]
        ForceMbnRefresh = 11,

        [EnumMember]
        ForceRouterAcquireHostList = 12,

        [EnumMember]
        ForceRouterAcquireEasySupportState = 13,

        // param1: MACAddress
        // param2: [objname][uplink[Ethernet, Wifi_2.4 Ghz, Wifi_5 GHz, MoCA]
        // result : CMIOB_TR64Router.cTransferRateScanning = [countDown].[Speed]
        [EnumMember]
        SetRouterTransferRateScanning = 14,

    }
   
    /// <summary>
    /// New (0) is the default, so an uninitialised SignalTyp reads as New rather than Update.
    /// </summary>
    [DataContract]
    public enum SignalTyp
    {
        [EnumMember]
        New = 0,

        [EnumMember]
        Update = 1,

        [EnumMember]
        Remove = 2
    }

    /// <summary>
    /// Values are sparse (0, 75, 100, 101), so compare against named members rather than assume a
    /// contiguous range; undefined is the default.
    /// </summary>
    [DataContract]
    public enum IFVersion
    {
        [EnumMember]
        undefined = 0,

        [EnumMember]
        V75 = 75,

        [EnumMember]
        V100 = 100,

        [EnumMember]
        V101 = 101
    }

    #endregion InfoDataObjs600

    #region Service2Client
    #endregion

    #endregion Info

}
