/*
 * Connects a WPF page to its view model and supplies the view model that the page binds to. The
 * page constructor sets the view model as the data context, applies the language resource
 * dictionaries, and adds the view model's command bindings to the page. Routed commands raised
 * inside the page then reach handlers that forward to the page's VMLPageDlgMiniNM object. The view
 * model holds bindable values for the connection name, image, throughput, percentages and online
 * duration, plus one bandwidth control manager for download and one for upload. It creates its
 * command bindings in its constructor, and they must exist before the page adds them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;



using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

using Fendavel.CommonUtils;

using System.Windows.Threading;
using ObmeRia.MView.Helper;

using DlgManagerNS.Shared.MView;
using ObmeRia.View.Controls;
using MCommon;
using ObmeRia.View.Helper;

using ObmeRia.Model;


namespace DlgManagerNS.Pages.PageDlgMiniNM
{
    //
    // Code behind
    //

    public partial class VPageDlgMiniNM : Page
    {
        public VPageDlgMiniNM(VMPageBase vmBase)
        {
            // If vmBase is not a VMPageDlgMiniNM, vm is null and the first CommandBindings.Add
            // call throws.
            VMPageDlgMiniNM vm = vmBase as VMPageDlgMiniNM;
            InitializeComponent();
            // This is set after InitializeComponent because rootElement exists only once the XAML
            // has been loaded.
            this.rootElement.DataContext = vm;
            DataContextHelper.Instance.DataContext = vm;
            // The page's merged dictionaries are handed to the language resource manager, so
            // localized resources follow the current language.
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            // Without these bindings, commands invoked from the XAML would find no Executed
            // handler on the page. A binding with an Executed handler but no CanExecute handler is
            // treated by WPF as executable.
            this.CommandBindings.Add(vm.BindingCMDStartInet);
            this.CommandBindings.Add(vm.BindingCMDDisconnectInet);
            this.CommandBindings.Add(vm.BindingCMDOpenNM);
            this.CommandBindings.Add(vm.BindingCMDOpenSettings);
            this.CommandBindings.Add(vm.BindingCMDCloseMiniNM);
            this.CommandBindings.Add(vm.BindingCMDSwitchToMainView);
        }
    }



    public class VMPageDlgMiniNM : VMPageBase
    {

        /// <summary>
        /// Resolved on each access through GetVML, and param goes through it in turn, so neither
        /// property caches its value.
        /// </summary>
        public VMLPageDlgMiniNM vml { get { return GetVML<VMLPageDlgMiniNM>(); } }
        public DlgMiniNMParameter param { get { return vml.GetParam<DlgMiniNMParameter>(); } }




        //
        // CMD


        #region CMD

        /// <summary>
        /// Command CMDStartInet
        /// </summary>
        public static readonly RoutedCommand CMDStartInet = new RoutedCommand("CMDStartInet", typeof(VMPageDlgMiniNM));
        /// <summary>
        /// The setter is private, and the constructor assigns this binding before any page can add
        /// it.
        /// </summary>
        public CommandBinding BindingCMDStartInet { get; private set; }

        /// <summary>
        /// Every command handler in this region only forwards to the method of the same purpose on
        /// vml.
        /// </summary>
        private void BindingCMDStartInet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.StartInet();
        }


        public static readonly RoutedCommand CMDDisconnectInet = new RoutedCommand("CMDDisconnectInet", typeof(VMPageDlgMiniNM));
        public CommandBinding BindingCMDDisconnectInet { get; private set; }

        private void BindingCMDDisconnectInet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.DisconnectInet();
        }


        public static readonly RoutedCommand CMDOpenNM = new RoutedCommand("CMDOpenNM", typeof(VMPageDlgMiniNM));
        public CommandBinding BindingCMDOpenNM { get; private set; }

        private void BindingCMDOpenNM_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OpenNM();
        }

        public static readonly RoutedCommand CMDOpenSettings = new RoutedCommand("CMDOpenSettings", typeof(VMPageDlgMiniNM));
        public CommandBinding BindingCMDOpenSettings { get; private set; }

        private void BindingCMDOpenSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OpenSettings();
        }



        public static readonly RoutedCommand CMDCloseMiniNM = new RoutedCommand("CMDCloseMiniNM", typeof(VMPageDlgMiniNM));
        public CommandBinding BindingCMDCloseMiniNM { get; private set; }

        private void BindingCMDCloseMiniNM_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.CloseMiniNM();
        }


        public static readonly RoutedCommand CMDSwitchToMainView = new RoutedCommand("CMDSwitchToMainView", typeof(VMPageDlgMiniNM));
        public CommandBinding BindingCMDSwitchToMainView { get; private set; }

        private void BindingCMDSwitchToMainView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.CMDSwitchToMainView();
        }



        #endregion CMD






        #region MViewType


        /// <summary>
        /// Each value is a MViewType wrapper; the UI is updated by assigning its Value, not by
        /// replacing the wrapper.
        /// </summary>
        public MViewType<ImageSource> CurrentInetConnImage { get; set; }

        public MViewType<string> CurrentInetConnName { get; set; }

        public MViewType<string> OnlineDuration { get; set; }

        public MViewType<UInt32> CurrentInetConnDownloadPercentage { get; set; }

        public MViewType<UInt32> CurrentInetConnUploadPercentage { get; set; }

        public MViewType<string> CurrentInetConnDownloadBitValue { get; set; }

        public MViewType<string> CurrentInetConnUploadBitValue { get; set; }

        public MViewType<bool> IsPopupDlgWarningOpen { get; set; }

        public BandwidthControlManager BwCtrlManagerDownload { get; set; }

        public BandwidthControlManager BwCtrlManagerUpload { get; set; }





        #endregion MViewType 


        #region ctor

        /// <summary>
        /// Rates start as "0 kBit/s" and percentages as 0, while the image, name and duration start
        /// as null until they are updated.
        /// </summary>
        public VMPageDlgMiniNM()
        {
            this.CurrentInetConnImage = new MViewType<System.Windows.Media.ImageSource>(null);
            this.CurrentInetConnName = new MViewType<string>(null);
            this.CurrentInetConnDownloadBitValue = new MViewType<string>("0 kBit/s");
            this.CurrentInetConnUploadBitValue = new MViewType<string>("0 kBit/s");
            this.CurrentInetConnDownloadPercentage = new MViewType<UInt32>(0u);
            this.CurrentInetConnUploadPercentage = new MViewType<UInt32>(0u);
            this.OnlineDuration = new MViewType<string>(null);

            this.IsPopupDlgWarningOpen = new MViewType<bool>(false);

            // The delegate given to TraceFactory.Create has an empty body, so whatever it receives
            // produces no output.
            ITrace debugTracer = TraceFactory.Create((string str, Object[] args) =>
            {
            }).GetDebugTracer();

            // Dispatcher.CurrentDispatcher belongs to the constructing thread, so both managers
            // are tied to whichever thread builds this view model.
            this.BwCtrlManagerDownload = new BandwidthControlManager(System.Windows.Threading.Dispatcher.CurrentDispatcher, debugTracer);
            this.BwCtrlManagerUpload = new BandwidthControlManager(System.Windows.Threading.Dispatcher.CurrentDispatcher, debugTracer);
            // A click on either bandwidth control ends in ShowStatistics.
            this.BwCtrlManagerDownload.ControlClicked += BwCtrlManagerDownload_ControlClicked;
            this.BwCtrlManagerUpload.ControlClicked += BwCtrlManagerUpload_ControlClicked;


            // Activate the command bindings

            this.BindingCMDStartInet = new CommandBinding(CMDStartInet, BindingCMDStartInet_Executed);
            this.BindingCMDDisconnectInet = new CommandBinding(CMDDisconnectInet, BindingCMDDisconnectInet_Executed);
            this.BindingCMDOpenNM = new CommandBinding(CMDOpenNM, BindingCMDOpenNM_Executed);
            this.BindingCMDCloseMiniNM = new CommandBinding(CMDCloseMiniNM, BindingCMDCloseMiniNM_Executed);
            this.BindingCMDOpenSettings = new CommandBinding(CMDOpenSettings, BindingCMDOpenSettings_Executed);
            this.BindingCMDSwitchToMainView = new CommandBinding(CMDSwitchToMainView, BindingCMDSwitchToMainView_Executed);


            // Sample values are filled in only when the designer is running, so the layout shows
            // content at design time.
            if (HelperDesignTime.IsInDesignTime == true)
            {
                this.CurrentInetConnName.Value = "Design Time Connection";
                this.BwCtrlManagerDownload.AddEntry(200);

            }

        }


        #endregion ctor

        internal void UpdateOnlineDuration(DateTime? onlineSince)
        {
            // When the helper returns null or an empty string, OnlineDuration keeps its previous
            // value, which starts as null.
            string onlineSinceHours = DateTimeHelper.GetDatespanToNowAsString(onlineSince);
            if (string.IsNullOrEmpty(onlineSinceHours) == false)
            {
                this.OnlineDuration.Value = string.Format("verbunden seit {0} h", onlineSinceHours); ;

            }
        }

        private void BwCtrlManagerUpload_ControlClicked(object sender, EventArgs e)
        {
            this.ShowStatistics();
        }

        private void BwCtrlManagerDownload_ControlClicked(object sender, EventArgs e)
        {
            this.ShowStatistics();
        }



        private void ShowStatistics()
        {
        }


    }




}
