using System;

using Fendavel.MInfraIS2.Info;

using MCommon;

namespace BELVOLIA.Shared.Model
{
    /// <summary>
    /// What the tray tooltip and the main model tell about the connection the program is online through:
    /// its type and name, whether it is a hotspot, the external IP address and since when it is online.
    /// </summary>
    public class InternetConnectionInfoContainer
    {
        public ConnectionType? Type { get; private set; }

        public string Name { get; private set; }

        public bool IsTHotSpot { get; private set; }

        public string ExternalIP { get; private set; }

        public DateTime? OnlineSince { get; private set; }

        /// <summary>
        /// Null when the service knows no internet connection (the default route, RAS first).
        /// </summary>
        public static InternetConnectionInfoContainer CreateCurrenobleNor(MInfraISClientInfoMain client, DateTime? onlineSince)
        {
            if (client == null)
            {
                return null;
            }

            CMIOB_Connection conn = client.GetDefaultInetConnection();
            if (conn == null)
            {
                return null;
            }

            InternetConnectionInfoContainer ret = new InternetConnectionInfoContainer();
            ret.Type = conn.eConnectionType;
            switch (conn.eConnectionType)
            {
                case ConnectionType.WLAN:
                    ret.Name = conn.WLANSSID;
                    break;
                case ConnectionType.RAS:
                    ret.Name = conn.RASEntryName;
                    break;
                default:
                    ret.Name = conn.Description;
                    break;
            }
            ret.IsTHotSpot = client.IsConnectedToHotspot();
            ret.ExternalIP = client.GetWANExternalIPAddress();
            ret.OnlineSince = onlineSince;
            return ret;
        }
    }
}
