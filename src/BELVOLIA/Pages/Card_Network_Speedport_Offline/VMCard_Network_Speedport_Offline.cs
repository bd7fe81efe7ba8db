namespace BELVOLIA.Pages.Card_Network_Speedport_Offline
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.DatabindingHelper;
    using ObmeRia.View.Helper;
    using Fendavel.MCommon;

    /// <summary>
    /// Card Network Speedport Offline Page
    /// </summary>
    internal class VMCard_Network_Speedport_Offline : VMPageBase
    {
        /// <summary>
        /// Every button, the list link and the list close button start collapsed. Only the normal
        /// view is visible, so the page shows no action until the logic object enables one.
        /// </summary>
        public VMCard_Network_Speedport_Offline()
        {
            this.pageTitel = new MViewType<string>(string.Empty);

            // Each binding is created and given its handler here. The view adds them to the page's
            // CommandBindings.
            this.BtnBindingCMDBtn_Reconnect_WAN = new CommandBinding(CMDBtn_Reconnect_WAN);
            this.BtnBindingCMDBtn_Reconnect_WAN.Executed += this.BindingCMDBtn_Reconnect_WAN_Executed;

            this.BtnBindingCMDBtn_Reboot_Speedport = new CommandBinding(CMDBtn_Reboot_Speedport);
            this.BtnBindingCMDBtn_Reboot_Speedport.Executed += this.BindingCMDBtn_Reboot_Speedport_Executed;

            this.BtnBindingCMDBtn_ShowCheckedActionsList = new CommandBinding(CMDBtn_ShowCheckedActionsList);
            this.BtnBindingCMDBtn_ShowCheckedActionsList.Executed += this.BindingCMDBtn_ShowCheckedActionsList_Executed;

            this.BtnBindingCMDBtn_Close_CheckedActionsList = new CommandBinding(CMDBtn_Close_CheckedActionsList);
            this.BtnBindingCMDBtn_Close_CheckedActionsList.Executed += this.BindingCMDBtn_Close_CheckedActionsList_Executed;

            this.BtnBindingCMDBtn_Check_Cabel = new CommandBinding(CMDBtn_Check_Cabel);
            this.BtnBindingCMDBtn_Check_Cabel.Executed += this.BindingCMDBtn_Check_Cabel_Executed;

            CMDBtn_SPEEDPORT_OFFLINE_ActionText = new MViewType<string>(UiA.R.B(76591));

            BindingCMDBtn_SPEEDPORT_OFFLINE_Action = new CommandBinding(CMDBtn_SPEEDPORT_OFFLINE_Action);
            BindingCMDBtn_SPEEDPORT_OFFLINE_Action.Executed += this.CMDBtn_SPEEDPORT_OFFLINE_Action_Executed;

            this.Btn_SPEEDPORT_OFFLINE_ActionVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            this.BtnRebootVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.BtnReconnectVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.BtnCheckCableVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.Link_OfflineSpeedport_List_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.Close_OfflineSpeedport_List_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.OfflineSpeedport_Normal_Visibility = new MViewType<Visibility>(Visibility.Visible);
            this.OfflineSpeedport_HS_ShortList_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.OfflineSpeedport_Hotline_CheckList_Visibility = new MViewType<Visibility>(Visibility.Collapsed);

            // The image starts empty until a router state supplies one.
            this.RouterOfflineImage = new MViewType<ImageSource>(null);
            
            page_Offline_Hint_Text = new MViewType<string>(string.Empty);


            // Starts in the no-error state. The handler is attached after the value is set, so the
            // initial value raises no change.
            this.Error = new MViewType<NewErrorDescription>(CnfRouterPwdDialogueNotifications._NoError);
            this.Error.PropertyChanged += this.Error_PropertyChanged;
        }

        /// <summary>
        /// Command of the offline action button
        /// </summary>
        public static readonly RoutedCommand CMDBtn_SPEEDPORT_OFFLINE_Action = new RoutedCommand(UiA.R.B(76634), typeof(VMCard_Network_Speedport_Offline));

        /// <summary>
        /// Command to show the checked actions list
        /// </summary>
        public static readonly RoutedCommand CMDBtn_ShowCheckedActionsList = new RoutedCommand(UiA.R.B(76697), typeof(VMCard_Network_Speedport_Offline));

        /// <summary>
        /// Command to close the checked actions list
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Close_CheckedActionsList = new RoutedCommand(UiA.R.B(76756), typeof(VMCard_Network_Speedport_Offline));

        /// <summary>
        /// Command to reconnect the WAN
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Reconnect_WAN = new RoutedCommand(UiA.R.B(76819), typeof(VMCard_Network_Speedport_Offline));

        /// <summary>
        /// Command to reboot the router
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Reboot_Speedport = new RoutedCommand(UiA.R.B(76860), typeof(VMCard_Network_Speedport_Offline));

        /// <summary>
        /// Command to check the cable
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Check_Cabel = new RoutedCommand(UiA.R.B(76907), typeof(VMCard_Network_Speedport_Offline));

        /// <summary>
        /// Gets  the Page specific viewModel Logic
        /// </summary>
        public VMLCard_Network_Speedport_Offline vml
        {
            get { return this.GetVML<VMLCard_Network_Speedport_Offline>(); }
        }

        /// <summary>
        /// Gets or sets the pageTitel.
        /// </summary>
        public MViewType<string> pageTitel { get; set; }

        /// <summary>
        /// Gets or Sets the Flowdoc Long List
        /// </summary>
        public UIElement FlowDocumentReaderLongList { get; set; }

        /// <summary>
        /// Gets or Sets the UIElementText
        /// </summary>
        public UIElement UIElementText { get; set; }

        /// <summary>
        /// Gets or Sets the UIElementText1
        /// </summary>
        public UIElement UIElementText1 { get; set; }

        /// <summary>
        /// Gets or sets the Btn_SPEEDPORT_OFFLINE_ActionVisibility.
        /// </summary>
        public MViewType<Visibility> Btn_SPEEDPORT_OFFLINE_ActionVisibility { get; set; }

        /// <summary>
        /// Gets or Sets the CMDBtn_SPEEDPORT_OFFLINE_ActionText
        /// </summary>
        public MViewType<string> CMDBtn_SPEEDPORT_OFFLINE_ActionText { get; set; }

        /// <summary>
        /// Gets the command binding of the offline action button.
        /// </summary>
        public CommandBinding BindingCMDBtn_SPEEDPORT_OFFLINE_Action { get; private set; }

        /// <summary>
        /// Fires when BindingCMDBtn_SPEEDPORT_OFFLINE_Action is executed.
        /// </summary>
        /// <param name="sender">the sender (WPF)</param>
        /// <param name="e">Event Args</param>
        public void CMDBtn_SPEEDPORT_OFFLINE_Action_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            // Passes the command straight to the logic object. The result of vml is not checked
            // for null here.
            this.vml.OnCMDBtn_SPEEDPORT_OFFLINE_Action_Executed();
        }

        /// <summary>
        /// Gets or Sets the Flowdoc Short List
        /// </summary>
        public UIElement UIElementShortList { get; set; }

        /// <summary>
        /// Gets or Sets the page_Offline_Hint_Text
        /// </summary>
        public MViewType<string> page_Offline_Hint_Text { get; set; }
        
        /// <summary>
        /// Gets  the BtnRebootVisibility
        /// </summary>
        public MViewType<Visibility> BtnRebootVisibility { get; set; }

        /// <summary>
        /// Gets  the BtnReconnectVisibility
        /// </summary>
        public MViewType<Visibility> BtnReconnectVisibility { get; set; }

        /// <summary>
        /// Gets The Check Cable Btn Visibility
        /// </summary>
        public MViewType<Visibility> BtnCheckCableVisibility { get; set; }

        /// <summary>
        /// Gets The List Link Visibility
        /// </summary>
        public MViewType<Visibility> Link_OfflineSpeedport_List_Visibility { get; set; }

        /// <summary>
        /// Gets The List Close Btn Visibility
        /// </summary>
        public MViewType<Visibility> Close_OfflineSpeedport_List_Visibility { get; set; }

        /// <summary>
        /// Gets  the OfflineSpeedport_Normal_Visibility
        /// </summary>
        public MViewType<Visibility> OfflineSpeedport_Normal_Visibility { get; set; }

        /// <summary>
        /// Gets  the OfflineSpeedport_HS_ShortList_Visibility
        /// </summary>
        public MViewType<Visibility> OfflineSpeedport_HS_ShortList_Visibility { get; set; }

        /// <summary>
        /// Gets  the OfflineSpeedport_Hotline_CheckList_Visibility
        /// </summary>
        public MViewType<Visibility> OfflineSpeedport_Hotline_CheckList_Visibility { get; set; }

        /// <summary>
        /// Gets the Router Offline Image
        /// </summary>
        public MViewType<ImageSource> RouterOfflineImage { get; set; }

        /// <summary>
        /// Gets the command binding to show the checked actions list.
        /// </summary>
        public CommandBinding BtnBindingCMDBtn_ShowCheckedActionsList { get; private set; }

        /// <summary>
        /// Fires when the checked actions list is to be shown.
        /// </summary>
        /// <param name="sender">the sender (WPF)</param>
        /// <param name="e">Event Args</param>
        private void BindingCMDBtn_ShowCheckedActionsList_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDBtn_ShowCheckedActionsList();
        }

        /// <summary>
        /// Gets the command binding to close the checked actions list.
        /// </summary>
        public CommandBinding BtnBindingCMDBtn_Close_CheckedActionsList { get; private set; }

        /// <summary>
        /// Fires when the checked actions list is to be closed.
        /// </summary>
        /// <param name="sender">the sender (WPF)</param>
        /// <param name="e">Event Args</param>
        private void BindingCMDBtn_Close_CheckedActionsList_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDBtn_Close_CheckedActionsList();
        }

        /// <summary>
        /// Gets the command binding to reconnect the WAN.
        /// </summary>
        public CommandBinding BtnBindingCMDBtn_Reconnect_WAN { get; private set; }

        /// <summary>
        /// Fires when WAN Btn on Speedport is pressed.
        /// </summary>
        /// <param name="sender">the sender (WPF)</param>
        /// <param name="e">Event Args</param>
        private void BindingCMDBtn_Reconnect_WAN_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDBtn_Reconnect_WAN();
        }

        /// <summary>
        /// Gets the command binding to reboot the router.
        /// </summary>
        public CommandBinding BtnBindingCMDBtn_Reboot_Speedport { get; private set; }

        /// <summary>
        /// Fires when Reboot Btn on Speedport is pressed.
        /// </summary>
        /// <param name="sender">the sender (WPF)</param>
        /// <param name="e">Event Args</param>
        private void BindingCMDBtn_Reboot_Speedport_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDBtn_Reboot_Speedport();
        }

        /// <summary>
        /// Gets the command binding to check the cable.
        /// </summary>
        public CommandBinding BtnBindingCMDBtn_Check_Cabel { get; private set; }

        /// <summary>
        /// Fires when the Check Cable Btn is pressed.
        /// </summary>
        /// <param name="sender">the sender (WPF)</param>
        /// <param name="e">Event Args</param>
        private void BindingCMDBtn_Check_Cabel_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            // Unlike the other handlers, this one does nothing when no logic object is present.
            if (this.vml != null)
            {
                this.vml.OnCMDBtn_Check_Cabel();
            }
        }

        #region Error stuff

        /// <summary>
        /// Gets and sets the Error
        /// </summary>
        public MViewType<NewErrorDescription> Error { get; set; }

        /// <summary>
        /// Handles the PropertyChanged event of the Error property.
        /// </summary>
        /// <param name="sender">Sender Value </param>
        /// <param name="e">PropertyChanged Event Args.</param>
        private void Error_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion Error stuff

        /// <summary>
        /// Handles the PropertyChanged event of the Speedport Password property.
        /// </summary>
        /// <param name="sender">Sender Value </param>
        /// <param name="e">PropertyChanged Event Args.</param>
        private void Passwd_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change to the password resets the shown error to the no-error state.
            this.Error.Value = CnfRouterPwdDialogueNotifications._NoError;
        }
    }
}
