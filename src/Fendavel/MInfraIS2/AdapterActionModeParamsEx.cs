using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Action mode handed to the per-adapter agent (IAgentAdapter.ForceAdapterActionMode): the
    /// client's AdapterActionModeParams together with whether the master set is out of sync, as
    /// reported back by IManagAdapterCallback.SignalAdapterActionModeChanged.
    /// </summary>
    [DataContract]
    public sealed class AdapterActionModeParamsEx
    {
        [DataMember]
        public AdapterActionModeParams ActionModeParams;

        [DataMember]
        public bool MasterSetNotInSync;
    }
}
