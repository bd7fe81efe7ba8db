/*
 * Provides the view model and the view for a security status page. VMPageSecure holds six
 * collections of SingleEntry detail rows and, for each area, a nullable state flag and a tooltip
 * text, plus two visibilities chosen by operating system. The state flags, tooltips and
 * collections start false, null and empty. Each of five routed commands gets a per-instance
 * CommandBinding that forwards straight to a method of the page logic returned by vml. VPageSecure
 * takes the view model, binds its root element to it and registers those five bindings on the
 * page, so commands raised inside it reach the handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fendavel.MSystemHlp.OS;
using BELVOLIA.Pages.PageSystemDiag;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;

namespace BELVOLIA.Pages.PageSecure
{
    //-------------------------------------------------------------------------------------------------
    internal class VMPageSecure : VMPageBase
    //-------------------------------------------------------------------------------------------------
    {
        /// <summary>
        /// Collections and wrappers are created before the bindings, so the view never binds to a
        /// null property. Only the design-time block changes the initial state values afterwards.
        /// </summary>
        public VMPageSecure()
        {
            this.AntivirInformation = new ObservableCollection<BELVOLIA.Pages.PageSystemDiag.SingleEntry>();
            this.FirewallInformation = new ObservableCollection<BELVOLIA.Pages.PageSystemDiag.SingleEntry>();
            this.WirelessInformation = new ObservableCollection<BELVOLIA.Pages.PageSystemDiag.SingleEntry>();
            this.UpdatesInformation = new ObservableCollection<BELVOLIA.Pages.PageSystemDiag.SingleEntry>();
            this.ExplorerInformation = new ObservableCollection<BELVOLIA.Pages.PageSystemDiag.SingleEntry>();
            this.AntiSpywareInformation = new ObservableCollection<SingleEntry>();

            // bool? gives each area three states; the design-time block below sets false, null and
            // true side by side.
            this.SecurityStateFirewall = new MViewType<bool?>(false);
            this.SecurityStateAntivirus = new MViewType<bool?>(false);
            this.SecurityStateWireless = new MViewType<bool?>(false);
            this.SecurityStateAutomaticUpdates = new MViewType<bool?>(false);
            this.SecurityStateIE = new MViewType<bool?>(false);
            this.SecurityStateAntiSpyware = new MViewType<bool?>(false);

            // Tooltips start null, and this class never fills them.
            this.ToolTipTextFirewall = new MViewType<string>(null);
            this.ToolTipTextAntivirus = new MViewType<string>(null);
            this.ToolTipTextWireless = new MViewType<string>(null);
            this.ToolTipTextAutomaticUpdates = new MViewType<string>(null);

            this.ToolTipTextIE = new MViewType<string>(null);
            this.ToolTipTextAntiSpyware = new MViewType<string>(null);

            // On Windows XP the anti-spyware area is Collapsed, giving up its space, while the IE
            // state is Hidden and keeps its layout slot. On any other system both are Visible. The
            // choice is made once here and never rechecked.
            if (OSInfo.IsOSWinXP())
            {
                this.AntiSpywareVistaVisibility = new MViewType<Visibility>(Visibility.Collapsed);
                this.SecurityStateIEVisibility = new MViewType<Visibility>(Visibility.Hidden);
            }
            else
            {
                this.AntiSpywareVistaVisibility = new MViewType<Visibility>(Visibility.Visible);
                this.SecurityStateIEVisibility = new MViewType<Visibility>(Visibility.Visible);
            }

            // Bindings are created once per view model. The page adds these same instances to its
            // CommandBindings, so their Executed handlers run for commands raised inside that
            // page.
            this.BindingCMDChangeWindowsUpdatesSettings = new CommandBinding(CMDChangeWindowsUpdatesSettings);
            this.BindingCMDChangeWindowsUpdatesSettings.Executed += new ExecutedRoutedEventHandler(BindingCMDChangeWindowsUpdatesSettings_Executed);

            this.BindingCMDChangeIESecuritySettings = new CommandBinding(CMDChangeIESecuritySettings);
            this.BindingCMDChangeIESecuritySettings.Executed += new ExecutedRoutedEventHandler(BindingCMDChangeIESecuritySettings_Executed);

            this.BindingCMDRefreshInformation = new CommandBinding(CMDRefreshInformation);
            this.BindingCMDRefreshInformation.Executed += new ExecutedRoutedEventHandler(BindingCMDRefreshInformation_Executed);

            this.BindingCMDInfoSecurityPackage = new CommandBinding(CMDInfoSecurityPackage);
            this.BindingCMDInfoSecurityPackage.Executed += new ExecutedRoutedEventHandler(BindingCMDInfoSecurityPackage_Executed);

            this.BindingCMDInfoGerSecureInINet = new CommandBinding(CMDInfoGerSecureInINet);
            this.BindingCMDInfoGerSecureInINet.Executed += new ExecutedRoutedEventHandler(BindingCMDInfoGerSecureInINet_Executed);

            // These sample states apply only in the designer; the anti-spyware state keeps its
            // initial false there as well.
            if (HelperDesignTime.IsInDesignTime)
            {
                this.SecurityStateFirewall.Value = false; // Incomplete
                this.SecurityStateAntivirus.Value = null; // Void
                this.SecurityStateWireless.Value = true; // WEP 
                this.SecurityStateAutomaticUpdates.Value = false; // BAD
                this.SecurityStateIE.Value = true; // GOOD
            }
        }

        //-------------------------------------------------------------------------------------------------
        public VMLPageSecure vml
        //-------------------------------------------------------------------------------------------------
        {
            get
            {
                // Calls the base GetVML on each read. The handlers below call into the result
                // directly, so a command must only fire once the page logic is available.
                return GetVML<VMLPageSecure>();
            }
        }

        #region Commands Begin

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDChangeWindowsUpdatesSettings = new RoutedCommand("CMDChangeWindowsUpdatesSettings", typeof(VMPageSecure));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDChangeWindowsUpdatesSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Forwards to the page logic; nothing from the event arguments is passed on.
        /// </summary>
        void BindingCMDChangeWindowsUpdatesSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDChangeWindowsUpdatesSettings();
        }

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDChangeIESecuritySettings = new RoutedCommand("CMDChangeIESecuritySettings", typeof(VMPageSecure));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDChangeIESecuritySettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Hands the IE settings request to the page logic unchanged.
        /// </summary>
        void BindingCMDChangeIESecuritySettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDChangeIESecuritySettings();
        }

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDRefreshInformation = new RoutedCommand("CMDRefreshInformation", typeof(VMPageSecure));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDRefreshInformation
        {
            get;
            private set;
        }

        /// <summary>
        /// Forwards the refresh request to the page logic.
        /// </summary>
        void BindingCMDRefreshInformation_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDRefreshInformation();
        }

        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDInfoSecurityPackage = new RoutedCommand("CMDInfoSecurityPackage", typeof(VMPageSecure));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDInfoSecurityPackage
        {
            get;
            private set;
        }

        /// <summary>
        /// Forwards the request to the page logic, like the other handlers.
        /// </summary>
        void BindingCMDInfoSecurityPackage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDInfoSecurityPackage();
        }

        //-------------------------------------------------------------------------------------------------
        //-------------------------------------------------------------------------------------------------
        // CMD: Routed Commands
        public static readonly RoutedCommand CMDInfoGerSecureInINet = new RoutedCommand("CMDInfoGerSecureInINet", typeof(VMPageSecure));

        //-------------------------------------------------------------------------------------------------
        // CMD: Binding
        public CommandBinding BindingCMDInfoGerSecureInINet
        {
            get;
            private set;
        }

        /// <summary>
        /// Forwards the request to the page logic with no checks.
        /// </summary>
        void BindingCMDInfoGerSecureInINet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDInfoGerSecureInINet();
        }
        #endregion Commands End

        //-------------------------------------------------------------------------------------------------
        //M22: Observable Collections 
        public ObservableCollection<SingleEntry> AntivirInformation { get; set; }
        /// <summary>
        /// Like AntivirInformation, each of these per-area collections starts empty, so the view
        /// can list the details of each area separately.
        /// </summary>
        public ObservableCollection<SingleEntry> FirewallInformation { get; set; }
        public ObservableCollection<SingleEntry> WirelessInformation { get; set; }
        public ObservableCollection<SingleEntry> UpdatesInformation { get; set; }
        public ObservableCollection<SingleEntry> ExplorerInformation { get; set; }
        public ObservableCollection<SingleEntry> AntiSpywareInformation { get; set; }

        //-------------------------------------------------------------------------------------------------
        //M22: Single Status Observables

        public MViewType<bool?> SecurityStateFirewall { get; set; }
        public MViewType<bool?> SecurityStateAntivirus { get; set; }
        public MViewType<bool?> SecurityStateWireless { get; set; }
        public MViewType<bool?> SecurityStateAutomaticUpdates { get; set; }
        public MViewType<bool?> SecurityStateIE { get; set; }
        public MViewType<bool?> SecurityStateAntiSpyware { get; set; }

        // Tooltip
        public MViewType<string> ToolTipTextFirewall { get; set; }
        public MViewType<string> ToolTipTextAntivirus { get; set; }
        public MViewType<string> ToolTipTextWireless { get; set; }
        public MViewType<string> ToolTipTextAutomaticUpdates { get; set; }
        public MViewType<string> ToolTipTextIE { get; set; }
        public MViewType<string> ToolTipTextAntiSpyware { get; set; }

        /// <summary>
        /// Set once in the constructor from the operating system check.
        /// </summary>
        public MViewType<Visibility> AntiSpywareVistaVisibility { get; set; }
        public MViewType<Visibility> SecurityStateIEVisibility { get; set; }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// Interaktionslogik für VPageSecure.xaml
    /// </summary>
    public partial class VPageSecure : Page
    //---------------------------------------------------------------------
    {
        /// <summary>
        /// If vmBase is not a VMPageSecure, the page still builds its XAML but gets no DataContext
        /// and no command bindings, so its commands find no handler.
        /// </summary>
        public VPageSecure(VMPageBase vmBase)
        {
            VMPageSecure vm = vmBase as VMPageSecure;

            // Must run before rootElement is used, because InitializeComponent loads the XAML and
            // assigns the named elements.
            this.InitializeComponent();

            if (null != vm)
            {
                // Bindings below rootElement resolve against the view model; elements of the page
                // outside rootElement do not inherit this DataContext.
                this.rootElement.DataContext = vm;

                // CMD: Command Binding
                int i1 = this.CommandBindings.Add(vm.BindingCMDChangeWindowsUpdatesSettings);
                // CommandBindings.Add returns the index of the added binding. Each of the five
                // view model bindings is registered once on this page.
                int i2 = this.CommandBindings.Add(vm.BindingCMDChangeIESecuritySettings);

                int i3 = this.CommandBindings.Add(vm.BindingCMDRefreshInformation);

                int i4 = this.CommandBindings.Add(vm.BindingCMDInfoSecurityPackage);
                int i5 = this.CommandBindings.Add(vm.BindingCMDInfoGerSecureInINet);
            }
        }
    }
}
