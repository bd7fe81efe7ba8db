/*
 * Shows a device list together with six caption and value pairs, as a WPF page backed by its view
 * model. The page constructor wires the view model in only when it has the matching type. It then
 * sets the view model as DataContext, registers its command binding and hands it the list box
 * control. When the command runs, the first selected list item is read from the list box passed as
 * the command parameter, and its Value is forwarded to vml.switchToSelectedState.
 * Free_VM_Resources empties the device collection.
 */
namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices
{
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.DatabindingHelper;
    using ObmeRia.View.Helper;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    ///   Interaction logic for VCard-MeinSpeedport_Devices.xaml
    /// </summary>
    public partial class VCard_MeinSpeedport_Devices : Page
    {
        /// <summary>
        /// Null when the constructor receives a view model of another type, in which case the page
        /// gets no DataContext, command binding or list box hand-off.
        /// </summary>
        VMCard_MeinSpeedport_Devices _vm;
        public VCard_MeinSpeedport_Devices(VMPageBase vmBase)
        {
            // The as cast yields null instead of throwing when vmBase is null or a different
            // VMPageBase subtype.
            _vm = vmBase as VMCard_MeinSpeedport_Devices;

            // Must run before the wiring below, because rootElement and the list box are named
            // XAML elements that only exist after it.
            InitializeComponent();

            if (_vm != null)
            {
                rootElement.DataContext = _vm;
                // Registering the binding on the page lets the routed command, raised by an
                // element inside it, bubble up to the view model's Executed handler.
                this.CommandBindings.Add(_vm.BindingCMDListSpeedport_DeviceAction);
                // Gives the view model a direct reference to the list box control, not only to its
                // bound data.
                _vm._Speedport_DeviceListbox = ListBox_Speedport_Devices;
            }
        }

        /// <summary>
        /// Switches layout at one width threshold: a new width of 500 gives left alignment with a
        /// minimum width of 468, while 400 gives stretching with a minimum width of 350.
        /// </summary>
        private void ListboxGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            const int ALIGN_MODE_STRETCH_SIZE = 468;
            const int LISTBOX_MINIMUM_SIZE = 350;

            // A width of exactly 468 already counts as wide.
            if (e.NewSize.Width >= ALIGN_MODE_STRETCH_SIZE)
            {
                // Mindestbreite einschränken und nach links ausrichten
                ListboxGrid.HorizontalAlignment = HorizontalAlignment.Left;
                ListboxBorder.MinWidth = ALIGN_MODE_STRETCH_SIZE;
                return;
            }
            // Mindestbreite wiederherstellen und nach links strecken
            ListboxBorder.MinWidth = LISTBOX_MINIMUM_SIZE;
            ListboxGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
        }
    }

    class VMCard_MeinSpeedport_Devices : VMPageBase
    {
        /// <summary>
        /// Static, so every instance of this view model shares one command object, and each
        /// instance maps it to its own handler through its CommandBinding.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand CMDListSpeedport_DeviceAction =
            new RoutedCommand("CMDListSpeedport_DeviceAction", typeof(VMCard_MeinSpeedport_Devices));

        /// <summary>
        /// Resolved through GetVML on every access; nothing is cached here.
        /// </summary>
        public VMLCard_MeinSpeedport_Devices vml
        {
            get
            {
                return this.GetVML<VMLCard_MeinSpeedport_Devices>();
            }
        }


        /// <summary>
        /// Creates every bound wrapper up front so the bindings find objects; the value entries
        /// start empty while their captions come from L.
        /// </summary>
        public VMCard_MeinSpeedport_Devices()
        {
            this.pageTitel = new MViewType<string>(L.PAGETITEL_DEVICES);
            this.headerText = new MViewType<string>(L.PAGEHEADLINE_CARD_DEVICES);
            this.DeviceDescriptionVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.headingImageSrc = new MViewType<System.Windows.Media.ImageSource>(null);
            this.headingText = new MViewType<string>(string.Empty);
            this.inetAvailableState = new MViewType<string>("");
            this.routerName2 = new MViewType<string>("Router");

            this.capitationEntry_01 = new MViewType<string>(L.PAGETEXT_ROUTER_NET_ADDRESS);
            this.valueEntry_01 = new MViewType<string>(string.Empty);

            this.capitationEntry_02 = new MViewType<string>(L.PAGETEXT_ROUTER_PHY_ADDRESS);
            this.valueEntry_02 = new MViewType<string>(string.Empty);

            this.capitationEntry_03 = new MViewType<string>(L.PAGETEXT_ROUTER_TYPE);
            this.valueEntry_03 = new MViewType<string>(string.Empty);

            this.capitationEntry_04 = new MViewType<string>(L.PAGETEXT_ROUTER_FIRMWARE_VERSION);
            this.valueEntry_04 = new MViewType<string>(string.Empty);

            this.capitationEntry_05 = new MViewType<string>(L.PAGETEXT_ROUTER_LAST_SEEN);
            this.valueEntry_05 = new MViewType<string>(string.Empty);

            this.capitationEntry_06 = new MViewType<string>(L.PAGETEXT_ROUTER_MODE);
            this.valueEntry_06 = new MViewType<string>(string.Empty);

            this.Speedport_DeviceList = new CustomObservableCollection<MViewType<OM2ListItemSettings>>();
            // Ties the shared command to this instance's handler; it only takes effect once the
            // page adds it to its CommandBindings.
            this.BindingCMDListSpeedport_DeviceAction = new CommandBinding(CMDListSpeedport_DeviceAction, CMDListSpeedport_DeviceAction_Executed);
        }
        public MViewType<string> pageTitel { get; set; }
        public MViewType<string> headerText { get; set; }
        public MViewType<string> inetAvailableState { get; set; }

        public MViewType<string> routerName2 { get; set; }

        public MViewType<string> headingText { get; set; }
        public MViewType<System.Windows.Media.ImageSource> headingImageSrc { get; set; }

        public MViewType<System.Windows.Visibility> DeviceDescriptionVisibility { get; set; }

        public MViewType<string> capitationEntry_01 { get; set; }
        public MViewType<string> valueEntry_01 { get; set; }

        public MViewType<string> capitationEntry_02 { get; set; }
        public MViewType<string> valueEntry_02 { get; set; }

        public MViewType<string> capitationEntry_03 { get; set; }
        public MViewType<string> valueEntry_03 { get; set; }

        public MViewType<string> capitationEntry_04 { get; set; }
        public MViewType<string> valueEntry_04 { get; set; }

        public MViewType<string> capitationEntry_05 { get; set; }
        public MViewType<string> valueEntry_05 { get; set; }

        public MViewType<string> capitationEntry_06 { get; set; }
        public MViewType<string> valueEntry_06 { get; set; }

        public CustomObservableCollection<MViewType<OM2ListItemSettings>> Speedport_DeviceList { get; set; }
        /// <summary>
        /// Not set in the constructor, so it stays null until assigned.
        /// </summary>
        public MViewType<OM2ListItemSettings> SelectedSpeedport_Device { get; set; }

        public OMListBox _Speedport_DeviceListbox { get; set; }

        public CommandBinding BindingCMDListSpeedport_DeviceAction { get; private set; }
        public void CMDListSpeedport_DeviceAction_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ListBox deviceListbox = e.Parameter as ListBox;
            MViewType<OM2ListItemSettings> item = null;

            // Skips the lookup when the parameter is not a ListBox or nothing is selected.
            if (deviceListbox != null && deviceListbox.SelectedItems.Count > 0)
            {
                try
                {
                    // Only the first selected item is used when several are selected, and an item
                    // of another type becomes null through the as cast.
                    item =
                        deviceListbox.SelectedItems[0] as
                        MViewType<OM2ListItemSettings>;
                }
                catch (System.Exception)
                { }
            }
            // Any failed step leaves item null, so the command then does nothing.
            if (item == null)
            {
                return;
            }
            vml.switchToSelectedState(item.Value);
        }
        public void Free_VM_Resources()
        {
            // Empties the collection but keeps the same instance, so bindings to the device list
            // stay attached.
            this.Speedport_DeviceList.Clear();
        }
    }
}
