/*
 * Summary page for two service logins. On activation it reads each user name and verification
 * status from the configuration and pushes them to the view model. Each delete method clears a
 * user name and password and sets its status to unauthorized, writing through to both the
 * configuration and the view model. The page offers Finish only: Next is hidden and Back returns
 * false. A part of the view is shown only where WebDAV share mapping is supported.
 */
using System;
using System.Windows;
using Fendavel.MSystemHlp.OS;
using ObmeRia.Model;
using WizConnectionNS.Shared.MView;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using static ObmeRia.MView.BaseClasses.VMLPageManagBase;

namespace WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview
{
    public class VMLPageCnfSELROLIAServicesOverview : VMLPageBaseEx<VMPageCnfSELROLIAServicesOverview, WizConnectionParameter>
    {
        /// <summary>
        /// Set in OnSetActive. Until then the property setters below do nothing and the getters
        /// return fallbacks.
        /// </summary>
        private IConfiguration _config;

        private String _MedienCenterLogin = null;
        /// <summary>
        /// The getter caches the value on first read and gives "" without a configuration. The
        /// setter writes only to the configuration and the view model, so the cache is refreshed
        /// when OnSetActive resets it to null.
        /// </summary>
        private String MedienCenterLogin
        {
            get
            {
                if (_MedienCenterLogin == null)
                    _MedienCenterLogin = _config != null?_config.MedienCenterUser:"";
                return _MedienCenterLogin;
            }
            set
            {
                if (_config != null)
                {
                    _config.MedienCenterUser = value;
                    vm.MedienCenterLoginName = value;
                }
            }
        }

        private LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus _MedienCenterLoginValidity = LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
        /// <summary>
        /// Unlike the login names, this getter reads the configuration again on every call and
        /// falls back to Invalid_not_verified_yet.
        /// </summary>
        private LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus MedienCenterLoginValidity
        {
            get
            {
                _MedienCenterLoginValidity = _config != null?_config.MedienCenterLoginStatus:LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                return _MedienCenterLoginValidity;
            }
            set
            {
                if (_config != null)
                {
                    _config.MedienCenterLoginStatus = value;
                    vm.MedienCenterLoginStatus.Value = value;
                }
            }
        }

        private String _MeineDiensteLogin = null;
        private String MeineDiensteLogin
        {
            get
            {
                if (_MeineDiensteLogin == null)
                    _MeineDiensteLogin = _config != null?_config.MeineDiensteUser:"";
                return _MeineDiensteLogin;
            }
            set
            {
                if (_config != null)
                {
                    _config.MeineDiensteUser = value;
                    vm.MeineDiensteLoginName = value;
                }
            }
        }

        private LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus _MeineDiensteLoginValidity;
        private LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus MeineDiensteLoginValidity
        {
            get
            {
                // The fallback here is Invalid_unauthorized_login_data, unlike the MedienCenter
                // status.
                _MeineDiensteLoginValidity = _config != null?_config.MeineDiensteLoginStatus:LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data;
                return _MeineDiensteLoginValidity;
            }
            set
            {
                if (_config != null)
                {
                    _config.MeineDiensteLoginStatus = value;
                    vm.MeineDiensteLoginStatus.Value = value;
                }
            }
        }

        public VMLPageCnfSELROLIAServicesOverview()
        {
        }

        /// <summary>
        /// Dereferences _config directly, so OnSetActive must have set it first. The status is set
        /// last, after the name and password are cleared.
        /// </summary>
        internal void deleteMedienCenterLogin()
        {
            MedienCenterLogin = "";
            _config.MedienCenterPassword = "";
            MedienCenterLoginValidity = LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data;
        }

        internal void deleteMeineDiensteLogin()
        {
            MeineDiensteLogin = "";
            _config.MeineDienstePassword = "";
            MeineDiensteLoginValidity = LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data;
        }

		public override void OnInitPage() {
			base.OnInitPage();
			PageCalledOnInitPage(this);
            
            // Decided once at initialization by MapDrive, not on each activation.
            vm.VisibleOnVistaWin7Visibility.Value = MapDrive.IsWebDAVShareMappingSupported() ? Visibility.Visible : Visibility.Collapsed;
        }

        public override bool OnSetActive() {
            try {
                ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;
                // When Application.Current is not an ITAHMAppModelMain, the call on null throws
                // NullReferenceException, which is caught below.
                _config = ((IOM2b_ModelMain)lorravexApp).GetIConfiguration();

                // Clearing both caches makes the getters below read the configuration again, not
                // keep values from an earlier visit.
                _MeineDiensteLogin = _MedienCenterLogin = null;

                vm.MedienCenterLoginStatus.Value = MedienCenterLoginValidity;
                vm.MedienCenterLoginName = MedienCenterLogin;
                vm.MeineDiensteLoginStatus.Value = MeineDiensteLoginValidity;
                vm.MeineDiensteLoginName = MeineDiensteLogin;

                _PM.SetWizardButtons (PageManagWizButtonsFlags.wbuttFinish);

                // Hides Next and shows an enabled Finish button with its own label.
                _PM.OnRealizeBottomButton (NavigBottomBtnID.NavNext, new NavigBottomParameter (null, Visibility.Collapsed, false, false, false));
                _PM.OnRealizeBottomButton (NavigBottomBtnID.NavFinish, new NavigBottomParameter ("Fertigstellen", Visibility.Visible, true, false, false));

                return PageCalledOnSetActive (this);
            }
            catch (NullReferenceException) {
            }
			// Reached only after a NullReferenceException in the block above, and the page then
			// reports failure.
			return false;
		}

		public override void OnShowPage() {
			PageCalledOnShowPage (this);
		}

		public override bool OnKillActive() {
			return PageCalledOnKillActive (this);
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

		public override bool OnNext() {
			return PageCalledOnNext (this);
		}

		/// <summary>
		/// Returns false without calling PageCalledOnBack, unlike the other handlers.
		/// </summary>
		public override bool OnBack() {
			return false;
		}

		public override bool OnFinish() {
			return PageCalledOnFinish (this);
		}
    }
}
