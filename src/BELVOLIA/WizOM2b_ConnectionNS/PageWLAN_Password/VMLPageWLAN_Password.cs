/*
 * Drives the WLAN password page of the connection wizard. On load it picks which inputs (SSID,
 * password) are visible and sets the title and back button. These follow from the selected
 * connection and the wizard mode in the shared parameter, and the page also shows a localized help
 * overlay for an earlier dial error. Save validates the inputs, writes password, SSID and the
 * WLAN_Dial_Create_Profile result into that parameter, and asks the page manager to finish; Close
 * finishes with Ok instead. Except for a hidden network still lacking an SSID, an error mode is
 * consumed once: after its overlay is shown, the mode falls back to SHOW_WLAN_LIST and
 * ErrorDescription is cleared.
 */
#region using
using System.Windows;
using ObmeRia.Model;
using ObmeRia.MView;
using WizOM2b_ConnectionNS.Shared.MView;
using ObmeRia.View.Helper;
using ObmeRia.View;
using ObmeRia.View.Controls;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObmeRia.MView.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using System;
using System.Windows.Media;
using WizOM2b_ConnectionNS.Shared.View.Helper;


#endregion

namespace WizOM2b_ConnectionNS.PageWLAN_Password
{
    public class VMLPageWLAN_Password : VMLPageBaseEx<VMPageWLAN_Password, WizOM2b_ConnectionParameter>
    {
        #region Construction / Destruction

        /// <summary>
        /// The application object seen through the model-main interface. It is fetched in
        /// OnInitPage and is null if the application does not implement the interface; each overlay
        /// helper created on this page receives it.
        /// </summary>
        protected IOM2b_ModelMain _om2bMM;


        #endregion

        #region Commandhandling

        /// <summary>
        /// Unlike Save, stores Ok as the result and takes no password or SSID from the page before
        /// requesting finish.
        /// </summary>
        internal void OnCMDBtn_Wizzard_Close()
        {
            this.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.Ok;
            this._PM.ImformCmdReqFinish();
        }

        internal void OnCMDBtn_Wizzard_Back()
        {
            _PM.ImformCmdReqBack();
        }

        /// <summary>
        /// Copy of the password submitted by the last successful Save.
        /// </summary>
        private string pwd;

        /// <summary>
        /// Reset on each activation in OnSetActive; while it is false, OnLoaded rebuilds the
        /// password state, the error display and the overlays.
        /// </summary>
        private bool bPasswortErrorShown = false;
        #endregion

        #region VML
        /// <summary>
        /// Helper for the current overlay; each overlay shown creates a new one and replaces this
        /// reference.
        /// </summary>
        private ObmeRia.MView.Helper.HelperOverlayHelp _pHelperOverlay;
        public override void OnInitPage()
        {
            base.OnInitPage();

            // The 'as' cast yields null when the running application does not implement
            // IOM2b_ModelMain.
            _om2bMM = Application.Current as IOM2b_ModelMain;

            this.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // May be null before the first activation; OnKillActive replaces it with a new empty
            // holder, which this refills on the next activation.
            if (null != vm.Hint_Weitere_Hilfe_PWDImage)
            {
                vm.Hint_Weitere_Hilfe_PWDImage.Value = (ImageSource)ImageLoaderExt.GetImageFromEnum(ImagesEnum.eInfoManagementAddInfoN);
            }

            WizOM2b_ConnectionParameter _params = this.GetParam<WizOM2b_ConnectionParameter>();

            // Lets OnLoaded redo its password and error setup for this activation.
            bPasswortErrorShown = false;
            return this.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            this.PageCalledOnShowPage(this);
        }



