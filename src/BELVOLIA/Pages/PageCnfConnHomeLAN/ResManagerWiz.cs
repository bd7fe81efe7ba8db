// Typed access to the wizard texts this page shows. Their resource table is not in the repository: each text is
// read by its name from the program's language dictionaries; while they lack it, the name itself stands.
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageCnfConnHomeLAN
{
    internal static class ResManagerWiz
    {
        internal enum R
        {
            ConnSetting_Adapter_Details_Of,
            LORRAVEX_ConnSetting_Adapter_Details
        }

        internal static string GetWizString(R id)
        {
            string key = id.ToString();
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }
    }
}
