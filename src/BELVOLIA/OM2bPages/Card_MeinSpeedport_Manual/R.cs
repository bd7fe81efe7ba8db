// Typed access to the R texts of this card. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands.
// R.S(name) is the hidden-string decoder of 053, handed on.
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual
{
    internal static class R
    {
        internal static string S(string name)
        {
            return global::R.S(name);
        }

        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string BELVOLIA_OM2_CD_MEINSPEEDPORT_PASSWORD_HEAD
        {
            get { return Get("BELVOLIA_OM2_CD_MEINSPEEDPORT_PASSWORD_HEAD"); }
        }

        internal static string BELVOLIA_OM2_SETTINGS_PRIVACY_IPUSAGE_HINT
        {
            get { return Get("BELVOLIA_OM2_SETTINGS_PRIVACY_IPUSAGE_HINT"); }
        }

        internal static string BELVOLIA_OM_SETTINGS_SPEEDPORT_FIRMWARE_CONTENT
        {
            get { return Get("BELVOLIA_OM_SETTINGS_SPEEDPORT_FIRMWARE_CONTENT"); }
        }

        internal static string BELVOLIA_OM_SETTINGS_SPEEDPORT_FIRMWARE_HEAD
        {
            get { return Get("BELVOLIA_OM_SETTINGS_SPEEDPORT_FIRMWARE_HEAD"); }
        }

        internal static string BELVOLIA_OM_SETTINGS_SPEEDPORT_MANUAL_HEAD
        {
            get { return Get("BELVOLIA_OM_SETTINGS_SPEEDPORT_MANUAL_HEAD"); }
        }

        internal static string BELVOLIA_OM_SETTINGS_SPEEDPORT_RESTART_HEAD
        {
            get { return Get("BELVOLIA_OM_SETTINGS_SPEEDPORT_RESTART_HEAD"); }
        }

        internal static string BELVOLIA_OM_SYNCSCREEN_ETA_MSGSTOLEAVELINK1
        {
            get { return Get("BELVOLIA_OM_SYNCSCREEN_ETA_MSGSTOLEAVELINK1"); }
        }

        internal static string TAHBBCD_OM2_CD_SETTINGS_SPEEDPORT_MANUAL_LINK
        {
            get { return Get("TAHBBCD_OM2_CD_SETTINGS_SPEEDPORT_MANUAL_LINK"); }
        }

        internal static string TAHBSTRC_OM2_SETTINGS_PRIVACY_ROUTER
        {
            get { return Get("TAHBSTRC_OM2_SETTINGS_PRIVACY_ROUTER"); }
        }

        internal static string TAHMITS_OM2_SETTINGS_SPEEDPORT_EASYSUPPORT_ACTIVATE
        {
            get { return Get("TAHMITS_OM2_SETTINGS_SPEEDPORT_EASYSUPPORT_ACTIVATE"); }
        }

        internal static string WIZ_SETS_OPTI_SETS_CARD_MAINTEXT_3NO
        {
            get { return Get("WIZ_SETS_OPTI_SETS_CARD_MAINTEXT_3NO"); }
        }

        internal static string WIZ_SETS_OPTI_SETS_PAGE_TITLE
        {
            get { return Get("WIZ_SETS_OPTI_SETS_PAGE_TITLE"); }
        }
    }
}
