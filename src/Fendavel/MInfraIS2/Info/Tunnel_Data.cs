using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class Tunnel_Data
    {
        /// <summary>
        /// 
        /// </summary>
        public Tunnel_Data()
        { 
        
        }

        /// <summary>
        /// [Disabled]<br />
        /// [Enabling]<br />
        /// [Enabled]<br />
        /// [Enabled_PairedSlave]<br />
        /// [Enabled_NotPairedSlave]<br />
        /// [Updating]<br />
        /// [Terminated]<br />
        /// [Terminating]<br />
        /// [Error]
        /// </summary>
        [DataMember(Order = 1)]
        public String Status { get; set; }

        /// <summary>
        /// For autobandwidth testing: If the number of bonded lines is changed then a reload of
        /// the tunnel with a new value may be necessary.
        /// <li>addStaticBonding    A lost of the DSL line will cause the tunnel to shutdown.</li>
        /// <li>autoBandwidthDetect A DSL line might be excluded from the bonding definition a
        ///    while. Reentering of line is detected and done.</li>
        /// </summary>
        [DataMember(Order = 2)]
        public String BondingMode { get; set; }

        /// <summary>
        /// For autobandwidth testing: timer within tunnel status Error.<br />
        /// For autobandwidth testing: control parameter for autoBandwidthDetect timer.<br />
        /// The parameter can switch also the autoBandwidthDetect to staticBonding mode<br />
        /// (reset to 0).<br />
        /// "Pending" timer solution is removed because it might disturb the status handling.
        /// </summary>
        [DataMember(Order = 3)]
        public UInt32 AvailableBW { get; set; }

        /// <summary>
        /// Status information about reasons for connection state shutdowns.<br />
        /// Empty string means no error.<br />
        /// NumberOfTunnelTerminations counter will not be increased if the reason for<br />
        /// shutdown is "Local tunnel has been terminated".
        /// </summary>
        [DataMember(Order = 4)]
        public String LastErrorInfo { get; set; }
    }
}
