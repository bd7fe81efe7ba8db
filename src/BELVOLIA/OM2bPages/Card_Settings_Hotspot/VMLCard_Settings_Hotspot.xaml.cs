/*
 * Lets the user store hotspot login data (username, password, auto-login flag) for one of three
 * account kinds: TalvoZo, ObleNor (shown as the HotSpotLandLine card) or HotSpotPass. It can also
 * switch hotspot use on or off. Stored values live in an IConfiguration fetched in the
 * constructor. They are copied into the view model when a card is selected, and compared back to
 * decide whether Save or Delete is offered. Saving checks the username and then the password, lets
 * the username pick the account kind, clears the other two kinds and writes the chosen one. The
 * stored standard hotspot decides which card opens on load and whether buy-pass is enabled.
 * Main-state events are handled only between OnSetActive and OnKillActive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using BELVOLIA.Shared.View.Helper;
using System.Windows.Media;
using BELVOLIA.Shared.View;
using Common;
using MCommon;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.Shared.Model;
using System.Text.RegularExpressions;
using MCommon.Dialer;
using BELVOLIA.Shared.MView;


namespace BELVOLIA.OM2bPages.Card_Settings_Hotspot
{
    /// <summary>
    /// View logic for the hotspot settings card. The vm used throughout comes from the base class,
    /// typed by the second generic argument, and holds every input, error and visibility value this
    /// class reads and writes.
    /// </summary>
    class VMLCard_Settings_Hotspot : VMLOM2PageBase<VMLCard_Settings_Hotspot, VMCard_Settings_Hotspot>
    {
        /// <summary>
        /// For Internal use.
        /// </summary>
        private HelperOverlayHelp _pHelperOverlay = null;
        /// <summary>
        /// Shared by every Read, Save, Delete and change-test method below. It is assigned once in
        /// the constructor, so all of them see the same configuration object.
        /// </summary>
        private IConfiguration _config;

        /// <summary>
        /// Reset to false each time the page becomes active.
        /// </summary>
        private bool ignore_unsaved_changes = false;

        private volatile bool isshowBlockDlg = false;

        private volatile bool killblocking = false;

        String BuyHotSpotPassURL = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.CSettings_Hotspot_BuyHotSpotPass];
        /// <summary>
        /// Latched to true by switchCb_Standard_VisibilityState the first time the other
        /// TalvoZo/ObleNor kind is found with full stored data. Nothing in this class sets it back
        /// to false, so after that the method leaves the checkbox alone.
        /// </summary>
        private bool changedVisibility_IsStandard = false;

        // member for saving the last error durion acitvating the page
        NewErrorDescription _savederrDescr = null;
        /// <summary>
        /// Re-entry guard for ShowError: while one overlay is being built, further calls return
        /// without doing anything.
        /// </summary>
        bool isShown = false;


        #region IVMLPageBase

        /// <summary>
        /// Initializes an instance of <see cref="VMLCard_Settings_Hotspot"/>.
        /// </summary>
        public VMLCard_Settings_Hotspot()
            : base(PageIDApp.Card_Settings_Hotspot)
        {
            // Fetched once here; every later read or write of hotspot settings goes through this
            // reference.
            this._config = this._om2bMM.GetIConfiguration();
        }

        public override void OnInitPage()
        {
            base.OnInitPage();
            // Registers the page for query-cancel handling for its whole lifetime. OnCleanupPage
            // undoes this, so the two calls must stay paired.
            _appxWindowHandling.RegisterQueryCancelTarget(this);
        }

        public override void OnCleanupPage()
        {
            // Unregisters before the base cleanup runs, the reverse of the order used in
            // OnInitPage.
            _appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
        }

        public override bool OnSetActive()
        {
            // Each activation starts with unsaved-change tracking switched back on.
            ignore_unsaved_changes = false;

            CheckForErrorsToHandle();

            // Subscribed only while the page is active. OnKillActive removes the same handler, so
            // each activation adds exactly one subscription and no events reach an inactive page.
            _om2bMM.GetMainStateMgmt().MainStateChanged += VMLCard_Settings_Hotspot_OnlineStateChanged;
            return base.OnSetActive();
        }

        public override bool OnKillActive()
        {
            _om2bMM.GetMainStateMgmt().MainStateChanged -= VMLCard_Settings_Hotspot_OnlineStateChanged;

            // Clears any username error on leave, so an old marker is not shown the next time the
            // page opens.
            MarkUserNameAsInvalid(CnfHotSpotPwdDialogueNotifications._NoError);
            return base.OnKillActive();
        }

        public void Pageloaded()
        {
             // Picks the on/off state and the account card to show once the view has loaded.
             OnLoadSwitchCardState();
        }
        #endregion

        #region change hotspotdata
        /// <summary>
        /// Reacts to main-state changes while the page is active. It refreshes buy-pass
        /// availability, and re-runs the load logic when hotspot use has been enabled elsewhere
        /// while this page still shows OFF.
        /// </summary>
        private void VMLCard_Settings_Hotspot_OnlineStateChanged(object sender, VMDMainStateEventArgs e)
        {
            try
            {

                VMDHotspotDefaultConfiguration oldConfig = e._oldState.HotspotDefaultConfig;

                // Runs before the equality test below, so buy-pass availability follows every
                // main-state change, even when the hotspot default configuration is the same.
                this.ShouldEnableBuyPass();

                VMDHotspotDefaultConfiguration conData = e._newState.HotspotDefaultConfig;

                // Stops here when the old and new default configurations are equal in their
                // view-relevant parts; only real changes reach the UI update.
                if (oldConfig.VMDViewRelevantEquals(conData))
                {
                    return;
                }

                // Reading vm.currentState and switching cards runs through the GUI dispatcher.
                this._doOnGuiDispatcher.Invoke(() =>
                {

                    // Only the case "enabled in the new state but the page shows OFF" is handled.
                    // OnLoadSwitchCardState then turns the card ON and selects the standard
                    // account card, if there is one.
                    if (conData.UsingEnabled == true && this.vm.currentState == CardState.HotSpotSwitchOFF)
                    {
                        this.OnLoadSwitchCardState();
                    }
                });

                
            }
            catch (Exception) { /* ok if this event returns an error. */ }
        }

        #endregion

        #region TALVOZO
        /// <summary>
        /// The password is written only when the field was changed or no longer shows the
        /// watermark, so the stored password is not overwritten by the placeholder. Username and
        /// auto-login are always written, and TalvoZo always becomes the standard hotspot.
        /// </summary>
        private void SaveTalvoZoData()
        {
            IConfiguration conf = this._config;

            if (vm.HS_DataPWD_In_Secret_Changed || vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value)
                conf.PasswordTalvoZo = vm.HS_DataPWD_In_Secret;

            conf.UsernameTalvoZo = vm.userName.Value;
            conf.AutoLoginTalvoZo = vm.autoLogin_IsChecked.Value;
            SaveStandardHotSpot(StandardHotSpots.TalvoZo);
        }

        /// <summary>
        /// Clears both input error markers and blanks the stored TalvoZo credentials.
        /// DeleteStandardHotSpot then unchecks the standard box and may hand the standard role over
        /// to ObleNor.
        /// </summary>
        private void DeleteTalvoZoData()
        {
            IConfiguration conf = this._config;

            vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
            vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
            
            conf.PasswordTalvoZo = string.Empty;
            conf.UsernameTalvoZo = String.Empty;
            conf.AutoLoginTalvoZo = false;
            DeleteStandardHotSpot(StandardHotSpots.TalvoZo);
        }

        /// <summary>
        /// Empty stored values do not overwrite the current view-model fields, so an unconfigured
        /// card keeps whatever the fields already held. The auto-login flag is always copied.
        /// ReadStandardHotSpot then refreshes the standard checkbox against vm.currentState.
        /// </summary>
        private void ReadTalvoZoData()
        {
            IConfiguration conf = this._config;

            if (!string.IsNullOrEmpty(conf.PasswordTalvoZo))
                vm.HS_DataPWD_In_Secret = conf.PasswordTalvoZo;
                
            if (!string.IsNullOrEmpty(conf.UsernameTalvoZo))
                vm.userName.Value = conf.UsernameTalvoZo;

            vm.autoLogin_IsChecked.Value = conf.AutoLoginTalvoZo;
            ReadStandardHotSpot();
        }

        /// <summary>
        /// The password counts as changed only when it differs from the stored one and is not the
        /// watermark. Example: stored "abc" with the field showing the watermark gives no change.
        /// Any difference in username or auto-login flag always counts as a change.
        /// </summary>
        private bool DoTalvoZoDataChanged()
        {
            IConfiguration conf = this._config;

            if ((conf.PasswordTalvoZo != vm.HS_DataPWD_In_Secret
                && (vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value))
                || (conf.UsernameTalvoZo != vm.userName.Value)
                || (conf.AutoLoginTalvoZo != vm.autoLogin_IsChecked.Value))
                return true;
            else
                return false;
        }

        #endregion

        #region Oblenor
        /// <summary>
        /// Same rules as SaveTalvoZoData, for ObleNor: the watermark never replaces the stored
        /// password, and ObleNor becomes the standard hotspot.
        /// </summary>
        private void SaveObleNorData()
        {
            IConfiguration conf = this._config;
            if (vm.HS_DataPWD_In_Secret_Changed || vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value)
                conf.PasswordObleNor = vm.HS_DataPWD_In_Secret;

            conf.UsernameObleNor = vm.userName.Value;
            conf.AutoLoginObleNor = vm.autoLogin_IsChecked.Value;
            SaveStandardHotSpot(StandardHotSpots.ObleNor);
        }

        /// <summary>
        /// Clears the error markers and the stored ObleNor credentials. If ObleNor was the
        /// standard, DeleteStandardHotSpot passes that role to TalvoZo when TalvoZo has a stored
        /// username.
        /// </summary>
        private void DeleteObleNorData()
        {
            IConfiguration conf = this._config;

            vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
            vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;

            conf.PasswordObleNor = string.Empty;
            conf.UsernameObleNor = String.Empty;
            conf.AutoLoginObleNor = false;
            DeleteStandardHotSpot(StandardHotSpots.ObleNor);
        }

        /// <summary>
        /// Copies only non-empty stored ObleNor values into the fields, always copies auto-login,
        /// then recomputes the standard checkbox.
        /// </summary>
        private void ReadObleNorData()
        {
            IConfiguration conf = this._config;

            if (!string.IsNullOrEmpty(conf.PasswordObleNor))
                vm.HS_DataPWD_In_Secret = conf.PasswordObleNor;
            if (!string.IsNullOrEmpty(conf.UsernameObleNor))
                vm.userName.Value = conf.UsernameObleNor;
            vm.autoLogin_IsChecked.Value = conf.AutoLoginObleNor;
            ReadStandardHotSpot();
        }

        /// <summary>
        /// Same comparison as DoTalvoZoDataChanged, against the stored ObleNor values.
        /// </summary>
        private bool DoObleNorDataChanged()
        {
            IConfiguration conf = this._config;

            if ((conf.PasswordObleNor != vm.HS_DataPWD_In_Secret
                && (vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value))
                    || (conf.UsernameObleNor != vm.userName.Value)
                    || (conf.AutoLoginObleNor != vm.autoLogin_IsChecked.Value))
                return true;
            else
                return false;
        }
        #endregion

        #region HotspotPass

        /// <summary>
        /// Same password rule as the other save methods, but the standard hotspot setting is left
        /// untouched, so a pass account never becomes the stored standard here.
        /// </summary>
        private void SaveHotSpotPass()
        {
            IConfiguration conf = this._config;
            if (vm.HS_DataPWD_In_Secret_Changed || vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value)
                conf.PasswordHotSpotPass = vm.HS_DataPWD_In_Secret;

            conf.UsernameHotSpotPass = vm.userName.Value;
            conf.AutoLoginHotSpotPass = vm.autoLogin_IsChecked.Value;
        }

        /// <summary>
        /// Unlike the TalvoZo and ObleNor deletes, this does not call DeleteStandardHotSpot, so the
        /// standard checkbox and the stored standard are not changed.
        /// </summary>
        private void DeleteHotSpotPass()
        {
            IConfiguration conf = this._config;

            vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
            vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;

            conf.PasswordHotSpotPass = string.Empty;
            conf.UsernameHotSpotPass = String.Empty;
            conf.AutoLoginHotSpotPass = false;
        }

        /// <summary>
        /// Copies non-empty stored pass values into the fields. ReadStandardHotSpot is not called,
        /// so the standard checkbox keeps the state it had before.
        /// </summary>
        private void ReadHotSpotPass()
        {
            IConfiguration conf = this._config;

            if (!string.IsNullOrEmpty(conf.PasswordHotSpotPass))
                vm.HS_DataPWD_In_Secret = conf.PasswordHotSpotPass;
            if (!string.IsNullOrEmpty(conf.UsernameHotSpotPass))
                vm.userName.Value = conf.UsernameHotSpotPass;
            vm.autoLogin_IsChecked.Value = conf.AutoLoginHotSpotPass;
        }

        /// <summary>
        /// Same comparison as DoTalvoZoDataChanged, against the stored pass values.
        /// </summary>
        private bool DoHotSpotPassDataChanged()
        {
            IConfiguration conf = this._config;

            if ((conf.PasswordHotSpotPass != vm.HS_DataPWD_In_Secret
                && (vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value))
                    || (conf.UsernameHotSpotPass != vm.userName.Value)
                    || (conf.AutoLoginHotSpotPass != vm.autoLogin_IsChecked.Value))
                return true;
            else
                return false;
        }
        #endregion

        #region StandardLogin

        private void SaveStandardHotSpot(StandardHotSpots HotSpotType)
        {
            IConfiguration conf = this._config;

            // Overwrites any previous standard, so the kind saved last is the standard.
            conf.StandardHotSpot = HotSpotType;
        }

        /// <summary>
        /// Always unchecks the standard box. The stored standard changes only if it was the kind
        /// being deleted: it goes to None and then to the other of TalvoZo/ObleNor when that one
        /// has a stored username. Example: deleting a standard TalvoZo while ObleNor has a username
        /// leaves ObleNor as the standard.
        /// </summary>
        private void DeleteStandardHotSpot(StandardHotSpots HotSpotType)
        {
            IConfiguration conf = this._config;

            vm.standardLogin_IsChecked.Value = false;
            if (conf.StandardHotSpot == HotSpotType)
            {
                conf.StandardHotSpot = StandardHotSpots.None;

                if (HotSpotType == StandardHotSpots.TalvoZo
                    && !string.IsNullOrEmpty(conf.UsernameObleNor))
                {
                    conf.StandardHotSpot = StandardHotSpots.ObleNor;
                    return;
                }
                if (HotSpotType == StandardHotSpots.ObleNor
                     && !string.IsNullOrEmpty(conf.UsernameTalvoZo))
                {
                    conf.StandardHotSpot = StandardHotSpots.TalvoZo;
                    return;
                }
            }

        }

        private void ReadStandardHotSpot()
        {
            IConfiguration conf = this._config;

            // Starts from unchecked and disabled; the checks below only switch these on.
            vm.standardLogin_IsChecked.Value = false;
            vm.isSetStandardEnabled.Value = false;

            // The checkbox is shown and enabled only when both TalvoZo and ObleNor have stored
            // usernames (count 2). This method never sets it back to hidden.
            if (PosibleStandardAccounts()> 1)
            {
                vm.chkBoxStandardLoginVisibility.Value = Visibility.Visible;
                vm.isSetStandardEnabled.Value = true;
            }

            if (conf.StandardHotSpot == StandardHotSpots.None)
                    vm.standardLogin_IsChecked.Value = false;

            // The box is ticked only when the stored standard matches the card currently shown.
            // SwitchCardState therefore sets vm.currentState before it reads the card data.
            if(conf.StandardHotSpot == StandardHotSpots.TalvoZo)
            {
                if (this.vm.currentState == CardState.HotSpotalvoZo)
                    vm.standardLogin_IsChecked.Value = true;
            }

            if (conf.StandardHotSpot == StandardHotSpots.ObleNor)
            {
                if (this.vm.currentState == CardState.HotSpotLandLine)
                    vm.standardLogin_IsChecked.Value = true;
            }
                
        }

        private bool DoStandardHotSpotChange(StandardHotSpots HotSpotType)
        {
            IConfiguration conf = this._config;

            // Returns true when the checkbox would change the stored standard: checked while
            // another kind is standard, or unchecked while this kind is standard.
            if (vm.standardLogin_IsChecked.Value == true && conf.StandardHotSpot != HotSpotType )
                return true;
            else if (vm.standardLogin_IsChecked.Value == true && conf.StandardHotSpot == HotSpotType)
                return false;
            else if (vm.standardLogin_IsChecked.Value == false && conf.StandardHotSpot == HotSpotType)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Counts TalvoZo and ObleNor by username only (result 0 to 2); pass accounts are not
        /// counted.
        /// </summary>
        private int PosibleStandardAccounts()
        {
            int configuredAccounts = 0;
            IConfiguration conf = this._config;

            if (!string.IsNullOrEmpty(conf.UsernameObleNor))
                configuredAccounts++;
            if (!string.IsNullOrEmpty(conf.UsernameTalvoZo))
                configuredAccounts++;
            return configuredAccounts;
        }

        /// <summary>
        /// Maps the stored standard to the card that should open. With no standard, it falls back
        /// to the pass card if a pass username exists. Null means there is no account to preselect,
        /// and ShouldEnableBuyPass treats that as the buy-pass case.
        /// </summary>
        private CardState? GetStandardAccountCard()
        {
            IConfiguration conf = this._config;
            

            if (conf.StandardHotSpot == StandardHotSpots.None)
            {
                if (!string.IsNullOrEmpty(conf.UsernameHotSpotPass))
                    return CardState.HotSpotPass;
            }

            if (conf.StandardHotSpot == StandardHotSpots.TalvoZo)
            {
                return CardState.HotSpotalvoZo;
            }

            if(conf.StandardHotSpot == StandardHotSpots.ObleNor)
            {
                return CardState.HotSpotLandLine;
            }

            return null;
        }

        private void SetHSUsage(bool isUsageEnabled)
        {
            IConfiguration conf = this._config;

            // Also raises HotSpotDataChanged each time, even when the flag already had this value.
            conf.HS_Using_Enabled = isUsageEnabled;
            conf.HotSpotDataChanged = true;
        }

        private bool isHSUsageEnabled()
        {
            return  this._config.HS_Using_Enabled;
        }


        #endregion

        #region other
        /// <summary>
        /// Lists the cards with a stored username in a fixed order: HotSpotLandLine, then
        /// HotSpotalvoZo, then HotSpotPass. The list is empty when none is configured.
        /// </summary>
        private List<CardState> GetCardIdOfConfiguredAccounts()
        {
            List<CardState> NProfiles = new List<CardState>();
            IConfiguration _conf = this._config;

            if (!string.IsNullOrEmpty(_conf.UsernameObleNor))
            {
                NProfiles.Add(CardState.HotSpotLandLine);
            }

            if (!string.IsNullOrEmpty(_conf.UsernameTalvoZo))
            {
                NProfiles.Add(CardState.HotSpotalvoZo);
            }

            if (!string.IsNullOrEmpty(_conf.UsernameHotSpotPass))
            {
                NProfiles.Add(CardState.HotSpotPass);
            }

            return NProfiles;
        }
        #endregion

        internal void ReadHotSpotDataCMD()
        {
            // Reloads the fields for the card the menu currently has selected.
            this.ReadHotSpotData(vm.menuSelection);
        }

        private void ReadHotSpotData(CardState menuSelection)
        {
            // Only the three account cards have stored data; ON/OFF or any other state reads
            // nothing.
            switch (menuSelection)
            {

                case CardState.HotSpotalvoZo:
                    ReadTalvoZoData();
                    break;
                case CardState.HotSpotLandLine:
                    ReadObleNorData();
                    break;
                case CardState.HotSpotPass:
                    ReadHotSpotPass();
                    break;
            }
        }

        /// <summary>
        /// Returns false only when the user declines the logout warning. The warning appears only
        /// when a hotspot is connected and the card being deleted is the one GetStandardAccountCard
        /// returns. In every other case the delete may go ahead without asking.
        /// </summary>
        internal bool Test_HotspotDeleteDataAllowed(CardState currentCard)
        {
            //we want to delete the data of the same hotspot which is 
            //selected from the menu and is also the active connection and 
            //also is the default configured one
            Boolean ret = true;
            // A single snapshot of the main state is used for the check.
            VMDMain S = this._om2bMM.MainState_Snap;

            if (S.IsHotSpotConnected
                && GetStandardAccountCard() == currentCard)
            {
                MessageBoxResult result = this._om2bMM.MessageBox(SafeOwner(),
                Language.STR_Caption_HotSpot,
                Language.STR_Logout_After_Deleting,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

                if (MessageBoxResult.Yes != result)
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns false when the best connection is missing or is not a hotspot. Otherwise it
        /// first disables hotspot auto-login for the session, then asks the shared helper to
        /// disconnect. The success callback sets the result to true, and the error callback shows a
        /// logout-failed message.
        /// </summary>
        internal bool HotSpotLogout()
        {
            bool ret = false;

            VMDConnection activeHotSpot = _om2bMM.MainState_Snap.bestConnVMD;

            if (activeHotSpot != null
                && activeHotSpot.IsHotSpot)
            {
                _om2bMM.GetMainStateMgmt().DisableHotSpotAutologinForSession();

                BELVOLIA.Shared.MView.VMLOM2Helper.Disconnect(
                                    activeHotSpot,
                                    this.SafeOwner(), this._doOnGuiDispatcher,
                                    (succeed) => { ret = true; },
                                    (error)=>
                                         {
                                            MessageBoxResult result = this._om2bMM.MessageBox(SafeOwner(),
                                            Language.STR_Caption_HotSpot,
                                            Language.STR_LogOut_Failed,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);

                                         }, (p1, p2) => { /* not implemented */ });

            }
            return ret;
        }

        internal void DeleteHotSpotDataCMD()
        {
            // Everything below runs only if the user confirmed or no confirmation was needed.
            if (this.Test_HotspotDeleteDataAllowed(vm.menuSelection))
            {
                this.DeleteDataFor(vm.menuSelection);
                // After the stored data is gone, the inputs are reset: the username shows its
                // watermark text, the password is empty and auto-login is off.
                vm.userName.Value = vm.TextBoxUserNameWatermark.Value;
                vm.HS_DataPWD_In_Secret = String.Empty;
                vm.autoLogin_IsChecked.Value = false;
                // Logs out after the delete; HotSpotLogout does nothing when no hotspot connection
                // is active.
                this.HotSpotLogout();
            }
        }
    
        private void DeleteDataFor(CardState menuSelection)
        {
            switch (menuSelection)
            {

                case CardState.HotSpotalvoZo:
                    DeleteTalvoZoData();
                    break;
                case CardState.HotSpotLandLine:
                    DeleteObleNorData();
                    break;
                case CardState.HotSpotPass:
                    DeleteHotSpotPass();
                    break;
            }
        }

        /// <summary>
        /// The credentials-saved report is sent whenever the reporting service exists, before
        /// validation, so it also goes out when validation later fails.
        /// </summary>
        internal void SaveHotSpotDataCMD()
        {

            IDorroLorReporting m = this._om2bMM.GetIDorroLorReporting();
            if (m != null)
            {
                m.SendHotspotCredentialsSaved();
            }

            Boolean userNameOk = false;
            Boolean passwordOk = false;
            userNameOk = this.IsUserNameValide();
            // The password is checked only after the username passed, so a bad username shows only
            // the username error.
            if (userNameOk)
                passwordOk = this.IsPasswordValide();

            if (userNameOk && passwordOk)
            {
                // IsUserNameValide may have changed vm.menuSelection from the username's domain,
                // so this switch follows the kind the username chose, not always the card that was
                // open. Only one kind is kept: the other two are deleted before the chosen one is
                // saved.
                switch (vm.menuSelection)
                {
                    case CardState.HotSpotalvoZo:
                        DeleteDataFor(CardState.HotSpotLandLine);
                        DeleteDataFor(CardState.HotSpotPass);
                        SaveTalvoZoData();
                        break;
                    case CardState.HotSpotLandLine:
                        DeleteDataFor(CardState.HotSpotalvoZo);
                        DeleteDataFor(CardState.HotSpotPass);
                        SaveObleNorData();
                        break;
                    case CardState.HotSpotPass:
                        DeleteDataFor(CardState.HotSpotLandLine);
                        DeleteDataFor(CardState.HotSpotalvoZo);
                        SaveHotSpotPass();
                        break;
                }
                this._config.HotSpotDataChanged = true;
                // Recomputed against the just-saved configuration, which now matches the inputs,
                // so the Delete button is shown instead of Save.
                this.UpdateSaveBtnState2();
            }
        }

        internal void BuyPassCMD()
        {
            // Every connection maps to the same buy-pass URL, and a new browser instance is
            // requested.
            this.StartBrowserAfterHSisConnected(
                (VMDConnection conn) => { return this.BuyHotSpotPassURL; },
                true);
        }

        /// <summary>
        /// Hands the connect-then-browse flow to the shared helper. The same dialResultHandler is
        /// passed for both dial-result callbacks, and the success callback only clears the stored
        /// dial result.
        /// </summary>
        private void StartBrowserAfterHSisConnected(Func<VMDConnection, String> getURI4Conn, bool bUseNewInstance)
        {
            VMDMain S = this._om2bMM.MainState_Snap;

            Action<DialResult, Window> dialResultHandler = (res, owner) =>
                         {
                             try
                             {
                                 BELVOLIA.Shared.MView.VMLOM2Helper.HandleDialError_HSWLan(res, owner,
                                     () =>
                                     {
                                         // For dial errors from an engine other than WLanHS, it
                                         // flags wrong user data and deep-links back to this card
                                         // through the settings page. OnLoadSwitchCardState then
                                         // shows the error markers once and clears the flag.
                                         if (res.Type != DialerEngineType.WLanHS)
                                         {
                                             LORRAVEXAppParameter param = (LORRAVEXAppParameter)this._param;
                                             param._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
                                             param.Hotspot_Wrong_Userdata = true;
                                             (this._om2bMM as IAppXWindowHandling).TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
                                         }
                                     });
                             }
                             finally
                             {
                                 // Clears the stored dial result whether or not the error handling
                                 // throws.
                                 AppParam.DialResult = null;
                             }
                         };


            BELVOLIA.Shared.MView.VMLOM2Helper.StartBrowserAfterHSisConnectedWithOrWithoutWISPr(
                S, getURI4Conn, bUseNewInstance, this.SafeOwner(),
                _doOnGuiDispatcher,
                (dialSuccess, owner) =>
                {
                    AppParam.DialResult = null;
                },
                dialResultHandler, dialResultHandler, (msg, obj) => { /* not implemented */ }, this._om2bMM.GetMainStateMgmt());
        }

        internal void CMDHotSpotSwitch(CardState currentState)
        {
            // Nothing changes when the user declines the logout warning.
            if (!this.Test_SwitchCardStateAllowed(currentState))
                return;

            // Save is disabled and input-change tracking is re-armed before the new state is
            // applied; switching ON recomputes the Save state through UpdateSaveBtnState2.
            vm.isSaveEnabled.Value = false;
            vm.ignoreInputChange = false;
            SwitchCardState(currentState);
            if (currentState == CardState.HotSpotSwitchOFF)
            {
                // Logout comes after the OFF state is applied and stored, so usage is already
                // disabled when the disconnect starts.
                HotSpotLogout();
            }
        }

        internal bool Test_SwitchCardStateAllowed(CardState currentState) 
        {
            //we want to disable the current hotspot
            Boolean ret = true;
            VMDMain S = this._om2bMM.MainState_Snap;

            // Only switching OFF while a hotspot is connected asks for confirmation. The message
            // names the current best connection.
            if (CardState.HotSpotSwitchOFF == currentState && S.IsHotSpotConnected)
            {
                    MessageBoxResult result = this._om2bMM.MessageBox(SafeOwner(),
                    Language.STR_Caption_HotSpot,
                    string.Format(Language.STR_LogoutFromCurrentHotspot,S.bestConnVMD.Name),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                    if (MessageBoxResult.Yes != result)
                    {
                        ret = false;
                    }
            }

            return ret;
        }

        internal void SwitchCardState(CardState newState)
        {
            // Set first, because ReadStandardHotSpot, called from ReadHotSpotData, compares the
            // stored standard with vm.currentState.
            vm.currentState = newState;

            switch (newState)
            {
                // Each account card clears both error markers, makes itself the menu selection,
                // updates the hint, loads its stored data and recomputes buy-pass. Overlay and
                // enabled state are left as they are.
                case CardState.HotSpotalvoZo:
                    {
                        vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
                        vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
                        vm.menuSelection = newState;
                        vm.SwitchHint(newState);
                        ReadHotSpotData(newState);


                        this.ShouldEnableBuyPass();
                        break;
                    }
                case CardState.HotSpotLandLine:
                    {
                        vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
                        vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
                        vm.menuSelection = newState;
                        
                        vm.SwitchHint(newState);
                        ReadHotSpotData(newState);


                        this.ShouldEnableBuyPass();
                        break;
                    }
                case CardState.HotSpotPass:
                    {
                       vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
                       vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
                        vm.menuSelection = newState;
                       
                       vm.SwitchHint(newState);
                       ReadHotSpotData(newState);


                       this.ShouldEnableBuyPass();
                        break;
                    }
                // OFF greys the card with the overlay, disables auto-login and stores usage as
                // disabled. vm.menuSelection is kept, so turning ON again returns to the same
                // account card.
                case CardState.HotSpotSwitchOFF:
                    {
                        vm.HotSpotSwitchTag.Value = Language.STR_ON;
                       
                        vm.isCardEnabled.Value = false;
                        vm.OverlayVisisbility.Value = Visibility.Visible;
                        vm.isAutoLoginEnabled.Value = false;
                        vm.HotSpotSwitch.Focus();
                        vm.headingHS_State.Value = Language.STR_EnableHotspot;


                        this.SetHSUsage(false);

                        break;
                    }
                // ON hides the overlay before ShouldEnableBuyPass runs, because that method
                // enables buy-pass only while the overlay is collapsed.
                case CardState.HotSpotSwitchON:
                    {
                        vm.HotSpotSwitchTag.Value = Language.STR_OFF;
                       
                        vm.isCardEnabled.Value = true;
                        vm.ContentVisibility.Value = Visibility.Visible;
                        vm.OverlayVisisbility.Value = Visibility.Collapsed;
                        vm.headingHS_State.Value = Language.STR_DisableHotspot;

                        //update Save Btn state
                        this.UpdateSaveBtnState2();

                        this.SetHSUsage(true);

                        this.ShouldEnableBuyPass();

                        break;
                    }
            }
        }
        /// <summary>
        /// Buy-pass is enabled only when a hotspot is available, the grey overlay is not visible
        /// and no standard account card exists. Example: hotspot available, overlay collapsed,
        /// standard None and no pass username gives enabled; a stored pass username alone disables
        /// it.
        /// </summary>
        private void ShouldEnableBuyPass()
        {

                VMDMain S = this._om2bMM.MainState_Snap;


                // True exactly when the overlay is Visible.
                bool GrayOverlayIsDisplayed = Convert.ToBoolean(this.vm.OverlayVisisbility.Value == Visibility.Visible ? 1 : 0);


                if (S.IsOneHotSpotAvailable == true && GrayOverlayIsDisplayed == false && GetStandardAccountCard() == null)
                {
                    vm.isBuyPassEnabled.Value = true;
                }
                else
                {
                    vm.isBuyPassEnabled.Value = false;
                }
        }
        #region Errorhandling

        private void CheckForErrorsToHandle()
        {
        }

        private void ErrorHandled()
        {
        }
        #endregion


        #region uiUpdate
        /// <summary>
        /// Applies the stored on/off state first, then picks the card. The standard account card
        /// wins; without one, the page falls back to HotSpotalvoZo only while the view model is not
        /// yet initialized. Account cards leave the overlay untouched, so an OFF page stays greyed
        /// while showing that card.
        /// </summary>
        internal void OnLoadSwitchCardState()
        {
            if (this.isHSUsageEnabled() == true)
                SwitchCardState(CardState.HotSpotSwitchON);
            else
                SwitchCardState(CardState.HotSpotSwitchOFF);


            if (GetStandardAccountCard() != null)
                SwitchCardState((CardState)GetStandardAccountCard());
            else if (vm.isInitialized == false)
                SwitchCardState(CardState.HotSpotalvoZo); 
                
            // Set by the dial-error handler in StartBrowserAfterHSisConnected. Both fields are
            // marked invalid, the password is cleared, Save and auto-login are disabled, and the
            // flag is reset so this runs only once.
            if (((BELVOLIA.Shared.MView.LORRAVEXAppParameter)(_param)).Hotspot_Wrong_Userdata)
            {
                this.MarkUserNameAsInvalid(CnfHotSpotPwdDialogueNotifications._WrongUsernameToShort);

                this.MarkPasswordAsInvalid();

                vm.HS_DataPWD_In_Secret = "";
                this.vm.isSaveEnabled.Value = false;
                this.vm.isAutoLoginEnabled.Value = false;
                ((BELVOLIA.Shared.MView.LORRAVEXAppParameter)(_param)).Hotspot_Wrong_Userdata = false;
            }
        }

        private void ShowSaveBtn()
        {
            // Exactly one of the two hints is visible after either helper runs.
            vm.DeleteBtnHintVisisbility.Value = Visibility.Collapsed;
            vm.SaveBtnHintVisisbility.Value = Visibility.Visible;
        }

        private void ShowDeleteBtn()
        {
            vm.DeleteBtnHintVisisbility.Value = Visibility.Visible;
            vm.SaveBtnHintVisisbility.Value = Visibility.Collapsed;
        }

        /// <summary>
        /// Three outcomes. Stored and edited: Save enabled. Stored and unchanged: Delete enabled
        /// and shown. Not stored: Delete disabled, and Save enabled only when a real username (not
        /// the watermark) and a non-empty password are present. Auto-login follows Save in the
        /// new-entry case.
        /// </summary>
        internal void UpdateSaveBtnState2()
        {
            if (IsCurrentDatasetExistsInConfig())
            {
                if (IsDatasetChanged()) //changed
                {
                    vm.isSaveEnabled.Value = true;
                    ShowSaveBtn();
                    vm.CB_Auto_Enabled_Visisbility.Value = Visibility.Visible;
                    vm.isAutoLoginEnabled.Value = true;
                    return;
                }
                else //unchanged
                {
                    vm.isSaveEnabled.Value = false;
                    vm.isDeleteEnabled.Value = true;
                    ShowDeleteBtn();
                    vm.isAutoLoginEnabled.Value = true;
                    vm.CB_Auto_Enabled_Visisbility.Value = Visibility.Visible;
                    return;
                }

            }
            else //new user login
            {
                vm.isDeleteEnabled.Value = false;
                this.ShowSaveBtn();

                if (vm.userName.Value.Length > 0 && vm.userName.Value != vm.TextBoxUserNameWatermark.Value // do we have a username
                    && vm.HS_DataPWD_In_Secret.Length > 0) // do we have a Password
                {
                    this.switchCb_Standard_VisibilityState();

                    vm.isSaveEnabled.Value = true;
                    vm.isAutoLoginEnabled.Value = true;
                    vm.CB_Auto_Enabled_Visisbility.Value = Visibility.Visible;

                    // For a new TalvoZo/ObleNor entry with no username stored for either kind,
                    // standard is pre-ticked. With one or more stored, the checkbox is shown and
                    // enabled so the user chooses.
                    if (vm.menuSelection == CardState.HotSpotalvoZo || vm.menuSelection == CardState.HotSpotLandLine)
                    {
                        if (PosibleStandardAccounts() == 0)
                        {
                            vm.standardLogin_IsChecked.Value = true;
                            return;
                        }

                        if (PosibleStandardAccounts() >= 1)
                        {
                            vm.chkBoxStandardLoginVisibility.Value = Visibility.Visible;
                            vm.isSetStandardEnabled.Value = true;
                        }
                    }
                    return;
                }

              
                // An incomplete new entry keeps Save and auto-login disabled, while the auto-login
                // checkbox stays visible.
                vm.isSaveEnabled.Value = false;
                vm.isAutoLoginEnabled.Value = false;
                vm.CB_Auto_Enabled_Visisbility.Value = Visibility.Visible;

            }
        }


        /// <summary>
        /// Only for TalvoZo and ObleNor. When the other of the two has full stored data, the
        /// checkbox is shown unchecked and the latch is set. Otherwise it is shown but disabled.
        /// </summary>
        void switchCb_Standard_VisibilityState()
        {

            CardState? currentState = vm.menuSelection;

            if (currentState != null)
            {
                if (!changedVisibility_IsStandard)
                {
                    //change visibility
                    if (currentState == CardState.HotSpotLandLine)
                    {
                        if (this.Is_AccountType_DatasetExistsInConfig(CardState.HotSpotalvoZo))
                        {
                            vm.chkBoxStandardLoginVisibility.Value = Visibility.Visible;
                            changedVisibility_IsStandard = true;
                            vm.standardLogin_IsChecked.Value = false;
                        }
                        else
                        {
                            vm.chkBoxStandardLoginVisibility.Value = Visibility.Visible;
                            vm.isSetStandardEnabled.Value = false;
                        }
                            
                    }
                    else if (currentState == CardState.HotSpotalvoZo)
                    {
                        if (this.Is_AccountType_DatasetExistsInConfig(CardState.HotSpotLandLine))
                        {
                            vm.chkBoxStandardLoginVisibility.Value = Visibility.Visible;
                            changedVisibility_IsStandard = true;
                            vm.standardLogin_IsChecked.Value = false;
                        }
                        else
                        {
                            vm.chkBoxStandardLoginVisibility.Value = Visibility.Visible;
                            vm.isSetStandardEnabled.Value = false;
                        }
                            
                    }
                }
            }
        }

        /// <summary>
        /// checks if the current data differs from the data written in config
        /// </summary>
        /// <returns></returns>
        internal Boolean IsDatasetChanged()
        {
            // ON/OFF and any other state report no change.
            switch (vm.menuSelection)
            {
                case CardState.HotSpotalvoZo:
                    return DoTalvoZoDataChanged();
                case CardState.HotSpotLandLine:
                    return DoObleNorDataChanged();
                case CardState.HotSpotPass:
                    return DoHotSpotPassDataChanged();
                default:
                    return false;
            }
        }

        internal Boolean Is_AccountType_DatasetExistsInConfig(CardState Account_type)
        {
            IConfiguration conf = this._config;

            // A kind exists only when both its username and password are stored.
            // PosibleStandardAccounts checks usernames only, so the two can disagree.
            switch (Account_type)
            {
                case CardState.HotSpotalvoZo:
                    return (!string.IsNullOrEmpty(conf.PasswordTalvoZo)
                        && !string.IsNullOrEmpty(conf.UsernameTalvoZo));
                case CardState.HotSpotLandLine:
                    return (!string.IsNullOrEmpty(conf.PasswordObleNor)
                        && !string.IsNullOrEmpty(conf.UsernameObleNor));
                case CardState.HotSpotPass:
                    return (!string.IsNullOrEmpty(conf.PasswordHotSpotPass)
                        && !string.IsNullOrEmpty(conf.UsernameHotSpotPass));
                default:
                    return false;
            }
        }

        internal bool IsCurrentDatasetExistsInConfig()
        {
             IConfiguration conf = this._config;

            // Same test as Is_AccountType_DatasetExistsInConfig, applied to the current menu
            // selection.
            switch (vm.menuSelection)
            {
                case CardState.HotSpotalvoZo:
                    return (!string.IsNullOrEmpty(conf.PasswordTalvoZo)
                        && !string.IsNullOrEmpty(conf.UsernameTalvoZo));
                case CardState.HotSpotLandLine:
                    return (!string.IsNullOrEmpty(conf.PasswordObleNor)
                        && !string.IsNullOrEmpty(conf.UsernameObleNor));
                case CardState.HotSpotPass:
                    return (!string.IsNullOrEmpty(conf.PasswordHotSpotPass)
                        && !string.IsNullOrEmpty(conf.UsernameHotSpotPass));
                default:
                    return false;
            }
        }
        #endregion
        /// <summary>
        /// check valide User Name Email Format
        /// </summary>
        /// <returns></returns>
        internal Boolean IsUserNameValide()
        {
            Boolean rtn = false;
            // Accepts one '@', a local part of letters, digits, '-' and '.' only, and a domain
            // ending in letters. The unescaped '.' in the group
            // matches any character.
            string emailDomain = @"^[-.a-zA-Z0-9]+@([a-zA-Z]{0,}.)+[a-zA-Z]+$";
            // A new Regex is built on each call.
            Regex DomainPatt = new Regex(emailDomain);
            int usernameLengthMin = 1 ;

            string[] splitUserName;

            NewErrorDescription validateErrorMessage =   CnfHotSpotPwdDialogueNotifications._NoError;


            // The username must be at least 2 characters long (length above 1), must not be the
            // watermark text and must match the pattern. Each failure gets its own error value.
            if (vm.userName.Value.Length > usernameLengthMin)
            {
                if (vm.userName.Value != vm.TextBoxUserNameWatermark.Value)
                {


                    if (DomainPatt.IsMatch(vm.userName.Value))
                    {
                        // splitUserName[1] is the text after the first '@', up to any further '@'.
                        // It alone chooses the account kind.
                        splitUserName = vm.userName.Value.Split('@');

                        if (splitUserName[1] == @"msn.com")
                        {

                            rtn = true;
                            // isHSTypeChanged records whether the kind differs from the previous
                            // selection. IsPasswordValide uses it to force a password check.
                            // currentState and menuSelection both move to the chosen kind, which
                            // is what SaveHotSpotDataCMD then saves.
                            vm.isHSTypeChanged = vm.menuSelection != CardState.HotSpotLandLine;
                            vm.currentState = CardState.HotSpotLandLine;
                            vm.menuSelection = CardState.HotSpotLandLine;
                        }
                        else if (splitUserName[1] == @"@vodafone-sprechen-daten.de")
                        {
                            rtn = true;
                            vm.isHSTypeChanged = vm.menuSelection != CardState.HotSpotalvoZo;
                            vm.currentState = CardState.HotSpotalvoZo;
                            vm.menuSelection = CardState.HotSpotalvoZo;
                        }
                        else
                        {
                            // A domain that matches neither fixed string is treated as a pass
                            // account and still counts as valid.
                            rtn = true;
                            vm.isHSTypeChanged = vm.menuSelection != CardState.HotSpotPass;
                            vm.currentState = CardState.HotSpotPass;
                            vm.menuSelection = CardState.HotSpotPass;
                        }
                    }
                    else // no email has been used 
                    {
                        validateErrorMessage = CnfHotSpotPwdDialogueNotifications._WrongPassUserNameFormatError;
                    }
                    
                  
                }
                else
                {
                    validateErrorMessage = CnfHotSpotPwdDialogueNotifications._WrongUsernameToShort;
                }
            }
            else
            {
                validateErrorMessage = CnfHotSpotPwdDialogueNotifications._WrongUsernameToShort;
            }
            // On failure the error is kept in _savederrDescr for ShowError, the username box is
            // marked, and the overlay is shown at the username box through the GUI dispatcher.
            if (!rtn)
            {
                _savederrDescr = validateErrorMessage;
                MarkUserNameAsInvalid(validateErrorMessage);
                this._doOnGuiDispatcher.Invoke(() =>
                    ShowError(true));
            }
            else
            {
                MarkUserNameAsInvalid(CnfHotSpotPwdDialogueNotifications._NoError);
            }
            return rtn;
        }
        /// <summary>
        /// check Password Valide is Format CharacterCount
        /// </summary>
        /// <returns></returns>
        internal Boolean IsPasswordValide()
        {
            Boolean psswordIscorrect = false;


            // The check is skipped, and the input treated as valid, when the password is
            // untouched, still the watermark and the kind did not change. Saving then keeps the
            // stored password.
            if (vm.HS_DataPWD_In_Secret_Changed ||
                vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value ||
                vm.isHSTypeChanged == true)
            {
                // Valid needs at least 2 characters that are not the watermark.
                psswordIscorrect = vm.HS_DataPWD_In_Secret.Length > 1 && vm.HS_DataPWD_In_Secret != vm.PWD_WATERMARK.Value;

                if (psswordIscorrect)
                {
                    this.MarkPasswordAsValid();  
                }
                else if(string.IsNullOrEmpty(vm.userName.Value) && string.IsNullOrEmpty(vm.HS_DataPWD_In_Secret))
                {
                    this.MarkPasswordAsValid();  
                }
                else
                {
                    // The saved error decides the overlay topic that ShowError(false) places at
                    // the password box; the box itself is marked with the too-short password
                    // error.
                    _savederrDescr = CnfHotSpotPwdDialogueNotifications._WrongUsernameToShort;
                    this.MarkPasswordAsInvalid();
                    this._doOnGuiDispatcher.Invoke(() =>
                        ShowError(false));
                }
            }
            else
            {
                psswordIscorrect = true;
                this.MarkPasswordAsValid();  
            }          
            return psswordIscorrect;
        }

        private void MarkInputBoxesAsInvalid()
        {
            MarkUserNameAsInvalid(CnfHotSpotPwdDialogueNotifications._NoError);
            MarkPasswordAsInvalid();
        }

        /// <summary>
        /// Clears both error markers.
        /// </summary>
        private void MarkIputBoxesAsValid()
        {
            MarkUserNameAsValid();
            MarkPasswordAsValid();
        }
        private void MarkPasswordAsValid()
        {
            vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
        }
        private void MarkUserNameAsValid()
        {
            vm.UserNameError.Value = CnfHotSpotPwdDialogueNotifications._NoError;
        }
        private void MarkPasswordAsInvalid()
        {
            vm.PwdError.Value = CnfHotSpotPwdDialogueNotifications._WrongPasswordToShort;
        }
        private void MarkUserNameAsInvalid(NewErrorDescription error)
        {
            vm.UserNameError.Value = error;     
        }

        /// <summary>
        /// Builds a help overlay for the error in _savederrDescr. It is placed at the username box
        /// when IsUserError is true and at the password box otherwise. A topic of NoError shows
        /// nothing. Exceptions are swallowed and the re-entry guard is released afterwards.
        /// </summary>
        private void ShowError(bool IsUserError)
        {
            if (!isShown)
            {
                isShown = true;     
                try
                {    
                    VMOverlayHelpCMDParameter cmdPar = new VMOverlayHelpCMDParameter();
                    cmdPar.PageID = PageIDApp.Card_Settings_Hotspot;
                    cmdPar.OverlayHelpTopic = GetOverlayTopic(_savederrDescr);

                    if (cmdPar.OverlayHelpTopic != OverlayHelpTopic.Overlay_Card_Settings_Hotspot_NoError) //show only if a topic exists
                    {
                        if (IsUserError)
                        {
                            cmdPar.PlacementTarget = this.vm.UIElement_Email_Box;
                        }
                        else {
                            cmdPar.PlacementTarget = this.vm.UIElementPasswordbox;
                        }

                        // A new overlay helper is created on each call and kept in
                        // _pHelperOverlay.
                        _pHelperOverlay = new HelperOverlayHelp(this._PM.GetVMLMainBase(), this._om2bMM as ITAHMAppModelMain);

                        _pHelperOverlay.ShowLocalizedOverlayHelp<PageIDApp>(cmdPar, BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.LanguageResourceManager);
                    }

                }
                catch (Exception e)
                {
                }
                isShown = false;
            }
        }

        /// <summary>
        /// Maps each known error value to the overlay topic of the same name. Any other value,
        /// including _NoError, maps to the NoError topic, which ShowError treats as "show nothing".
        /// </summary>
        private OverlayHelpTopic GetOverlayTopic(NewErrorDescription error)
        {
            OverlayHelpTopic topic;

            if (error == CnfHotSpotPwdDialogueNotifications._WrongMobileUserNameContainsAt)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongMobileUserNameContainsAt;
            }
            else if (error == CnfHotSpotPwdDialogueNotifications._WrongPassUserNameCharacter)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongPassUserNameCharacter;
            }
            else if (error == CnfHotSpotPwdDialogueNotifications._WrongPassUserNameFormatError)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongPassUserNameFormatError;
            }
            else if (error == CnfHotSpotPwdDialogueNotifications._WrongPasswordToShort)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongPasswordToShort;
            }
            else if (error == CnfHotSpotPwdDialogueNotifications._WrongOblenorUserNameContainsAt)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongOblenorUserNameContainsAt;
            }
            else if (error == CnfHotSpotPwdDialogueNotifications._WrongUsernameToShort)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongUsernameToShort;
            }
            else if (error == CnfHotSpotPwdDialogueNotifications._WrongUserNameCharacter)
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_WrongUserNameCharacter;
            }
            else
            {
                topic = OverlayHelpTopic.Overlay_Card_Settings_Hotspot_NoError;
            }
            return topic;
        }

        /// <summary>
        /// Only a Grid is captured. Its RenderSize, truncated to whole pixels at 96 DPI, is painted
        /// through a VisualBrush into a DrawingVisual and rendered into a bitmap, which is returned
        /// as an ImageBrush. Any other element gives null.
        /// </summary>
        internal System.Windows.Media.ImageBrush ConvertContentToImage(UIElement content)
        {
            if (content is Grid)
            {
                RenderTargetBitmap bmp = new RenderTargetBitmap((int)(content as Grid).RenderSize.Width, (int)(content as Grid).RenderSize.Height, 96, 96, PixelFormats.Default);
                VisualBrush vb = new VisualBrush(content as Grid);
                DrawingVisual ds = new DrawingVisual();

                using (DrawingContext ctx = ds.RenderOpen())
                {
                    ctx.DrawRectangle(vb, null, new System.Windows.Rect(new System.Windows.Point(0, 0),
                           new System.Windows.Point((content as Grid).RenderSize.Width, (content as Grid).RenderSize.Height)));
                }

                bmp.Render(ds);

                return new System.Windows.Media.ImageBrush(bmp);
            }

            return null;
        }

    }

}
