/*
 * Holds the bindable state of the hotspot settings card and routes its commands to the logic
 * object returned by vml. The constructor gives every MViewType its starting value, subscribes to
 * changes of the username, both login radio values and the password, and creates one
 * CommandBinding per static routed command. The view adds those bindings to its page and passes in
 * its switch, input controls and grid. Each executed command and each accepted input change is
 * forwarded to vml. The view calls PageLoaded from its Loaded handler after assigning those
 * references.
 */
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.Windows.Input;

using static BELVOLIA.Shared.MView.TAHMVMStatic;

namespace BELVOLIA.OM2bPages.Card_Settings_Hotspot
{
    class VMCard_Settings_Hotspot : ObmeRia.MView.BaseClasses.VMPageBase
    {
        #region ViewModel Command Plumbing

        /// <summary>
        /// Static, so all instances share these four commands; each instance attaches its own
        /// handlers through the CommandBinding objects built in the constructor, which take effect
        /// once a page adds them to its CommandBindings.
        /// </summary>
        public static readonly RoutedCommand CMDHotSpotSwitch = new RoutedCommand(A.R.B(93118), typeof(VMCard_Settings_Hotspot));
        public static readonly RoutedCommand CMDBtn_Save_HotSpot_PWD = new RoutedCommand(A.R.B(93151), typeof(VMCard_Settings_Hotspot));
        public static readonly RoutedCommand CMDDeletCredentials = new RoutedCommand(A.R.B(93198), typeof(VMCard_Settings_Hotspot));
        public static readonly RoutedCommand CMDBtn_By_Pass = new RoutedCommand(A.R.B(93237), typeof(VMCard_Settings_Hotspot));

        #endregion

        /// <summary>
        /// Looked up through GetVML on every read rather than stored, so each command and input
        /// handler reaches whatever logic object the base class returns at that moment.
        /// </summary>
        public VMLCard_Settings_Hotspot vml
        {
            get { return GetVML<VMLCard_Settings_Hotspot>(); }
        }

        public MViewType<String> pageTitel { get; set; }

        /// <summary>
        /// Maps CardStates with their related Buttons.
        /// </summary>
        public Dictionary<CardState, Button> MenuBtnsList { get; set; }

        /// <summary>
        /// Binding to control the visibility of the Checkboxes for login setting.
        /// </summary>
        
        public MViewType<System.Windows.Visibility> chkBoxStandardLoginVisibility   { get; set; }
        

        /// <summary>
        /// Binding to show/hide the overlay above the settings inputs.
        /// </summary>
        public MViewType<System.Windows.Visibility> OverlayVisisbility              { get; set; }

        /// <summary>
        /// Binding to show/hide the settings inputs.
        /// </summary>
        public MViewType<System.Windows.Visibility> ContentVisibility               { get; set; }

        /// <summary>
        /// Binding to show the Hint for the group feature of HotSpot.
        /// </summary>
        public MViewType<System.Windows.Visibility> HotSpotHintVisisbility          { get; set; }
       
        /// <summary>
        /// Binding to show/hide the hint on the save button at the bottom.
        /// </summary>
        public MViewType<System.Windows.Visibility> SaveBtnHintVisisbility          { get; set; }
        
        /// <summary>
        /// Binding to show/hide the hint on the delete button at the bottom.
        /// </summary>
        public MViewType<System.Windows.Visibility> DeleteBtnHintVisisbility        { get; set; }

        /// <summary>
        /// For modal dialogue presetn in SA. 
        /// </summary>
        public System.Windows.UIElement UIElementPasswordbox                        { get; set; }
        /// <summary>
        /// These control references stay null until the view's constructor assigns them, so
        /// anything using them must run after the view is built.
        /// </summary>
        public System.Windows.UIElement UIElement_Email_Box                         { get; set; }

        /// <summary>
        /// The HotSpot Switch Binding stuff...
        /// </summary>
        public MViewType<System.String> HotSpotSwitchTag                             { get; set; }
        /// <summary>
        /// The real switch button: its Tag, not HotSpotSwitchTag, decides the direction in the
        /// switch command handler, and the view's Loaded handler gives it focus.
        /// </summary>
        public System.Windows.Controls.Button HotSpotSwitch                         { get; set; }

        /// <summary>
        /// To enable or disable the card, depending upon the VML logic.
        /// </summary>
        public MViewType<bool> isCardEnabled                                        { get; set; }

        public MViewType<Visibility> CB_Auto_Disabled_unchecked_Visisbility         { get; set; }

        public MViewType<Visibility> CB_Auto_Enabled_Visisbility                    { get; set; }

        public MViewType<bool> isBuyPassEnabled                                       { get; set; }

