// Typed access to the MViewStrings texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    internal static class MViewStrings
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string AnotherConfigStarted
        {
            get { return Get("AnotherConfigStarted"); }
        }

        internal static string CaptionEnterRouterPwd
        {
            get { return Get("CaptionEnterRouterPwd"); }
        }

        internal static string CaptionEnterRouterPwdFritzbox
        {
            get { return Get("CaptionEnterRouterPwdFritzbox"); }
        }

        internal static string CloseSetupBox
        {
            get { return Get("CloseSetupBox"); }
        }

        internal static string CloseSetupBoxSpeedport
        {
            get { return Get("CloseSetupBoxSpeedport"); }
        }

        internal static string ContinueIfIgnoreCheckBox
        {
            get { return Get("ContinueIfIgnoreCheckBox"); }
        }

        internal static string EasySupport
        {
            get { return Get("EasySupport"); }
        }

        internal static string ID_ConfigureESupportDialog_Activating
        {
            get { return Get("ID_ConfigureESupportDialog_Activating"); }
        }

        internal static string ID_ConfigureESupportDialog_Activation
        {
            get { return Get("ID_ConfigureESupportDialog_Activation"); }
        }

        internal static string ID_NetworkConfiguration
        {
            get { return Get("ID_NetworkConfiguration"); }
        }

        internal static string ID_Network_ReconnectWAN
        {
            get { return Get("ID_Network_ReconnectWAN"); }
        }

        internal static string ID_Network_RouterReboot
        {
            get { return Get("ID_Network_RouterReboot"); }
        }

        internal static string ID_RouterReboot_Fritz
        {
            get { return Get("ID_RouterReboot_Fritz"); }
        }

        internal static string ID_TestRouterCredentialsDialogContent
        {
            get { return Get("ID_TestRouterCredentialsDialogContent"); }
        }

        internal static string ID_TestRouterCredentialsDialogTitle
        {
            get { return Get("ID_TestRouterCredentialsDialogTitle"); }
        }

        internal static string ID_TestRouterCredentialsDialog_AnalyzeFB
        {
            get { return Get("ID_TestRouterCredentialsDialog_AnalyzeFB"); }
        }

        internal static string ID_TestRouterCredentialsDialog_Analyzes
        {
            get { return Get("ID_TestRouterCredentialsDialog_Analyzes"); }
        }

        internal static string InternetNotReachableBox
        {
            get { return Get("InternetNotReachableBox"); }
        }

        internal static string Network_Reboot
        {
            get { return Get("Network_Reboot"); }
        }

        internal static string Network_Reconnect
        {
            get { return Get("Network_Reconnect"); }
        }

        internal static string Network_RouterFoundButOffline
        {
            get { return Get("Network_RouterFoundButOffline"); }
        }

        internal static string Network_RouterReboot
        {
            get { return Get("Network_RouterReboot"); }
        }

        internal static string RouterNotRespondinBox
        {
            get { return Get("RouterNotRespondinBox"); }
        }
    }
}
