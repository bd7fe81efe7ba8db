/*
 * Holds the view-model state for a router overview page: the list of detected routers, the current
 * selection, and bindable visibility, enabled and text values for the view. Each of three routed
 * commands is wrapped in a per-instance CommandBinding whose handler forwards to the page logic
 * object returned by vml. Choosing a router changes SelectedNetworkDevice, whose PropertyChanged
 * handler recomputes five of the six visibility flags from the router's TR64 and hybrid flags. For
 * a detected router, that handler also asks vml to load further information. At design time the
 * constructor fills Router with three sample entries so the designer has something to show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using System.ComponentModel;


namespace BELVOLIA.Pages.PageRouterCnfOverview
{
    //-------------------------------------------------------------------------------------------------
    internal class VMPageRouterCnfOverview : VMPageBase
    //-------------------------------------------------------------------------------------------------
    {
        /// <summary>
        /// Every bindable member is created before the design-time check, so at run time the view
        /// finds non-null wrappers even though Router stays empty. The handler on
        /// SelectedNetworkDevice is attached before any selection can be made, so the first
        /// selection already updates the visibilities.
        /// </summary>
        public VMPageRouterCnfOverview()
        {

            // CMD: Command Binding
            this.BindingCMDOpnSelectedRouter = new CommandBinding(CMDOpnSelectedRouter);
            this.BindingCMDOpnSelectedRouter.Executed += new ExecutedRoutedEventHandler(BindingCMDOpnSelectedRouter_Executed);

            this.BindingCMDConfSelectedRouter = new CommandBinding(CMDConfSelectedRouter);
            this.BindingCMDConfSelectedRouter.Executed += new ExecutedRoutedEventHandler(BindingCMDConfSelectedRouter_Executed);

            this.BtnBindingCMD_Connect_Disconnect = new CommandBinding(CMDBtn_Connect_Disconnect);
            this.BtnBindingCMD_Connect_Disconnect.Executed += new ExecutedRoutedEventHandler(BindingCMDConnect_DisconnectRouter_Executed);

            // The outer wrapper is the selection slot; its Value holds one of the entries of
            // Router, and that entry's own Value is the VMDRouter. Starting with null means
            // nothing is selected, and the handler's null checks then skip all work.
            this.SelectedNetworkDevice = new MViewType<MViewType<VMDRouter>>(null);
            this.SelectedNetworkDevice.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SelectedNetworkDevice_PropertyChanged);


            // Selection starts disabled, and nothing in this class enables it.
            this.IsEnabledRouterSelection = new MViewType<bool>(false);
            
            // The router-specific panels start Collapsed and take no layout space until a
            // selection sets them. The combo and the TR64 hint start Hidden, which in WPF keeps
            // their space reserved.
            this.VisibilityActiveRouter = new MViewType<Visibility>(Visibility.Collapsed);
            this.VisibilityActiveRouterNotHybrid = new MViewType<Visibility>(Visibility.Collapsed);
            this.VisibilityRouterCombo = new MViewType<Visibility>(Visibility.Hidden);
            this.VisibilityNotTR64Router = new MViewType<Visibility>(Visibility.Collapsed);
            this.VisibilityHybridTR64Router = new MViewType<Visibility>(Visibility.Collapsed);
            this.VisibilityTR64Routerhint = new MViewType<Visibility>(Visibility.Hidden);

            // At run time this list is empty when the constructor returns; it is filled here only
            // with design-time samples.
            this.Router = new CustomObservableCollection<MViewType<VMDRouter>>();

            // Title and button text start with the same text, and this class never changes either.
            this.Title = new MViewType<string>("AUTO");
            this.BtnConnect_Disconnect_Content = new MViewType<string>("AUTO");

            // At run time the constructor ends here; the statements below run only inside a
            // designer.
            if (!HelperDesignTime.IsInDesignTime)
            {
                // M22: No Routers are declared in Inits - no  Invoke(CMDUpdateView); needed
                return;
            }
            // The design-time samples are two entries with different VisibilityState values and
            // one placeholder with an empty model name and IsSignaled false.
            this.Router.Add(new MViewType<VMDRouter>(new VMDRouter()
            {
                ModelName="fzg119r Qun beim ",
                DeviceID="#10",
                DownstreamBitRate = "4096",
                UpstreamBitRate = "4096",
                FirmwareVersion = "42.6.3.28",
                IsSignaled = true,
                IsWANConnected = true,
                LocalIP="203.0.113.20",
                MAC="18:21:63:F1:F7:50",
                SerialNumber = "8AJHZ21BMR9",  
                VisibilityState=MVRouterVisibility.Editor,
                WANIP="203.0.113.10"
            }));
            this.Router.Add(new MViewType<VMDRouter>(new VMDRouter()
            {
                ModelName = "Meine Fritzbox",
                DeviceID = "#7",
                DownstreamBitRate = "3008",
                UpstreamBitRate = "3008",
                FirmwareVersion = "16.04.24",
                IsSignaled = true,
                IsWANConnected = true,
                LocalIP="203.0.113.20",
                MAC="18:21:63:F1:F7:50",
                SerialNumber = "15342-127-1233128-12748",
                VisibilityState=MVRouterVisibility.Standard,
                WANIP = "203.0.113.11"
            }));
            
            // Platz für mindestens einen Fehlenden Router
            this.Router.Add(new MViewType<VMDRouter>(new VMDRouter()
            {
                ModelName = "",
                DeviceID = "#abcde",
                DownstreamBitRate = "Down",
                UpstreamBitRate = "Up",
                FirmwareVersion = "0.0.0",
                IsSignaled = false,
                IsWANConnected = false,
                LocalIP="192.168.178.1",
                MAC="18:21:63:F1:F7:50",
                SerialNumber = "Ser",
                VisibilityState=MVRouterVisibility.Standard,
                WANIP = "203.0.113.12"
            }));
        }

        //-------------------------------------------------------------------------------------------------
        public VMLPageRouterCnfOverview vml
        //-------------------------------------------------------------------------------------------------
        {
            get
            {
                // Calls the base GetVML on every read. The command handlers below test the result
                // for null, so a command fired while no page logic is available does nothing.
                return GetVML<VMLPageRouterCnfOverview>();
            }
        }

        #region Commands Begin

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDOpnSelectedRouter = new RoutedCommand("CMDOpnSelectedRouter", typeof(VMPageRouterCnfOverview));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDOpnSelectedRouter
        {
            get;
            private set;
        }

        /// <summary>
        /// Forwards the open command to the page logic, or ignores it when vml is null.
        /// </summary>
        void BindingCMDOpnSelectedRouter_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (null != vml)
            {
                vml.OnCMDOpenSelectedRouter();
            }
        }

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDConfSelectedRouter = new RoutedCommand("CMDConfSelectedRouter", typeof(VMPageRouterCnfOverview));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDConfSelectedRouter
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses the same forwarding with an early return: without page logic, nothing happens.
        /// </summary>
        void BindingCMDConfSelectedRouter_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (null == vml) return;

            vml.OnCMDConfSelectedRouter();
        }

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDBtn_Connect_Disconnect = new RoutedCommand("CMDBtn_Connect_Disconnect", typeof(VMPageRouterCnfOverview));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BtnBindingCMD_Connect_Disconnect
        {
            get;
            private set;
        }

        /// <summary>
        /// One command serves the connect/disconnect button; which of the two actions runs is
        /// decided in OnCMDBtn_Connect_Disconnect.
        /// </summary>
        void BindingCMDConnect_DisconnectRouter_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (null == vml) return;

            vml.OnCMDBtn_Connect_Disconnect();
        }
        #endregion Commands End

        //-------------------------------------------------------------------------------------------------
        // M22: ExSection: NetworkDevices
        // Selected Router
        public MViewType<MViewType<VMDRouter>> SelectedNetworkDevice
        {
            // Replacing this wrapper drops the PropertyChanged subscription made in the
            // constructor, so selection changes must go through its Value.
            get;
            set;
        }

        // Routers im System Detectiert
        public CustomObservableCollection<MViewType<VMDRouter>> Router
        {
            // Entries are wrapped so that the selection slot can hold the very wrapper object that
            // sits in this list.
            get;
            set;
        }
        #region VIEW

        public MViewType<bool> IsEnabledRouterSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Visible only while a TR64 router is selected.
        /// </summary>
        public MViewType<Visibility> VisibilityActiveRouter
        {
            get;
            set;
        }
        /// <summary>
        /// Visible only for a TR64 router that is not hybrid, and Collapsed in every other case.
        /// </summary>
        public MViewType<Visibility> VisibilityActiveRouterNotHybrid
        {
            get;
            set;
        }
        public MViewType<Visibility> VisibilityRouterCombo
        {
            get;
            set;
        }
        /// <summary>
        /// Visible only when a router without TR64 is selected.
        /// </summary>
        public MViewType<Visibility> VisibilityNotTR64Router
        {
            get;
            set;
        }
        public MViewType<Visibility> VisibilityHybridTR64Router
        {
            get;
            set;
        }
        /// <summary>
        /// Switches only between Visible and Hidden, so the hint keeps its layout space either way.
        /// </summary>
        public MViewType<Visibility> VisibilityTR64Routerhint
        {
            get;
            set;
        }
        public MViewType<string> BtnConnect_Disconnect_Content
        {
            get;
            set;
        }

        public MViewType<string> Title
        {
            get;
            set;
        }
        #endregion VIEW

        #region Events
        /// <summary>
        /// Runs on every property change of the selection wrapper, and does nothing unless the
        /// wrapper, the selected list entry and its VMDRouter are all non-null. Clearing the
        /// selection therefore leaves the previous visibilities in place.
        /// </summary>
        void SelectedNetworkDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MViewType<MViewType<VMDRouter>> network_device = sender as MViewType<MViewType<VMDRouter>>;

            if ((null != network_device) && (null != network_device.Value) && (null != network_device.Value.Value) )
            {
                // Example: with IsTR64Router true and IsHybridTR64Router false, the hint, active
                // router and not-hybrid panels become Visible and the non-TR64 and hybrid panels
                // Collapsed. With hybrid true as well, the not-hybrid panel is Collapsed and the
                // hybrid panel Visible.
                if (network_device.Value.Value.IsTR64Router)
                {
                    VisibilityTR64Routerhint.Value = Visibility.Visible;
                    
                    VisibilityActiveRouter.Value = Visibility.Visible;

                    if (network_device.Value.Value.IsHybridTR64Router)
                    {
                        VisibilityHybridTR64Router.Value = Visibility.Visible;
                        VisibilityActiveRouterNotHybrid.Value = Visibility.Collapsed;
                    }
                    else
                    {
                        VisibilityActiveRouterNotHybrid.Value = Visibility.Visible;
                    }

                    VisibilityNotTR64Router.Value = Visibility.Collapsed;
                    // The final if below settles the hybrid panel for this branch: Visible for a
                    // hybrid router, Collapsed otherwise.
                    VisibilityHybridTR64Router.Value = (network_device.Value.Value.IsHybridTR64Router ? Visibility.Visible : Visibility.Collapsed);

                    // WAN Settings für Hybrid ist in der Leiste
                    VisibilityHybridTR64Router.Value = Visibility.Collapsed;
                    if (network_device.Value.Value.IsHybridTR64Router)
                    {
                        VisibilityHybridTR64Router.Value = Visibility.Visible;
                    }
                }
                else
                {   
                                     
                    // In this branch the hint becomes Hidden, both active-router panels collapse
                    // and the non-TR64 panel shows. The hybrid panel ends Collapsed even when
                    // IsHybridTR64Router is true, because the assignment after the if overrides
                    // the one inside it.
                    VisibilityTR64Routerhint.Value = Visibility.Hidden;
                    
                    VisibilityActiveRouter.Value = Visibility.Collapsed;

                    if (network_device.Value.Value.IsHybridTR64Router)
                    {
                        VisibilityActiveRouterNotHybrid.Value = Visibility.Collapsed;
                        VisibilityHybridTR64Router.Value = Visibility.Visible;
                    }
                    else
                    {
                        VisibilityActiveRouterNotHybrid.Value = Visibility.Collapsed;
                    }

                    VisibilityNotTR64Router.Value = Visibility.Visible;
                    VisibilityHybridTR64Router.Value = Visibility.Collapsed;

                }

                // Runs after the visibilities are set, for TR64 and non-TR64 routers alike; for an
                // undetected entry, only the visibilities change.
                if (true == network_device.Value.Value.IsDetected)
                {
                    // Hier automatisch Werte auslesen, ohne entsprechende TR64 Funktion nutzen zu müssen
                    this.vml.UpdateAdditionalInformation();
                }
            }
        }
        #endregion Events
    }
}
