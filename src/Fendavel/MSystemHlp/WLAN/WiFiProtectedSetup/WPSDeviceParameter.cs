using System;

namespace Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup
{
    /// <summary>
    /// The access point to set up with WPS (its SSID and device id) and the WLAN adapter to use.
    /// </summary>
    public class WPSDeviceParameter
    {
        public WPSDeviceParameter(string ssid, string deviceId, Guid adapterGuid)
        {
            SSID = ssid;
            DeviceID = deviceId;
            AdapterGuid = adapterGuid;
        }

        public string SSID { get; private set; }
        public string DeviceID { get; private set; }
        public Guid AdapterGuid { get; private set; }

        public override string ToString()
        {
            return string.Format("SSID '{0}', device {1}, adapter {2}", SSID, DeviceID, AdapterGuid);
        }
    }
}
