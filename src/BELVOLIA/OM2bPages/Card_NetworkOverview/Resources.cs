// Typed access to the Resources texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_NetworkOverview
{
    internal static class Resources
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string Descrip_Icon_Update_ProgressText
        {
            get { return Get("Descrip_Icon_Update_ProgressText"); }
        }

        internal static string Descrip_Icon_Update_ProgressTitle
        {
            get { return Get("Descrip_Icon_Update_ProgressTitle"); }
        }

        internal static string VMLCard_Network_Overview_Explorer_TextShare_Error
        {
            get { return Get("VMLCard_Network_Overview_Explorer_TextShare_Error"); }
        }

        internal static string VMLCard_Network_Overview_Explorer_TitleError
        {
            get { return Get("VMLCard_Network_Overview_Explorer_TitleError"); }
        }

        internal static string VMLCard_Network_Overview_NoWmpFound_Caption
        {
            get { return Get("VMLCard_Network_Overview_NoWmpFound_Caption"); }
        }

        internal static string VMLCard_Network_Overview_NoWmpFound_MessageBody
        {
            get { return Get("VMLCard_Network_Overview_NoWmpFound_MessageBody"); }
        }

        internal static string VMLCard_Network_Overview_UrlPatternRouter
        {
            get { return Get("VMLCard_Network_Overview_UrlPatternRouter"); }
        }

        internal static string VMLCard_Network_Overview_WorkerProgress_CheckForValueUpdate
        {
            get { return Get("VMLCard_Network_Overview_WorkerProgress_CheckForValueUpdate"); }
        }
    }
}