        /// <summary>
        /// VM Stuff.
        /// </summary>
        public bool isInitialized                                                   { get; set; }
        public bool isHSTypeChanged                                                 { get; set; }
        public CardState currentState                                               { get; set; }
        public CardState menuSelection                                              { get; set; }
        /// <summary>
        /// Gate for the four input change handlers: while true, edits to the username, the password
        /// or either login radio value do not reach EnableSaveBtn, so the save button state is not
        /// recomputed for them.
        /// </summary>
        public bool ignoreInputChange { get; set; }

        /// <summary>
        /// These two are to control the enable state of the save and delete command buttons.
        /// </summary>
        public MViewType<bool> isSaveEnabled                                        { get; set; }
        /// <summary>
        /// Both start false in the constructor, so the save and delete buttons begin disabled.
        /// </summary>
        public MViewType<bool> isDeleteEnabled                                      { get; set; }

        /// <summary>
        /// Text that is shown on the right hand side of the subpage.
        /// It shows the currently activated HotSpot state.
        /// </summary>
        public MViewType<String> headingText                                        { get; set; }
        public MViewType<String> headingHS_State                                    { get; set; }
        public MViewType<String> checkBoxText                                       { get; set; }

        /// <summary>
        /// These are the texts on the left side. The menu.
        /// </summary>
        public MViewType<String> listHeadingText                                    { get; set; }
        public MViewType<String> menuHotSpotalvoZoText                              { get; set; }
        public MViewType<String> menuHotSpotLenadLinext                             { get; set; }
        public MViewType<String> menuHotSpotPassText                                { get; set; }

        /// <summary>
        /// Username field stuff.
        /// </summary>
        public MViewType<String> TextBoxUserNameWatermark                           { get; set; }
        public MViewType<String> userName                                           { get; set; }
        public MViewType<NewErrorDescription> UserNameError                         { get; set; }

        /// <summary>
        /// Radio Buttons for auto login and standart login.
        /// </summary>
        public MViewType<bool> autoLogin_IsChecked                                  { get; set; }
        public MViewType<bool> standardLogin_IsChecked                              { get; set; }
        public MViewType<bool> isSetStandardEnabled                                 { get; set; }
        public MViewType<bool> isAutoLoginEnabled                                   { get; set; }

        public MViewType<string> autoLoginText                                      { get; set; }
        public MViewType<string> standardLoginText                                  { get; set; }
        public MViewType<string> deletCredentialsText                               { get; set; }


        /// <summary>
        /// Hint text for fixed hotspot
        /// </summary>
        public MViewType<string> hintHeadingText                                    { get; set; }
       
        /// <summary>
        /// Passwordbox stuff
        /// </summary>
        public MViewType<string> PWD_WATERMARK { get; set; }
        /// <summary>
        /// Owns the password text and its exists and changed flags; the constructor subscribes to
        /// its Passwd value so password edits feed the save-button check like the other inputs.
        /// </summary>
        public PasswordBoxPlainTextDatabinding InOutSecret_HotSpotPWD_In            { get; set; }
        /// <summary>
        /// A non-empty value marks a password as existing and clears the changed flag; null or
        /// empty marks none as existing and leaves the changed flag untouched. Example: setting
        /// "abc" gives exists true and changed false; setting "" afterwards gives exists false with
        /// changed still false.
        /// </summary>
        public String HS_DataPWD_In_Secret
        {
            get { return InOutSecret_HotSpotPWD_In.Passwd.Value; }
            set
            {
                InOutSecret_HotSpotPWD_In.Passwd.Value = value;

                if (value != null && value.Length > 0)
                {
                    InOutSecret_HotSpotPWD_In.ResetPasswordExists(true);
                    InOutSecret_HotSpotPWD_In.ExistingPasswdWasChanged.Value = false;
                }
                else
                    InOutSecret_HotSpotPWD_In.ResetPasswordExists(false);
            }
        }

        /// <summary>
        /// Passes straight through to the helper's ExistingPasswdWasChanged flag; the
        /// HS_DataPWD_In_Secret setter resets it to false whenever a non-empty password is loaded.
        /// </summary>
        public bool HS_DataPWD_In_Secret_Changed
        {
            get { return InOutSecret_HotSpotPWD_In.ExistingPasswdWasChanged.Value; }
            set
            {
                InOutSecret_HotSpotPWD_In.ExistingPasswdWasChanged.Value = value;
            }
        }

        /// <summary>
        /// Read-only, casting the helper's PasswordExists value to bool; the HS_DataPWD_In_Secret
        /// setter updates it through ResetPasswordExists.
        /// </summary>
        public bool HS_DataPWD_Exists
        {
            get { return (bool)InOutSecret_HotSpotPWD_In.PasswordExists.Value; }
        }

        public MViewType<NewErrorDescription> PwdError                              { get; set; }

