using System;
using System.Linq;
using Fendavel.MInfraIS2.Info;

namespace MCommon.Helper
{
    /// <summary>
    /// The frequency band of an access point (CMIOB_WLanBssid, by the channels it is seen on) and
    /// the WLAN channels that a router may be set to in each band (2.4 GHz: 1-13, 5 GHz: the
    /// 20 MHz channels 36-64 and 100-140).
    /// </summary>
    public static class WLANBssidHelper
    {
        private static readonly uint[] _channels24GHz = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
        private static readonly uint[] _channels5GHz = { 36, 40, 44, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140 };

        public static uint[] Get24GHzChannels()
        {
            return (uint[])_channels24GHz.Clone();
        }

        public static uint[] Get5GHzChannels()
        {
            return (uint[])_channels5GHz.Clone();
        }

        /// <summary>True when the access point is seen on a channel of the 2.4 GHz band (1-14).</summary>
        public static bool Is24GHz(CMIOB_WLanBssid bssid)
        {
            return bssid != null && bssid.ChannelList != null && bssid.ChannelList.Any(c => c >= 1 && c <= 14);
        }

        /// <summary>True when the access point is seen on a channel of the 5 GHz band (36 and up).</summary>
        public static bool Is5GHz(CMIOB_WLanBssid bssid)
        {
            return bssid != null && bssid.ChannelList != null && bssid.ChannelList.Any(c => c >= 36);
        }
    }
}
