// The program's application settings (their designer file and app.config are not in the repository): the browser
// the router redirect page opens in, and the addresses of the pages the error assistant opens when a connection
// failed. The addresses are the operator's and not known here; they are set in the program's .config file.
using System.Configuration;

namespace BELVOLIA.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("iexplore.exe")]
        public string DefaultBrowser
        {
            get { return (string)this["DefaultBrowser"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string FAILED_VISIT_SERVER_ADDRESS
        {
            get { return (string)this["FAILED_VISIT_SERVER_ADDRESS"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string WLAN_FAILED_VISIT_SERVER_ADDRESS
        {
            get { return (string)this["WLAN_FAILED_VISIT_SERVER_ADDRESS"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string WLAN_ACC_V2_FAILED_VISIT_SERVER_ADDRESS
        {
            get { return (string)this["WLAN_ACC_V2_FAILED_VISIT_SERVER_ADDRESS"]; }
        }
    }
}
