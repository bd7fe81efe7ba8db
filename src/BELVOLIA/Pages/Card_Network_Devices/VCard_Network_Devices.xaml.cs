/*
 * Drives a page that lists the network device matching the current best connection and opens an
 * overview page for the chosen device. The page class sets the view model as data context,
 * registers the refresh and show-details command bindings, and gives the view model the refresh
 * button and the inner ListBox. VMLCard_Network_Devices does the work: on load and on refresh it
 * triggers a service scan or a list update, rebuilds NetworkDeviceList from the device buffer, and
 * starts a spinning refresh animation. When IsAnimationActive turns false, the animation is
 * stopped and the list is refilled if it is still empty. It also guards leaving the page with an
 * exit dialog while closing is blocked.
 */
using A;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.Model;
using ObmeRia.View;
using ObmeRia.View.AttachedProperties;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MCommon;
using System.ComponentModel;
using Common;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.View.ValueConverter;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using DlgManagerNS;
namespace BELVOLIA.Pages.Card_Network_Devices
{
public partial class VCard_Network_Devices : Page
{
    private VMCard_Network_Devices _vm;

    public VCard_Network_Devices(VMPageBase vmBase)
    {
        this._vm = vmBase as VMCard_Network_Devices;

        this.InitializeComponent();

        if (this._vm != null)
        {
            this.rootElement.DataContext = this._vm;
            this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Refresh_List);
            this.CommandBindings.Add(this._vm.BindingCMDShowDetailsForDevice);
            // The logic class sets animation attached properties on this button, so it must be set
            // before BeginAnimation runs in OnLoaded.
            this._vm.refreshBtn = this.refreshBtn;
        }
        // This handler is attached even when the cast fails, so the Loaded handler checks _vm
        // itself.
        this.ListBox_NetworkDevices.Loaded += this.ListBox_NetworkDevices_Loaded;
    }

    private void ListBox_NetworkDevices_Loaded(object sender, RoutedEventArgs e)
    {
        if(this._vm != null)
        {
            this._vm.ListBox = this.ListBox_NetworkDevices.ListBox;
        }
    }


}

internal class VMCard_Network_Devices : VMPageBase
{

    #region Commands

    public static readonly RoutedCommand CMDBtn_Refresh_List = new RoutedCommand(A.R.B(69914), typeof(VMCard_Network_Devices));
    public static readonly RoutedCommand CMDShowDetailsForDevice = new RoutedCommand(A.R.B(86898), typeof(VMCard_Network_Devices));
    #endregion Commands

    #region Properties
    public VMLCard_Network_Devices vml { get { return GetVML<VMLCard_Network_Devices>(); } }

    public MViewType<string> pageTitel { get; set; }
    public MViewType<string> listCount { get; set; }
    

    public CustomObservableCollection<MViewType<OM2ListItem>> NetworkDeviceList { get; set; }
    public MViewType<ImageSource> BackgroundImageSrc { get; set; }
    public Button refreshBtn { get; set; }
    /// <summary>
    /// Holds the refresh button's content: BeginAnimation sets it to RotateImage and StopAnimation
    /// sets it back to null.
    /// </summary>
    public MViewType<object> RefreschBtnCont { get; set; }
    public MViewType<MViewType<OM2ListItem>> SelectedNetworkDevice { get; set; }

    /// <summary>
    /// A change whose new Value is false passes through IsAnimationActive_PropertyChanged to the
    /// logic class, which ends the refresh cycle.
    /// </summary>
    public MViewType<bool> IsAnimationActive { get; set; }
    public Image RotateImage { get; set; }
    #endregion Properties

