/*
 * Defines the duplex contract between a caller and an adapter manager. The caller initialises it
 * with a data root path and scan mode, then starts, stops, reprioritises or aborts work, and the
 * manager reports back through the callback interface. ManagerState is also the status type
 * returned by the database and signal contracts.
 */
namespace Fendavel.MInfraIS2
{
    using System.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Only members marked EnumMember are serialised, so a new state without that mark could not
    /// cross the service boundary.
    /// </summary>
    [DataContract]
    public enum ManagerState 
    {
        [EnumMember]
        NotInit = 0,
        [EnumMember]
        Init = 1,
        [EnumMember]
        Error = 2
    }

    [ServiceContract(CallbackContract = typeof(IManagAdapterCallback), Namespace = "Fendavel.MInfraIS2")]
    public interface IManagAdapter
    {
        [OperationContract]
        bool Init(string ClientDataRootPath, ServiceScanModeParams ScanningMode);
        [OperationContract]
        bool Resume();
        [OperationContract]
        void Start();
        [OperationContract]
        void Stop();
        [OperationContract]
        void ChangePrio(int prio);
        [OperationContract]
        void Abort();
        [OperationContract]
        void Cleanup();
        [OperationContract]
        ManagerState GetAlive(bool WithCallback);
        /// <summary>
        /// One-way, so the caller gets no result or fault back and does not wait for the command to
        /// finish.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Command(ServiceCmd cmd, string Param1, string Param2);
        [OperationContract]
        void StartLEASpeedportFWUpgrade(Fendavel.MSystemHlp.Container.MACAddress mac, Fendavel.MSystemHlp.Container.MACAddress adapterMac, string FWPath);
    }

    public interface IManagAdapterCallback
    {
        [OperationContract(IsOneWay = true)]
        void PrioChanged();
        [OperationContract(IsOneWay = true)]
        void Database2WMIError(string str);
        [OperationContract(IsOneWay = true)]
        void IsAlive();
        /// <summary>
        /// Both states travel together so a listener can react to the transition and not just to
        /// the new value.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StateChanged(ManagerState newState, ManagerState oldState);
        [OperationContract(IsOneWay = true)]
        void SignalAdapterActionModeChanged(string DeviceID, AdapterActionModeParams ActionModeParams, bool MasterSetNotInSync);
    }
}
