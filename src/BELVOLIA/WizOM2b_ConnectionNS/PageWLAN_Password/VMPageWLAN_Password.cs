/*
 * Holds the view model for the key page: the title, the visibility switches, the network name, the
 * key binding and the error state that the page logic sets, plus references to the key and name
 * controls. The constructor builds three routed commands, Close, Back and Save, and each handler
 * passes the call to the matching method of the page logic reached through vml. Save first copies
 * a name still pending in the focused text box into WLAN_SSID, so the check reads it. The
 * constructor's values are only defaults that the page logic overrides on each load.
 */
#region using
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using ObmeRia.View;
using ObmeRia.View.Controls;
using ObmeRia.MView.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace WizOM2b_ConnectionNS.PageWLAN_Password
{
    /// <summary>
    /// View model for the key page: bindable fields, visibilities and the Close, Back and Save
    /// commands.
    /// </summary>
    public class VMPageWLAN_Password: VMPageBase
    {
        #region Property-Accessor

        public VMLPageWLAN_Password vml
        {
            get { return GetVML<VMLPageWLAN_Password>(); }
        }


        /// <summary>
        /// Getter and Setter property for the pageTitel-MView
        /// </summary>
        public MViewType<string> pageTitel { get; set; }

        #endregion
         
        #region CommandBindings
        /// <summary>
        /// The command object is static and shared, while each instance builds its own binding in
        /// the constructor.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Wizzard_Close = new RoutedCommand("CMDBtn_Wizzard_Close", typeof(VMPageWLAN_Password));
        public CommandBinding BtnBindingCMDBtn_Wizzard_Close { get; private set; }

        /// <summary>
        /// Does no work itself. Close handling, which records the Ok result and finishes, lives in
        /// the page logic.
        /// </summary>
        private void BindingCMDBtn_Wizzard_Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDBtn_Wizzard_Close();
        }

        //--------------------

        public static readonly RoutedCommand CMDBtn_Wizzard_Back = new RoutedCommand("CMDBtn_Wizzard_Back", typeof(VMPageWLAN_Password));
        public CommandBinding BtnBindingCMDBtn_Wizzard_Back { get; private set; }

        private void BindingCMDBtn_Wizzard_Back_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDBtn_Wizzard_Back();
        }

        //--------------------

        public static readonly RoutedCommand CMDBtn_Wizzard_Save = new RoutedCommand("CMDBtn_Wizzard_Save", typeof(VMPageWLAN_Password));
        public CommandBinding BtnBindingCMDBtn_Wizzard_Save { get; private set; }

        private void BindingCMDBtn_Wizzard_Save_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A TextBox binding normally updates on focus loss. Pushing it now makes the name
            // typed just before Save visible to the check.
            if (this.UIElementSSIDbox.IsFocused)
            {
                this.UIElementSSIDbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }

            // Runs only after the pending name has been pushed, so WLAN_SSID is up to date for the
            // empty-name check.
            this.vml.OnCMDBtn_Wizzard_Save();
        }

        #endregion
        #region VM

        /// <summary>
        /// Holds either NoError or Error. OnLoaded resets it to NoError and switches it to Error in
        /// the error modes.
        /// </summary>
        public MViewType<NewErrorDescription> PwdError { get; set; }

        /// <summary>
        /// The page logic calls Focus on this control and sets it to null in OnCleanupPage.
        /// </summary>
        public UIElement UIElementPasswordbox { get; set; }


        /// <summary>
        /// The page logic collapses it when the wizard opens straight on the key page, since there
        /// is no earlier page to go back to.
        /// </summary>
        public MViewType<Visibility> BackbuttonVisibility { get; set; }

        /// <summary>
        /// The page logic shows the name field and hides the key field for a failed hidden network
        /// that has no name.
        /// </summary>
        public MViewType<Visibility> SSIDInputVisibility { get; set; }
        public MViewType<Visibility> PassInputVisibility { get; set; }

        /// <summary>
        /// On Save, the typed name replaces SelectedConnection.WLANSSID, but only for hidden-fake
        /// entries.
        /// </summary>
        public MViewType<string> WLAN_SSID { get; set; }

        /// <summary>
        /// On deactivation the page logic swaps in a new empty holder, and on activation it fills
        /// the holder with the info icon.
        /// </summary>
        public MViewType<ImageSource> Hint_Weitere_Hilfe_PWDImage { get; set; }

        public MViewType<string> page_PWD_Hint_Text { get; set; }

        /// <summary>
        /// Save reads Passwd.Value. OnLoaded sets PasswordExists from whether lastPwd is null.
        /// </summary>
        public PasswordBoxPlainTextDatabinding InOutSecret_RouterPWD_In { get; set; }
        public TextBox UIElementSSIDbox { get; internal set; }

        #endregion

        public VMPageWLAN_Password()
        {
            // This title is replaced in OnLoaded with the network name or the generic wording.
            pageTitel = new MViewType<string>("Mit WLAN Verbinden");

            // Holds no image until OnSetActive loads the info icon.
            Hint_Weitere_Hilfe_PWDImage = new MViewType<ImageSource>(null);

            page_PWD_Hint_Text = new MViewType<string>("Der WLAN-Schlüssel steht auf dem Typenschild Ihres\nAlrevel Routers.");


            #region CommandBindings

            // Each binding is connected to its handler here. A command whose binding is never
            // registered reaches no handler.
            this.BtnBindingCMDBtn_Wizzard_Close = new CommandBinding(VMPageWLAN_Password.CMDBtn_Wizzard_Close);
            this.BtnBindingCMDBtn_Wizzard_Close.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Wizzard_Close_Executed);

            this.BtnBindingCMDBtn_Wizzard_Back = new CommandBinding(VMPageWLAN_Password.CMDBtn_Wizzard_Back);
            this.BtnBindingCMDBtn_Wizzard_Back.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Wizzard_Back_Executed);

            this.BtnBindingCMDBtn_Wizzard_Save = new CommandBinding(VMPageWLAN_Password.CMDBtn_Wizzard_Save);
            this.BtnBindingCMDBtn_Wizzard_Save.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Wizzard_Save_Executed);
            #endregion

            BackbuttonVisibility = new MViewType<Visibility>(Visibility.Visible);

            PassInputVisibility = new MViewType<Visibility>(Visibility.Visible);
            // The name input is hidden by default. It is shown only for hidden-network modes.
            SSIDInputVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            // Starts empty, so a hidden-fake entry fails Save's name check until a name is typed.
            WLAN_SSID = new MViewType<string>("");

            InOutSecret_RouterPWD_In = new PasswordBoxPlainTextDatabinding();
            // Starts with no error state, which matches the reset that OnLoaded performs.
            PwdError = new MViewType<NewErrorDescription>(WLANconnectProfileNotifications.NoError);
        }
    } //class VMPageWLAN_Password
}//namespace WizOM2b_ConnectionNS