    public VMCard_Network_Devices()
    {
        this.NetworkDeviceList = new CustomObservableCollection<MViewType<OM2ListItem>>();

        this.pageTitel = new MViewType<string>(A.R.B(86861));
        this.listCount = new MViewType<string>(A.R.B(69953));

        this.BtnBindingCMDBtn_Refresh_List = new CommandBinding(CMDBtn_Refresh_List, this.BindingCMDBtn_Refresh_List_Executed);
        this.BindingCMDShowDetailsForDevice = new CommandBinding(CMDShowDetailsForDevice, this.CMDShowDetailsForDevice_Executed);

        this.RefreschBtnCont = new MViewType<object>(null);

        this.RotateImage = new Image();
        this.IsAnimationActive = new MViewType<bool>(false);
        this.IsAnimationActive.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.IsAnimationActive_PropertyChanged);

    }

    #region CommandBindings

    #region CMDBtn_Refresh_List
    public CommandBinding BtnBindingCMDBtn_Refresh_List { get; private set; }
    private void BindingCMDBtn_Refresh_List_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        vml.OnCMDBtn_Refresh_List();
    }
    #endregion CMDBtn_Refresh_List

    #region CMDShowDetailsForDevice
    public CommandBinding BindingCMDShowDetailsForDevice { get; private set; }
    /// <summary>
    /// Uses the same selection rule as the hot spot page: only the first selected item of the
    /// ListBox passed as parameter is used, and if none is usable nothing happens.
    /// </summary>
    public void CMDShowDetailsForDevice_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ListBox listBox = e.Parameter as ListBox;
        MViewType<OM2ListItem> item = null;

        if (listBox != null && listBox.SelectedItems.Count > 0)
        {
            try
            {
                item = listBox.SelectedItems[0] as MViewType<OM2ListItem>;
            }
            catch (Exception)
            {

            }
        }

        if (item == null)
            return;

        vml.CMDShowDetailsForDevice(item.Value);
    }
    #endregion CMDShowDetailsForDevice
    public ListBox ListBox { get; internal set; }

    #endregion CommandBindings

    #region Databinding

    #region IsAnimationActive
    private void IsAnimationActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        this.vml.IsAnimationActive_PropertyChanged(sender, e);
    }
    #endregion IsAnimationActive

    #endregion Databinding

}

internal class VMLCard_Network_Devices : VMLOM2PageBase<VMLCard_Network_Devices, VMCard_Network_Devices>
{
    #region Fields
    private VMDRouter _router;
    /// <summary>
    /// Written from OnSetActive; the flags below are volatile because they are read and written
    /// across the closing callbacks.
    /// </summary>
    private volatile bool _IsActivated;
    /// <summary>
    /// Once set to true by a confirmed exit dialog, later closing checks no longer block or show
    /// the dialog.
    /// </summary>
    private bool ignore_unsaved_changes;
    /// <summary>
    /// Guards against re-entry, so a second close attempt while the exit dialog is open is refused
    /// instead of opening another dialog.
    /// </summary>
    private volatile bool isshowBlockDlg;
    private volatile bool killblocking;
    private List<VMDNetworkDevice> _networkDevicesBuffer = new List<VMDNetworkDevice>();
    private ConverterNetworkDeviceType2Image VMDNetworkItemToImageConverter = new ConverterNetworkDeviceType2Image();
    #endregion Fields

    public VMLCard_Network_Devices()
        : base(PageIDApp.Card_Network_Devices)
    {
    }

    #region Page lifecycle
    /// <summary>
    /// Registers as a query-cancel target; OnCleanupPage unregisters it before the base cleanup, so
    /// the two calls must stay paired.
    /// </summary>
    public override void OnInitPage()
    {
        base.OnInitPage();
        _appxWindowHandling.RegisterQueryCancelTarget(this);
    }

    public override void OnCleanupPage()
    {
        _appxWindowHandling.UnregisterQueryCancelTarget(this);
        base.OnCleanupPage();
    }

    /// <summary>
    /// The list is filled at once from the current buffer while the helper update is queued on the
    /// GUI dispatcher. If the list is still empty when the animation completes,
    /// RotateAnimation_Completed refills it.
    /// </summary>
    public override void OnLoaded()
    {
        this.TriggerServiceScan(false);
        _doOnGuiDispatcher(new Action(() =>
        {
            VMLOM2NetworkDeviceListHelper.UpdateNetworkDeviceList(true);
        }));
        this.FillListFromCMiob_IPMAC();
        this.BeginAnimation(vm.refreshBtn);
    }

    public override bool OnSetActive()
    {
        this.TriggerServiceScan(false);
        _IsActivated = true;
        return base.OnSetActive();
    }

    public override void OnShowPage()
    {
        base.OnShowPage();
    }

    /// <summary>
    /// Returning false keeps the page active while PreventKillAction refuses to leave; otherwise
    /// the list is cleared, so the next activation starts empty.
    /// </summary>
    public override bool OnKillActive()
    {
        if (this.PreventKillAction())
        {
            return false;
        }
        vm.NetworkDeviceList.Clear();
        return base.OnKillActive();
    }
    #endregion Page lifecycle

