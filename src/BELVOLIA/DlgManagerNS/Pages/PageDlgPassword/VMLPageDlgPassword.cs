/*
 * Runs the router password page. It reads a DlgPasswordParameter, sets the visibility flags and
 * hint image of VMPageDlgPassword, and on load may show an overlay hint for a rejected password or
 * user name. Commands from the view model come back through OnCMDBtn_Save_SPEEDPORT_PWD, close and
 * ShowUserNameField; the first two hand off to the page manager, which records the dialog result.
 * Each lifecycle override forwards to the matching PageCalled* method of the manager. OnApply
 * first copies the entered values back into the parameter.
 */
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;

using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgPassword
{
    public class VMLPageDlgPassword : VMLPageBase
    {
        #region Member
        /// <summary>
        /// Set in OnInitPage from the running Application. It stays null if the application does
        /// not implement ITAHMAppModelMain, and it is passed to every HelperOverlayHelp created
        /// here.
        /// </summary>
        protected ITAHMAppModelMain _lorravexAppMM;
        /// <summary>
        /// A new helper replaces this one each time an overlay hint is shown, so only the latest is
        /// kept.
        /// </summary>
        HelperOverlayHelp _pHelperOverlay;
        #endregion Member

        #region Properties

        public DlgPasswordParameter param
        {
            get
            {
                return GetParam<DlgPasswordParameter>() as DlgPasswordParameter;
            }
        }

        /// <summary>
        /// the VM for this VML
        /// </summary>
        public VMPageDlgPassword vm
        {
            get { return GetVM<VMPageDlgPassword>() as VMPageDlgPassword; }
        }

        #endregion

        public override bool OnSetActive()
        {
            vm.Header.Value = param.Header;

            // Comparing with != true sends false, and also null if the flag is nullable, into the
            // first branch. That branch shows the password hint and hides both user-name controls;
            // otherwise only the user-name checkbox is offered and the field stays collapsed.
            if (param.Router.IsFritzbox != true)
            {
                vm.Speedport_PWD_Hint_Visibility.Value = Visibility.Visible;
                vm.Username_Field_Visibility.Value = Visibility.Collapsed;
                vm.UserName_Checkbox_Visibility.Value = Visibility.Collapsed;
                if (vm.Hint_Weitere_Hilfe_PWDImage != null)
                    vm.Hint_Weitere_Hilfe_PWDImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.WeitereHilfeImagespeedport_HinweisPasswort);
            }
            else
            {
                vm.UserName_Checkbox_Visibility.Value = Visibility.Visible;
                vm.Username_Field_Visibility.Value = Visibility.Collapsed;
                vm.Speedport_PWD_Hint_Visibility.Value = Visibility.Collapsed;

            }
            // OnlyPwd asks for the password alone, so the user-name checkbox is hidden for every router.
            if (param.dlgOption == DlgPassword.DlgPassword_Option.OnlyPwd)
                vm.UserName_Checkbox_Visibility.Value = Visibility.Collapsed;

            return base.PageCalledOnSetActive(this);
        }

        public override bool OnApply()
        {
            // ApplyChanges returns true on every path, so the manager's PageCalledOnApply decides
            // the result.
            if (!ApplyChanges())
                return false;
            return base.PageCalledOnApply(this);
        }

        public override void OnInitPage()
        {
            base.OnInitPage();
            _lorravexAppMM = System.Windows.Application.Current as ITAHMAppModelMain;
            base.PageCalledOnInitPage(this);
        }

        public override void OnLoaded()
        {
            // Both wrong-password options mark the password as existing and show an overlay hint.
            // The special-character option only changes the hint topic, unless a user name was
            // rejected too.
            if (param.dlgOption == DlgPassword.DlgPassword_Option.WRONG_PWD || param.dlgOption == DlgPassword.DlgPassword_Option.WRONG_PWD_SPECIAL_CHAR)
            {
                vm.InOutSecret_RouterPWD_In.PasswordExists.Value = true;

                VMOverlayHelpCMDParameter OverlayHelpPar = new VMOverlayHelpCMDParameter();
                OverlayHelpPar.PageID = PageIDDlgManager.PageDlgPassword;
                OverlayHelpPar.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD;

                if (param.dlgOption == DlgPassword.DlgPassword_Option.WRONG_PWD_SPECIAL_CHAR)
                {
                    OverlayHelpPar.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_SpecialChars;
                }

                // Inside this block the option test always holds, so the choice rests on
                // current_wrong_Username. With null or empty, the hint points at the password box.
                // Otherwise, e.g. WRONG_PWD_SPECIAL_CHAR with a stored user name, the topic is
                // overwritten to RouterPWD_or_Username and the hint points at the user-name
                // checkbox.
                if ((param.dlgOption == DlgPassword.DlgPassword_Option.WRONG_PWD || param.dlgOption == DlgPassword.DlgPassword_Option.WRONG_PWD_SPECIAL_CHAR)
                    && string.IsNullOrEmpty(param.current_wrong_Username))
                {
                    OverlayHelpPar.PlacementTarget = vm.UIElementPasswordbox;
                }
                else
                {
                    OverlayHelpPar.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_or_Username;
                    OverlayHelpPar.PlacementTarget = vm.UIElementRouter_Username_checkbox;

                    //Load the previously entered user name -> make an attempt
                    vm.UserName_IsChecked.Value = true;
                    vm.RouterUserName.Value = param.current_wrong_Username;
                    vm.Username_Field_Visibility.Value = Visibility.Visible;
                }

                // Needs the main VML from the manager and the application model from OnInitPage,
                // so OnInitPage must have run before OnLoaded.
                _pHelperOverlay = new HelperOverlayHelp(_PM.GetVMLMainBase(), _lorravexAppMM);
                _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDDlgManager>(OverlayHelpPar, DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager);
            }
            else if (param.dlgOption == DlgPassword.DlgPassword_Option.INIT || param.dlgOption == DlgPassword.DlgPassword_Option.LOADFROMCONFIG || param.dlgOption == DlgPassword.DlgPassword_Option.CHECK_PWDVERSION_IS_DEFAULT
                || param.dlgOption == DlgPassword.DlgPassword_Option.OnlyPwd)
            {
                // These options only put the focus in the password box, so the view must have set
                // UIElementPasswordbox by now.
                vm.UIElementPasswordbox.Focus();
            }
            base.OnLoaded();
        }

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);         
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return base.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }

        internal bool ApplyChanges()
        {
            vm.Header.Value = param.Header;

            // A null password leaves Password, Username and the save flag in the parameter
            // untouched; an empty string is still copied.
            if (vm.InOutSecret_RouterPWD_In.Passwd.Value != null)
            {
                param.Password = vm.InOutSecret_RouterPWD_In.Passwd.Value;

                // A null or empty user name, as left by ShowUserNameField(false), keeps whatever
                // Username the parameter already held.
                if (vm.RouterUserName != null && !string.IsNullOrEmpty(vm.RouterUserName.Value))
                {
                    param.Username = vm.RouterUserName.Value;
                }

                // The save checkbox starts ticked in VMPageDlgPassword, so this is true unless the
                // user clears it.
                param._saveinConfigIfsuccess = vm.SavePWD_IsChecked.Value;
            }


            return true;
        }

        internal void ShowUserNameField(bool showUserNameField)
        {
            if (showUserNameField)
            {
                vm.Username_Field_Visibility.Value = Visibility.Visible;
            }
            else
            {
                vm.Username_Field_Visibility.Value = Visibility.Collapsed;
                // Clearing the name keeps a hidden field from being copied into the parameter by
                // ApplyChanges.
                vm.RouterUserName.Value = null;
            }
        }

        internal void close()
        {
            // Goes to VMLPageDlgPasswordManag.ImformCmdReqCancel, which sets Result to Cancel in
            // dialog mode.
            _PM.ImformCmdReqCancel();
        }

        bool IsRouterPwdEmpty()
        {
            if (vm.InOutSecret_RouterPWD_In.Passwd.Value == null || vm.InOutSecret_RouterPWD_In.Passwd.Value.Length == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        internal void OnCMDBtn_Save_SPEEDPORT_PWD()
        {
            // An empty password does not close the dialog: null and zero-length both show the
            // empty-password hint at the password box and leave the page open.
            if (IsRouterPwdEmpty())
            {
                VMOverlayHelpCMDParameter OverlayHelpPar = new VMOverlayHelpCMDParameter();
                OverlayHelpPar.PageID = PageIDDlgManager.PageDlgPassword;
                OverlayHelpPar.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_EmptyPWD;
                OverlayHelpPar.PlacementTarget = vm.UIElementPasswordbox;
                _pHelperOverlay = new HelperOverlayHelp(_PM.GetVMLMainBase(), _lorravexAppMM);
                _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDDlgManager>(OverlayHelpPar, DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager);
            }
            else
            {
                // The manager sets Result to OK in dialog mode before the base apply handling.
                _PM.ImformCmdReqApplyOK();
            }
        }
    }
}
