using System;
using System.Globalization;
using System.Net;
using Fendavel.MInfraIS2.Info;

namespace MCommon.Helper
{
    /// <summary>
    /// What a scanned network node (CMIOB_IPMac) is, as far as the views need to know it: whether it
    /// is still seen on one of this PC's adapters, which known router or device it is (from the HTTP
    /// detection of the service, see HttpInfo and HttpInfoSpecial), and the names shown for those
    /// devices; plus the formatting of IP addresses and share sizes for lists.
    /// </summary>
    public static class IPMacHelper
    {
        public const string FritzBoxName = "FRITZ!Box";
        public const string FritzBox3170Name = "FRITZ!Box WLAN 3170";
        public const string FritzBox3270Name = "FRITZ!Box WLAN 3270";
        public const string FritzBox3370Name = "FRITZ!Box WLAN 3370";
        public const string FritzBox7170Name = "FRITZ!Box Fon WLAN 7170";
        public const string FritzBox7270Name = "FRITZ!Box Fon WLAN 7270";
        public const string FritzBox7390Name = "FRITZ!Box Fon WLAN 7390";

        public const string SpeedportRouterName = "Speedport";
        public const string SpeedportLTERouterName = "Speedport LTE";
        public const string SpeedportLTE2_RouterName = "Speedport LTE II";
        public const string SpeedportW100BridgeName = "Speedport W 100 Bridge";
        public const string SpeedportW100BridgeRouterAdapter = "Speedport W 100 Bridge Router-Adapter";
        public const string SpeedportW100BridgeMediaReceiverAdapterName = "Speedport W 100 Bridge Media-Receiver-Adapter";
        public const string SpeedportW100RepeaterName = "Speedport W 100 Repeater";

        public const string SpeedportW102BasisName = "Speedport W 102 Basis";
        public const string SpeedportW102BridgeName = "Speedport W 102 Bridge";
        public const string SpeedportW102WLANAdapterName = "Speedport W 102 WLAN";
        public const string Speedphone700Name = "Speedphone 700";
        public const string LGNASName = "LG Network Storage";

        /// <summary>
        /// True when at least one adapter of this PC still sees the node.
        /// </summary>
        public static bool IsMinOneAdapterRefDetected(Adapter_RefList list)
        {
            if (list == null || list.adapters == null)
            {
                return false;
            }
            foreach (Adapter_Ref adapter in list.adapters)
            {
                if (adapter != null && adapter.IPMacVisibilityOnAdapter == Visibility.Detected)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool TitleContains(CMIOB_IPMac ipmac, string name)
        {
            return ipmac != null && ipmac.HttpInfo != null && ipmac.HttpInfo.StartPageTitle != null
                && ipmac.HttpInfo.StartPageTitle.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static HTTPSpecialDetectType SpecialType(HttpInfo httpInfo)
        {
            return (httpInfo != null && httpInfo.IsSpecialDetect) ? CMIOB_IPMac.HttpInfoAsSpecial(httpInfo).SpecialType : HTTPSpecialDetectType.none;
        }

        public static bool IsFritzBox(CMIOB_IPMac ipmac)
        {
            return ipmac != null && ipmac.HttpInfo != null
                && (ipmac.HttpInfo.Device == HTTPDeviceType.FRITZ_Box || TitleContains(ipmac, FritzBoxName));
        }

        public static bool IsSpeedportLTERouter(HttpInfo httpInfo)
        {
            return SpecialType(httpInfo) == HTTPSpecialDetectType.Speedport_LTE;
        }

        public static bool IsSpeedportLTERouter(CMIOB_IPMac ipmac)
        {
            return ipmac != null && IsSpeedportLTERouter(ipmac.HttpInfo);
        }

        public static bool IsSpeedportLTE2_Router(HttpInfo httpInfo)
        {
            return SpecialType(httpInfo) == HTTPSpecialDetectType.Speedport_LTE2;
        }

        public static bool IsSpeedportLTE2_Router(CMIOB_IPMac ipmac)
        {
            return ipmac != null && IsSpeedportLTE2_Router(ipmac.HttpInfo);
        }

        public static bool IsSpeedportW102Basis(CMIOB_IPMac ipmac)
        {
            return TitleContains(ipmac, SpeedportW102BasisName);
        }

        public static bool IsSpeedportW102Bridge(CMIOB_IPMac ipmac)
        {
            return TitleContains(ipmac, SpeedportW102BridgeName);
        }

        public static bool IsSpeedportW102WLANAdapter(CMIOB_IPMac ipmac)
        {
            return TitleContains(ipmac, SpeedportW102WLANAdapterName);
        }

        public static bool IsSpeedphone700(CMIOB_IPMac ipmac)
        {
            return TitleContains(ipmac, Speedphone700Name);
        }

        public static bool IsLGNAS(CMIOB_IPMac ipmac)
        {
            return TitleContains(ipmac, LGNASName);
        }

        /// <summary>
        /// An IPv4 address with each part three digits wide ("192.168.001.020"), so that addresses sort
        /// as text in numeric order; any other text is returned as it is (null as empty).
        /// </summary>
        public static string GetSortableIP(string ip)
        {
            IPAddress address;
            if (string.IsNullOrEmpty(ip) || !IPAddress.TryParse(ip, out address)
                || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
            {
                return ip ?? string.Empty;
            }
            byte[] b = address.GetAddressBytes();
            return string.Format("{0:D3}.{1:D3}.{2:D3}.{3:D3}", b[0], b[1], b[2], b[3]);
        }

        /// <summary>
        /// "free of total" in the largest unit that keeps the total at least 1, e.g. "1,5 GB frei von 2 GB"
        /// (formatted in the current culture).
        /// </summary>
        public static string GetShareExCombinedSizeString(long freeBytes, long totalBytes)
        {
            string[] units = { "Byte", "KB", "MB", "GB", "TB" };
            int unit = 0;
            double divisor = 1;
            while (unit < units.Length - 1 && totalBytes / (divisor * 1024) >= 1)
            {
                divisor *= 1024;
                unit++;
            }
            return string.Format(CultureInfo.CurrentCulture, "{0:0.#} {2} frei von {1:0.#} {2}",
                freeBytes / divisor, totalBytes / divisor, units[unit]);
        }
    }
}
