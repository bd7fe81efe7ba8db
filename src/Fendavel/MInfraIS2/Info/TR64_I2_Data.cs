using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TR64_I2_Data
    {
        /// <summary>
        /// 
        /// </summary>
        public TR64_I2_Data()
        { }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_XGFAST_WanIPConnection.GetStatusInfo()]
        /// </summary>
        [DataMember(Order = 1)]
        public TR64_I2_IP_CONNECTION_STATUS Status_WAN_IP { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DSL_WanPPPConnection.GetInfo()]
        /// </summary>
        [DataMember(Order = 1)]
        public RTR_CONNECTION_STATUS Status_DSL_PPP { get; set; }
    }
}