    #region Commands
    internal void CMDShowDetailsForDevice(OM2ListItem selectedItem)
    {
        if (selectedItem == null)
            return;

        // Clears the list selection, then stores the target page and the device tag (the MAC
        // address set in FillListFromCMiob_IPMAC) in the app parameters before the switch reads
        // them.
        vm.ListBox.SelectedIndex = -1;
        ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Network_Overview;
        ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplinkTag = selectedItem.Tag;
        _appxWindowHandling.TryToSwitchToPage((int)PageIDApp.PageOM2b_NetworkOverview);
    }

    /// <summary>
    /// The list is cleared and the count text is shown with a placeholder argument until
    /// FillListFromCMiob_IPMAC writes the real count.
    /// </summary>
    internal void OnCMDBtn_Refresh_List()
    {
        _doOnGuiDispatcher(new Action(() =>
        {
            VMLOM2NetworkDeviceListHelper.UpdateNetworkDeviceList(true);
        }));
        this.BeginAnimation(vm.refreshBtn);
        vm.NetworkDeviceList.Clear();
        vm.listCount.Value = string.Format(A.R.B(86978), A.R.B(28146));
        this.FillListFromCMiob_IPMAC();
    }
    #endregion Commands

    #region Closing
    /// <summary>
    /// Sets killblocking before blocking, so PreventKillAction shows the exit dialog on the next
    /// attempt to leave.
    /// </summary>
    private void wrap_BlockClosing()
    {
        if (!ignore_unsaved_changes)
        {
            killblocking = true;
            base.BlockClosing(new VMLPageBase.OnIsClosingBlocked(this.OnClosingBlocked));
        }
    }

    private void wrap_FreeClosing()
    {
        killblocking = false;
        base.FreeClosing();
    }

