/*
 * Declares reporting calls, split into Enqueue methods and Send methods; SendNow returns a bool,
 * while SendNowAysnc and the other Send calls return nothing.
 */
using System;

namespace ObmeRia.Model
{
    public interface IDorroLorReporting
    {
        void EnqueueDorroLorFollowRedirects(string uri, string category);

        /// <summary>
        /// Optional parameter defaults are compiled into each call site, so changing them here
        /// takes effect only after callers are rebuilt.
        /// </summary>
        bool SendNow(string uri, string label, bool allowEnqueue = true, bool ignoreConfigSetting = false);

        void SendNowAysnc(string uri, string category, bool allowEnqueue = true, bool ignoreConfigSetting = false);

        void EnqueueFAQFachglossar(Nullable<bool> inetAvailability);

        void EnqueueDorroLorCnfWLANChannelCalled();
        void EnqueueDorroLorCnfWLANChannelSuccess();

        void EnqueueDorroLorBandwidthTestCalled();
        void EnqueueDorroLorReepaterW100FirmwareupgradeSuccess();

        void SendMobileContractBooked();
        void SendMobileContractReactivated();
        void SendSpeedportTroubleshooting();
        void SendHotspotCredentialsSaved();
        void SendHotspotAuthenticating();
        void SendManualDownload();
        void SendSpeedportWLan();

        /// <summary>
        /// Marked Obsolete, so every call to it compiles with a warning.
        /// </summary>
        [Obsolete]
        void SendBrowserOpened();

        void SendHotSpotUsingIsActive();
        void SendHotSpotUsingIsInactive();
        void SendMobileOnlineDuringLastSignallingMonth();
    }
}
