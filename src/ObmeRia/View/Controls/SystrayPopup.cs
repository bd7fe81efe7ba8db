/*
 * Shows a notification panel near the tray area by hosting this control inside a WPF Popup that it
 * creates itself, and reports user actions back to the owner through plain events. The owner fills
 * the MViewType value holders through the setter methods, then opens the popup either with a close
 * timer or without one. The chosen opening mode is kept in _currentMode and decides how HidePopup
 * and mouse-leave close it. The timer fires on a thread-pool thread and hands the close to the
 * dispatcher, which defers it while the pointer is over the popup. Routed commands from the
 * content close the popup and raise an event chosen by CurrentInfoMode.
 */
#region USING_DIRECTIVES

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Media;
using ObmeRia.View.Helper;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;

#endregion

namespace ObmeRia.View.Controls
{
    public partial class SystrayPopup : UserControl
    {
        #region PUBLIC_EVENTS

        public event EventHandler PopupCloseButtonClicked;
        public event EventHandler PopupContentClicked;
        public event EventHandler PopupClosed;

        public event EventHandler PopupHotspotConnectClicked;
        public event EventHandler PopupHotSpotShowNotificationClicked;
        public event EventHandler PopupHotSpotChooseTarifClicked;
        public event EventHandler PopupHotSpotInputCredentialsAndConnectClicked;
        #endregion

        #region PUBLIC_PROPERTIES

        public PopupInfoMode CurrentInfoMode { get; set; }

        public CommandBinding BindingCMDCommandLinkHotSpotCredentials
        {
            get;
            private set;
        }
        /// <summary>
        /// Stops any pending close timer and closes the popup before raising the credentials event
        /// and then PopupClosed, so subscribers see the popup already shut; it behaves the same in
        /// either opening mode.
        /// </summary>
        private void BindingCMDCommandLinkHotSpotCredentials_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DisposeTimer();
            _timerElapsedWithMouseOver = false;
            _sysPop.IsOpen = false;

            FireHotSpotInputCredentialsAndConnectClicked();

            FirePopupClosed();
        }

        public CommandBinding BindingCMDOpenBrowser
        {
            get;
            private set;
        }
        /// <summary>
        /// Stops the timer and closes the popup first, then raises one action event picked by
        /// CurrentInfoMode: hotspot raises PopupHotspotConnectClicked, hotspotNoLoginData raises
        /// PopupHotSpotChooseTarifClicked and connection raises PopupContentClicked; any other mode
        /// raises none. PopupClosed is raised last in every case.
        /// </summary>
        private void BindingCMDCommandLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DisposeTimer();
            _timerElapsedWithMouseOver = false;
            _sysPop.IsOpen = false;

            if (this.CurrentInfoMode == PopupInfoMode.hotspot)
            {
                FireHotSpotConnectClicked();
            }
            else if (this.CurrentInfoMode == PopupInfoMode.hotspotNoLoginData)
            {
                FireHotSpotChooseTarifClicked();
            }
            else if (this.CurrentInfoMode == PopupInfoMode.connection)
            {
                FirePopupClicked();                
            }

