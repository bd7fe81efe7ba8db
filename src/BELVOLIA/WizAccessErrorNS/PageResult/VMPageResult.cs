/*
 * A WPF view model for a result page that shows a LAN panel and a WLAN panel side by side, each
 * with an adapter list, an error message, status images, an expander and action buttons. All of
 * these are exposed as MViewType wrappers and observable collections, built in the constructor
 * with neutral defaults. SetErrorCodeData later fills one panel from an ErrorCodeDataContainer.
 * Choosing an adapter asks the page logic (vml) to refresh that medium. The routed-command
 * handlers write the chosen medium and device into the shared WizAccessErrorParameter and then
 * switch to the solution page or the hotline page.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WizAccessErrorNS.Shared.MView;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.PageResult
{    
    public class VMPageResult : VMPageBase
    {
        #region Class VMPageResult

        /// <summary>
        /// This is a plain field, not an MViewType, so changing it raises no notification. Only
        /// SetErrorCodeData reads it, so a change takes effect at the next call for each medium.
        /// </summary>
        public bool expandAlways = false; // If true, the Expander is expanded in every case.
        #region Commands
        /// <summary>
        /// The routed commands are static and shared by every instance. Each instance pairs them
        /// with its own handlers through the CommandBinding properties set in the constructor, and
        /// in WPF those bindings only route once they are added to an element's CommandBindings
        /// collection.
        /// </summary>
        public static readonly RoutedCommand CMDCreateNewWLANConnection = new RoutedCommand("CMDCreateNewWLANConnection", typeof(VMPageResult)); 
        public static readonly RoutedCommand CMDSolveLANProblem = new RoutedCommand("CMDSolveLANProblem", typeof(VMPageResult));
        public static readonly RoutedCommand CMDSolveWLANProblem = new RoutedCommand("CMDSolveWLANProblem", typeof(VMPageResult));
        public static readonly RoutedCommand CMDLANInternetStart = new RoutedCommand("CMDLANInternetStart", typeof(VMPageResult));
        public static readonly RoutedCommand CMDWLANInternetStart = new RoutedCommand("CMDWLANInternetStart", typeof(VMPageResult));
        #endregion



        #region VML

        /// <summary>
        /// This property is resolved through GetVML on every read, so the handlers below that use
        /// it several times fetch it anew each time. When no page logic is attached it can be null,
        /// and only the create-WLAN-connection handler checks for that.
        /// </summary>
        public VMLPageResult vml
        {
            get
            {
                return this.GetVML<VMLPageResult>();
            }
        }

        #endregion



        #region Models

        #region DBG_LAN_ErrorItems

        public MViewType<ErrorCode> DBG_Selected_LAN_Errorcode { get; set; }
        public CustomObservableCollection<ErrorCode> DBG_LAN_ErrorItems { get; set; }
        public MViewType<Visibility> DBG_LAN_ErrorVisibility { get; set; }

        #endregion

        #region DBG_WLAN_ErrorItems

        public MViewType<ErrorCode> DBG_Selected_WLAN_Errorcode { get; set; }
        public CustomObservableCollection<ErrorCode> DBG_WLAN_ErrorItems { get; set; }
        public MViewType<Visibility> DBG_WLAN_ErrorVisibility { get; set; }

        #endregion



        #region LAN_NetworkAdapter

        /// <summary>
        /// The constructor subscribes to this wrapper's PropertyChanged, so a new selection pushes
        /// the adapter's DeviceID to vml.UpdateLANInformation. HandleExecutedSolveLANProblem also
        /// reads it to record the current device.
        /// </summary>
        public MViewType<VMDAdapter> Selected_LAN_NetworkAdapter { get; set; }
        public CustomObservableCollection<VMDAdapter> LAN_NetworkAdapter { get; set; }
        public MViewType<Visibility> LAN_NetworkAdapterVisibility { get; set; }
        public MViewType<Visibility> LAN_NetworkAdapterTextblockVisibility { get; set; }
        public MViewType<String> LAN_NetworkAdapterDefaultHeader { get; set; }
        public MViewType<Visibility> LAN_NetworkAdapterDefaultHeaderVisibility { get; set; }
        /// <summary>
        /// Bound to the LAN expander. SetErrorCodeData sets it from isBestRoute, the error code and
        /// expandAlways. It starts collapsed.
        /// </summary>
        public MViewType<bool> LAN_IsExpanderExpanded { get; set; }

        #endregion

        #region WLAN_NetworkAdapter
        public MViewType<Visibility> WLAN_NetworkAdapterTextblockVisibility { get; set; }
        public MViewType<String> WLAN_NetworkAdapterDefaultHeader { get; set; }
        public MViewType<Visibility> WLAN_NetworkAdapterDefaultHeaderVisibility { get; set; }

        /// <summary>
        /// Only SetErrorCodeData changes this, and only to Visible for W5320A, W5320B or W5320C.
        /// Nothing here sets it back to Collapsed, so once shown it stays visible for this
        /// instance.
        /// </summary>
        public MViewType<Visibility> WLAN_CMD_Link_NewWLANConnection_Visibility { get; set; }


        /// <summary>
        /// After SetErrorCodeData, at most one of the solve and start buttons is visible for a
        /// medium. For W0000 or L0000 without a best route, both are collapsed.
        /// </summary>
        public MViewType<Visibility> LAN_BtnSolveProblemVisibility { get; set; }
        public MViewType<Visibility> WLAN_BtnSolveProblemVisibility { get; set; }
        public MViewType<Visibility> LAN_BtnStartInternetVisibility { get; set; }
        public MViewType<Visibility> WLAN_BtnStartInternetVisibility { get; set; }

        public MViewType<VMDAdapter> Selected_WLAN_NetworkAdapter { get; set; }
        public CustomObservableCollection<VMDAdapter> WLAN_NetworkAdapter { get; set; }
        public MViewType<Visibility> WLAN_NetworkAdapterVisibility { get; set; }
        public MViewType<bool> WLAN_IsExpanderExpanded { get; set; }

        #endregion



        #region ErrorMessage

        public MViewType<string> ErrorMessageLAN { get; set; }
        public MViewType<string> ErrorMessageWLAN { get; set; }

        /// <summary>
        /// These four images have private setters and are filled with an unknown-state image in the
        /// constructor. SetErrorCodeData replaces them once data arrives.
        /// </summary>
        public MViewType<ImageSource> ErrorStateLANImageSource { get; private set; }
        public MViewType<ImageSource> ErrorStateWLANImageSource { get; private set; }
        public MViewType<ImageSource> ErrorMessageLANImageSource { get; private set; }
        public MViewType<ImageSource> ErrorMessageWLANImageSource { get; private set; }

        #endregion


        /// <summary>
        /// These hold the data for the access-error control on each panel. They are rebuilt by
        /// AccessErrorControlDataGenerator.GenerateData, whose second argument is true for WLAN and
        /// false for LAN.
        /// </summary>
        public MViewType<VMDAccessErrorControl> AccessErrorControlDataLAN { get; set; }
        public MViewType<VMDAccessErrorControl> AccessErrorControlDataWLAN { get; set; }
       
        #endregion



        #region CommandBindings
        
        #region BindingCMDCreateNewWLANConnection

        public CommandBinding BindingCMDCreateNewWLANConnection { get; set; }

        public void HandleExecutedCreateNewWLANConnection(object sender, ExecutedRoutedEventArgs e)
        {
            // The handler returns without action when no page logic is attached.
            if (this.vml == null)
            {
                return;
            }
            this.vml.OnCreateNewWLANConnection();
        }

        #endregion

        #region CommandLANSolveProblem

        public CommandBinding BindingCMDSolveLANProblem { get; set; }

        public void HandleExecutedSolveLANProblem(object sender, ExecutedRoutedEventArgs e)
        {
            // The two flags are set as an exclusive pair, so the solution page sees exactly one
            // medium to check.
            vml.GetParam<WizAccessErrorParameter>().Check4LANProblem = true;
            vml.GetParam<WizAccessErrorParameter>().Check4WLANProblem = false;

            // With no adapter selected, _Current_DeviceID keeps whatever value it held before this
            // click.
            if (Selected_LAN_NetworkAdapter.Value != null)
            {
                vml.GetParam<WizAccessErrorParameter>()._Current_DeviceID = Selected_LAN_NetworkAdapter.Value.DeviceID;
            }
           
            // Only L9423 leads to the hotline page. Every other LAN code, including INIT, opens
            // the solution page.
            if (vml.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN.ErrorCode == ErrorCode.L9423)
            {
                ChangePageToPageHotlineCall();
            }
            else
            {
                ChangePageToPageSolution();
            }
        }
        #endregion

        #region CommandWLANSolveProblem

        public CommandBinding BindingCMDSolveWLANProblem { get; set; }

        public void HandleExecutedSolveWLANProblem(object sender, ExecutedRoutedEventArgs e)
        {
            // This mirrors the LAN handler with the flags reversed. It reads the WLAN container
            // and routes W8423 to the hotline page.
            vml.GetParam<WizAccessErrorParameter>().Check4LANProblem = false;
            vml.GetParam<WizAccessErrorParameter>().Check4WLANProblem = true;

            if (Selected_WLAN_NetworkAdapter.Value != null)
            {
                vml.GetParam<WizAccessErrorParameter>()._Current_DeviceID = Selected_WLAN_NetworkAdapter.Value.DeviceID;
            }

            if (vml.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN.ErrorCode == ErrorCode.W8423)
            {
                ChangePageToPageHotlineCall();
            }
            else
            {
                ChangePageToPageSolution();
            }
        }
        #endregion


        #region CMDLANInternetStart

        public CommandBinding BindingCMDLANInternetStart { get; set; }

        public void HandleExecutedCMDLANInternetStart(object sender, ExecutedRoutedEventArgs e)
        {
            // The LAN and WLAN start commands both call the same OnStartInternet, so the handler
            // does not say which medium was used.
            this.vml.OnStartInternet();
        }
        #endregion

        #region CMDWLANInternetStart

        public CommandBinding BindingCMDWLANInternetStart { get; set; }

        public void HandleExecutedCMDWLANInternetStart(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OnStartInternet();
        }
        #endregion



        private void ChangePageToPageSolution()
        {
            // The page enum is cast to UInt16 to match SetActivePage's page id parameter.
            this.vml._PM.SetActivePage((UInt16)PageIDWizAccessError.PageSolution, false);
        }

        private void ChangePageToPageHotlineCall()
        {
            this.vml._PM.SetActivePage((UInt16)PageIDWizAccessError.PageHotlineCall, false);
        }

        #endregion



        #region Constructor

        /// <summary>
        /// Every wrapper is created before anything touches it. In particular, the Selected_*
        /// wrappers must exist before their PropertyChanged handlers are attached further down.
        /// </summary>
        public VMPageResult()
        {
            #region Models

            DBG_Selected_LAN_Errorcode = new MViewType<ErrorCode>(ErrorCode.INIT);
            DBG_LAN_ErrorItems = new CustomObservableCollection<ErrorCode>();
            DBG_Selected_WLAN_Errorcode = new MViewType<ErrorCode>(ErrorCode.INIT);
            DBG_WLAN_ErrorItems = new CustomObservableCollection<ErrorCode>();
            DBG_LAN_ErrorVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            DBG_WLAN_ErrorVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ErrorMessageLAN = new MViewType<string>(null);
            ErrorMessageWLAN = new MViewType<string>(null);
            ErrorStateLANImageSource = new MViewType<ImageSource>(null);
            ErrorStateWLANImageSource = new MViewType<ImageSource>(null);
            ErrorMessageLANImageSource = new MViewType<ImageSource>(null);
            ErrorMessageWLANImageSource = new MViewType<ImageSource>(null);
            AccessErrorControlDataLAN = new MViewType<VMDAccessErrorControl>(null);
            AccessErrorControlDataWLAN = new MViewType<VMDAccessErrorControl>(null);


            // One loader provides the unknown-state image for all four image slots. Because the
            // result is cast with as, a value that is not an ImageSource leaves a slot null.
            ImageLoaderExt imageUnknown = new ImageLoaderExt();
            imageUnknown.Image = ImagesEnum.Page_ImageUnknown;

            ErrorStateLANImageSource.Value = imageUnknown.ProvideValue(null) as ImageSource;
            ErrorStateWLANImageSource.Value = imageUnknown.ProvideValue(null) as ImageSource;
            ErrorMessageLANImageSource.Value = imageUnknown.ProvideValue(null) as ImageSource;
            ErrorMessageWLANImageSource.Value = imageUnknown.ProvideValue(null) as ImageSource;
            // Until SetErrorCodeData runs, the LAN control shows the HardwareError state and the
            // WLAN control shows the Inet state.
            AccessErrorControlDataLAN.Value = AccessErrorControlDataGenerator.GenerateData(AECState.HardwareError, false);
            AccessErrorControlDataWLAN.Value = AccessErrorControlDataGenerator.GenerateData(AECState.Inet, true);

            #endregion

            #region CommandBindings

            BindingCMDCreateNewWLANConnection = new CommandBinding(CMDCreateNewWLANConnection, HandleExecutedCreateNewWLANConnection);
            BindingCMDSolveLANProblem = new CommandBinding(CMDSolveLANProblem, HandleExecutedSolveLANProblem);
            BindingCMDSolveWLANProblem = new CommandBinding(CMDSolveWLANProblem, HandleExecutedSolveWLANProblem);
            BindingCMDLANInternetStart = new CommandBinding(CMDLANInternetStart, HandleExecutedCMDLANInternetStart);
            BindingCMDWLANInternetStart = new CommandBinding(CMDWLANInternetStart, HandleExecutedCMDWLANInternetStart);

            #endregion

            #region VDAdapter

            Selected_LAN_NetworkAdapter = new MViewType<VMDAdapter>(null);
            LAN_NetworkAdapter = new CustomObservableCollection<VMDAdapter>();
            Selected_WLAN_NetworkAdapter = new MViewType<VMDAdapter>(null);
            WLAN_NetworkAdapter = new CustomObservableCollection<VMDAdapter>();
            LAN_NetworkAdapterTextblockVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            LAN_NetworkAdapterDefaultHeaderVisibility = new MViewType<Visibility>(Visibility.Visible);
            // These are the default expander headers. The matching header visibilities start
            // Visible and the adapter text blocks start Collapsed.
            LAN_NetworkAdapterDefaultHeader = new MViewType<String>("Kabelgebundene Netzwerke (LAN)");
            WLAN_NetworkAdapterTextblockVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            WLAN_NetworkAdapterDefaultHeaderVisibility = new MViewType<Visibility>(Visibility.Visible);
            WLAN_NetworkAdapterDefaultHeader = new MViewType<String>("Funknetzwerk (WLAN)"); 
            WLAN_CMD_Link_NewWLANConnection_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            // Each handler fires on any PropertyChanged that the wrapper raises, not only on a
            // change of Value. A null Value is ignored in the handler.
            Selected_LAN_NetworkAdapter.PropertyChanged +=
                new PropertyChangedEventHandler(Selected_LAN_NetworkAdapter_PropertyChanged);
            Selected_WLAN_NetworkAdapter.PropertyChanged +=
                new PropertyChangedEventHandler(Selected_WLAN_NetworkAdapter_PropertyChanged);
            LAN_NetworkAdapterVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            LAN_IsExpanderExpanded = new MViewType<bool>(false);
            WLAN_NetworkAdapterVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            WLAN_IsExpanderExpanded = new MViewType<bool>(false);
            LAN_BtnSolveProblemVisibility = new MViewType<Visibility>(Visibility.Visible);
            WLAN_BtnSolveProblemVisibility = new MViewType<Visibility>(Visibility.Visible);
            LAN_BtnStartInternetVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            WLAN_BtnStartInternetVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            //--- BEGIN --- THIS IS ONLY NEEDED FOR VISUAL STUDIO DESIGNTIME!!!
            if (HelperDesignTime.IsInDesignTime)
            {
                // These sample texts and images exist only for the designer preview. At run time
                // the values set above stay until SetErrorCodeData replaces them.
                ErrorMessageLAN.Value = "Eine kabelgebundene Internetverbindung kann nicht aufgebaut werden. Das Internet ist derzeit nicht erreichbar";
                ErrorMessageWLAN.Value = "Es konnte keine Verbindung zu einem Funknetzwerk (WLAN) hergestellt werden. Keines der eingerichteten Funknetzwerke (WLAN) befindet sich in der Nähe";

                ImageLoaderExt imageUnknown2 = new ImageLoaderExt();
                imageUnknown2.Image = ImagesEnum.Page_ImageUnknown;

                ErrorStateLANImageSource.Value = imageUnknown2.ProvideValue(null) as ImageSource;
                ErrorStateWLANImageSource.Value = imageUnknown2.ProvideValue(null) as ImageSource;
                ErrorMessageLANImageSource.Value = imageUnknown2.ProvideValue(null) as ImageSource;
                ErrorMessageWLANImageSource.Value = imageUnknown2.ProvideValue(null) as ImageSource;
                AccessErrorControlDataLAN.Value = AccessErrorControlDataGenerator.GenerateData(AECState.HardwareError, false);
                AccessErrorControlDataWLAN.Value = AccessErrorControlDataGenerator.GenerateData(AECState.Inet, true);
            }
            #endregion

            #endregion
        }
        #endregion 



        #region Methods

        /// <summary>
        /// This fills either the WLAN or the LAN panel, depending on wlan, and leaves the other
        /// panel untouched. It runs in a fixed sequence of steps: button visibility, expander
        /// state, access-error control data, state image, message text and message image.
        /// isBestRoute is tri-state, and null is treated as unknown in the expander logic.
        /// </summary>
        internal void SetErrorCodeData(ErrorCodeDataContainer data, bool wlan, bool? isBestRoute)
        {
             // A single loader is reused for the state image and the message image, so its Image
             // value carries over from one step to the next.
             ImageLoaderExt loaderHint = new ImageLoaderExt();
          
            if (wlan)
            {
                // These three WLAN codes reveal the link for creating a new WLAN connection. No
                // other code hides it again.
                if (data.ErrorCode == ErrorCode.W5320A || data.ErrorCode == ErrorCode.W5320B || data.ErrorCode == ErrorCode.W5320C)
                {                    
                    WLAN_CMD_Link_NewWLANConnection_Visibility.Value = Visibility.Visible;
                }

                // W0000 counts as no problem, so the solve button is hidden. Start Internet is
                // shown only when isBestRoute is exactly true, and false or null leave it
                // collapsed.
                if (data.ErrorCode == ErrorCode.W0000)
                {
                    if (isBestRoute == true)
                    {
                        this.WLAN_BtnStartInternetVisibility.Value = Visibility.Visible;
                    }
                    else
                    {
                        this.WLAN_BtnStartInternetVisibility.Value = Visibility.Collapsed;
                    }
                    this.WLAN_BtnSolveProblemVisibility.Value = Visibility.Collapsed;
                }
                else
                {
                    this.WLAN_BtnStartInternetVisibility.Value = Visibility.Collapsed;
                    this.WLAN_BtnSolveProblemVisibility.Value = Visibility.Visible;
                }

                // The expander rules work like this. isBestRoute false gives collapsed, true gives
                // expanded, and null gives collapsed only for W1000 and expanded otherwise. For
                // example, null with W5320A gives expanded. When expandAlways is set, all of this
                // is skipped and the panel is always expanded.
                if (!this.expandAlways)
                {
                    if (isBestRoute == false)
                    {
                        this.WLAN_IsExpanderExpanded.Value = false;
                    }
                    else if (isBestRoute == null)
                    {
                        if (data.ErrorCode == ErrorCode.W1000)
                        {                            
                         this.WLAN_IsExpanderExpanded.Value = false;
                        }
                        else
                        {
                            this.WLAN_IsExpanderExpanded.Value = true;
                        }
                    }
                    else
                    {
                        this.WLAN_IsExpanderExpanded.Value = true;
                    }
                }
                else
                {
                    this.WLAN_IsExpanderExpanded.Value = true;
                }
            }
            else
            {
                // LAN uses the same rules with L0000 in place of W0000. There is no LAN
                // counterpart to the new-connection link.
                if (data.ErrorCode == ErrorCode.L0000)
                {
                    if (isBestRoute == true)
                    {
                        this.LAN_BtnStartInternetVisibility.Value = Visibility.Visible;
                    }
                    else
                    {
                        this.LAN_BtnStartInternetVisibility.Value = Visibility.Collapsed;
                    }
                    this.LAN_BtnSolveProblemVisibility.Value = Visibility.Collapsed;
                }
                else
                {
                    this.LAN_BtnSolveProblemVisibility.Value = Visibility.Visible;
                    this.LAN_BtnStartInternetVisibility.Value = Visibility.Collapsed;
                }

                // This applies the same expander rules as WLAN, with L1000 as the code that stays
                // collapsed when isBestRoute is null.
                if (!this.expandAlways)
                {
                    if (isBestRoute == false)
                    {
                        this.LAN_IsExpanderExpanded.Value = false;
                    }
                    else if (isBestRoute == null)
                    {
                        if (data.ErrorCode == ErrorCode.L1000)
                        {
                            this.LAN_IsExpanderExpanded.Value = false;
                        }
                        else
                        {
                            this.LAN_IsExpanderExpanded.Value = true;
                        }                        
                    }
                    else
                    {
                        this.LAN_IsExpanderExpanded.Value = true;
                    }
                }
                else
                {
                    this.LAN_IsExpanderExpanded.Value = true;
                }
            }
           
            if (wlan) // WLAN
            {
                // The data is always regenerated from the container's AccessErrorControlState,
                // replacing the value set in the constructor or by the last call.
                this.AccessErrorControlDataWLAN.Value = AccessErrorControlDataGenerator.GenerateData(data.AccessErrorControlState, true);
            }
            else // LAN
            {
                this.AccessErrorControlDataLAN.Value = AccessErrorControlDataGenerator.GenerateData(data.AccessErrorControlState, false);
            }

            if (wlan) // WLAN
            {
                // Only ErrorStateImage.Problem picks the problem image, and every other value
                // picks the good-state image. WLAN shows security images, while LAN shows adapter
                // enabled or disabled images.
                if (data.ErrorStateImage == ErrorStateImage.Problem)
                {
                    loaderHint.Image = ImagesEnum.Page_Unsecured;
                }
                else
                {
                    loaderHint.Image = ImagesEnum.Page_Secured;
                }

                this.ErrorStateWLANImageSource.Value = loaderHint.ProvideValue(null) as ImageSource; 
            }
            else // LAN
            {
                if (data.ErrorStateImage == ErrorStateImage.Problem)
                {
                    loaderHint.Image = ImagesEnum.Page_NetworkAdapterDisabled;
                }
                else
                {
                    loaderHint.Image = ImagesEnum.Page_NetworkAdapterEnabled;
                }

                this.ErrorStateLANImageSource.Value = loaderHint.ProvideValue(null) as ImageSource;
            }

            if (wlan) // WLAN
            {
                // The message is copied unchanged, so a null ErrorMessage clears the text in the
                // view.
                this.ErrorMessageWLAN.Value = data.ErrorMessage;
            }
            else // LAN
            {
                this.ErrorMessageLAN.Value = data.ErrorMessage;
            }

            if (wlan) // WLAN
            {
                // When ErrorMessageImage is not ExclamationMark, loaderHint still holds the state
                // image chosen in the previous step, so that same image is also used as the
                // message image.
                if (data.ErrorMessageImage == ErrorMessageImage.ExclamationMark)
                {
                    loaderHint.Image = ImagesEnum.Page_WarningTriangel;
                }
                else if (data.ErrorMessageImage == ErrorMessageImage.ExclamationMark)
                {
                    loaderHint.Image = ImagesEnum.Page_LightBlue;
                }
                this.ErrorMessageWLANImageSource.Value = loaderHint.ProvideValue(null) as ImageSource;
            }
            else // LAN
            {
                if (data.ErrorMessageImage == ErrorMessageImage.ExclamationMark)
                {
                    loaderHint.Image = ImagesEnum.Page_WarningTriangel;
                }
                else if (data.ErrorMessageImage == ErrorMessageImage.ExclamationMark)
                {
                    loaderHint.Image = ImagesEnum.Page_LightBlue;
                }
                this.ErrorMessageLANImageSource.Value = loaderHint.ProvideValue(null) as ImageSource;
            }
        }
        #endregion

        #region Events

        private void Selected_LAN_NetworkAdapter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // No update is sent while nothing is selected, for example after the selection is
            // cleared.
            if (this.Selected_LAN_NetworkAdapter == null || this.Selected_LAN_NetworkAdapter.Value == null)
            {
                return;
            }

            this.vml.UpdateLANInformation(this.Selected_LAN_NetworkAdapter.Value.DeviceID);
        }

        private void Selected_WLAN_NetworkAdapter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MViewType<VMDAdapter> node = (MViewType<VMDAdapter>)sender;

            // This works like the LAN case: a null selection is ignored, and otherwise the WLAN
            // information is refreshed for the chosen device.
            if (this.Selected_WLAN_NetworkAdapter == null || this.Selected_WLAN_NetworkAdapter.Value == null)
            {
                return;
            }

            this.vml.UpdateWLANInformation(this.Selected_WLAN_NetworkAdapter.Value.DeviceID);
        }

        private void DBG_LAN_ErrorItems_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            return;
        }

        private void DBG_WLAN_ErrorItems_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            return;
        }
        #endregion
    }
}
