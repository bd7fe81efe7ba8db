/*
 * Declares the duplex WCF contract of the adapter agent on top of the IAgentBase lifecycle.
 * StartScan hands over the current and previous adapter snapshots, their change set and a client
 * data root path, and ChangeEvent later pushes new snapshots along with an IPAddressesChange
 * value. The Force operations and setters return nothing, so any outcome can only come back
 * through IAgentAdapterCallback, whose operations are all one-way.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SystemNetwork;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// EnumMember serialises each value by its member name, so renaming a member breaks clients
    /// built against the old name.
    /// </summary>
    [DataContract]
    public enum IPAddressesChange
    {
        [EnumMember]
        None,
        [EnumMember]
        IP,
        [EnumMember]
        Gateway
    }

    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentAdapterCallback))]
    public interface IAgentAdapter : IAgentBase
    {
        [OperationContract]
        AgentReturn StartScan(
            CMIOB_Adapter CMIOB_Adapter,
            CMIOB_Adapter CMIOB_AdapterLast,
            AdapterInfoChanges AdaptInfoChanges,
            string SetClientDataRootPath
            );

        [OperationContract]
        AgentReturn ChangeEvent(
            CMIOB_Adapter CMIOB_AdapterAct,
            CMIOB_Adapter CMIOB_AdapterLast,
            AdapterInfoChanges AdaptInfoChanges,
            IPAddressesChange iPAddressesChange
            );

        [OperationContract]
        void ForceWLanRefresh(string ProfileName);

        [OperationContract]
        void ForceAdapterActionMode(AdapterActionModeParamsEx ActionModeParams);

        [OperationContract]
        void ForceRouterAcquireExtData();

        [OperationContract]
        void ForceRouterAcquireDeviceInfoData();

        [OperationContract]
        void ForceRouterAcquireHostList();

        [OperationContract]
        void ForceRouterAcquireEasySupportState();

        [OperationContract]
        void SetClientDataRootPath(string ClientDataRootPath);

        [OperationContract]
        void VolatileOverrideActionMode(ActionMode add2volActionState, ActionMode remove4volActionState);

        [OperationContract]
        void SetRouterTransferRateScanning(bool on);
}

    public interface IAgentAdapterCallback : IAgentBaseCallback
    {
        /// <summary>
        /// One-way: the service sends the result without waiting for a reply, and a failure in the
        /// client's handler is not reported back to it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void IPMacResult(IPMacResult IPMacResult);

        [OperationContract(IsOneWay = true)]
        void ScanErrors(int error);

        [OperationContract(IsOneWay = true)]
        void AdapterCountChange(string AdapterDeviceID, bool add);
    }
}
