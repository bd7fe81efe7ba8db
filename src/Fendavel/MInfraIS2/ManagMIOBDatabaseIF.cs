/*
 * Declares the data-access contract for a store of CMIOB records, with one group of operations per
 * record type. Each group offers GetOrCreate, Find and a whole-list call, where GetOrCreate and
 * Find take the same key parameters, so one key shape addresses one record type. Control
 * operations at the end let a client clean up and poll state, and the duplex callback lets the
 * service push IsInited and IsAlive notices back.
 */
namespace Fendavel.MInfraIS2
{
    using System;
    using System.ServiceModel;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Container;

    [ServiceContract(CallbackContract = typeof(IManagMIOBDatabaseCallback), Namespace = "Fendavel.MInfraIS2")]
    public interface IManagMIOBDatabase
    {
        /// <summary>
        /// Takes no arguments, so a caller cannot limit it to one record type.
        /// </summary>
        [OperationContract]
        void SaveAllCMIOBs();

        // ********* Info.CMIOB_IPMac Actions *********
        [OperationContract]
        CMIOB_IPMac GetOrCreateCMIOB_IPMac(MACAddress MacAddress, MACAddress MACAddressNBUnitID);

        /// <summary>
        /// IP/MAC records are keyed here by a pair of MAC addresses; the IP alone is searchable
        /// only through FindCMIOB_IPMac4IP.
        /// </summary>
        [OperationContract]
        CMIOB_IPMac FindCMIOB_IPMac(MACAddress MacAddress, MACAddress MACAddressNBUnitID);

        [OperationContract]
        CMIOB_IPMac[] GetCMIOB_IPMacList();

        /// <summary>
        /// Returns an array and not a single record, so one IP string can match several IP/MAC
        /// records.
        /// </summary>
        [OperationContract]
        CMIOB_IPMac[] FindCMIOB_IPMac4IP(string Ip);

        // ********* Info.CMIOB_Adapter Actions *********
        [OperationContract]
        CMIOB_Adapter GetOrCreateCMIOB_Adapter(string DeviceID);

        [OperationContract]
        CMIOB_Adapter FindCMIOB_Adapter(string DeviceID);

        /// <summary>
        /// Gives a second lookup path for adapters by Guid, beside the DeviceID key that
        /// GetOrCreate and Find use.
        /// </summary>
        [OperationContract]
        CMIOB_Adapter FindCMIOB_Adapter2Guid(Guid guid);

        [OperationContract]
        CMIOB_Adapter[] GetCMIOB_AdapterList();

        // ********* Info.CMIOB_ComputerExtended Actions *********
        [OperationContract]
        CMIOB_ComputerExtended GetOrCreateCMIOB_ComputerExtended(Guid Guid);

        [OperationContract]
        CMIOB_ComputerExtended FindCMIOB_ComputerExtended(Guid Guid);

        [OperationContract]
        CMIOB_ComputerExtended[] GetCMIOB_ComputerExtendedList();

        // ********* Info.CMIOB_TR64Router Actions *********
        [OperationContract]
        CMIOB_TR64Router GetOrCreateCMIOB_TR64Router(string Serialnumber);

        [OperationContract]
        CMIOB_TR64Router FindCMIOB_TR64Router(string Serialnumber);

        [OperationContract]
        CMIOB_TR64Router[] GetCMIOB_TR64RouterList();

        // ********* Info.CMIOB_Connection Actions *********
        [OperationContract]
        CMIOB_Connection GetOrCreateCMIOB_Connection(ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid);

        /// <summary>
        /// eConnectionType travels with the key string, so the two together form the lookup key for
        /// connections.
        /// </summary>
        [OperationContract]
        CMIOB_Connection FindCMIOB_Connection(ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid);

        [OperationContract]
        CMIOB_Connection[] GetCMIOB_ConnectionList();

        // ********* Info.CMIOB_RASEntry Actions *********
        [OperationContract]
        CMIOB_RASEntry GetOrCreateCMIOB_RASEntry(Guid Guid);

        [OperationContract]
        CMIOB_RASEntry FindCMIOB_RASEntry(Guid Guid);

        [OperationContract]
        CMIOB_RASEntry[] GetCMIOB_RASEntryList();

        // ********* Info.CMIOB_WLanBssid Actions *********
        [OperationContract]
        CMIOB_WLanBssid GetOrCreateCMIOB_WLanBssid(MACAddress Bssid, string AdapterDeviceID);

        /// <summary>
        /// WLAN BSSID and profile records are keyed per adapter: the same BSSID or profile name
        /// under another AdapterDeviceID is a separate key.
        /// </summary>
        [OperationContract]
        CMIOB_WLanBssid FindCMIOB_WLanBssid(MACAddress Bssid, string AdapterDeviceID);

        [OperationContract]
        CMIOB_WLanBssid[] GetCMIOB_WLanBssidList();

        // ********* Info.CMIOB_WLanProfile Actions *********
        [OperationContract]
        CMIOB_WLanProfile GetOrCreateCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID);

        [OperationContract]
        CMIOB_WLanProfile FindCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID);

        [OperationContract]
        CMIOB_WLanProfile[] GetCMIOB_WLanProfileList();

        // ********* Info.CMIOB_UPnPDevice Actions *********
        [OperationContract]
        CMIOB_UPnPDevice GetOrCreateCMIOB_UPnPDevice(string UDN);

        [OperationContract]
        CMIOB_UPnPDevice FindCMIOB_UPnPDevice(string UDN);

        [OperationContract]
        CMIOB_UPnPDevice[] GetCMIOB_UPnPDeviceList();

        // ********* Info.CMIOB_MedienCenter Actions *********
        [OperationContract]
        CMIOB_MedienCenter GetOrCreateCMIOB_MedienCenter(string userName);

        [OperationContract]
        CMIOB_MedienCenter FindCMIOB_MedienCenter(string userName);

        [OperationContract]
        CMIOB_MedienCenter[] GetCMIOB_MedienCenterList();

        // ********* Info.CMIOB_MBDevice Actions *********
        [OperationContract]
        CMIOB_MBDevice GetOrCreateCMIOB_MBDevice(string userName);

        /// <summary>
        /// MBDevice records take a userName as their key here, as MedienCenter records do.
        /// </summary>
        [OperationContract]
        CMIOB_MBDevice FindCMIOB_MBDevice(string userName);

        [OperationContract]
        CMIOB_MBDevice[] GetCMIOB_MBDeviceList();

        // ********* Control Actions *********
        [OperationContract]
        void CleanUp();

        /// <summary>
        /// Takes a WithCallback flag in addition to returning the state, while GetState below only
        /// returns the state.
        /// </summary>
        [OperationContract]
        ManagerState GetAlive(bool WithCallback);

        [OperationContract]
        ManagerState GetState();
    } // interface IManagMIOBDatabase

    /// <summary>
    /// Both callback operations are one-way, so the service does not wait for the client when
    /// sending them.
    /// </summary>
    public interface IManagMIOBDatabaseCallback
    {
        [OperationContract(IsOneWay = true)]
         void IsInited(ManagerState State);
          [OperationContract(IsOneWay = true)]
         void IsAlive();
    }
}
