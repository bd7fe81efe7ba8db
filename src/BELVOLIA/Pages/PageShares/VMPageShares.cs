/*
 * Backs a WPF page that shows two lists, the shares of this PC and the shares and printers found
 * on the network, and turns user commands into calls on the page's vml object or on PrinterHelper.
 * The constructor builds every bindable MViewType value, the routed command bindings and two
 * ordered lists of CustomCommandTarget links. The two PropertyChanged handlers then recompute each
 * link's Visibility from the current selection. Each refresh command starts a one-shot timer that
 * clears the button animation after _refreshTimeMs, and StopAnimations disposes these timers.
 * Setting a default printer runs PrinterHelper inside a progress dialog's worker, and the printer
 * name and result travel between them through two fields.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;

using LORRAVEX.Model;

using BELVOLIA.Shared;
using DlgMisc;
using System.Windows.Controls;
using System.Threading;

namespace BELVOLIA.Pages.PageShares
{
    /// <summary>
    /// A type for databinding purposes.
    /// </summary>
    class VMPageShares
        : VMPageBase
    {
        /// <summary>
        /// Delay in milliseconds before a refresh button's animation flag is reset. With 10000,
        /// each refresh click animates its button for 10 seconds, however long the refresh itself
        /// takes.
        /// </summary>
        int _refreshTimeMs = 10000;

        /// <summary>
        /// Link texts for the view toggle. While the detail view is selected, the link carries the
        /// Kachel text, and while the Kachel view is selected it carries the Detail text, so the
        /// link names the view it switches to.
        /// </summary>
        string                                       _kachelView2KachelBtnText  = TextLORRAVEX.cmd_change_view_2Kachel;
        string                                       _kachelView2DetailBtnText  = TextLORRAVEX.cmd_change_view_2Detail;

        /// <summary>
        /// One-shot timers that reset the refresh animation flags. Each refresh click stores a new
        /// timer here, and StopAnimations disposes whatever is stored.
        /// </summary>
        Timer                                        _timerRefreshOwnShares;
        Timer                                        _timerRefreshNetworkShares;

        public VMDNetworkShareCategory               _mountedSharesCategory;

        /// <summary>
        /// Back the read-only properties CustomCommandTargetsOwnPCShares and
        /// CustomCommandTargetsNetworkShares. The order in which the constructor adds the targets
        /// is the order of the collections.
        /// </summary>
        ObservableCollection<CustomCommandTarget>    _customCommandTargetsOwnPCShares;
        ObservableCollection<CustomCommandTarget>    _customCommandTargetsNetworkShares;

        /// <summary>
        /// Link targets for the own-PC list. Except for Create New Share,
        /// SelectedOwnPCShare_PropertyChanged sets their Visibility from the selected entry.
        /// </summary>
        CustomCommandTarget                          _cctOwnPCShareChangeRightsForSelectedShare;
        CustomCommandTarget                          _cctOwnPCShareCreateNewShare;
        CustomCommandTarget                          _cctOwnPCShareDeleteSelected;
        CustomCommandTarget                          _cctOwnPCShareOpenSelectedShare;
        CustomCommandTarget                          _cctOwnPCShareSetSelectedPrinterToDefault;

        /// <summary>
        /// Link targets for the network list. SelectedNetworkShareValue_PropertyChanged sets their
        /// Visibility through UpdatePrinterLinkVisibilites and UpdateMountUnmountLinkVisiblity. The
        /// login link is the exception: UpdateMediencenterLinkVisibility controls it.
        /// </summary>
        CustomCommandTarget                          _cctNetworkSharesMountSelectedShare;
        CustomCommandTarget                          _cctNetworkSharesOpenSelectedShare;
        CustomCommandTarget                          _cctNetworkSharesUmountSelectedShare;
        CustomCommandTarget                          _cctNetworkSharesMountSelectedPrinter;
        CustomCommandTarget                          _cctNetworkSharesSetSelectedPrinterToDefault;
        CustomCommandTarget                          _cctNetworkSharesLoginMediencenter;

        /// <summary>
        /// Hand-off between SetDefaultPrinter and its worker callback. The caller stores the
        /// printer name, the worker stores PrinterHelper's result, and SetDefaultPrinter returns
        /// the stored result.
        /// </summary>
        SystemErrorCodes                             _setDefaultPrinterError;
        string                                       _setDefaultPrinterPrinterName;

        /// <summary>
        /// Each bindable value is created before anything reads it. The ChangeView...2Detail calls
        /// below check their objects for null, so if they ran before these assignments they would
        /// leave the view selector and link text unset.
        /// </summary>
        public VMPageShares()
        {
            this._mountedSharesCategory                               = new VMDNetworkShareCategory();

            // Both values start as true.
            this.IsExpandedExp1                                       = new MViewType<bool>(true);
            this.IsExpandedExp2                                       = new MViewType<bool>(true);

            this.TextLinkCMDActivateDeactivateOwnSharing              = new MViewType<string>(string.Empty);
            // The change-view link texts start as null and are filled by the two
            // ChangeView...2Detail calls further down.
            this.TextLinkCMDChangeViewOwnShares                       = new MViewType<string>(null);
            this.TextLinkCMDChangeViewNetworkShares                   = new MViewType<string>(null);
            this.ToolTipCMDActivateDeactivateOwnSharing               = new MViewType<string>(null);


            // The network list's collection-changed events are switched off right after creation.
            // Its View is grouped by category further down.
            this.NetworkShares                                        = new CustomObservableCollection<MViewType<VMDNetworkShare>>();
            this.NetworkShares.DisableCollectionChangedEvents();
            this.ViewSelectorNetworkShares                            = new MViewType<uint>(0);
            // Subscribed so that every change of the selected network share recomputes which
            // network links are visible.
            this.SelectedNetworkShare                                 = new MViewType<MViewType<VMDNetworkShare>>(null);
            this.SelectedNetworkShare.PropertyChanged                += SelectedNetworkShareValue_PropertyChanged;

            this.OwnPCShares                                          = new CustomObservableCollection<MViewType<MVOwnPCShareEntry>>();
            this.SelectedOwnPCShare                                   = new MViewType<MViewType<MVOwnPCShareEntry>>(null);
            // Subscribed so that every change of the own-PC selection recomputes the visibility of
            // the selection-dependent own-PC links.
            this.SelectedOwnPCShare.PropertyChanged                  += SelectedOwnPCShare_PropertyChanged;

            this.CMDChangeNetworkTypeVisibility                       = new MViewType<Visibility>(Visibility.Visible);
            this.CMDHintXPDefaultShareEnableVisibility                = new MViewType<Visibility>(Visibility.Visible);

            this.ViewSelectorOwnShares                                = new MViewType<uint>(0);

            this.BtnRefreshOwnSharesIsAnimated                        = new MViewType<bool>(false);
            this.BtnRefreshNetworkSharesIsAnimated                    = new MViewType<bool>(false);

            // Both lists start in detail view: each ViewSelector becomes 1, and each link text
            // offers the Kachel view.
            this.ChangeViewNetworkShares2Detail();
            this.ChangeViewOwnShares2Detail();

            this.CMDActivateDeactivateOwnSharingVisibility            = new MViewType<Visibility>(Visibility.Visible);

            // Each CommandBinding ties a static RoutedCommand to a handler of this class. In WPF a
            // binding only takes effect once an element adds it to its CommandBindings.
            this.BindingCMDRefreshNetworkShares                       = new CommandBinding(CMDRefreshNetworkShares);
            this.BindingCMDRefreshNetworkShares.Executed             += BindingCMDRefreshNetworkShares_Executed;
            
            this.BindingCMDChangeViewNetworkShares                    = new CommandBinding(CMDChangeViewNetworkShares);
            this.BindingCMDChangeViewNetworkShares.Executed          += BindingCMDChangeViewNetworkShares_Executed;

            this.BindingCMDActivateDeactivateOwnSharing               = new CommandBinding(CMDActivateDeactivateOwnSharing);
            this.BindingCMDActivateDeactivateOwnSharing.Executed     += BindingCMDActivateDeactivateOwnSharing_Executed;

            this.BindingCMDChangeViewOwnShares                        = new CommandBinding(CMDChangeViewOwnShares);
            this.BindingCMDChangeViewOwnShares.Executed              += BindingCMDChangeViewOwnShares_Executed;

            this.BindingCMDHintXPDefaultShareEnable                   = new CommandBinding(CMDHintXPDefaultShareEnable);
            this.BindingCMDHintXPDefaultShareEnable.Executed         += BindingCMDHintXPDefaultShareEnable_Executed;

            // Same wiring as above, except that the handler is passed to the constructor instead
            // of being subscribed afterwards.
            this.BindingCMDRefreshOwnShares                           = new CommandBinding(CMDRefreshOwnShares, BindingCMDRefreshOwnShares_Executed);

            // Groups the network list's view by the value at property path
            // _strNetworkShareCategory on each item, so entries appear under one header per
            // category value.
            this.NetworkShares.View.GroupDescriptions.Add(new PropertyGroupDescription("_strNetworkShareCategory"));


            // Own-PC links in display order. Create New Share is made visible here because it
            // needs no selection; the others get their Visibility from
            // SelectedOwnPCShare_PropertyChanged.
            this._customCommandTargetsOwnPCShares                     = new ObservableCollection<CustomCommandTarget>();
            this._cctOwnPCShareCreateNewShare                         = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareCreateNewShare,                     ImageLoaderExt.GetImageFromEnum(ImagesEnum.IconCreateNewShare),
                                                                                                                                                                TextLORRAVEX.cctOwnPCShareCreateNewShare_ToolTip);
            this._cctOwnPCShareCreateNewShare.Visibility.Value        = Visibility.Visible;
            this._cctOwnPCShareCreateNewShare.IsStaticElement.Value   = true;
            this._cctOwnPCShareCreateNewShare.Executed               += _cctOwnPCShareCreateNewShare_Executed;

            this._cctOwnPCShareOpenSelectedShare                      = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareOpenSelectedShare,                 ImageLoaderExt.GetImageFromEnum(ImagesEnum.open_by_explorer), TextLORRAVEX.cctOwnPCShareOpenSelectedShare_ToolTip);
            this._cctOwnPCShareOpenSelectedShare.Executed            += _cctOwnPCShareOpenSelectedShare_Executed;

            this._cctOwnPCShareSetSelectedPrinterToDefault            = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareSetSelectedPrinterToDefault,       ImageLoaderExt.GetImageFromEnum(ImagesEnum.cmd_set_printer_to_default), null);
            this._cctOwnPCShareSetSelectedPrinterToDefault.Executed  += _cctOwnPCShareSetSelectedPrinterToDefault_Executed;

            this._cctOwnPCShareChangeRightsForSelectedShare           = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareChangeRightsForSelectedShare,       ImageLoaderExt.GetImageFromEnum(ImagesEnum.IconShareChangeRights)  ,
                                                                                                                                                                TextLORRAVEX.cctOwnPCShareChangeRightsForSelectedShare_ToolTip);
            this._cctOwnPCShareChangeRightsForSelectedShare.Executed += _cctOwnPCShareChangeRightsForSelectedShare_Executed;

            this._cctOwnPCShareDeleteSelected                         = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareDeleteSelected,                     ImageLoaderExt.GetImageFromEnum(ImagesEnum.IconDeleteSharedFolder),
                                                                                                                                                                TextLORRAVEX.cctOwnPCShareDeleteSelected_ToolTip);
            this._cctOwnPCShareDeleteSelected.Executed               += _cctOwnPCShareDeleteSelected_Executed;

            this._customCommandTargetsOwnPCShares.Add(this._cctOwnPCShareCreateNewShare);
            this._customCommandTargetsOwnPCShares.Add(this._cctOwnPCShareOpenSelectedShare);
            this._customCommandTargetsOwnPCShares.Add(this._cctOwnPCShareSetSelectedPrinterToDefault);
            this._customCommandTargetsOwnPCShares.Add(this._cctOwnPCShareChangeRightsForSelectedShare);
            this._customCommandTargetsOwnPCShares.Add(this._cctOwnPCShareDeleteSelected);



            this._customCommandTargetsNetworkShares                   = new ObservableCollection<CustomCommandTarget>();
            // The network Open link reuses the own-PC open text and tooltip.
            this._cctNetworkSharesOpenSelectedShare                   = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareOpenSelectedShare,                  ImageLoaderExt.GetImageFromEnum(ImagesEnum.open_by_explorer),
                                                                                                                                                                TextLORRAVEX.cctOwnPCShareOpenSelectedShare_ToolTip);
            this._cctNetworkSharesOpenSelectedShare.Executed         += _cctNetworkSharesOpenSelectedShare_Executed;

            this._cctNetworkSharesMountSelectedShare                  = new CustomCommandTarget(TextLORRAVEX.cctNetworkSharesMountSelectedShare,             ImageLoaderExt.GetImageFromEnum(ImagesEnum.tabitem_autostart),
                                                                                                                                                                TextLORRAVEX.cctNetworkSharesMountSelectedShare_ToolTip);
            this._cctNetworkSharesMountSelectedShare.Executed        += _cctNetworkSharesMountSelectedShare_Executed;

            this._cctNetworkSharesUmountSelectedShare                 = new CustomCommandTarget(TextLORRAVEX.cctNetworkSharesUmountSelectedShare,            ImageLoaderExt.GetImageFromEnum(ImagesEnum.cmd_unmount_network_device),
                                                                                                                                                                TextLORRAVEX.cctNetworkSharesMountSelectedShare_ToolTip);
            this._cctNetworkSharesUmountSelectedShare.Executed       += _cctNetworkSharesUmountSelectedShare_Executed;

            this._cctNetworkSharesMountSelectedPrinter                = new CustomCommandTarget(TextLORRAVEX.cctNetworkSharesMountSelectedPrinter,           ImageLoaderExt.GetImageFromEnum(ImagesEnum.icon_ident_printer), null);
            this._cctNetworkSharesMountSelectedPrinter.Executed      += _cctNetworkSharesMountSelectedPrinter_Executed;

            this._cctNetworkSharesSetSelectedPrinterToDefault         = new CustomCommandTarget(TextLORRAVEX.cctOwnPCShareSetSelectedPrinterToDefault,       ImageLoaderExt.GetImageFromEnum(ImagesEnum.cmd_set_printer_to_default), null);
            this._cctNetworkSharesSetSelectedPrinterToDefault.Executed+= _cctNetworkSharesSetSelectedPrinterToDefault_Executed;

            // The login link is marked static like the create-share link.
            // UpdateMediencenterLinkVisibility shows or hides it.
            this._cctNetworkSharesLoginMediencenter                   = new CustomCommandTarget(TextLORRAVEX.cctNetworkSharesLogInMediencenter,              ImageLoaderExt.GetImageFromEnum(ImagesEnum.icon_selrolia_cloud), null);
            this._cctNetworkSharesLoginMediencenter.Executed         += _cctNetworkSharesLoginMediencenter_Executed;
            this._cctNetworkSharesLoginMediencenter.IsStaticElement.Value = true;

            // Network links in display order, with the login link first.
            this._customCommandTargetsNetworkShares.Add(this._cctNetworkSharesLoginMediencenter);
            this._customCommandTargetsNetworkShares.Add(this._cctNetworkSharesOpenSelectedShare);
            this._customCommandTargetsNetworkShares.Add(this._cctNetworkSharesMountSelectedShare);
            this._customCommandTargetsNetworkShares.Add(this._cctNetworkSharesUmountSelectedShare);
            this._customCommandTargetsNetworkShares.Add(this._cctNetworkSharesSetSelectedPrinterToDefault);
            this._customCommandTargetsNetworkShares.Add(this._cctNetworkSharesMountSelectedPrinter);

            // Only inside the designer, one sample share is added so the grouped network list has
            // an item to render. At run time the list starts empty.
            if (HelperDesignTime.IsInDesignTime)
            {
                // The sample share gets its own category object. Its CategoryName is the text
                // shown in the designer.
                VMDNetworkShare shareDT             = new VMDNetworkShare();
                shareDT.DeviceName                  = @"DevPC-04";
                shareDT.DNSName                     = @"devpc-04.example";
                shareDT.Category                    = new VMDNetworkShareCategory();
                shareDT.Category.CategoryName       = @"VBoxSvr";

                this.NetworkShares.Add(new MViewType<VMDNetworkShare>(shareDT));
            }
        }

        #region Routed Commands

        /// <summary>
        /// Commands owned by this type. Each name matches its field name, and the
        /// Binding...Executed handlers below handle them.
        /// </summary>
        public static readonly RoutedCommand CMDActivateDeactivateOwnSharing        = new RoutedCommand("CMDActivateDeactivateOwnSharing",       typeof(VMPageShares));
        public static readonly RoutedCommand CMDChangeViewOwnShares                 = new RoutedCommand("CMDChangeViewOwnShares",                typeof(VMPageShares));
        public static readonly RoutedCommand CMDRefreshNetworkShares                = new RoutedCommand("CMDRefreshNetworkShares",               typeof(VMPageShares));
        public static readonly RoutedCommand CMDChangeViewNetworkShares             = new RoutedCommand("CMDChangeViewNetworkShares",            typeof(VMPageShares));
        public static readonly RoutedCommand CMDHintXPDefaultShareEnable            = new RoutedCommand("CMDHintXPDefaultShareEnable",           typeof(VMPageShares));

        public static readonly RoutedCommand CMDRefreshOwnShares                    = new RoutedCommand("CMDRefreshOwnShares", typeof(VMPageShares));

        #endregion Routed Commands
        #region Convenience Access To Some ViewModell Settings

        /// <summary>
        /// Typed access to the page's logic object, fetched through the base class. Most command
        /// handlers forward their work through it.
        /// </summary>
        public VMLPageShares vml
        {
            get { return this.GetVML<VMLPageShares>(); }
        }

        #endregion Convenience Access To Some ViewModell Settings
        #region Databinding Properties

        public MViewType<bool>                                                      IsExpandedExp1                                    { get; set; }
        public MViewType<bool>                                                      IsExpandedExp2                                    { get; set; }



        /// <summary>
        /// Text for Link CMDActivateDeactivateOwnSharing
        /// </summary>
        public MViewType<string>                                                    TextLinkCMDActivateDeactivateOwnSharing           { get; set; }

        /// <summary>
        /// Tooltip for Link CMDActivateDeactivateOwnSharing
        /// </summary>
        public MViewType<string>                                                    ToolTipCMDActivateDeactivateOwnSharing            { get; set; }

        /// <summary>
        /// Text for Link CMDChangeViewOwnShares
        /// </summary>
        public MViewType<string>                                                    TextLinkCMDChangeViewOwnShares                    { get; set; }

        /// <summary>
        /// Text for Link CMDChangeViewNetworkShares
        /// </summary>
        public MViewType<string>                                                    TextLinkCMDChangeViewNetworkShares                { get; set; }


        /// <summary>
        /// 0 means the Kachel view and 1 the detail view, the values set by
        /// ChangeViewNetworkShares2Kachel and ChangeViewNetworkShares2Detail.
        /// </summary>
        public MViewType<uint>                                                      ViewSelectorNetworkShares                         { get; set; }
        public MViewType<MViewType<VMDNetworkShare>>                                SelectedNetworkShare                              { get; set; } // Two nested layers here are not stupid: FIRST LAYER: the model for selecting the item in the list; SECOND LAYER: the item in the list
        public CustomObservableCollection<MViewType<VMDNetworkShare>>               NetworkShares                                     { get; set; }


        public CustomObservableCollection<MViewType<MVOwnPCShareEntry>>             OwnPCShares                                       { get; set; }
        public MViewType<MViewType<MVOwnPCShareEntry>>                              SelectedOwnPCShare                                { get; set; }
        public MViewType<Visibility>                                                CMDChangeNetworkTypeVisibility                    { get; set; }
        public MViewType<Visibility>                                                CMDHintXPDefaultShareEnableVisibility             { get; set; }

        /// <summary>
        /// Same encoding as ViewSelectorNetworkShares, applied to the own-PC list: 0 is Kachel and
        /// 1 is detail.
        /// </summary>
        public MViewType<uint>                                                      ViewSelectorOwnShares                             { get; set; }

        public MViewType<Visibility>                                                CMDActivateDeactivateOwnSharingVisibility         { get; set; }


        /// <summary>
        /// Set to true when a refresh starts. It goes back to false through the one-shot timer,
        /// whose callback runs on a thread-pool thread, or through StopAnimations.
        /// </summary>
        public MViewType<bool>                                                      BtnRefreshOwnSharesIsAnimated                     { get; set; }
        public MViewType<bool>                                                      BtnRefreshNetworkSharesIsAnimated                 { get; set; }

        /// <summary>
        /// Read-only exposure of the link list built in the constructor. In this class the
        /// collection is assigned only once.
        /// </summary>
        public ObservableCollection<CustomCommandTarget>                            CustomCommandTargetsOwnPCShares
        {
            get { return this._customCommandTargetsOwnPCShares; }
        }
        public ObservableCollection<CustomCommandTarget>                            CustomCommandTargetsNetworkShares
        {
            get { return this._customCommandTargetsNetworkShares; }
        }
        #endregion Databinding Properties
        #region Bindings

        #region Refresh

        public CommandBinding BindingCMDChangeViewOwnShares { get; private set; }

        /// <summary>
        /// Toggles the own-PC view. A current value of 0 switches to detail (1), 1 switches to
        /// Kachel (0), and any other value leaves everything unchanged.
        /// </summary>
        private void BindingCMDChangeViewOwnShares_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewSelectorOwnShares != null)
            {
                switch (ViewSelectorOwnShares.Value)
                {
                case 0: ChangeViewOwnShares2Detail();  break;
                case 1: ChangeViewOwnShares2Kachel(); break;
                }
            }
        }

        /// <summary>
        /// Selects the Kachel view (0) and sets the link text to the one that offers the detail
        /// view. Does nothing if either bindable object is missing.
        /// </summary>
        public void ChangeViewOwnShares2Kachel()
        {
            if (  this.ViewSelectorOwnShares          != null
               && this.TextLinkCMDChangeViewOwnShares != null)
            {
                this.ViewSelectorOwnShares.Value           = 0;
                this.TextLinkCMDChangeViewOwnShares.Value  = this._kachelView2DetailBtnText;
            }
        }
        /// <summary>
        /// Selects the detail view (1) for the own-PC list and sets its link text to the one that
        /// offers the Kachel view.
        /// </summary>
        public void ChangeViewOwnShares2Detail()
        {
            if (  this.ViewSelectorNetworkShares      != null
               && this.TextLinkCMDChangeViewNetworkShares != null)
            {
                this.ViewSelectorOwnShares.Value           = 1;
                this.TextLinkCMDChangeViewOwnShares.Value  = this._kachelView2KachelBtnText;
            }
        }

        public CommandBinding BindingCMDActivateDeactivateOwnSharing { get; private set; }

        /// <summary>
        /// Forwards to the logic object without checks, so vml has to be available when this
        /// command runs.
        /// </summary>
        private void BindingCMDActivateDeactivateOwnSharing_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDActivateDeactivateOwnSharing();
        }

        public CommandBinding BindingCMDRefreshNetworkShares { get; private set; }

        /// <summary>
        /// Starts the button animation before forwarding the refresh, then schedules the reset
        /// after _refreshTimeMs. The period of -1 (Timeout.Infinite) keeps the timer from
        /// repeating. Example: with 10000 ms, a click leaves the button animated for 10 seconds,
        /// independent of when the refresh completes.
        /// </summary>
        private void BindingCMDRefreshNetworkShares_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BtnRefreshNetworkSharesIsAnimated.Value = true;
            this.vml.OnCMDRefreshNetworkShares();
            _timerRefreshNetworkShares = new Timer((o) => BtnRefreshNetworkSharesIsAnimated.Value = false, null, _refreshTimeMs, -1);
        }

        public CommandBinding BindingCMDChangeViewNetworkShares { get; private set; }

        /// <summary>
        /// Toggles the network view the same way as the own-PC toggle: 0 goes to detail, 1 goes to
        /// Kachel, and any other value is ignored.
        /// </summary>
        private void BindingCMDChangeViewNetworkShares_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.ViewSelectorNetworkShares != null)
            {
                switch (this.ViewSelectorNetworkShares.Value)
                {
                case 0: this.ChangeViewNetworkShares2Detail();  break;
                case 1: this.ChangeViewNetworkShares2Kachel(); break;
                }
            }
        }

        /// <summary>
        /// Selects the Kachel view (0) for the network list and sets its link text to the one that
        /// offers the detail view.
        /// </summary>
        public void ChangeViewNetworkShares2Kachel()
        {
            if (  this.ViewSelectorNetworkShares      != null
               && this.TextLinkCMDChangeViewNetworkShares != null)
            {
                this.ViewSelectorNetworkShares.Value            = 0;
                this.TextLinkCMDChangeViewNetworkShares.Value   = this._kachelView2DetailBtnText;
            }
        }
        /// <summary>
        /// Selects the detail view (1) for the network list, but only when both the selector and
        /// the link text exist.
        /// </summary>
        public void ChangeViewNetworkShares2Detail()
        {
            if (this.ViewSelectorNetworkShares != null)
            {
                if (this.TextLinkCMDChangeViewNetworkShares != null)
                {
                    this.ViewSelectorNetworkShares.Value            = 1;
                    this.TextLinkCMDChangeViewNetworkShares.Value   = this._kachelView2KachelBtnText;
                }
            }
        }
        public CommandBinding BindingCMDHintXPDefaultShareEnable { get; private set; }

        /// <summary>
        /// This forwarder checks vml for null before calling it, so the command is a no-op while no
        /// logic object is available.
        /// </summary>
        private void BindingCMDHintXPDefaultShareEnable_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                this.vml.OnCMDHintXPDefaultShareEnable();
            }
        }

        public CommandBinding BindingCMDRefreshOwnShares { get; private set; }

        /// <summary>
        /// Asks the logic object for a service scan, passing false, and only then starts the
        /// animation. The same one-shot timer pattern then clears the flag after _refreshTimeMs.
        /// </summary>
        private void BindingCMDRefreshOwnShares_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.TriggerServiceScan(false);
            BtnRefreshOwnSharesIsAnimated.Value = true;
            _timerRefreshOwnShares = new Timer((o) => BtnRefreshOwnSharesIsAnimated.Value = false, null, _refreshTimeMs, -1);
        }
        #endregion Refresh
        #region Own Pc Shares

        /// <summary>
        /// Creating a share needs no selection, which is why this link is visible from the start.
        /// </summary>
        void _cctOwnPCShareCreateNewShare_Executed(object sender, object parameter)
        {
            this.vml.OnCMDCreateNewOwnShare();
        }
        /// <summary>
        /// Only the outer selection layer is checked before the inner entry is passed to the logic
        /// object.
        /// </summary>
        void _cctOwnPCShareOpenSelectedShare_Executed(object sender, object parameter)
        {
            if (this.SelectedOwnPCShare.Value != null)
            {
                this.vml.OnCMDOpenSelectedOwnShare(this.SelectedOwnPCShare.Value.Value);
            }
        }
        /// <summary>
        /// Sets the selected own-PC entry as default printer, using its Name. The own-PC list is
        /// refreshed only when the result is CERR_OK, so on any other code the list stays as it
        /// was.
        /// </summary>
        void _cctOwnPCShareSetSelectedPrinterToDefault_Executed(object sender, object parameter)
        {
            if (this.SelectedOwnPCShare.Value != null)
            {
                if (this.SelectedOwnPCShare.Value.Value != null)
                {
                    if (this.SetDefaultPrinter(this.SelectedOwnPCShare.Value.Value.Name) == SystemErrorCodes.CERR_OK)
                    {
                        this.vml.RefreshOwnPCShares();
                    }
                }
            }
        }
        /// <summary>
        /// Hands the selected inner entry to the logic object's change-rights action. Only the
        /// outer selection layer is checked first.
        /// </summary>
        void _cctOwnPCShareChangeRightsForSelectedShare_Executed(object sender, object parameter)
        {
            if (this.SelectedOwnPCShare.Value != null)
            {
                this.vml.OnCMDChangeRightsForSelectedOwnShare(this.SelectedOwnPCShare.Value.Value);
            }
        }
        /// <summary>
        /// Hands the selected inner entry to the logic object's delete action. Nothing happens
        /// while no selection exists.
        /// </summary>
        void _cctOwnPCShareDeleteSelected_Executed(object sender, object parameter)
        {
            if (this.SelectedOwnPCShare.Value != null)
            {
                this.vml.CMDDeleteSelectedOwnShare(this.SelectedOwnPCShare.Value.Value);
            }
        }
        #endregion Own Pc Shares
        #region Network Shares

        /// <summary>
        /// Unmounts by LocalMountPath, and only when the selected share is either mounted locally
        /// or a mounted-share element.
        /// </summary>
        void _cctNetworkSharesUmountSelectedShare_Executed(object sender, object parameter)
        {
            if (this.SelectedNetworkShare.Value != null && this.SelectedNetworkShare.Value.Value != null
                && (this.SelectedNetworkShare.Value.Value.IsLocallyMounted || this.SelectedNetworkShare.Value.Value.IsMountedShareElement)
               )
            {
                // On success, both mount links are collapsed, because stateUndefined is passed as
                // true. They stay collapsed until the next selection change recomputes them.
                if (this.vml.OnCMDUnmountShare(this.SelectedNetworkShare.Value.Value.LocalMountPath))
                {
                    this.UpdateMountUnmountLinkVisiblity(null, true);
                }
            }
        }

        /// <summary>
        /// Takes the mount path from GetPathToMountSelectedNetworkShare, which yields null unless
        /// the share is openable. On success, both mount links are collapsed, as after an unmount.
        /// </summary>
        void _cctNetworkSharesMountSelectedShare_Executed(object sender, object parameter)
        {
            if (this.SelectedNetworkShare.Value != null && this.SelectedNetworkShare.Value.Value != null)
            {
                var path = GetPathToMountSelectedNetworkShare();
                if (this.vml.OnCMDMountShare(path))
                {
                    this.UpdateMountUnmountLinkVisiblity(null, true);
                }
            }
        }

        void _cctNetworkSharesOpenSelectedShare_Executed(object sender, object parameter)
        {
            OpenSelectedNetworkShare();
        }

        /// <summary>
        /// Chooses by kind. An installed printer opens its print queue dialog. Otherwise, an
        /// openable share whose CanShareBeOpened is true goes to ExploreFolderDlg. Any other
        /// selection does nothing.
        /// </summary>
        void OpenSelectedNetworkShare()
        {
            if (this.SelectedNetworkShare.Value != null && this.SelectedNetworkShare.Value.Value != null
                && this.SelectedNetworkShare.Value.Value.IsPrinter
                && this.SelectedNetworkShare.Value.Value.IsPrinterInstalled)
            {
                // IntPtr.Zero is passed as the owner handle, and the printer is identified by its
                // PrinterName4APIs.
                var ec = PrinterHelper.PrintJobQueueDlg(IntPtr.Zero, this.SelectedNetworkShare.Value.Value.PrinterName4APIs);
            }
            else if (this.IsSelectedShareOpenable() && this.SelectedNetworkShare.Value.Value.CanShareBeOpened)
            {
                // The path comes from PathToOpenInExplorer of the selected share.
                var shareName = GetPathToOpenInExplorerFromSelectedNetworkShare();

                ExploreFolderDlgParams dlgparams     = ExploreFolderDlgParams.Params(shareName, 12);
                dlgparams.DlgTitle                   = TextLORRAVEX.strPageShares_OpenNetworkShareMessageBoxTitle;
                // The dialog text is the fixed message followed by the share path.
                dlgparams.DlgText = TextLORRAVEX.strPageShares_OpenNetworkShareMessageBoxText + shareName.ToString();

                // The dialog is owned by the window that vml.SafeOwner returns.
                var ec = ExploreFolderDlg.ExploreFolder(this.vml.SafeOwner(), dlgparams);
            }
        }

        /// <summary>
        /// Returns early unless the selection is a printer that is installed and not yet the
        /// default. This is the same state in which UpdatePrinterLinkVisibilites shows this link.
        /// </summary>
        void _cctNetworkSharesSetSelectedPrinterToDefault_Executed(object sender, object parameter)
        {
            //preconditions
            if (
                this.SelectedNetworkShare.Value == null)
            {
                return;
            }

            if (this.SelectedNetworkShare.Value.Value == null)
            {
                return;
            }

            if (!this.SelectedNetworkShare.Value.Value.IsPrinter ||
                    this.SelectedNetworkShare.Value.Value.IsPrinterDefault ||
                    !this.SelectedNetworkShare.Value.Value.IsPrinterInstalled)
            {
                return;
            }
            //execute
            var ec = this.SetDefaultPrinter(this.SelectedNetworkShare.Value.Value.PrinterName4APIs);
            // Tests the field, which holds the same value that SetDefaultPrinter just returned. On
            // CERR_OK the network list is refreshed through the logic object.
            if (this._setDefaultPrinterError == SystemErrorCodes.CERR_OK)
            {
                // Set Default Printer Icons neu Zeichnen
                this.vml.OnCMDRefreshNetworkShares();
            }
        }

        /// <summary>
        /// Shows a non-cancellable progress dialog and runs the worker callback through it. The
        /// method then returns whatever _setDefaultPrinterError holds once RunWorkerThread returns.
        /// </summary>
        SystemErrorCodes SetDefaultPrinter(string printerName)
        {

            // Stored before the dialog starts because the worker callback reads the printer name
            // from this field, not from its arguments.
            this._setDefaultPrinterPrinterName = printerName;

            DlgMisc.DlgTProgress dlg = new DlgTProgress();
            // The dialog's owner is taken from the logic object's _PM.wndOwnable.
            HelperWindow.SetWndOwnerSafe(dlg, this.vml._PM.wndOwnable);
            dlg.DialogText                   = TextLORRAVEX.web_dlgbox_text_set_printer_to_default_1;
            dlg.CancelAllowed                = false;

            DlgProgressSettings settings     = new DlgProgressSettings();
            // A fresh, default DlgProgressSettings is passed. The worker receives it back as
            // e.Argument.
            dlg.RunWorkerThread(settings, this.DlgProgressWorkerThread_SetDefaultPrinter);

            return this._setDefaultPrinterError;
        }
        /// <summary>
        /// Runs on the dialog's BackgroundWorker. Sender and e.Argument are cast to
        /// BackgroundWorker and DlgProgressSettings, and a different type would make the cast
        /// throw.
        /// </summary>
        void DlgProgressWorkerThread_SetDefaultPrinter(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker     = (BackgroundWorker)sender;
            DlgProgressSettings settings = (DlgProgressSettings)e.Argument;

            // The only effect of the worker is this write, which SetDefaultPrinter and its callers
            // read afterwards.
            this._setDefaultPrinterError = PrinterHelper.SetDefaultPrinter(this._setDefaultPrinterPrinterName);
        }

        /// <summary>
        /// Opens the connect-to-printer dialog only for a selected printer that is not installed
        /// yet. Non-printers and installed printers return early, matching the Mount Printer link's
        /// visibility.
        /// </summary>
        void _cctNetworkSharesMountSelectedPrinter_Executed(object sender, object parameter)
        {
            //preconditions ----------------------------------------------------------
            if (this.SelectedNetworkShare.Value == null)
            {
                return;
            }

            if (this.SelectedNetworkShare.Value.Value == null)
            {
                return;
            }

            if (!this.SelectedNetworkShare.Value.Value.IsPrinter ||
                this.SelectedNetworkShare.Value.Value.IsPrinterInstalled)
            {
                return;
            }

            //execute ----------------------------------------------------------------
            SystemErrorCodes ec = PrinterHelper.ConnectToPrinterDlg(IntPtr.Zero, this.SelectedNetworkShare.Value.Value.GetCompleteNetbiosPrinterPath());
        }

        void _cctNetworkSharesLoginMediencenter_Executed(object sender, object parameter)
        {
        }

        public void ActivateFilterOnNetworkDeviceLists()
        {
            // Sets the view's Filter directly to the callback below. The view then asks the
            // callback for every item.
            this.NetworkShares.View.Filter = this.FilterIVMDFilterVisibilityCallback;
        }
        public void DeActivateFilterOnNetworkDeviceLists()
        {
            // Turns filtering off through the collection's own AddFilter, passing null.
            this.NetworkShares.AddFilter(null);
        }
        /// <summary>
        /// Keeps an item visible unless it is a MViewType&lt;VMDNetworkShare&gt; whose value's
        /// GetFilterVisibility returns false. Null items, other types and wrappers with a null
        /// value all stay visible.
        /// </summary>
        bool FilterIVMDFilterVisibilityCallback(object item)
        {
            bool retValue = true;

            if (item == null)
            {
                return retValue;
            }

            MViewType<VMDNetworkShare> device = item as MViewType<VMDNetworkShare>;
            if (device == null)
            {
                return retValue;
            }

            // The wrapped VMDNetworkShare is used through IVMDFilterVisibility, so each share
            // decides its own filter state.
            IVMDFilterVisibility ivmdFilter             = device.Value;

            if (ivmdFilter != null)
            {
                retValue                                = ivmdFilter.GetFilterVisibility();
            }

            return retValue;
        }
        /// <summary>
        /// Null unless the selection is openable and CanShareBeOpened is true. The mount call
        /// therefore gets the same PathToOpenInExplorer that opening uses.
        /// </summary>
        string GetPathToMountSelectedNetworkShare()
        {
            string retValue = null;

            if (IsSelectedShareOpenable() && this.SelectedNetworkShare.Value.Value.CanShareBeOpened)
            {
                retValue            = this.SelectedNetworkShare.Value.Value.PathToOpenInExplorer;
            }

            return retValue;
        }

        /// <summary>
        /// Yields PathToOpenInExplorer whenever the selected share reports CanShareBeOpened, and
        /// null otherwise. The caller has already established that a share is selected.
        /// </summary>
        string GetPathToOpenInExplorerFromSelectedNetworkShare()
        {

            string retValue                = null;

            if (IsSelectedShareOpenable() && this.SelectedNetworkShare.Value.Value.CanShareBeOpened)
            {
                retValue                   = this.SelectedNetworkShare.Value.Value.PathToOpenInExplorer;
            }

            if (this.SelectedNetworkShare.Value.Value.CanShareBeOpened)
            {
                retValue = this.SelectedNetworkShare.Value.Value.PathToOpenInExplorer;
            }

            return retValue;
        }

        /// <summary>
        /// True only for a selected share that is signaled and whose VisibilityState is Visible.
        /// Any null layer, including SelectedNetworkShare itself, yields false.
        /// </summary>
        bool IsSelectedShareOpenable()
        {
            bool retValue = false;

            if (this.SelectedNetworkShare != null && this.SelectedNetworkShare.Value != null && this.SelectedNetworkShare.Value.Value != null
                && this.SelectedNetworkShare.Value.Value.IsSignaled
                && this.SelectedNetworkShare.Value.Value.VisibilityState == MVNetworkDeviceVisibility.Visible
                )
            {
                retValue = true;
            }
            else
            {
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Performs the same action as the own-PC Open link, with the same single check of the
        /// outer selection layer.
        /// </summary>
        internal void SelectedOwnPcShareDoubleClicked()
        {
            if (this.SelectedOwnPCShare.Value != null)
            {
                this.vml.OnCMDOpenSelectedOwnShare(this.SelectedOwnPCShare.Value.Value);
            }
        }
        /// <summary>
        /// A visible, signaled printer that is not installed gets the connect dialog. Everything
        /// else, including installed printers, goes through OpenSelectedNetworkShare, which may do
        /// nothing.
        /// </summary>
        internal void SelectedNetworkShareDoubleClicked()
        {
            if (    this.SelectedNetworkShare.Value != null
                 && this.SelectedNetworkShare.Value.Value != null)
            {
                if (    this.SelectedNetworkShare.Value.Value.IsPrinter
                     && !this.SelectedNetworkShare.Value.Value.IsPrinterInstalled
                     && this.SelectedNetworkShare.Value.Value.IsSignaled
                     && this.SelectedNetworkShare.Value.Value.VisibilityState == MVNetworkDeviceVisibility.Visible)
                {
                    var ec = PrinterHelper.ConnectToPrinterDlg(IntPtr.Zero, this.SelectedNetworkShare.Value.Value.GetCompleteNetbiosPrinterPath());
                }
                else
                {
                    this.OpenSelectedNetworkShare();
                }
            }
        }

        /// <summary>
        /// Open and Delete follow whether anything is selected. Change Rights shows only for rights
        /// R or RW, and Set Default only for a printer that is not the default. Example: an
        /// R-rights, non-default printer shows all four links. When only the outer layer is set and
        /// the inner entry is null, the last two keep their previous visibility.
        /// </summary>
        void SelectedOwnPCShare_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.SelectedOwnPCShare.Value == null)
            {
                this._cctOwnPCShareOpenSelectedShare.Visibility.Value                     = Visibility.Collapsed;
                this._cctOwnPCShareDeleteSelected.Visibility.Value                        = Visibility.Collapsed;
                this._cctOwnPCShareChangeRightsForSelectedShare.Visibility.Value          = Visibility.Collapsed;
                this._cctOwnPCShareSetSelectedPrinterToDefault.Visibility.Value           = Visibility.Collapsed;
            }
            else                                                     
            {                                                        
                this._cctOwnPCShareOpenSelectedShare.Visibility.Value                     = Visibility.Visible;
                this._cctOwnPCShareDeleteSelected.Visibility.Value                        = Visibility.Visible;
                if (this.SelectedOwnPCShare.Value.Value != null)        
                {                                                        
                    if (    this.SelectedOwnPCShare.Value.Value.Right == OwnPCShareRights.R
                         || this.SelectedOwnPCShare.Value.Value.Right == OwnPCShareRights.RW)
                    {                                                
                        this._cctOwnPCShareChangeRightsForSelectedShare.Visibility.Value  = Visibility.Visible;
                    }                                                
                    else                                             
                    {                                                
                        this._cctOwnPCShareChangeRightsForSelectedShare.Visibility.Value  = Visibility.Collapsed;
                    }                                                

                    if (this.SelectedOwnPCShare.Value.Value.IsPrinter
                        && !this.SelectedOwnPCShare.Value.Value.IsPrinterDefault)
                    {
                        this._cctOwnPCShareSetSelectedPrinterToDefault.Visibility.Value   = Visibility.Visible;
                    }
                    else
                    {
                        this._cctOwnPCShareSetSelectedPrinterToDefault.Visibility.Value   = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Three cases. With nothing selected, every selection link collapses. A printer shows the
        /// printer links and hides the mount links, with Open visible only when the printer is
        /// installed. Any other selection, including a wrapper with a null inner value, sets the
        /// mount links and Open from the share's state and hides the printer links.
        /// </summary>
        internal void SelectedNetworkShareValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.SelectedNetworkShare.Value == null)
            {
                this.UpdatePrinterLinkVisibilites(null, true);
                this.UpdateMountUnmountLinkVisiblity(null, true);

                this._cctNetworkSharesOpenSelectedShare.Visibility.Value                  = Visibility.Collapsed;
            }
            else if (this.SelectedNetworkShare.Value.Value != null
                     && this.SelectedNetworkShare.Value.Value.IsPrinter)
            {
                this.UpdatePrinterLinkVisibilites(this.SelectedNetworkShare.Value.Value, false);
                this.UpdateMountUnmountLinkVisiblity(null, true);

                if (this.SelectedNetworkShare.Value.Value.IsPrinterInstalled)
                {
                    this._cctNetworkSharesOpenSelectedShare.Visibility.Value                  = Visibility.Visible;
                }
                else
                {
                    this._cctNetworkSharesOpenSelectedShare.Visibility.Value                  = Visibility.Collapsed;
                }
            }
            else
            {
                // With a null inner value, this call collapses both mount links, and
                // IsSelectedShareOpenable below returns false.
                this.UpdateMountUnmountLinkVisiblity(this.SelectedNetworkShare.Value.Value, false);

                if (this.IsSelectedShareOpenable())
                {
                    this._cctNetworkSharesOpenSelectedShare.Visibility.Value              = Visibility.Visible;
                }
                else
                {
                    this._cctNetworkSharesOpenSelectedShare.Visibility.Value              = Visibility.Collapsed;
                }

                this.UpdatePrinterLinkVisibilites(null, true);
            }
        }
        /// <summary>
        /// based on the Mediencenter login status the link has to be displayed or not
        /// </summary>
        /// <param name="mediencenterLoginStatus"></param>
        public void UpdateMediencenterLinkVisibility(SELROLIAServicesLoginVerificationStatus mediencenterLoginStatus)
        {
            // Only NoError hides the login link; every other status shows it.
            if (mediencenterLoginStatus == SELROLIAServicesLoginVerificationStatus.NoError)
                this._cctNetworkSharesLoginMediencenter.Visibility.Value = Visibility.Collapsed;
            else
                this._cctNetworkSharesLoginMediencenter.Visibility.Value = Visibility.Visible;
        }

        /// <summary>
        /// Collapses both printer links for a missing printer, a non-printer or stateUndefined.
        /// Otherwise Mount Printer shows for a signaled, visible, uninstalled printer and Set
        /// Default for an installed, non-default one. Because one requires an uninstalled printer
        /// and the other an installed one, at most one of the two is visible.
        /// </summary>
        public void UpdatePrinterLinkVisibilites(VMDNetworkShare printer, bool stateUndefined)
        {
            if (printer == null ||
                !printer.IsPrinter ||
                stateUndefined)
            {
                this._cctNetworkSharesMountSelectedPrinter.Visibility.Value = Visibility.Collapsed;
                this._cctNetworkSharesSetSelectedPrinterToDefault.Visibility.Value = Visibility.Collapsed;
                return;
            }

            if (printer.IsSignaled && printer.VisibilityState == MVNetworkDeviceVisibility.Visible && !printer.IsPrinterInstalled)
            {
                this._cctNetworkSharesMountSelectedPrinter.Visibility.Value = Visibility.Visible;
            }
            else
            {
                this._cctNetworkSharesMountSelectedPrinter.Visibility.Value = Visibility.Collapsed;
            }

            if (printer.IsPrinterInstalled && !printer.IsPrinterDefault)
            {
                this._cctNetworkSharesSetSelectedPrinterToDefault.Visibility.Value = Visibility.Visible;
            }
            else
            {
                this._cctNetworkSharesSetSelectedPrinterToDefault.Visibility.Value = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The checks run in a fixed order. stateUndefined wins first. Next, a mounted-share
        /// element shows Unmount even when it is not signaled or visible. Then a missing,
        /// unsignaled or hidden share collapses both links. Example: a signaled, visible share with
        /// IsLocallyMounted true shows only Unmount; with it false it shows only Mount.
        /// </summary>
        public void UpdateMountUnmountLinkVisiblity(VMDNetworkShare share, bool stateUndefined)
        {
            if (stateUndefined)
            {
                this._cctNetworkSharesMountSelectedShare.Visibility.Value = Visibility.Collapsed;
                this._cctNetworkSharesUmountSelectedShare.Visibility.Value = Visibility.Collapsed;
                return;
            }

            if (share != null && share.IsMountedShareElement)
            {
                this._cctNetworkSharesMountSelectedShare.Visibility.Value = Visibility.Collapsed;
                this._cctNetworkSharesUmountSelectedShare.Visibility.Value = Visibility.Visible;
                return;
            }

            if (share == null ||
                !share.IsSignaled ||
                share.VisibilityState != MVNetworkDeviceVisibility.Visible)
            {
                this._cctNetworkSharesMountSelectedShare.Visibility.Value = Visibility.Collapsed;
                this._cctNetworkSharesUmountSelectedShare.Visibility.Value = Visibility.Collapsed;
                return;
            }

            if (share.IsLocallyMounted || share.IsMountedShareElement)
            {
                this._cctNetworkSharesMountSelectedShare.Visibility.Value = Visibility.Collapsed;
                this._cctNetworkSharesUmountSelectedShare.Visibility.Value = Visibility.Visible;
            }
            else
            {
                this._cctNetworkSharesMountSelectedShare.Visibility.Value = Visibility.Visible;
                this._cctNetworkSharesUmountSelectedShare.Visibility.Value = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Disposes both refresh timers so that their pending resets no longer fire, then clears
        /// both animation flags directly. Each field still refers to its disposed timer afterwards.
        /// </summary>
        public override void StopAnimations()
        {
            if (_timerRefreshNetworkShares != null)
            {
                _timerRefreshNetworkShares.Dispose();
            }
            if (_timerRefreshOwnShares != null)
            {
                _timerRefreshOwnShares.Dispose();
            }
            this.BtnRefreshNetworkSharesIsAnimated.Value = false;
            this.BtnRefreshOwnSharesIsAnimated.Value = false;
        }

        #endregion Network Shares
        #endregion Bindings
    }
}
