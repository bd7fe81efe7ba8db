// Typed access to the NLS texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageSystemDiag
{
    internal static class NLS
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string BlockingErorInfosOut
        {
            get { return Get("BlockingErorInfosOut"); }
        }

        internal static string BrowserNotFound
        {
            get { return Get("BrowserNotFound"); }
        }

        internal static string CurrentTest
        {
            get { return Get("CurrentTest"); }
        }

        internal static string DSLPort
        {
            get { return Get("DSLPort"); }
        }

        internal static string Diagnose
        {
            get { return Get("Diagnose"); }
        }

        internal static string DiagnoseBrowser
        {
            get { return Get("DiagnoseBrowser"); }
        }

        internal static string DiagnoseDefaultBrowserName
        {
            get { return Get("DiagnoseDefaultBrowserName"); }
        }

        internal static string DiagnoseDefaultBrowserPath
        {
            get { return Get("DiagnoseDefaultBrowserPath"); }
        }

        internal static string DiagnoseDefaultEmailClient
        {
            get { return Get("DiagnoseDefaultEmailClient"); }
        }

        internal static string DiagnoseErrorHistory
        {
            get { return Get("DiagnoseErrorHistory"); }
        }

        internal static string DiagnoseErrorHistory_ErrorCodeN
        {
            get { return Get("DiagnoseErrorHistory_ErrorCodeN"); }
        }

        internal static string DiagnoseErrorHistory_ErrorMessageN
        {
            get { return Get("DiagnoseErrorHistory_ErrorMessageN"); }
        }

        internal static string DiagnoseErrorHistory_TimeStampN
        {
            get { return Get("DiagnoseErrorHistory_TimeStampN"); }
        }

        internal static string DiagnoseErrors
        {
            get { return Get("DiagnoseErrors"); }
        }

        internal static string DiagnoseInfo_NO_WRITE_DIAGFILE
        {
            get { return Get("DiagnoseInfo_NO_WRITE_DIAGFILE"); }
        }

        internal static string DiagnoseInternetKeyInfoDataExisting
        {
            get { return Get("DiagnoseInternetKeyInfoDataExisting"); }
        }

        internal static string DiagnoseInternetNummer
        {
            get { return Get("DiagnoseInternetNummer"); }
        }

        internal static string DiagnoseKeinAktivesRAS
        {
            get { return Get("DiagnoseKeinAktivesRAS"); }
        }

        internal static string DiagnoseKeineNetzwerkAdapter
        {
            get { return Get("DiagnoseKeineNetzwerkAdapter"); }
        }

        internal static string DiagnoseMail
        {
            get { return Get("DiagnoseMail"); }
        }

        internal static string DiagnoseMeineDienste
        {
            get { return Get("DiagnoseMeineDienste"); }
        }

        internal static string DiagnoseMeineDienste_CURRENT_BASICFW_VERSION
        {
            get { return Get("DiagnoseMeineDienste_CURRENT_BASICFW_VERSION"); }
        }

        internal static string DiagnoseMeineDienste_CURRENT_ROUTERFW_VERSION
        {
            get { return Get("DiagnoseMeineDienste_CURRENT_ROUTERFW_VERSION"); }
        }

        internal static string DiagnoseMeineDienste_NO_DISTINCT_KEYS
        {
            get { return Get("DiagnoseMeineDienste_NO_DISTINCT_KEYS"); }
        }

        internal static string DiagnoseMeineDienste_ROUTERFW_UPDATE_CHECK_DATE
        {
            get { return Get("DiagnoseMeineDienste_ROUTERFW_UPDATE_CHECK_DATE"); }
        }

        internal static string DiagnoseMeineDienste_WAS_ROUTERFW_UPDATED
        {
            get { return Get("DiagnoseMeineDienste_WAS_ROUTERFW_UPDATED"); }
        }

        internal static string DiagnoseNetzStatus
        {
            get { return Get("DiagnoseNetzStatus"); }
        }

        internal static string DiagnoseNetzStatusTooltip
        {
            get { return Get("DiagnoseNetzStatusTooltip"); }
        }

        internal static string DiagnoseNetzwerk
        {
            get { return Get("DiagnoseNetzwerk"); }
        }

        internal static string DiagnoseNetzwerkNr
        {
            get { return Get("DiagnoseNetzwerkNr"); }
        }

        internal static string DiagnoseNoErrorsFound
        {
            get { return Get("DiagnoseNoErrorsFound"); }
        }

        internal static string DiagnoseProcessorHeadline
        {
            get { return Get("DiagnoseProcessorHeadline"); }
        }

        internal static string DiagnoseRAS
        {
            get { return Get("DiagnoseRAS"); }
        }

        internal static string DiagnoseRouter
        {
            get { return Get("DiagnoseRouter"); }
        }

        internal static string DiagnoseRouterNummer
        {
            get { return Get("DiagnoseRouterNummer"); }
        }

        internal static string DiagnoseServispack
        {
            get { return Get("DiagnoseServispack"); }
        }

        internal static string DiagnoseStartedWithLocalAdminPriviledges
        {
            get { return Get("DiagnoseStartedWithLocalAdminPriviledges"); }
        }

        internal static string DiagnoseSuccessful
        {
            get { return Get("DiagnoseSuccessful"); }
        }

        internal static string DiagnoseSystemheadline
        {
            get { return Get("DiagnoseSystemheadline"); }
        }

        internal static string DiagnoseTxtFileName
        {
            get { return Get("DiagnoseTxtFileName"); }
        }

        internal static string DiagnoseWindowsOSVersion
        {
            get { return Get("DiagnoseWindowsOSVersion"); }
        }

        internal static string Error
        {
            get { return Get("Error"); }
        }

        internal static string GettingComputerinformations
        {
            get { return Get("GettingComputerinformations"); }
        }

        internal static string GettingNetworkInformations
        {
            get { return Get("GettingNetworkInformations"); }
        }

        internal static string GettingPartnerInformations
        {
            get { return Get("GettingPartnerInformations"); }
        }

        internal static string GettingProcessorinformations
        {
            get { return Get("GettingProcessorinformations"); }
        }

        internal static string GettingRasInformations
        {
            get { return Get("GettingRasInformations"); }
        }

        internal static string HardDrivesOnThisComputer
        {
            get { return Get("HardDrivesOnThisComputer"); }
        }

        internal static string IPAdress0
        {
            get { return Get("IPAdress0"); }
        }

        internal static string KeinAktiverRouterVorhanden
        {
            get { return Get("KeinAktiverRouterVorhanden"); }
        }

        internal static string LTEModem
        {
            get { return Get("LTEModem"); }
        }

        internal static string LoadingComputerinformationsFailed
        {
            get { return Get("LoadingComputerinformationsFailed"); }
        }

        internal static string LoginScheiterte
        {
            get { return Get("LoginScheiterte"); }
        }

        internal static string MailNotfound
        {
            get { return Get("MailNotfound"); }
        }

        internal static string NO
        {
            get { return Get("NO"); }
        }

        internal static string NotAvailable
        {
            get { return Get("NotAvailable"); }
        }

        internal static string RAMOnThisComputer
        {
            get { return Get("RAMOnThisComputer"); }
        }

        internal static string RASVerbindung
        {
            get { return Get("RASVerbindung"); }
        }

        internal static string SelectDiagTxtFileName
        {
            get { return Get("SelectDiagTxtFileName"); }
        }

        internal static string TxtFilter
        {
            get { return Get("TxtFilter"); }
        }

        internal static string YES
        {
            get { return Get("YES"); }
        }

        internal static string str00007
        {
            get { return Get("str00007"); }
        }

        internal static string str00008
        {
            get { return Get("str00008"); }
        }

        internal static string str00009
        {
            get { return Get("str00009"); }
        }

        internal static string str00010
        {
            get { return Get("str00010"); }
        }

        internal static string str00011
        {
            get { return Get("str00011"); }
        }
    }
}