            FirePopupClosed();
        }

        public CommandBinding BindingCMDHotSpotShowNotificationClicked
        {
            get;
            private set;
        }
        /// <summary>
        /// Unlike the other command handlers, this one leaves the popup open and the timer running;
        /// it only raises PopupHotSpotShowNotificationClicked with null event args.
        /// </summary>
        private void BindingCMDHotSpotShowNotificationClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.PopupHotSpotShowNotificationClicked != null)
            {
                this.PopupHotSpotShowNotificationClicked(this, null);
            }
        }

        public MViewType<string> ConnectionInfoText
        {
            get;
            private set;
        }

        public MViewType<ImageSource> ConnectionImageSource
        {
            get;
            private set;
        }

        public MViewType<string> TxtIP
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityIP
        {
            get;
            private set;
        }
        public MViewType<string> TxobleNorTime
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityOnlineTime
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityCommandLink
        {
            get;
            private set;
        }

        public MViewType<string> TxtCommandLink
        {
            get;
            private set;
        }

        public MViewType<DrawingImage> ImageCommandLink
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityConnectionInfo
        {
            get;
            private set;
        }

        
        public MViewType<string> TxtHeader
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityHeaderText
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityCheckBox
        {
            get;
            private set;
        }

        public MViewType<string> TextCheckBox
        {
            get;
            private set;
        }

        public MViewType<bool?> IsCheckedCheckBox
        {
            get;
            private set;
        }

        public MViewType<Visibility> VisibilityCommandLinkHotSpotCredentials
        {
            get;
            private set;
        }

        public DateTime? OnlineSinceDate { get; set; }
        
        #endregion

        #region PUBLIC_STATIC_COMMANDS

        /// <summary>
        /// Routed commands owned by this type; elements inside the control raise them, and the
        /// CommandBindings added in the constructor route them to the Executed handlers above.
        /// </summary>
        public static readonly RoutedCommand CMDCommandLinkHotSpotCredentials = new RoutedCommand("CMDCommandLinkHotSpotCredentials", typeof(SystrayPopup));

        public static readonly RoutedCommand CMDCommandLink = new RoutedCommand("CMDCommandLink", typeof(SystrayPopup));

        public static readonly RoutedCommand CMDHotSpotShowNotificationClicked = new RoutedCommand("CMDHotSpotShowNotificationClicked", typeof(SystrayPopup));
         
        #endregion

        #region PRIVATE_MEMBERS

        /// <summary>
        /// Default close delay in milliseconds for ShowPopup(). It is used as both the due time and
        /// the period of the timer, so 10000 makes the first callback run about ten seconds after
        /// opening.
        /// </summary>
        private const int _defaultCloseTime = 10000;

        private Popup _sysPop;
        /// <summary>
        /// Thread-pool timer; it is null whenever no automatic close is pending, and DisposeTimer
        /// sets it back to null.
        /// </summary>
        private Timer _closeTimer;
        private bool _timerElapsedWithMouseOver; //wird gesetzt wenn der Timer elapsed expired und wir uns grad mit der Maus drauf befinden
        /// <summary>
        /// Set by the Show methods and read by HidePopup, the hide helpers and MouseLeave to decide
        /// whether a close request applies.
        /// </summary>
        private PopupStartedMode _currentMode;

        #endregion

        #region PUBLIC_CTOR
        public SystrayPopup()
        {
            // The layout handler reads _sysPop without a null check, so it relies on
            // InitializePopup having run before any layout pass.
            this.LayoutUpdated += new EventHandler(SystrayPopup_LayoutUpdated);

            this.BindingCMDOpenBrowser = new CommandBinding(SystrayPopup.CMDCommandLink);
            this.BindingCMDOpenBrowser.Executed += BindingCMDCommandLink_Executed;

            this.BindingCMDHotSpotShowNotificationClicked = new CommandBinding(SystrayPopup.CMDHotSpotShowNotificationClicked);
            this.BindingCMDHotSpotShowNotificationClicked.Executed += BindingCMDHotSpotShowNotificationClicked_Executed;

            this.BindingCMDCommandLinkHotSpotCredentials = new CommandBinding(SystrayPopup.CMDCommandLinkHotSpotCredentials);
            this.BindingCMDCommandLinkHotSpotCredentials.Executed += BindingCMDCommandLinkHotSpotCredentials_Executed;
            
            // Registering the bindings on this control lets routed commands raised from elements
            // inside it reach the Executed handlers.
            this.CommandBindings.Add(this.BindingCMDOpenBrowser);
            this.CommandBindings.Add(this.BindingCMDHotSpotShowNotificationClicked);
            this.CommandBindings.Add(this.BindingCMDCommandLinkHotSpotCredentials);
                
            // Every value holder gets its starting value here, so none of these properties is null
            // after construction: texts and images start null, all visibilities start Collapsed
            // and the checkbox starts unchecked.
            this.ConnectionInfoText = new MViewType<string>(null);
            this.ConnectionImageSource = new MViewType<ImageSource>(null);

            this.TxtIP = new MViewType<string>(null);
            this.VisibilityIP = new MViewType<Visibility>(Visibility.Collapsed);

            this.TxobleNorTime = new MViewType<string>(null);
            this.VisibilityOnlineTime = new MViewType<Visibility>(Visibility.Collapsed);

            this.VisibilityCommandLink = new MViewType<Visibility>(Visibility.Collapsed);
            this.TxtCommandLink = new MViewType<string>(null);
            this.ImageCommandLink = new MViewType<DrawingImage>(null);

            this.VisibilityConnectionInfo = new MViewType<Visibility>(Visibility.Collapsed);

            this.TxtHeader = new MViewType<string>(null);
            this.VisibilityHeaderText = new MViewType<Visibility>(Visibility.Collapsed);

            this.VisibilityCheckBox = new MViewType<Visibility>(Visibility.Collapsed);
            this.TextCheckBox = new MViewType<string>(null);
            this.IsCheckedCheckBox = new MViewType<bool?>(false);

            this.VisibilityCommandLinkHotSpotCredentials = new MViewType<Visibility>(Visibility.Collapsed);

            this.InitializeComponent();
            this.InitializePopup();
        }
        #endregion

        #region PRIVATE_METHODS

        private void InitializePopup()
        {
            _timerElapsedWithMouseOver = false;
            // The popup is created once and reused. Because this control is its Child, the control
            // only appears on screen while IsOpen is true, and the fade animation plays on each
            // opening.
            _sysPop = new Popup();
            // MouseLeave finishes a close that the timer deferred because the pointer was over the
            // popup.
            _sysPop.MouseLeave += new MouseEventHandler(_sysPop_MouseLeave);
            _sysPop.PopupAnimation = PopupAnimation.Fade;
            _sysPop.Child = this;
        }

        /// <summary>
        /// Any existing timer is disposed first so only one close callback can be pending. The due
        /// time and the period both equal period, but CloseTimerElapsed disposes the timer on its
        /// first run, so it acts once.
        /// </summary>
        private void InitializeTimer(int period)
        {
            TimerCallback tcb = CloseTimerElapsed;
            if (_closeTimer != null)
            {
                DisposeTimer();
            }
            _closeTimer = new Timer(tcb, null, period, period);
        }

        public void ShowPopup()
        {
            ShowPopup(_defaultCloseTime);
        }

        public void ShowPopup(int closeTime)
        {
            // Does nothing if the popup is already open, so a repeat call neither restarts the
            // timer nor changes the mode.
            if (_sysPop != null && _sysPop.Child != null && !_sysPop.IsOpen)
            {
                // Automatic mode is what lets the timer, HidePopupAutomatic and MouseLeave close
                // the popup.
                _currentMode = PopupStartedMode.automatic;

                _sysPop.IsOpen = true;
                _timerElapsedWithMouseOver = false;

                this.InitializeTimer(closeTime);
            }
        }

        public void ShowPopupWithoutCloseTimer() //nicht automatisch wieder schliessen
        {
            if (_sysPop != null && _sysPop.Child != null && !_sysPop.IsOpen)
            {
                // Manual mode starts no timer; the popup stays open until HidePopup, the close
                // button or a command closes it.
                _currentMode = PopupStartedMode.manual;

                _sysPop.IsOpen = true;
                _timerElapsedWithMouseOver = false;
            }
        }

        /// <summary>
        /// Routes to the hider that matches how the popup was opened. Each hider checks the mode
        /// again, so calling the wrong one directly does nothing.
        /// </summary>
        public void HidePopup()
        {
            if (_currentMode == PopupStartedMode.automatic)
            {
                this.HidePopupAutomatic();
            }
            else if (_currentMode == PopupStartedMode.manual)
            {
                this.HidePopupManual();
            }
        }

        public bool IsPopupOpen()
        {
            return _sysPop.IsOpen;
        }

        private void CalcPlacement()
        {
            if (_sysPop != null)
            {
                // Absolute placement makes the offsets screen coordinates. The helper fills left
                // and top through ref from the control's current rendered size; both stay 0 if it
                // leaves them unchanged.
                _sysPop.Placement = PlacementMode.Absolute;

                int top = 0;
                int left = 0;
                MWindowsFormsHlp.ScreenHelper.GetPopupScreenPosition(this.ActualWidth, this.ActualHeight, ref left, ref top);
                _sysPop.VerticalOffset = top;
                _sysPop.HorizontalOffset = left;
            }
        }

        /// <summary>
        /// Each of these setters loads one ImagesEnum entry into ConnectionImageSource;
        /// SetConnectionTypeImageUnknown clears it instead.
        /// </summary>
        public void SetConnectionTypeImageRAS()
        {
            LoadImage(ImagesEnum.Einwahlverb_16);
        }

        public void SetConnectionTypeImageLAN()
        {
            LoadImage(ImagesEnum.LAN_15);
        }

        public void SetConnectionTypeImageWLAN()
        {
           LoadImage(ImagesEnum.WLANVerbindung_18);
        }

        public void SetConnectionTypeImageHotspot()
        {
            LoadImage(ImagesEnum.HotSpot_19);
        }

        public void SetConnectionTypeImageHotspotChooseTarif()
        {
            LoadImage(ImagesEnum.Produkte_63);
        }

        public void SetConnectionTypeImageUnknown()
        {
            this.ConnectionImageSource.Value = null;
        }

        public void SetIPVisibilityAndText(Visibility visi, string text)
        {
            this.TxtIP.Value = text;
            this.VisibilityIP.Value = visi;
        }

        public void SetConnectionInfoVisibility(Visibility visi)
        {
            this.VisibilityConnectionInfo.Value = visi;
        }

        public void SetCommandLinkVisibility(Visibility visi)
        {
            this.VisibilityCommandLink.Value = visi;
        }

        public void SetCommandLinkText(string text)
        {
            this.TxtCommandLink.Value = text;
        }

        public void SetHeaderText(string text)
        {
            this.TxtHeader.Value = text;
        }

        public void SetVisibilityCommandLinkHotSpotCredentials(Visibility visi)
        {
            this.VisibilityCommandLinkHotSpotCredentials.Value = visi;
        }

        /// <summary>
        /// Closes only when the popup was opened manually; that mode has no timer to dispose.
        /// </summary>
        private void HidePopupManual()
        {
            if (_currentMode == PopupStartedMode.manual)
            {
                _sysPop.IsOpen = false;
                FirePopupClosed();
                _timerElapsedWithMouseOver = false;
            }
        }

        /// <summary>
        /// Public but guarded by the mode, so after a manual opening this call does nothing. The
        /// timer is disposed first so no further close callback stays scheduled once the popup is
        /// closed here.
        /// </summary>
        public void HidePopupAutomatic()
        {
            if (_currentMode == PopupStartedMode.automatic)
            {
                DisposeTimer();
                _sysPop.IsOpen = false;
                FirePopupClosed();
                _timerElapsedWithMouseOver = false;
            }
        }

        /// <summary>
        /// ProvideValue is called with a null service provider; the as cast leaves
        /// ConnectionImageSource null if the result is not an ImageSource.
        /// </summary>
        private void LoadImage(ImagesEnum imageenum)
        {
            ImageLoaderExt imageLoader = new ImageLoaderExt();
            imageLoader.Image = imageenum;

            ConnectionImageSource.Value = imageLoader.ProvideValue(null) as ImageSource;
        }
        #endregion

        #region PRIVATE_RAISE_EVENT_METHODS

        /// <summary>
        /// Each Fire method raises its event with this as the sender and null event args, and skips
        /// the call when nothing is subscribed.
        /// </summary>
        private void FirePopupCloseButton()
        {
            if (this.PopupCloseButtonClicked != null)
            {
                this.PopupCloseButtonClicked(this, null);
            }
        }

        private void FirePopupClicked()
        {
            if (this.PopupContentClicked != null)
            {
                this.PopupContentClicked(this, null);
            }
        }

        private void FirePopupClosed()
        {
            if (this.PopupClosed != null)
            {
                this.PopupClosed(this, null);
            }
        }

        private void FireHotSpotConnectClicked()
        {
            if (this.PopupHotspotConnectClicked != null)
            {
                this.PopupHotspotConnectClicked(this, null);
            }
        }

        private void FireHotSpotChooseTarifClicked()
        {
            if (this.PopupHotSpotChooseTarifClicked != null)
            {
                this.PopupHotSpotChooseTarifClicked(this, null);
            }
        }

        private void FireHotSpotInputCredentialsAndConnectClicked()
        {
            if (this.PopupHotSpotInputCredentialsAndConnectClicked != null)
            {
                this.PopupHotSpotInputCredentialsAndConnectClicked(this, null);
            }
        }
        #endregion

        #region PRIVATE_HANDLER_METHODS

        /// <summary>
        /// Closes only when the timer already expired under the pointer in automatic mode. In every
        /// other case leaving the popup changes nothing, so a manually opened popup stays open.
        /// </summary>
        void _sysPop_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_timerElapsedWithMouseOver && _currentMode == PopupStartedMode.automatic)
            {
                _sysPop.IsOpen = false;
                this.FirePopupClosed();
                _timerElapsedWithMouseOver = false;
            }
        }

        /// <summary>
        /// Closes the popup in either mode, stops any timer, raises PopupClosed and resets the
        /// deferred-close flag.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            DisposeTimer();
            _sysPop.IsOpen = false;
            this.FirePopupClosed();
            _timerElapsedWithMouseOver = false;
        }

        /// <summary>
        /// Recomputes the position on every layout pass while the popup is open, so a change in
        /// ActualWidth or ActualHeight after new content arrives moves it to the helper's new
        /// position.
        /// </summary>
        private void SystrayPopup_LayoutUpdated(object sender, EventArgs e)
        {
            if (_sysPop.IsOpen)
            {
                this.CalcPlacement();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Disposing the timer first stops it from calling back again
        /// on its period.
        /// </summary>
        private void CloseTimerElapsed(object state)
        {
            DisposeTimer();
            if (_sysPop == null)
            {
                return;
            }

            // Close BaloonTip
            if (this.Dispatcher != null)
            {
                // Popup members belong to the UI thread, so the mouse check and the close are
                // queued on the dispatcher instead of running here.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DispatcherOperationCallback(
                            delegate
                            {
                                // If the pointer is over the popup, the close is deferred: the
                                // flag is set and MouseLeave closes the popup later. For example,
                                // with 10000 ms, a popup that is hovered at ten seconds stays open
                                // until the pointer leaves.
                                if (_sysPop.IsMouseOver)
                                {
                                    _timerElapsedWithMouseOver = true;
                                    return null;
                                }
                                _sysPop.IsOpen = false;
                                this.FirePopupClosed();                                
                                _timerElapsedWithMouseOver = false;
                                return null;
                            }), null);
            }
        }

        /// <summary>
        /// Clearing the field before disposing means a later call finds null and skips disposal, so
        /// the same timer is not disposed twice along this path.
        /// </summary>
        private void DisposeTimer()
        {
            if (_closeTimer != null)
            {
                Timer tmp = _closeTimer;
                _closeTimer = null;
                tmp.Dispose();
            }
        }
        #endregion



    }
}