        public override void OnLoaded()
        {
            // Defaults are password input shown and SSID input hidden; the branches below override
            // them per encryption type and wizard mode.
            vm.SSIDInputVisibility.Value = Visibility.Collapsed;
            vm.PassInputVisibility.Value = Visibility.Visible;

            // Open networks take no key, so the password input is hidden; Save also skips the
            // empty-password check for them.
            if (this.param.SelectedConnection.Encrypt == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open)
            {
                vm.PassInputVisibility.Value = Visibility.Collapsed;
            }

            var _privParam = _param as WizOM2b_ConnectionParameter;

            // For a hidden placeholder entry, the SSID box is prefilled with whatever SSID that
            // entry carries, which may be empty.
            if (_privParam.SelectedConnection.IsHiddenFake)
            {
                vm.WLAN_SSID.Value = _privParam.SelectedConnection.WLANSSID;
            }

            // The title quotes the SSID when one is known and otherwise uses a generic text.
            if (!string.IsNullOrEmpty(_privParam.SelectedConnection.WLANSSID))
            {
                vm.pageTitel.Value = "MIT „" + _privParam.SelectedConnection.WLANSSID + "“ VERBINDEN";
            }
            else
            {
                vm.pageTitel.Value = "MIT WLAN VERBINDEN";
            }

            // The page was entered straight to key entry without an error, so back navigation is
            // hidden. The mode is reset to SHOW_WLAN_LIST so that this branch runs only once.
            if (_privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_WITHOUT_ERROR)
            {
                vm.BackbuttonVisibility.Value = Visibility.Collapsed;
                _privParam._WizzardMode = WizOM2b_ConnectionParameter_WizzardMode.SHOW_WLAN_LIST;

                vm.UIElementPasswordbox.Focus();
            }

            // Key entry for a hidden network also hides the back button but keeps the mode, so the
            // SSID branch further down still sees it.
            if (_privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR)
            {
                vm.BackbuttonVisibility.Value = Visibility.Collapsed;
            }

            // Skipped entirely once bPasswortErrorShown is true, which leaves the current inputs
            // and error display untouched.
            if (bPasswortErrorShown == false)
            {
                //Password
                if (_privParam.lastPwd != null)
                {
                    this.vm.InOutSecret_RouterPWD_In.PasswordExists.Value = true;
                }
                else
                {
                    // With no previous password, the input is cleared and focused so the user can
                    // type at once; the null check covers a box that is not attached yet.
                    this.vm.InOutSecret_RouterPWD_In.PasswordExists.Value = false;
                    this.vm.InOutSecret_RouterPWD_In.Passwd.Value = null;

                    if (this.vm.UIElementPasswordbox != null)
                        this.vm.UIElementPasswordbox.Focus();
                }

                // Start from the no-error state; the error branches below switch it to Error.
                vm.PwdError.Value = WLANconnectProfileNotifications.NoError;

                // PageID is the same for every overlay this method may show; only the topic and
                // the anchor control vary.
                VMOverlayHelpCMDParameter overlayPageParams = new VMOverlayHelpCMDParameter();
                overlayPageParams.PageID = PageIDWizOM2b_Connection.PageWLAN_Password;

                if (_privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_WRONG_WLAN_KEY ||
                    _privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_HIDDEN)
                {
                    // A hidden network failed with no SSID known, so the page asks for the SSID
                    // instead of the password. The mode stays DIAL_ERROR_HIDDEN, which Save checks
                    // to keep the SSID input shown.
                    if (_privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_HIDDEN &&
                        string.IsNullOrEmpty(_privParam.SelectedConnection.WLANSSID))
                    {
                        vm.SSIDInputVisibility.Value = Visibility.Visible;
                        vm.PassInputVisibility.Value = Visibility.Collapsed;

                        overlayPageParams.PageID = PageIDWizOM2b_Connection.PageWLAN_Password;
                        overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_SSID_Empty_Key;
                        overlayPageParams.PlacementTarget = vm.UIElementSSIDbox;

                        _pHelperOverlay = new ObmeRia.MView.Helper.HelperOverlayHelp(_PM.GetVMLMainBase() as VMLMainBase, _om2bMM as ITAHMAppModelMain);

                        _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDWizOM2b_Connection>(overlayPageParams, WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager);

                        // Returns before the error-clearing steps below, so ErrorDescription is
                        // kept.
                        return;
                    }
                    else
                    {
                        // A specific topic is chosen only when an error key exists and the SSID is
                        // known. For example, the key "Error_WPA_WPA2KeyLengthTooShort" selects
                        // the matching too-short overlay, and any key not listed falls back to the
                        // generic wrong-key topic.
                        if (null != _privParam.ErrorDescription &&
                            null != _privParam.ErrorDescription.strErrorKey &&
                            !string.IsNullOrEmpty(_privParam.SelectedConnection.WLANSSID))
                        {
                            if (_privParam.ErrorDescription.strErrorKey.Equals("Error_WEPWrongKeyLength"))
                            {
                                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_WEPWrongKeyLength;
                            }
                            else if (_privParam.ErrorDescription.strErrorKey.Equals("Error_WPA_WPA2KeyLengthTooShort"))
                            {
                                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_WPA_WPA2KeyLengthTooShort;
                            }
                            else if (_privParam.ErrorDescription.strErrorKey.Equals("Error_WPA_WPA2KeyLengthTooLong"))
                            {
                                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_WPA_WPA2KeyLengthTooLong;
                            }
                            else if (_privParam.ErrorDescription.strErrorKey.Equals("Error_WPA_WPA2InvalidPassphrase"))
                            {
                                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_WPA_WPA2InvalidPassphrase;
                            }
                            else if (_privParam.ErrorDescription.strErrorKey.Equals("Error_WPA_WPA2InvalidNetworkKey"))
                            {
                                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_WPA_WPA2InvalidNetworkKey;
                            }
                            else
                            {
                                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_Wrong_Key;
                            }

                            vm.PwdError.Value = WLANconnectProfileNotifications.Error;
                        }
                        else
                        {
                            // Without a usable error key, the generic wrong-key overlay is shown
                            // and the key field is still marked as erroneous.
                            overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_Wrong_Key;
                            vm.PwdError.Value = WLANconnectProfileNotifications.Error;
                        }

                        // Every password-error overlay is anchored to the password box, whichever
                        // topic was chosen above.
                        overlayPageParams.PlacementTarget = vm.UIElementPasswordbox;

                        _pHelperOverlay = new ObmeRia.MView.Helper.HelperOverlayHelp(_PM.GetVMLMainBase() as VMLMainBase, _om2bMM as ITAHMAppModelMain);

                        _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDWizOM2b_Connection>(overlayPageParams, WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager);

                        // Consumes the error: clearing ErrorDescription and returning the mode to
                        // SHOW_WLAN_LIST keeps a later OnLoaded from showing the same overlay
                        // again.
                        _privParam.ErrorDescription = null;
                        _privParam._WizzardMode = WizOM2b_ConnectionParameter_WizzardMode.SHOW_WLAN_LIST;
                    }
                }
                else if (_privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR ||
                         _privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.SHOW_WLAN_LIST_HIDDEN)
                {
                    // A hidden network without an error shows the SSID input next to the password
                    // input (unless an open network hid it) and focuses the SSID box.
                    vm.SSIDInputVisibility.Value = Visibility.Visible;

                    vm.UIElementSSIDbox.Focus();
                }
            }

            base.OnLoaded();
        }

