/*
 * Page logic for the router WLAN configuration message page. Each time the page is activated, the
 * error message and icon are copied from the dialog parameter into the view model, and the export
 * link is shown when a profile is present. The export command writes that profile to a file the
 * user picks and reports a failure code in a message box. The other lifecycle callbacks forward to
 * the page manager.
 */
using Fendavel.MSystemHlp.WLAN;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using System;
using System.Windows.Controls;
namespace DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN
{
    public class VMLPageDlgMessageRouterCnfWLAN : VMLPageBase
    {
        public DlgMessageRouterCnfWLANParameter param
        {
            get
            {
                return GetParam<DlgMessageRouterCnfWLANParameter>();
            }
        }
        public VMPageDlgMessageRouterCnfWLAN vm
        {
            get
            {
                return GetVM<VMPageDlgMessageRouterCnfWLAN>();
            }
        }

        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// The link is only ever set to Visible here; it is not collapsed again when ProfileToWrite
        /// is null. This method reads param without a null check.
        /// </summary>
        public override bool OnSetActive()
        {
            vm.ErrorMessage.Value = param.ErrorMessage;
            vm.Icon.Value = param.MsgBoxImage;
            if (param.ProfileToWrite != null)
            {
                vm.CMDLinkExportVisibility.Value = System.Windows.Visibility.Visible;
            }
            return PageCalledOnSetActive(this);
        }
        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }


        /// <summary>
        /// Returns silently when there is no parameter or profile. The save dialog starts in the
        /// user's Personal folder. A cancelled dialog or an empty file name writes nothing.
        /// </summary>
        internal void OnCMDCnfWLANExport()
        {
            if ((param == null) || (param.ProfileToWrite == null))
            {
                return;
            }

            string fileName = string.Empty;
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string title = "Verbindungsassistent WLAN-Daten exportieren";
            string types = "Speedport Router Wlan Profile (*.bin)|*.bin|Alles (*.*)|*.*";

            if ((MWindowsFormsHlp.SaveFileDialog.Show(title, path, ref fileName, types)) && (!string.IsNullOrEmpty(fileName)))
            {
                var opRb = WlanApiHelper.WlanSetObleNorProfile(fileName, param.ProfileToWrite);
                // Any code other than ERROR_SUCCESS is shown in the message text, with SafeOwner()
                // as the owner window.
                if (opRb != Fendavel.MSystemHlp.OS.SystemErrorCodes.ERROR_SUCCESS)
                {
                    string msg = String.Format("Das WLAN-Datenprofil konnte nicht erzeugt werden.\n\n(Fehlercode {0})", opRb);
                    System.Windows.MessageBox.Show(SafeOwner(), msg, "Verbindungsassistent", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }
    }
}
