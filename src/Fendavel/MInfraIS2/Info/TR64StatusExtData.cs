using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// Extended router data read on ServiceCmd.ForceRouterAcquireExtData: the router's WLAN
    /// settings and its telephone numbers (VoIP and other).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TR64StatusExtData
    {
        [DataMember(Order = 1)]
        public Boolean WLANEnabled { get; set; }

        [DataMember(Order = 2)]
        public String WLANSSID { get; set; }

        [DataMember(Order = 3)]
        public String WLANBSSID { get; set; }

        /// <summary>
        /// The beacon type as the router reports it (e.g. "11i").
        /// </summary>
        [DataMember(Order = 4)]
        public String WLANBeacon { get; set; }

        /// <summary>
        /// Numbers (strings) that are used over VoIP.
        /// </summary>
        [DataMember(Order = 5)]
        public ArrayList VoIPEntries { get; set; }

        /// <summary>
        /// Numbers (strings) that are not used over VoIP.
        /// </summary>
        [DataMember(Order = 6)]
        public ArrayList NotVoIPEntries { get; set; }
    }
}
