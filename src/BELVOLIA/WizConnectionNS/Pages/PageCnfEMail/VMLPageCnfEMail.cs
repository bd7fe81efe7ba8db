/*
 * Wizard page logic for entering an e-mail account. OnSetActive loads the stored user and password
 * from the application's configuration into the view model. OnNext and OnFinish both call
 * ApplyChanges first, which validates the address and writes the values back, and they stay on the
 * page when it fails. The other lifecycle overrides pass straight to the matching PageCalled
 * handlers. The view model's command ends in OnCMDConnectedNewEMailAddr, which opens a help page
 * in a browser.
 */
using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using DlgManagerNS;
using WizConnectionNS.Shared.MView;
using ObmeRia.View.Controls;
using static ObmeRia.MView.BaseClasses.VMLPageManagBase;

namespace WizConnectionNS.Pages.PageCnfEMail {
    public class VMLPageCnfEMail : VMLPageBaseEx<VMPageCnfEMail, WizConnectionParameter> {
        public override void OnInitPage() {
			base.OnInitPage();
			PageCalledOnInitPage(this);
        }

        public override bool OnSetActive() {
			// This runs before Secret is assigned below, and ApplyChanges later reads the password
			// and its changed flag through PasswordBoxDB.
			vm.PasswordBoxDB = vm.InOutSecret;

            if (param._startMode == WizConnectionStartMode.CnfWlanProfHS) {
                _PM.SetWizardButtons (PageManagWizButtonsFlags.wbuttFinish);
            }
            else {
                _PM.SetWizardButtons (PageManagWizButtonsFlags.wbuttFinish);
            }

            // If the application object is not an ITAHMAppModelMain, the cast yields null and the
            // view model keeps its current values.
            ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;

            if(null != lorravexApp) {
                IConfiguration conf = lorravexApp.GetIConfiguration ();

                if(null != conf) {
                    vm.EMailUser.Value = conf.EMailUser;
                    // The Secret setter marks a non-empty password as existing and clears its
                    // changed flag, so an untouched password is not written back on finish.
                    vm.Secret = conf.EMailKennwort;
                }
            }

			return PageCalledOnSetActive (this);
		}

        public override bool OnKillActive() {
			return PageCalledOnKillActive (this);
		}

        /// <summary>
        /// If ApplyChanges returns false, the wizard stays on this page.
        /// </summary>
        public override bool OnNext() {
            if (ApplyChanges() == false) {
                return false;
            }

            return PageCalledOnNext (this);
		}

        public override bool OnFinish() {
            if(ApplyChanges () == false) {
                return false;
            }

            return PageCalledOnFinish (this);
		}
        
        public override void OnShowPage() {
			PageCalledOnShowPage (this);
		}

        public override void OnHidePage() {
			PageCalledOnHidePage (this);
		}

        public override void OnCleanupPage() {
			PageCalledOnCleanupPage (this);
		}

        public override bool OnQueryIsModified() {
			return PageCalledOnQueryIsModified (this);
		}

        public override bool OnQueryCancel() {
			return PageCalledOnQueryCancel (this);
		}

        public override void OnCancel() {
			PageCalledOnCancel (this);
		}

        public override bool OnApply() {
			return PageCalledOnApply (this);
		}

        public override void OnOK() {
			PageCalledOnOK (this);
		}

        public override bool OnBack() {
			return PageCalledOnBack (this);
		}

        /// <summary>
        /// Returns false with no message when vm or the address is null, and false with an error
        /// box when the address fails validation. Otherwise it returns true, even when there is no
        /// application model or configuration and nothing gets saved. The password is written only
        /// when ExistingPasswdWasChanged is true. For example, a user who loads a stored password
        /// and edits only the address leaves the stored password unchanged.
        /// </summary>
        internal bool ApplyChanges() {
			bool ret = false;

            if (vm != null && vm.EMailUser.Value != null) {
                if (!HelperValidateEMail.ValidateEmail(vm.EMailUser.Value)) {
                    MessageBox.Show(this.SafeOwner(), "Online Manager", "Bitte geben Sie eine gültige E-Mail-Adresse ein.",
                                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return ret;
                }
            }
            else {
                return ret;
            }

            ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;

            if (null != lorravexApp) {
                IConfiguration conf = lorravexApp.GetIConfiguration ();

                if(null != conf) {
                    conf.EMailUser = vm.EMailUser.Value;

                    if(vm.PasswordBoxDB.ExistingPasswdWasChanged.Value == true) {
                        conf.EMailKennwort = vm.PasswordBoxDB.Passwd.Value;
                    }
                }
            }

			ret = true;

			return ret;
		}

        /// <summary>
        /// Opens a fixed page through the application's BrowserStarter with SafeOwner as the owner
        /// window. It does nothing when the application is not an ITAHMAppModelMain.
        /// </summary>
        internal void OnCMDConnectedNewEMailAddr() {
            ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;

            if (null != lorravexApp) {
                lorravexApp.BrowserStarter ("http://www.isp.example/service/redir/netzmanager_email_einrichten.htm", SafeOwner());
            }
        }
    }
}
