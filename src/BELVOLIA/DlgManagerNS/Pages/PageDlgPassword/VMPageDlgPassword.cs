/*
 * View model of the password page. It holds the bindable values that VMLPageDlgPassword reads and
 * sets, plus command bindings for close and save. Commands and the user-name checkbox call back
 * into the VML, which is fetched through GetVML on each access and does the actual work.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;

namespace DlgManagerNS.Pages.PageDlgPassword
{
    public class VMPageDlgPassword : VMPageBase
    {
        #region Command

        /// <summary>
        /// The RoutedCommands are static and shared; each instance exposes its own CommandBinding
        /// so the view can attach the handlers.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Close =
            new RoutedCommand("CMDBtn_Close", typeof(VMPageDlgPassword));
        public CommandBinding BtnBindingCMDBtn_Close { get; private set; }

        public static readonly RoutedCommand CMDBtn_Save_SPEEDPORT_PWD =
            new RoutedCommand("CMDBtn_Save_SPEEDPORT_PWD", typeof(VMPageDlgPassword));
        public CommandBinding BtnBindingCMDBtn_Save_SPEEDPORT_PWD { get; private set; }

        private void BindingCMDBtn_Save_SPEEDPORT_PWD_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing while no VML is attached. Otherwise the VML checks for an empty
            // password before asking the manager to apply.
            if (vml != null)
                vml.OnCMDBtn_Save_SPEEDPORT_PWD();
        }

        #endregion Command

        #region properties
        public DlgPasswordParameter param { get { return vml.GetParam<DlgPasswordParameter>() as DlgPasswordParameter; } }

        public VMLPageDlgPassword vml
        {
            get { return GetVML<VMLPageDlgPassword>() as VMLPageDlgPassword; }
        }

        public MViewType<string> Header { get; set; }
        public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }
        public MViewType<bool> SavePWD_IsChecked { get; set; }

        public MViewType<string> RouterUserName { get; set; }
        /// <summary>
        /// The VML reads and fills this binding; PasswordBoxDB is a separate instance the VML does
        /// not touch.
        /// </summary>
        public PasswordBoxPlainTextDatabinding InOutSecret_RouterPWD_In { get; set; }

        public MViewType<ImageSource> Hint_Weitere_Hilfe_PWDImage { get; set; }

        public MViewType<string> page_PWD_Hint_Text { get; set; }

        public MViewType<Visibility> Speedport_PWD_Hint_Visibility { get; set; }

        public MViewType<Visibility> UserName_Checkbox_Visibility { get; set; }
        public MViewType<bool> UserName_IsChecked { get; set; }
        public MViewType<Visibility> Username_Field_Visibility { get; set; }

        public Border HintTextBorder { get; set; }
        public Border HintImageBorder { get; set; }
        /// <summary>
        /// Not assigned here. The VML focuses UIElementPasswordbox and uses it and
        /// UIElementRouter_Username_checkbox as overlay placement targets, so the view must set
        /// them before OnLoaded.
        /// </summary>
        public UIElement UIElementPasswordbox { get; set; }
        public UIElement UIElementRouter_Username_checkbox { get; set; }
        public UIElement UIElementRouter_Username { get; set; }
        #endregion

        #region ctor
        /// <summary>
        /// The establishment
        /// </summary>
        public VMPageDlgPassword()
        {
            Header = new MViewType<string>("Placeholder");
            PasswordBoxDB = new PasswordBoxPlainTextDatabinding();
            // Starts ticked, so ApplyChanges passes true as the save flag unless the user clears
            // it.
            SavePWD_IsChecked = new MViewType<bool>(true);

            #region cmd binding
            BtnBindingCMDBtn_Close = new CommandBinding(CMDBtn_Close);
            BtnBindingCMDBtn_Close.Executed += new ExecutedRoutedEventHandler(BtnBindingCMDBtn_Close_Executed);

            BtnBindingCMDBtn_Save_SPEEDPORT_PWD = new CommandBinding(CMDBtn_Save_SPEEDPORT_PWD);
            BtnBindingCMDBtn_Save_SPEEDPORT_PWD.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Save_SPEEDPORT_PWD_Executed);
#endregion Command

            InOutSecret_RouterPWD_In = new PasswordBoxPlainTextDatabinding();
            // The wrapper exists from the start with a null image; OnSetActive fills it only in
            // its first branch.
            Hint_Weitere_Hilfe_PWDImage = new MViewType<ImageSource>(null);
            page_PWD_Hint_Text = new MViewType<string>("Das Gerätepasswort steht auf dem Typenschild Ihres\nSpeedport Routers.");

            Speedport_PWD_Hint_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            UserName_Checkbox_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            UserName_IsChecked = new MViewType<bool>(false);
            // Each change of the checkbox value shows or hides the user-name field through the
            // VML, and hiding also clears RouterUserName.
            UserName_IsChecked.PropertyChanged += UserName_IsChecked_PropertyChanged;
            Username_Field_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            RouterUserName = new MViewType<string>(null);
        }
        #endregion

        #region command logic

        private void UserName_IsChecked_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            vml.ShowUserNameField(UserName_IsChecked.Value);
        }
        private void BtnBindingCMDBtn_Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.close();
        }

       #endregion Command

    }
}
