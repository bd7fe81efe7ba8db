/*
 * View model of the general settings page. The constructor creates every bindable value with its
 * starting text or state. It fills the settings list with the application start, notification,
 * data privacy, update and display mode entries, each separated by an empty entry, and builds the
 * two command bindings that the page registers. The check box values and the start URL are watched
 * through PropertyChanged, and each change is forwarded to the logic layer reached through vml.
 * The list command passes the chosen entry's SpeedportInfo to vml.switchToSelectedState. After
 * construction the page hands in its list boxes, combo box and spinner image.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using BELVOLIA.OM2bPages.Card_Settings_General;
using System.Windows.Controls;
using System.Windows.Documents;
using ObmeRia.View.Helper;
using Fendavel.CommonUtils;
using System.IO;
using ObmeRia.View.Controls;

using ObmeRia.MView.Helper;

namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    class VMCard_Settings_General : VMPageBase
    {
        //bandwidth
        public ObservableCollection<string> Bandwith_Interval;
        /// <summary>
        /// The constructor creates these collections empty, and this class never fills them.
        /// </summary>
        public ObservableCollection<string> Bandwith_Upload;
        public ObservableCollection<string> Bandwith_Download;
        /// <summary>
        /// These are the two texts that IsBandwidth_IsChecked_PropertyChanged chooses between for
        /// the checked and unchecked states. Both hold the same string.
        /// </summary>
        public string BandwidthShowStateText_visible = "Anzeigen";
        public string BandwidthShowStateText_hidden = "Anzeigen";


        /// <summary>
        /// Starts at the application start entry, which is the first real entry of the settings
        /// list.
        /// </summary>
        internal OM2ListItemSettings.ItemSpeedportInfo currentPageState = OM2ListItemSettings.ItemSpeedportInfo.ApplikationStart;

        /// <summary>
        /// Static, so every instance shares one routed command. Each instance wraps it in its own
        /// CommandBinding for the page to register.
        /// </summary>
        public static readonly RoutedCommand CMDListSettings_GeneralAction = new RoutedCommand("CMDListSettings_GeneralAction", typeof(VMCard_Settings_General));

        public static readonly RoutedCommand CMDBtn_AppUpdate_Action = new RoutedCommand("CMDBtn_AppUpdate_Action", typeof(VMCard_Settings_General));



        /// <summary>
        /// The logic layer is looked up through GetVML on every access. Every forwarding handler
        /// below reaches it this way.
        /// </summary>
        public VMLCard_Settings_General vml
        {
            get { return GetVML<VMLCard_Settings_General>(); }
        }



        public MViewType<string> pageTitel { get; set; }

        public MViewType<Visibility> CB_isAutoStart_Visisbility { get; set; }
        public MViewType<bool> isAutoStart_IsChecked { get; set; }
        public MViewType<bool> isAnonymDataTransfer_IsChecked { get; set; }
        public MViewType<string> AutoStartText { get; set; }
        public MViewType<string> AutoStartTextHint { get; set; }

        public MViewType<Visibility> BrowserStart_Visisbility { get; set; }
        public MViewType<string> BrowserStartText { get; set; }
        public ObservableCollection<string> StartURLOptinList { get; set; }
        public MViewType<Visibility> Notification_Visibility { get; set; }

        public MViewType<bool> isNotitication_IsChecked { get; set; }
        public MViewType<string> NotificationText { get; set; }

        public MViewType<Visibility> Bandwidth_Visisbility { get; set; }

        public MViewType<bool> isBandwidth_IsChecked { get; set; }
        public MViewType<string> BandwidthText { get; set; }
        public MViewType<string> BandwidthTextHint { get; set; }
        public MViewType<string> BandwidthShowStateText { get; set; }
        public MViewType<string> CurrentInetConnDownloadBitValue { get; set; }
        public MViewType<string> CurrentInetConnUploadBitValue { get; set; }

        public MViewType<string> CurrentDownloadTextValue { get; set; }
        public MViewType<string> CurrentDownloadSecondTextValue { get; set; }

        public MViewType<string> CurrentUploadTextValue { get; set; }
        public MViewType<string> CurrentUploadSecondTextValue { get; set; }


        
        public BandwidthControlManager BwCtrlManagerDownload { get; set; }
        public BandwidthControlManager BwCtrlManagerUpload { get; set; }

        /// <summary>
        /// Called by the page's deskband check box handler.
        /// </summary>
        internal void ShowDeskbandChanged()
        {
            // The flag is flipped first, and the logic layer gets the new value. Example: false
            // becomes true, and true is passed on.
            isBandwidth_IsChecked.Value = !isBandwidth_IsChecked.Value;
            // Flipping the flag also runs IsBandwidth_IsChecked_PropertyChanged, if a change
            // notification is raised, and that updates BandwidthShowStateText.
            this.vml.ShowDeskbandChanged(isBandwidth_IsChecked.Value);
        }

        public MViewType<OM2ListItemSettings> NotificationItem { get; set; }
        public MViewType<string> NotificationTextHint { get; set; }

        public MViewType<Visibility> DataPrivacy_Visisbility { get; set; }
        public MViewType<FlowDocument> DataPrivacy_Text { get; set; }

        public MViewType<bool> isDataPrivacy_IsChecked { get; set; }
        public MViewType<FlowDocument> DataPrivacy_Text_4 { get; set; }


        public MViewType<string> CurrentStartURL { get; set; }

        /// <summary>
        /// Items are wrapped in MViewType, so the command handler casts the selected item back to
        /// that wrapper type.
        /// </summary>
        public CustomObservableCollection<MViewType<OM2ListItemSettings>> SettingsGeneralList { get; set; }
        public MViewType<MViewType<OM2ListItemSettings>> SelectedGeneralDetail { get; set; }

        public OMListBox _Setttings_GeneralListbox { get; set; }

        public MViewType<OM2ListItemSettings> AutoStartItem { get; set; }



        #region ListBox Update Detail

        public MViewType<OM2ListItemSettings> UpdateItem { get; set; }

        #endregion

        #region CC-2525  URL-Combobox
        public ComboBox URLCombo { get; set; }
        #endregion
        /// <summary>
        /// Each change handler is attached only after its value exists with a default. A handler
        /// attached this way cannot be triggered by the constructor's own starting value.
        /// </summary>
        public VMCard_Settings_General()
        {

            
            this.pageTitel = new MViewType<string>("Einstellungen");
            // The list must exist before the entries are added below.
            this.SettingsGeneralList = new CustomObservableCollection<MViewType<OM2ListItemSettings>>();


            #region SettingsGeneral's ListBox Command
            //Settings General list 
            this.BindingCMDListSettings_GeneralAction = new CommandBinding(CMDListSettings_GeneralAction, new ExecutedRoutedEventHandler(CMDListSettings_GeneralAction_Executed));
            #endregion

            // These entries are also kept in properties, so other code can change them while they
            // stay in the list.
            this.UpdateItem = new MViewType<OM2ListItemSettings>(new OM2ListItemSettings("Aktualisieren .", "", string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update));
            this.AutoStartItem = new MViewType<OM2ListItemSettings>(new OM2ListItemSettings("Anwendungsvorgaben", "", string.Empty, OM2ListItemSettings.ItemSpeedportInfo.ApplikationStart));
            this.NotificationItem = new MViewType<OM2ListItemSettings>(new OM2ListItemSettings("Anwendungsbenachrichtigung", string.Empty, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.notification));

            this.SettingsGeneralList.Add(this.AutoStartItem);
            // Empty entries from the parameterless constructor separate the groups. The final
            // order has nine entries: application start, empty, notification, empty, data privacy,
            // empty, update, empty, display mode.
            this.SettingsGeneralList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
            this.SettingsGeneralList.Add(this.NotificationItem);
            this.SettingsGeneralList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));

            this.SettingsGeneralList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings("Datenschutzerklärung", string.Empty, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.dataprivacy)));
            this.SettingsGeneralList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
            this.SettingsGeneralList.Add(this.UpdateItem);
            
            // This must be created before the display mode entry, which receives this MViewType as
            // its second argument.
            this.BandwidthShowStateText = new MViewType<string>(BandwidthShowStateText_hidden);
            this.SettingsGeneralList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
            this.SettingsGeneralList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings("Displaymodus", BandwidthShowStateText, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.bandwidth)));

            this.CB_isAutoStart_Visisbility = new MViewType<Visibility>(Visibility.Visible);
            this.isAutoStart_IsChecked = new MViewType<bool>(true);
            // The logic layer is not told about the starting value true. Only later changes reach
            // AutoStart_IsChecked_changed.
            this.isAutoStart_IsChecked.PropertyChanged += isAutoStart_IsChecked_changed;
            this.AutoStartText = new MViewType<string>("Automatisch beim Windowsstart starten.");
            this.AutoStartTextHint = new MViewType<string>("Beim Starten von Windows Online Manager\nautomatisch starten.");

            #region CC-2525  Browser-Startseite
            // The browser start area starts collapsed and takes no layout space.
            this.BrowserStart_Visisbility = new MViewType<Visibility>(Visibility.Collapsed);
            this.BrowserStartText = new MViewType<string>("Startseite");
            #endregion

            this.isNotitication_IsChecked = new MViewType<bool>(true);
            this.isNotitication_IsChecked.PropertyChanged += IsNotitication_IsChecked_PropertyChanged;
            this.Notification_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.NotificationText = new MViewType<string>("Benachrichtigung beim Eintreten "
                + "energiesparen_ToDo.\n\nDie Benachrichtigungsfunktion kann infolge der Gerätekompatibilität nur bei X Geräten verfügbar sein.\nDie Verwendung der jeweiligen Smartphonegeräte kann sich verringert auswirken.");
            this.NotificationTextHint = new MViewType<string>("Bei Aktivierung wird Ihnen am Ende des Messvorgangs die Benachrichtigung auf dem Smartphone und dem Touchscreen des Hauptgerätes angezeigt.\n\nDie Benachrichtigungsfunktion kann bei Android nur auf Geräten bis einschließlich Android 2.X verfügbar sein.\nBei iOS hingegen ist die Funktion ab iOS 2.X bis einschließlich iOS 7.X verfügbar.\nDie Verwendung der jeweiligen Smartphonegeräte kann sich verringert auswirken.");

            #region CC-2525  Browser-Startseite
            this.StartURLOptinList = new ObservableCollection<string>();
            this.CurrentStartURL = new MViewType<string>(string.Empty);
            // Any change to CurrentStartURL calls vml.StartURL_changed without passing the new
            // value.
            this.CurrentStartURL.PropertyChanged += StartURL_Combo_SelectionChanged;
            #endregion

            this.DataPrivacy_Visisbility = new MViewType<Visibility>(Visibility.Collapsed);
            this.isDataPrivacy_IsChecked = new MViewType<bool>(true);
            this.isDataPrivacy_IsChecked.PropertyChanged += isDataPrivacy_IsChecked_changed;

            FlowDocument content = null;
            // The data privacy document is read from the language resources by settings page ID
            // and key. If the entry is not a FlowDocument, the `as` cast gives null, and
            // DataPrivacy_Text wraps null.
            content = ((ILanguageResourceManager)BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.LanguageResourceManager).GetRDEntry((int)BELVOLIA.Shared.View.Helper.PageIDApp.PageOM2b_Settings, "FlowDocument_DataPrivacy") as FlowDocument;
            this.DataPrivacy_Text = new MViewType<FlowDocument>(content);

            this.Bandwidth_Visisbility = new MViewType<Visibility>(Visibility.Collapsed);
            this.isBandwidth_IsChecked = new MViewType<bool>(false);
            this.BandwidthText = new MViewType<string>("Die in der Statuszeile angezeigten Download-/Uploadraten reduzieren.");
            this.BandwidthTextHint = new MViewType<string>("");
            // Subscribed after the default false, so only later toggles refresh the show-state
            // text.
            this.isBandwidth_IsChecked.PropertyChanged += IsBandwidth_IsChecked_PropertyChanged;

            #region Current Download/Upload Values Strings
            this.CurrentInetConnDownloadBitValue = new MViewType<string>("3MBit");
            this.CurrentInetConnUploadBitValue = new MViewType<string>("3MBit");

            this.CurrentDownloadTextValue = new MViewType<string>("Maximum:");
            this.CurrentDownloadSecondTextValue = new MViewType<string>("3Bit");
            this.CurrentUploadTextValue = new MViewType<string>("Maximum:");
            this.CurrentUploadSecondTextValue = new MViewType<string>("3Bit");
            #endregion

            // The output delegate returns at once, so anything traced through this tracer is
            // discarded.
            ITrace trace = TraceFactory.Create(new DebugOutHandler(delegate(string str, object[] args) { return; }))
                .GetDebugTracer();
            // Both managers are bound to the dispatcher of the thread that builds this view model.
            this.BwCtrlManagerDownload = new BandwidthControlManager(Dispatcher.CurrentDispatcher, trace);
            this.BwCtrlManagerUpload = new BandwidthControlManager(Dispatcher.CurrentDispatcher, trace);
            this.BwCtrlManagerDownload.ControlClicked += BwCtrlManagerDownload_ControlClicked;
            this.BwCtrlManagerUpload.ControlClicked += BwCtrlManagerUpload_ControlClicked;

            //assign Update-Values
            this.AppUpdate_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            // The update image is loaded once, here, from the image enum.
            this.AppUpdate_ImageSrc = new MViewType<ImageSource>(ObmeRia.View.Helper.ImageLoaderExt.GetImageFromEnum(ImagesEnum.download_96x96));
            this.AppUpdate_HeaderText = new MViewType<string>("");
            this.AppUpdate_OMVersionText = new MViewType<string>("");
            this.AppUpdate_DescrVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.AppUpdate_DescrHeaderText = new MViewType<string>("");
            this.AppUpdate_DescrText = new MViewType<string>("");
            this.AppUpdate_ActionButtonText = new MViewType<string>("");
            this.AppUpdate_ActionButtonVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.AppUpdate_ActionButtonEnabled = new MViewType<bool>(true);
            //param 4 Button Click
            this.CMDParam_AppUpdate_Action = new MViewType<CMDUpdateAction>(CMDUpdateAction.Unknown);
            // The command parameter arrives in CMDBtn_AppUpdate_Action_Executed, which passes it
            // on as a CMDUpdateAction.
            this.BindingCMDBtn_AppUpdate_Action = new CommandBinding(CMDBtn_AppUpdate_Action, this.CMDBtn_AppUpdate_Action_Executed);
            // Zero padding on all four sides until something sets another value.
            this.SpinnerSizeCorrectPadding = new MViewType<Thickness>(new Thickness(0f, 0f, 0f, 0));
            //Initialize Bandwidth Informationen------------------------------------------
            #region bandwidth
            this.Bandwith_Interval = new ObservableCollection<string>();
            this.Bandwith_Upload = new ObservableCollection<string>();
            this.Bandwith_Download = new ObservableCollection<string>();


            // Collapsed removes the element from layout.
            this.Bandwith_Available_Visisbility = new MViewType<Visibility>(Visibility.Collapsed);
            
            this.CurrentMaxInetConnDownloadBitValue = new MViewType<string>("Drosselung");
            this.CurrentMaxInetConnUploadBitValue = new MViewType<string>("Drosselung");

            // Hidden, unlike Collapsed, keeps the element's layout space while it is invisible.
            this.Down_Upload_Data_Available_Visisbility = new MViewType<Visibility>(Visibility.Hidden);

            #endregion
        }

        public CommandBinding BindingCMDListSettings_GeneralAction { get; private set; }
        /// <summary>
        /// Expects the ListBox itself as the command parameter. Only the first selected item
        /// counts. A non-ListBox parameter, an empty selection or an item of another type returns
        /// early without contacting the logic layer.
        /// </summary>
        public void CMDListSettings_GeneralAction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ListBox AsListBox = e.Parameter as ListBox;
            MViewType<OM2ListItemSettings> AsTagetSpeedportItemOS = null;

            if (null != AsListBox && AsListBox.SelectedItems.Count > 0)
            {
                try
                {
                    // The `as` cast gives null for an item of another type, so that case falls
                    // through to the null check below.
                    AsTagetSpeedportItemOS = AsListBox.SelectedItems[0] as MViewType<OM2ListItemSettings>;
                }
                catch (Exception ex)
                { }
            }
            if (null == AsTagetSpeedportItemOS)
            { return; }


                this.vml.switchToSelectedState(AsTagetSpeedportItemOS.Value.SpeedportInfo);
            
        }

        //AppUpdate-Bindings
        public MViewType<Visibility> AppUpdate_Visibility { get; set; }
        public MViewType<ImageSource> AppUpdate_ImageSrc { get; set; }
        public MViewType<string> AppUpdate_HeaderText { get; set; }
        public MViewType<string> AppUpdate_OMVersionText { get; set; }
        public MViewType<Visibility> AppUpdate_DescrVisibility { get; set; }
        public MViewType<string> AppUpdate_DescrHeaderText { get; set; }
        public MViewType<string> AppUpdate_DescrText { get; set; }
        public MViewType<string> AppUpdate_ActionButtonText { get; set; }
        public MViewType<Visibility> AppUpdate_ActionButtonVisibility { get; set; }
        public MViewType<bool> AppUpdate_ActionButtonEnabled { get; set; }
        public MViewType<CMDUpdateAction> CMDParam_AppUpdate_Action { get; set; }
        public CommandBinding BindingCMDBtn_AppUpdate_Action { get; private set; }
        /// <summary>
        /// Set by the page after construction, so it is null until then.
        /// </summary>
        public Image SpinnerUpdate { get; internal set; }
        //pad spinner to correct size
        public MViewType<Thickness> SpinnerSizeCorrectPadding { get; set; }

        /// <summary>
        /// The unboxing cast throws if the parameter is null or not a CMDUpdateAction. That
        /// exception is caught and the action stays Unknown, and the logic layer is still called
        /// with Unknown.
        /// </summary>
        public void CMDBtn_AppUpdate_Action_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CMDUpdateAction updateAction = CMDUpdateAction.Unknown;
            try
            {
                updateAction = (CMDUpdateAction)e.Parameter;
            }
            catch (Exception)
            { }
            this.vml.CMDAppUpdateAction(updateAction);
        }

        public MViewType<Visibility> Bandwith_Available_Visisbility { get; set; }
        /// <summary>
        /// These list box references are assigned by the page after InitializeComponent and are
        /// null before that.
        /// </summary>
        public ListBox _Setttings_Interval_List { get; set; }
        public ListBox _Setttings_Upload_List { get; set; }
        public ListBox _Setttings_Download_List { get; set; }

        public MViewType<string> CurrentMaxInetConnDownloadBitValue { get; set; }
        public MViewType<string> CurrentMaxInetConnUploadBitValue { get; set; }

        public MViewType<Visibility> Down_Upload_Data_Available_Visisbility { get; set; }

        private void IsBandwidth_IsChecked_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Picks the checked or unchecked show-state text, and the display mode entry shows it
            // through the MViewType it shares.
            if (this.isBandwidth_IsChecked.Value)
                this.BandwidthShowStateText.Value = this.BandwidthShowStateText_visible;
            else
                this.BandwidthShowStateText.Value = this.BandwidthShowStateText_hidden;
        }

        private void BwCtrlManagerUpload_ControlClicked(object sender, EventArgs e)
        {
          
        }

        private void BwCtrlManagerDownload_ControlClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends the current value, not the event data, so the logic layer always gets the flag as
        /// it stands after the change.
        /// </summary>
        private void IsNotitication_IsChecked_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.vml.IsNotitication_IsChecked_changed(this.isNotitication_IsChecked.Value);
        }

        /// <summary>
        /// Runs for every PropertyChanged, including when the page's reporting check box sets the
        /// value.
        /// </summary>
        private void isDataPrivacy_IsChecked_changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.vml.DataPrivacy_IsChecked_changed(this.isDataPrivacy_IsChecked.Value);
        }

        private void isAutoStart_IsChecked_changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.vml.AutoStart_IsChecked_changed(this.isAutoStart_IsChecked.Value);
        }

        #region CC-2525  URL Combo-Handling


        /// <summary>
        /// Despite its name, this handler hangs on CurrentStartURL's PropertyChanged and not on a
        /// combo box event. It fires whenever the bound selection changes.
        /// </summary>
        public void StartURL_Combo_SelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.vml.StartURL_changed();
        }

        #endregion

    }
}
