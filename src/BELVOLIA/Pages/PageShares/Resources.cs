// Typed access to the Resources texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageShares
{
    internal static class Resources
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string TA_HM_XLAT_DLG_TachmAccessDenied
        {
            get { return Get("TA_HM_XLAT_DLG_TachmAccessDenied"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmActivateSharing
        {
            get { return Get("TA_HM_XLAT_DLG_TachmActivateSharing"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmActivateSharingFailure
        {
            get { return Get("TA_HM_XLAT_DLG_TachmActivateSharingFailure"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmActivateSharingHints
        {
            get { return Get("TA_HM_XLAT_DLG_TachmActivateSharingHints"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmAlreadyAssigned
        {
            get { return Get("TA_HM_XLAT_DLG_TachmAlreadyAssigned"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmAskDemountQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmAskDemountQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmCannotMountShareError
        {
            get { return Get("TA_HM_XLAT_DLG_TachmCannotMountShareError"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmCannotRemoveOwnShareQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmCannotRemoveOwnShareQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmCannotUnmountShareError
        {
            get { return Get("TA_HM_XLAT_DLG_TachmCannotUnmountShareError"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmDeactivateSharing
        {
            get { return Get("TA_HM_XLAT_DLG_TachmDeactivateSharing"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmDeactivateSharingHints
        {
            get { return Get("TA_HM_XLAT_DLG_TachmDeactivateSharingHints"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmDemoFolderContents
        {
            get { return Get("TA_HM_XLAT_DLG_TachmDemoFolderContents"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmDeviceInUseWarning
        {
            get { return Get("TA_HM_XLAT_DLG_TachmDeviceInUseWarning"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmDisableOwnShareQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmDisableOwnShareQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmDisableSharingFirewallWarningQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmDisableSharingFirewallWarningQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmEnableSharingFirewallChangeWarningQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmEnableSharingFirewallChangeWarningQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmEnableSharingSuccess
        {
            get { return Get("TA_HM_XLAT_DLG_TachmEnableSharingSuccess"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmExploreFolderDefaultTitle
        {
            get { return Get("TA_HM_XLAT_DLG_TachmExploreFolderDefaultTitle"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmInvalidPassword
        {
            get { return Get("TA_HM_XLAT_DLG_TachmInvalidPassword"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmModifyOwnShareRights_CurrentlyROChangeToRWQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmModifyOwnShareRights_CurrentlyROChangeToRWQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmModifyOwnShareRights_CurrentlyRWChangeToROQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmModifyOwnShareRights_CurrentlyRWChangeToROQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmMsgBoxTitle
        {
            get { return Get("TA_HM_XLAT_DLG_TachmMsgBoxTitle"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmNetworkListInvalid
        {
            get { return Get("TA_HM_XLAT_DLG_TachmNetworkListInvalid"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmOpenFilesWarning
        {
            get { return Get("TA_HM_XLAT_DLG_TachmOpenFilesWarning"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmPathBadFormat
        {
            get { return Get("TA_HM_XLAT_DLG_TachmPathBadFormat"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmPrinterRemoveOwnShareFailure
        {
            get { return Get("TA_HM_XLAT_DLG_TachmPrinterRemoveOwnShareFailure"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmReadingVerifyingSharingData
        {
            get { return Get("TA_HM_XLAT_DLG_TachmReadingVerifyingSharingData"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmRemovePrinterShareQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmRemovePrinterShareQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmRemoveShareQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmRemoveShareQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmSetSharingStateFailureErrorText
        {
            get { return Get("TA_HM_XLAT_DLG_TachmSetSharingStateFailureErrorText"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmSetSharingStateFailureQuestion
        {
            get { return Get("TA_HM_XLAT_DLG_TachmSetSharingStateFailureQuestion"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmWaitModifyOwnShareRightsProgressDlgText
        {
            get { return Get("TA_HM_XLAT_DLG_TachmWaitModifyOwnShareRightsProgressDlgText"); }
        }

        internal static string TA_HM_XLAT_DLG_TachmWaitRemoveOwnShareProgressDlgText
        {
            get { return Get("TA_HM_XLAT_DLG_TachmWaitRemoveOwnShareProgressDlgText"); }
        }
    }
}