        public override bool OnKillActive()
        {
            // A new holder with a null image replaces the old one; OnSetActive fills in the image
            // again on the next activation.
            vm.Hint_Weitere_Hilfe_PWDImage = new MViewType<ImageSource>(null);

            return this.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            this.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            // Drops the references to the input controls before the base cleanup; the focus calls
            // in OnLoaded and Save use them only while the page is alive.
            vm.UIElementPasswordbox = null;
            vm.UIElementSSIDbox = null;

            this.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return this.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return this.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            this.PageCalledOnCancel(this);
        }

        // ------ OK Button ------ //

        public override bool OnApply()
        {
            return this.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            this.PageCalledOnOK(this);
        }

        // ------------ //
        public override bool OnNext()
        {
            return this.PageCalledOnNext(this);
        }

        /// <summary>
        /// Forgets the previous password, so that on the next visit OnLoaded sets PasswordExists to
        /// false and clears the input.
        /// </summary>
        public override bool OnBack()
        {
            (_param as WizOM2b_ConnectionParameter).lastPwd = null;
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return this.PageCalledOnFinish(this);
        }

        #region Helper
        /// <summary>
        /// Validates the input and, if it is complete, hands password and SSID back through the
        /// parameter and requests finish. Otherwise it shows an overlay on the faulty field and
        /// stays on the page.
        /// </summary>
        internal void OnCMDBtn_Wizzard_Save()
        {
            var _privParam = _param as WizOM2b_ConnectionParameter;

            // A hidden network failed with no SSID, so the page switches to SSID entry before
            // validating; the SSID check below then finds the SSID box visible.
            if (_privParam._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_HIDDEN &&
                string.IsNullOrEmpty(_privParam.SelectedConnection.WLANSSID))
            {
                vm.SSIDInputVisibility.Value = Visibility.Visible;
                vm.PassInputVisibility.Value = Visibility.Collapsed;

                vm.UIElementSSIDbox.Focus();
            }

            // Because && binds tighter than ||, this fails when the password is empty on an
            // encrypted network, or when a hidden placeholder has no SSID. For example, an open
            // hidden network with an empty SSID fails on the second clause alone.
            if (String.IsNullOrEmpty(vm.InOutSecret_RouterPWD_In.Passwd.Value) && param.SelectedConnection.Encrypt != MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open ||
                (String.IsNullOrEmpty(vm.WLAN_SSID.Value) && _privParam.SelectedConnection.IsHiddenFake))
            {
                vm.UIElementPasswordbox.Focus();

                VMOverlayHelpCMDParameter overlayPageParams = new VMOverlayHelpCMDParameter();
                overlayPageParams.PageID = PageIDWizOM2b_Connection.PageWLAN_Password;

                // The SSID overlay is chosen only while the SSID box is visible; otherwise a
                // missing SSID is also reported with the wrong-key overlay on the password box.
                if (String.IsNullOrEmpty(vm.WLAN_SSID.Value) && (vm.SSIDInputVisibility.Value == Visibility.Visible))
                {
                    overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_SSID_Empty_Key;
                    overlayPageParams.PlacementTarget = vm.UIElementSSIDbox;

                    _pHelperOverlay = new ObmeRia.MView.Helper.HelperOverlayHelp(_PM.GetVMLMainBase() as VMLMainBase, _om2bMM as ITAHMAppModelMain);

                    _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDWizOM2b_Connection>(overlayPageParams, WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager);

                    return;
                }

                overlayPageParams.OverlayHelpTopic = OverlayHelpTopic.Overlay_Page_WLAN_Password_Wrong_Key;
                overlayPageParams.PlacementTarget = vm.UIElementPasswordbox;

                _pHelperOverlay = new ObmeRia.MView.Helper.HelperOverlayHelp(_PM.GetVMLMainBase() as VMLMainBase, _om2bMM as ITAHMAppModelMain);

                _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDWizOM2b_Connection>(overlayPageParams, WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager);

                return;
            }
            // Success path: the result, the password (possibly null or empty on an open network)
            // and, for a hidden placeholder, the typed SSID are written into the shared parameter
            // before finish is requested.
            this.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.WLAN_Dial_Create_Profile;
            this.param.Password = vm.InOutSecret_RouterPWD_In.Passwd.Value;

            if (param.SelectedConnection.IsHiddenFake)
            {
                param.SelectedConnection.WLANSSID = vm.WLAN_SSID.Value;
            }
            this.pwd = vm.InOutSecret_RouterPWD_In.Passwd.Value;
            this._PM.ImformCmdReqFinish();
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Named notification states for the page's PwdError binding; each entry pairs a setting name
    /// (notification text and image, encryption, key and SSID brushes) with a value.
    /// </summary>
    public class WLANconnectProfileNotifications
    {
        public WLANconnectProfileNotifications()
        {

        }


        /// <summary>
        /// Baseline in which every listed setting is null or false, so there is no highlighting and
        /// no notification image.
        /// </summary>
        public static NewErrorDescription NoError = new NewErrorDescription(null, "",
        new ErrorSetting[] 
        {
            new ErrorSetting("notification",null),
            new ErrorSetting("notification_image",null),
            new ErrorSetting("Encryption_brush",false),
            new ErrorSetting("key_brush",false),
            new ErrorSetting("SSID_brush",false)
        });

        /// <summary>
        /// Static fields initialize in textual order, so NoError already exists when it is passed
        /// here. Error lists only the settings that differ: an empty notification, key_brush set to
        /// true and the denied image.
        /// </summary>
        public static NewErrorDescription Error = new NewErrorDescription(NoError, "key",
        new ErrorSetting[] 
        {
            new ErrorSetting("notification",""),
            new ErrorSetting("key_brush",true),
            new ErrorSetting("notification_image",ImagesEnum.ePageDenied)
        });
    }
}