        /// <summary>
        /// The grid object for modal dialogs.
        /// </summary>
        public System.Windows.Controls.Grid ContentGrid { get; internal set; }

        /// <summary>
        /// Hotspot Command Stuff.
        /// </summary>
        public CommandBinding BindingCMDHotSpotSwitch { get; private set; }
        public CommandBinding BindingCMDBtn_Save_HotSpot_PWD { get; private set; }
        public CommandBinding BindingCMDDeletCredentials { get; private set; }
        public CommandBinding BtnBindingCMDBtn_By_Pass { get; private set; }

        /// <summary>
        /// Direction comes from the button's current Tag: when it matches A.R.B(85242), the same
        /// call that gives HotSpotSwitchTag its starting value, the logic is asked to switch OFF;
        /// any other Tag, null included, asks for ON. HotSpotSwitch must have been set by the view,
        /// or reading Tag throws.
        /// </summary>
        private void BindingCMDHotSpotSwitch_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (HotSpotSwitch.Tag as string == A.R.B(85242))
                this.vml.CMDHotSpotSwitch(CardState.HotSpotSwitchOFF);
            else
                this.vml.CMDHotSpotSwitch(CardState.HotSpotSwitchON);
        }

        /// <summary>
        /// The save, delete and pass handlers carry no logic of their own; each ignores the event
        /// arguments and calls its vml method.
        /// </summary>
        private void BindingCMDBtn_Save_HotSpot_PWD_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.SaveHotSpotDataCMD();
        }

        private void BindingCMDDeletCredentials_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.DeleteHotSpotDataCMD();
        }

        private void BindingCMDBtn_By_Pass_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.BuyPassCMD();
        }
        
        
        
        /// <summary>
        /// Only builds state: no control references exist yet and vml is never called here, so it
        /// is free of UI and logic-object dependencies.
        /// </summary>
        public VMCard_Settings_Hotspot()
        {
            #region Checkbox for auto login
            this.CB_Auto_Disabled_unchecked_Visisbility = new MViewType<Visibility>(Visibility.Hidden);
            this.CB_Auto_Enabled_Visisbility = new MViewType<Visibility>(Visibility.Visible);
            #endregion

            #region Page title
            this.pageTitel = new MViewType<string>(A.R.B(92238));
            #endregion



            #region Login Settings
            this.isSetStandardEnabled = new MViewType<bool>(true);
            this.isAutoLoginEnabled = new MViewType<bool>(true);
           
            this.ignoreInputChange = false; // Set this to false so we can receive changes done by user via UI
            #endregion

            #region Buttons for Save and Delete
            // Save and delete begin disabled, while the hints set at the end of the constructor
            // start with the save hint shown and the delete hint hidden.
            this.isSaveEnabled = new MViewType<bool>(false);
            this.isDeleteEnabled = new MViewType<bool>(false);
            #endregion

            #region Button MenuList
            // Created empty here; CardState keys are unique, so each state can map to only one
            // button.
            this.MenuBtnsList = new Dictionary<CardState, Button>();
            #endregion

            #region CheckBox Login
            this.chkBoxStandardLoginVisibility = new MViewType<Visibility>(Visibility.Visible);
            this.chkBoxStandardLoginVisibility = new MViewType<Visibility>(Visibility.Visible);
            #endregion

            #region Page Visibility

            this.HotSpotHintVisisbility = new MViewType<Visibility>(Visibility.Visible);
                         
            this.ContentVisibility = new MViewType<Visibility>(Visibility.Visible);
            this.OverlayVisisbility = new MViewType<Visibility>(Visibility.Hidden);

            #endregion

            #region HotSpotSwitch  MViewTyps


            this.HotSpotSwitchTag = new MViewType<String>(A.R.B(85242));
            this.isCardEnabled = new MViewType<bool>(true);
            #endregion

            #region OverLine Title
            this.TextBoxUserNameWatermark = new MViewType<string>(A.R.B(92257));
            this.checkBoxText = new MViewType<string>(A.R.B(92318));
            this.headingText = new MViewType<string>(A.R.B(92642));
            this.headingHS_State = new MViewType<string>(A.R.B(92663));
            this.listHeadingText = new MViewType<string>(A.R.B(92682));
            this.menuHotSpotalvoZoText = new MViewType<string>(A.R.B(92703));
            this.menuHotSpotLenadLinext = new MViewType<string>(A.R.B(92762));
            this.menuHotSpotPassText = new MViewType<string>(A.R.B(92819));
            #endregion



            #region Auto Login 
            this.autoLoginText = new MViewType<string>(A.R.B(92908));
            this.standardLoginText = new MViewType<string>(A.R.B(92951));
            this.deletCredentialsText = new MViewType<String>(A.R.B(93008));
            #endregion

            #region BuyPass
            this.isBuyPassEnabled = new MViewType<bool>(true);
            #endregion

            #region Hint Box
            this.hintHeadingText = new MViewType<string>(A.R.B(93049)); 
            #endregion


            #region Username fiels related MViewTypes in this card.

            // The starting value is set before the handler is attached, so building the username
            // does not reach EnableSaveBtn; the same order holds for the login radios and the
            // password.
            this.userName = new MViewType<String>(A.R.B(92844));
            this.userName.PropertyChanged += userName_PropertyChanged;
            this.PWD_WATERMARK = new MViewType<string>(A.R.B(92895));
            
            // Username and password errors both start as the no-error notification.
            this.UserNameError = new MViewType<NewErrorDescription>(CnfHotSpotPwdDialogueNotifications._NoError);
            #endregion

            #region Radio Buttons for autologin stuff
            // Both radios start unchecked; each change handler forwards to EnableSaveBtn whichever
            // value the radio changed to.
            this.autoLogin_IsChecked = new MViewType<bool>(false);
            this.standardLogin_IsChecked = new MViewType<bool>(false);
            this.autoLogin_IsChecked.PropertyChanged += autoLogin_IsChecked_PropertyChanged;
            this.standardLogin_IsChecked.PropertyChanged += standardLogin_IsChecked_PropertyChanged;
            #endregion

            #region The Command Bnding globals

            // Each binding ties a static command to this instance's handler; if the view does not
            // add one to its CommandBindings, that command is not handled by this instance.
            this.BindingCMDHotSpotSwitch            = new CommandBinding(CMDHotSpotSwitch, BindingCMDHotSpotSwitch_Executed);
            this.BindingCMDBtn_Save_HotSpot_PWD     = new CommandBinding(CMDBtn_Save_HotSpot_PWD, BindingCMDBtn_Save_HotSpot_PWD_Executed);
            this.BindingCMDDeletCredentials         = new CommandBinding(CMDDeletCredentials, BindingCMDDeletCredentials_Executed);
            this.BtnBindingCMDBtn_By_Pass           = new CommandBinding(CMDBtn_By_Pass, BindingCMDBtn_By_Pass_Executed);

            #endregion


            // Must exist before any HS_DataPWD_ property is used, since all three dereference it
            // without a null check.
            this.InOutSecret_HotSpotPWD_In = new ObmeRia.View.Controls.PasswordBoxPlainTextDatabinding();
            this.InOutSecret_HotSpotPWD_In.Passwd.PropertyChanged += Passwd_PropertyChanged;

           
            this.PwdError = new MViewType<NewErrorDescription>(CnfHotSpotPwdDialogueNotifications._NoError);
                                                                        
            // Stays false until PageLoaded finishes its call into vml.
            this.isInitialized = false;
            this.isHSTypeChanged = false;

            this.SaveBtnHintVisisbility = new MViewType<Visibility>(Visibility.Visible);
            this.DeleteBtnHintVisisbility = new MViewType<Visibility>(Visibility.Hidden);

        }



        #region ProperyChangedHandlers

        /// <summary>
        /// All four input handlers follow one rule: do nothing while ignoreInputChange is true,
        /// otherwise let vml recompute the save button state.
        /// </summary>
        void autoLogin_IsChecked_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ignoreInputChange)
                this.EnableSaveBtn();
        }

        void standardLogin_IsChecked_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ignoreInputChange)
                this.EnableSaveBtn();
        }

        void userName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ignoreInputChange)
                this.EnableSaveBtn();
        }


        void Passwd_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ignoreInputChange)
                this.EnableSaveBtn();
        }
        #endregion

        /// <summary>
        /// The save-enable decision itself lives in vml.UpdateSaveBtnState2, not here.
        /// </summary>
        internal void EnableSaveBtn()
        {
            this.vml.UpdateSaveBtnState2();
        }

        /// <summary>
        /// Only the three hotspot type states show the hint; any other state falls to default and
        /// leaves HotSpotHintVisisbility as it is, so this method never hides it. The parameter
        /// shadows the currentState property.
        /// </summary>
        internal void SwitchHint(CardState currentState)
        {
            switch (currentState)
            {           
                case CardState.HotSpotalvoZo:
                case CardState.HotSpotLandLine:
                case CardState.HotSpotPass:
                    this.HotSpotHintVisisbility.Value = Visibility.Visible;
                    break;

                default:  
                    break;
            }

        }

        /// <summary>
        /// The view calls this after setting ContentGrid; vml.Pageloaded runs while isInitialized
        /// is still false, and the flag flips only once that call returns, so an exception there
        /// leaves it false.
        /// </summary>
        internal void PageLoaded()
        {
            this.vml.Pageloaded();
            isInitialized = true;
        }

    }
}
