// Typed access to the LocRes_Assembly texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    internal static class LocRes_Assembly
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string OfflineUpdater_LocalStaticFirmwareTransferUserIntentDateFormat
        {
            get { return Get("OfflineUpdater_LocalStaticFirmwareTransferUserIntentDateFormat"); }
        }

        internal static string Settings_ApplicationUpdate_AvailableNewFeaturesString
        {
            get { return Get("Settings_ApplicationUpdate_AvailableNewFeaturesString"); }
        }

        internal static string Settings_ApplicationUpdate_AvailableString
        {
            get { return Get("Settings_ApplicationUpdate_AvailableString"); }
        }

        internal static string Settings_ApplicationUpdate_DownloadFailedString
        {
            get { return Get("Settings_ApplicationUpdate_DownloadFailedString"); }
        }

        internal static string Settings_ApplicationUpdate_FailureHeader
        {
            get { return Get("Settings_ApplicationUpdate_FailureHeader"); }
        }

        internal static string Settings_ApplicationUpdate_FailureNeedInet
        {
            get { return Get("Settings_ApplicationUpdate_FailureNeedInet"); }
        }

        internal static string Settings_ApplicationUpdate_InstallString
        {
            get { return Get("Settings_ApplicationUpdate_InstallString"); }
        }

        internal static string Settings_ApplicationUpdate_InstalledString
        {
            get { return Get("Settings_ApplicationUpdate_InstalledString"); }
        }

        internal static string Settings_ApplicationUpdate_OMVersionVersionString
        {
            get { return Get("Settings_ApplicationUpdate_OMVersionVersionString"); }
        }

        internal static string Settings_ApplicationUpdate_Running
        {
            get { return Get("Settings_ApplicationUpdate_Running"); }
        }

        internal static string Settings_ApplicationUpdate_TryAgain
        {
            get { return Get("Settings_ApplicationUpdate_TryAgain"); }
        }

        internal static string Settings_ApplicationUpdate_UpToDateLastSync
        {
            get { return Get("Settings_ApplicationUpdate_UpToDateLastSync"); }
        }

        internal static string Settings_ApplicationUpdate_UptodateHeaderText
        {
            get { return Get("Settings_ApplicationUpdate_UptodateHeaderText"); }
        }

        internal static string Settings_BandwidthAtInet
        {
            get { return Get("Settings_BandwidthAtInet"); }
        }

        internal static string Settings_BandwidthAtInetLAN
        {
            get { return Get("Settings_BandwidthAtInetLAN"); }
        }

        internal static string Settings_BandwidthAtInetWLAN
        {
            get { return Get("Settings_BandwidthAtInetWLAN"); }
        }

        internal static string Settings_BandwidthAtSpeedport
        {
            get { return Get("Settings_BandwidthAtSpeedport"); }
        }

        internal static string Settings_BandwidthAtSpeedportLAN
        {
            get { return Get("Settings_BandwidthAtSpeedportLAN"); }
        }

        internal static string Settings_BandwidthAtSpeedportWLAN
        {
            get { return Get("Settings_BandwidthAtSpeedportWLAN"); }
        }

        internal static string Settings_BandwidthDownload
        {
            get { return Get("Settings_BandwidthDownload"); }
        }

        internal static string Settings_BandwidthUpload
        {
            get { return Get("Settings_BandwidthUpload"); }
        }

        internal static string Settings_CheckForUpdates
        {
            get { return Get("Settings_CheckForUpdates"); }
        }

        internal static string Settings_CheckForUpdatesHintLastRun
        {
            get { return Get("Settings_CheckForUpdatesHintLastRun"); }
        }

        internal static string Setttings_GeneralStart
        {
            get { return Get("Setttings_GeneralStart"); }
        }

        internal static string Setttings_NotificationActive
        {
            get { return Get("Setttings_NotificationActive"); }
        }

        internal static string Setttings_NotificationInactive
        {
            get { return Get("Setttings_NotificationInactive"); }
        }

        internal static string StartMRE_OFF
        {
            get { return Get("StartMRE_OFF"); }
        }

        internal static string StartMRE_ON
        {
            get { return Get("StartMRE_ON"); }
        }
    }
}