    /// <summary>
    /// Returns true (stay on the page) if the dialog is already showing or if the user answers with
    /// a non-default result. It returns false if nothing blocks closing or if the dialog returns
    /// the default result, which also frees closing and sets ignore_unsaved_changes.
    /// </summary>
    private bool PreventKillAction()
    {
        if (!ignore_unsaved_changes && killblocking)
        {
            if (isshowBlockDlg)
                return true;

            isshowBlockDlg = true;
            try
            {
                if (DlgOM_om_exit_overlay.Show(base.SafeOwner()) == default(DlgOM_om_exit_overlayResult))
                {
                    this.wrap_FreeClosing();
                    ignore_unsaved_changes = true;
                }
                else
                {
                    return true;
                }
            }
            finally
            {
                isshowBlockDlg = false;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the same exit dialog as PreventKillAction when closing is blocked. A non-default
    /// answer leaves closing blocked, and an exception is logged and rethrown after isshowBlockDlg
    /// is reset.
    /// </summary>
    private void OnClosingBlocked(bool isBlock)
    {
        if (isBlock && !isshowBlockDlg)
        {
            isshowBlockDlg = true;
            try
            {
                if (DlgOM_om_exit_overlay.Show(base.SafeOwner()) == default(DlgOM_om_exit_overlayResult))
                {
                    this.wrap_FreeClosing();
                    ignore_unsaved_changes = true;
                }
            }
            catch (Exception ex)
            {
                Fendavel.MSystemHlp.OutputHelper.WriteLine(string.Format(A.R.B(70803), ex.ToString()));
                throw;
            }
            finally
            {
                isshowBlockDlg = false;
            }
        }
    }
    #endregion Closing

    #region State
    public void UpdateState(VMDRouter rtr)
    {
        this.UpdateState();
    }

    /// <summary>
    /// Any exception from refilling is written to the debug output and not passed on, so callers
    /// such as RotateAnimation_Completed keep running.
    /// </summary>
    public void UpdateState()
    {
        try
        {
            this.FillListFromCMiob_IPMAC();
        }
        catch (Exception ex)
        {
            DebugOut(A.R.B(77249), ex.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the list from the helper's buffer and keeps only devices that have the best
    /// connection's DeviceID, are signaled and are visible. The shown name is ViewName, or
    /// Description when it differs from a fixed resource string. If the name is empty, a fallback
    /// built around the IP is used. For example, if the buffer holds three devices and one matches,
    /// is signaled and is visible, one item is added and the count text is formatted with "1".
    /// </summary>
    private void FillListFromCMiob_IPMAC()
    {
        string bestDeviceId = "";
        VMDMain mainState = _om2bMM.MainState_Snap;
        if (mainState != null && mainState.bestConnVMD != null)
        {
            bestDeviceId = mainState.bestConnVMD.DeviceID;
        }

        _networkDevicesBuffer = VMLOM2NetworkDeviceListHelper.Get_NetworkDevicesBuffer();
        int count = 0;
        // The list is cleared before the loop, so repeated calls replace the items rather than add
        // to them.
        vm.NetworkDeviceList.Clear();

        foreach (VMDNetworkDevice device in _networkDevicesBuffer)
        {
            if (device.DeviceID != bestDeviceId || !device.IsSignaled)
                continue;

            if (device.VisibilityState == MVNetworkDeviceVisibility.Visible)
            {
                string name = device.ViewName;
                if (string.Compare(device.Description, A.R.B(86945)) != 0)
                {
                    name = device.Description;
                }
                name = !string.IsNullOrEmpty(name) ? name : A.R.B(86954) + device.IP + A.R.B(86975);

                ImageLoaderExt imageLoader = new ImageLoaderExt();
                imageLoader.Image = HelperNetworkDevice2ImageEnum.NetworkDeviceWite2ImageEnum(device, false);

                OM2ListItem item = new OM2ListItem(name,
                    (ImageSource)VMDNetworkItemToImageConverter.Convert(device, null, "", null),
                    (ImageSource)imageLoader.ProvideValue(null));
                item.Tag = device.MacAddress;
                vm.NetworkDeviceList.Add(new MViewType<OM2ListItem>(item));
                count++;
            }
        }

        vm.listCount.Value = string.Format(A.R.B(86978), count.ToString());
    }

    /// <summary>
    /// Returns silently when the application does not implement ITAHMAppModelMain or has no scan
    /// mode. With true, a scan is triggered only in medium mode; with false, a scan is always
    /// triggered.
    /// </summary>
    internal void TriggerServiceScan(bool onlyTriggerForMediumScanMode)
    {
        ITAHMAppModelMain appModel = Application.Current as ITAHMAppModelMain;
        if (appModel == null)
            return;

        IServiceScanMode serviceScanMode = appModel.GetServiceScanMode();
        if (serviceScanMode == null)
            return;

        if (onlyTriggerForMediumScanMode)
        {
            if (serviceScanMode.GetScanMode() == ScanMode.medium)
            {
                serviceScanMode.TriggerScan();
            }
            return;
        }
        serviceScanMode.TriggerScan();
    }
    #endregion State

    #region Animation
    /// <summary>
    /// Ends a refresh cycle: it stops the animation, remembers the best router when a gateway
    /// router exists, and refills the list only if it is still empty.
    /// </summary>
    internal void RotateAnimation_Completed()
    {
        this.StopAnimation(vm.refreshBtn);
        VMDMain mainState = _om2bMM.MainState_Snap;
        if (mainState != null && mainState.HasGatewayRouter())
        {
            _router = mainState.bestRtrVMD;
        }
        if (vm.NetworkDeviceList.Count == 0)
        {
            this.UpdateState();
        }
    }

    /// <summary>
    /// Does nothing for a null button. A Forever repeat on the refresh button is replaced by 10
    /// repeats, so IsAnimationActive can later turn false and end the cycle. The button content is
    /// then set to the refresh icon before the animation is switched on.
    /// </summary>
    public void BeginAnimation(Button RotateImage)
    {
        if (RotateImage == null)
            return;

        if ((RepeatBehavior)vm.refreshBtn.GetValue(AnimationHelper.AnimationRepeatBehavior) == RepeatBehavior.Forever)
        {
            vm.refreshBtn.SetValue(AnimationHelper.AnimationRepeatBehavior, new RepeatBehavior(10d));
        }
        vm.RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.Icon_Refresh);
        vm.RefreschBtnCont.Value = vm.RotateImage;
        RotateImage.SetValue(AnimationHelper.IsAnimationActive, true);
    }

    /// <summary>
    /// Clears the button content, switches the animation off and sets the repeat count to 4 for the
    /// next run.
    /// </summary>
    public void StopAnimation(Button RotateImage)
    {
        vm.RefreschBtnCont.Value = null;
        if (RotateImage != null)
        {
            RotateImage.SetValue(AnimationHelper.IsAnimationActive, false);
        }
        vm.refreshBtn.SetValue(AnimationHelper.AnimationRepeatBehavior, new RepeatBehavior(4d));
    }

    /// <summary>
    /// Only a change to false counts as completion; changes to true, or senders of another type,
    /// are ignored.
    /// </summary>
    internal void IsAnimationActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        MViewType<bool> isActive = sender as MViewType<bool>;
        if (isActive != null && !isActive.Value)
        {
            this.RotateAnimation_Completed();
        }
    }
    #endregion Animation
}
}
