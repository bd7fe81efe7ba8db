/*
 * Positions a notification popup next to a tray icon. On every layout pass it computes the window
 * position from the icon and the taskbar, places the window there (sliding vertically after the
 * first pass), and writes the arrow margins and taskbar side into the main view model.
 * ShowAnimated fades the window in. HideAnimated fades it out, and Hide hides it at once; in both
 * cases the manager passed in receives DidHide after the window is hidden. The constructor builds
 * the three storyboards, Init registers the content frame, and closing the window shuts down its
 * dispatcher.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DlgManagerNS.Main;
using Microsoft.Win32;
using DlgManagerNS.MainNotificationSystem;
using DlgManagerNS.Shared.MView;
using static ObmeRia.View.Helper.AppBarHelper;
using ObmeRia.Model;
using MWindowsFormsHlp.Systray;
using System.Windows.Interop;
using MWindowsFormsHlp;
using DlgManagerNS.Shared.View.Helper;
using ObmeRia.MView;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Interfaces;
using System.Resources;
using ObmeRia.View.Helper;

namespace DlgManagerNS.MainNotificationSystem
{
    public partial class VDlgNotificationSystem : VMainBase
    {
        VPages _vPages;

        /// <summary>
        /// Slides Top to the new vertical position whenever a later layout pass computes a
        /// different Top.
        /// </summary>
        Storyboard _storyBoardYPosition;
        DoubleAnimation _yAnimation;

        /// <summary>
        /// Set by a hide call and cleared after DidHide is sent, so each stored manager is notified
        /// at most once.
        /// </summary>
        INSManager4View _notificationManager;

        /// <summary>
        /// The tray icon that each layout pass positions the window against.
        /// </summary>
        INotifyIcon _notifyIcon;

        /// <summary>
        /// The vertical slide takes this many seconds. Fade in takes 0.3 s and fade out takes 1 s.
        /// </summary>
        Double _animationTime = 0.25;
        /// <summary>
        /// Stays true until the first layout pass that reaches the placement code, which sets Top
        /// directly instead of animating.
        /// </summary>
        Boolean _isInitialPlacement = true;

        Storyboard _storyBoardFadeIn;
        DoubleAnimation _animationFadeIn;

        Storyboard _storyBoardFadeOut;
        DoubleAnimation _animationFadeOut;

        Double _animationTimeFadeIn = 0.3;
        Double _animationTimeFadeOut = 1;

        public VDlgNotificationSystem(INotifyIcon notifyIcon)
        {
            _notifyIcon = notifyIcon;
            
            this.Closed += new EventHandler(VDlgNotificationSystem_Closed);
            this.LayoutUpdated += new EventHandler(VDlgNotificationSystem_LayoutUpdated);
            this.PreviewKeyDown += new KeyEventHandler(VDlgNotificationSystem_PreviewKeyDown);
            if (rootWindow != null)
            {
                rootWindow.DataContext = this;
            }

            InitializeComponent();

            // The storyboards are built after InitializeComponent. They target this window through
            // this.Name, which is read when they are built.
            CreateWindowMovementStoryBoard();
            CreateFadeInStoryBoard();
            CreateFadeOutStoryBoard();
        }

        private void VDlgNotificationSystem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 and Alt+Space arrive as Key.System with the real key in SystemKey. Marking
            // them handled blocks the keyboard close and the system menu.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.System && e.SystemKey == Key.Space)
            {
                e.Handled = true;
            }
        }

        void VDlgNotificationSystem_Closed(object sender, EventArgs e)
        {
            this.Closed -= VDlgNotificationSystem_Closed;
            
            // Shuts down this window's dispatcher at normal priority, which ends the message loop
            // of the thread the window runs on.
            base.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
        }

        private void CreateWindowMovementStoryBoard()
        {
            _yAnimation = new DoubleAnimation();
            // Ratios of 0.3 at each end ease the 0.25 s slide in and out.
            _yAnimation.AccelerationRatio = 0.3;
            _yAnimation.DecelerationRatio = 0.3;
            _yAnimation.Duration = new Duration(TimeSpan.FromSeconds(_animationTime));
            Storyboard.SetTargetName(_yAnimation, this.Name);
            Storyboard.SetTargetProperty(_yAnimation, new PropertyPath(Window.TopProperty));

            _storyBoardYPosition = new Storyboard();
            _storyBoardYPosition.Children.Add(_yAnimation);
        }

        void VDlgNotificationSystem_LayoutUpdated(object sender, EventArgs e)
        {
            // Until _hwnd is set, the layout pass computes nothing.
            if (_hwnd == null)
            {
                return;
            }

            // The DPI values let the helper return positions in device-independent units, matching
            // Left, Top, ActualWidth and ActualHeight.
            Double dpiX = this.GetDpiX();
            Double dpiY = this.GetDpiY();

            try
            {
                System.Drawing.Rectangle taskbarPos = ObmeRia.View.Helper.AppBarHelper.GetTaskBarPosition();
                
                // upper left corner
                MWindowsFormsHlp.ScreenHelper.NotificationSystemPosition nsPosition = MWindowsFormsHlp.ScreenHelper.GetNotificationSystemPositionDIP(_notifyIcon, taskbarPos, dpiX, dpiY, ActualWidth, ActualHeight);

                // left offset of the icon in the current dpi (device independent pixel)
                Double xOffsetInIconPosInNSWindow = nsPosition.SystrayIconPos.X - nsPosition.TopLeft.X;
                // These are the icon's offsets from the window's top-left corner. For example, an
                // icon at X 1850 with the window at X 1700 gives 150, which becomes the arrow's
                // left margin.
                Double yOffsetInIconPosInNSWindow = nsPosition.SystrayIconPos.Y - nsPosition.TopLeft.Y;

                // The arrow border is offset by -11.6 for a top or left taskbar and by 8.6
                // otherwise. It uses this as its top margin for horizontal taskbars and as its
                // left margin for vertical ones.
                Double offsetArrowBorder = (nsPosition.TaskBarPos == MWindowsFormsHlp.TaskbarPos.TOP || nsPosition.TaskBarPos == MWindowsFormsHlp.TaskbarPos.LEFT ? -11.6 : 8.6);
                // Both a horizontal pair (left margin from the X offset) and a vertical pair (top
                // margin from the Y offset) are prepared. The taskbar side then picks one pair.
                Thickness arrowMargin = new Thickness(xOffsetInIconPosInNSWindow, 0, 0, 0);
                Thickness arrowBorderMargin = new Thickness(xOffsetInIconPosInNSWindow, offsetArrowBorder, 0, 0);
                Thickness arrowMarginV = new Thickness(0, yOffsetInIconPosInNSWindow, 0, 0);
                Thickness arrowBorderMarginV = new Thickness(offsetArrowBorder, yOffsetInIconPosInNSWindow, 0, 0);

                // The main view model supplies NotificationArrowDimension and receives the
                // computed margins and taskbar side.
                DlgManagerNS.Main.VMDlgManagerMain vmDlgManagerMain = _vmMain as DlgManagerNS.Main.VMDlgManagerMain;
            
                if (nsPosition.TaskBarPos == MWindowsFormsHlp.TaskbarPos.TOP || nsPosition.TaskBarPos == MWindowsFormsHlp.TaskbarPos.BOTTOM)
                {
                    // An icon left of the window pins the arrow margin to 0. An icon beyond the
                    // window's right edge pins it to ActualWidth. The margin therefore stays
                    // between 0 and ActualWidth.
                    if (nsPosition.SystrayIconPos.X < nsPosition.TopLeft.X)
                    {
                        // window is upper than the icon => hide arrow
                        arrowMargin = new Thickness(0, 0, 0, 0);
                        arrowBorderMargin = new Thickness(0, offsetArrowBorder, 0, 0);
                    }
                    if (nsPosition.SystrayIconPos.X > (nsPosition.TopLeft.X + ActualWidth))
                    {
                        // window is lower  than the icon => hide arrow
                        arrowMargin = new Thickness(ActualWidth, 0, 0, 0);
                        arrowBorderMargin = new Thickness(ActualWidth, offsetArrowBorder, 0, 0);
                    }
                    // A positive margin is reduced by half of X plus Y. For example, margin 150
                    // with X 20 and Y 4 gives 150 - (10 + 4) = 136. A margin of exactly 0 gets Y
                    // added instead.
                    if (arrowMargin.Left > 0.0)
                    {
                        arrowMargin.Left -= ((vmDlgManagerMain.NotificationArrowDimension.Value.X / 2 + vmDlgManagerMain.NotificationArrowDimension.Value.Y));
                        arrowBorderMargin.Left -= ((vmDlgManagerMain.NotificationArrowDimension.Value.X / 2 + vmDlgManagerMain.NotificationArrowDimension.Value.Y));
                    }
                    else
                    {
                        arrowMargin.Left += vmDlgManagerMain.NotificationArrowDimension.Value.Y;
                        arrowBorderMargin.Left += vmDlgManagerMain.NotificationArrowDimension.Value.Y;
                    }
                    if (vmDlgManagerMain != null)
                    {
                        vmDlgManagerMain.arrowMargin.Value = arrowMargin;
                        vmDlgManagerMain.arrowBorderMargin.Value = arrowBorderMargin;
                    }
                }
                else
                {
                    // For a vertical taskbar, the arrow gets a left margin of 3 when the border
                    // offset is negative (left taskbar) and -3 otherwise (right taskbar).
                    Int32 additionalOffset = offsetArrowBorder < 0 ? 3 : -3;
                    // This clamps the same way as the horizontal case, but along Y and
                    // ActualHeight, and the pinned margins keep the ±3 left offset.
                    if (nsPosition.SystrayIconPos.Y < nsPosition.TopLeft.Y)
                    {
                        // window is upper than the icon => hide arrow
                        arrowMarginV = new Thickness(additionalOffset, 0, 0, 0);
                        arrowBorderMarginV = new Thickness(offsetArrowBorder, 0, 0, 0);
                    }
                    if (nsPosition.SystrayIconPos.Y > (nsPosition.TopLeft.Y + ActualHeight))
                    {
                        // window is lower  than the icon => hide arrow
                        arrowMarginV = new Thickness(additionalOffset, ActualHeight, 0, 0);
                        arrowBorderMarginV = new Thickness(offsetArrowBorder, ActualHeight, 0, 0);
                    }
                    // This mirrors the horizontal shift with X and Y swapped. Half of Y plus X is
                    // subtracted from a positive top margin, and X is added to a zero one.
                    if (arrowMarginV.Top > 0.0)
                    {
                        arrowMarginV.Top -= ((vmDlgManagerMain.NotificationArrowDimension.Value.Y / 2 + vmDlgManagerMain.NotificationArrowDimension.Value.X));
                        arrowBorderMarginV.Top -= ((vmDlgManagerMain.NotificationArrowDimension.Value.Y / 2 + vmDlgManagerMain.NotificationArrowDimension.Value.X));
                    }
                    else
                    {
                        arrowMarginV.Top += vmDlgManagerMain.NotificationArrowDimension.Value.X;
                        arrowBorderMarginV.Top += vmDlgManagerMain.NotificationArrowDimension.Value.X;
                    }
                    if (vmDlgManagerMain != null)
                    {
                        // When the icon lies within the window's height, the left margin is still
                        // 0 at this point. This step gives it the ±3 offset too, so every vertical
                        // arrow carries it.
                        if (arrowMarginV.Left == 0.0)
                        {
                            arrowMarginV.Left = additionalOffset;
                        }
                        vmDlgManagerMain.arrowMargin.Value = arrowMarginV;
                        vmDlgManagerMain.arrowBorderMargin.Value = arrowBorderMarginV;
                    }
                }

                if (vmDlgManagerMain != null)
                {
                    vmDlgManagerMain.taskBarPos.Value = nsPosition.TaskBarPos;
                }

                // The first pass sets Top directly. Later passes animate only when the target
                // differs from the current Top, starting from that current value.
                if (_isInitialPlacement)
                {
                    // in the first call do not make an animation
                    _isInitialPlacement = false;
                    this.Top = nsPosition.TopLeft.Y;
                }
                else if (nsPosition.TopLeft.Y != this.Top)
                {
                    _yAnimation.From = this.Top;
                    _yAnimation.To = nsPosition.TopLeft.Y;
                    // SnapshotAndReplace replaces a running slide and continues from its current
                    // value. The final argument makes the storyboard controllable.
                    _storyBoardYPosition.Begin(this, HandoffBehavior.SnapshotAndReplace, true);
                }

                // Left is set without animation on every pass.
                this.Left = nsPosition.TopLeft.X;
            }
            catch (Win32Exception w32)
            {
                // position could not be determined => set to upper left screen corner
                this.Left = 0;
                this.Top = 0;
            }
        }

        private void CreateFadeInStoryBoard()
        {
            _animationFadeIn = new System.Windows.Media.Animation.DoubleAnimation();
            _animationFadeIn.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(_animationTimeFadeIn));
            System.Windows.Media.Animation.Storyboard.SetTargetName(_animationFadeIn, this.Name);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(_animationFadeIn, new System.Windows.PropertyPath(System.Windows.Window.OpacityProperty));
            _animationFadeIn.From = 0;
            _animationFadeIn.To = 1;

            _storyBoardFadeIn = new System.Windows.Media.Animation.Storyboard();
            _storyBoardFadeIn.Children.Add(_animationFadeIn);
        }

        private void CreateFadeOutStoryBoard()
        {
            _animationFadeOut = new System.Windows.Media.Animation.DoubleAnimation();
            _animationFadeOut.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(_animationTimeFadeOut));
            System.Windows.Media.Animation.Storyboard.SetTargetName(_animationFadeOut, this.Name);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(_animationFadeOut, new System.Windows.PropertyPath(System.Windows.Window.OpacityProperty));
            _animationFadeOut.From = 1;
            _animationFadeOut.To = 0;

            _storyBoardFadeOut = new System.Windows.Media.Animation.Storyboard();
            _storyBoardFadeOut.Children.Add(_animationFadeOut);
            _storyBoardFadeOut.Completed += _storyBoardFadeOut_Completed;
        }

        /// <summary>
        /// Runs when the 1 s fade out ends. The manager is cleared after DidHide, so a later
        /// completion with no new manager notifies nobody.
        /// </summary>
        void _storyBoardFadeOut_Completed(object sender, EventArgs e)
        {
            this.Hide();
            if (_notificationManager != null)
            {
                _notificationManager.DidHide();
                _notificationManager = null;
            }
        }

        public void ShowAnimated()
        {
            // A show request during a running fade out returns here, because the window is still
            // visible, and the fade out then hides the window anyway.
            if (IsVisible)
            {
                // avoid multiple fade ins when overlay is closed
                return;
            }
            // Opacity is set to 0 before Show, so the window does not appear at full opacity
            // before the fade in starts.
            this.Opacity = 0;
            Show();
            _storyBoardFadeIn.Begin(this);
        }

        internal void HideAnimated(INSManager4View notificationManager)
        {
            // A second call during a fade out passes this check, because the window is still
            // visible. It replaces the stored manager and restarts the fade, so only the latest
            // manager receives DidHide.
            if (!IsVisible)
            {
                // avoid multiple fade outs when previous one was not stopped
                return;
            }
            
            _notificationManager = notificationManager;
            // SnapshotAndReplace restarts a running fade out from its current opacity.
            _storyBoardFadeOut.Begin(this, HandoffBehavior.SnapshotAndReplace, true);
        }


        /// hide without animation: needed at server shutdown => window is still displayed in the background
        internal void Hide(INSManager4View notificationManager)
        {
            if (!IsVisible)
            {
                // avoid multiple fade outs when previous one was not stopped
                return;
            }

            // Hides and notifies at once. If a fade out is still running, its Completed handler
            // later finds the manager already cleared.
            _notificationManager = notificationManager;
            Hide();
            if (_notificationManager != null)
            {
                _notificationManager.DidHide();
                _notificationManager = null;
            }
        }


        /// <summary>
        /// Called once before Window is shown => create all needed pages
        /// (NEEDS TO BE CALLED IN INHERITED WINDOWS BEFORE CALLING OTHER METHODS!)
        /// </summary>
        public override Boolean Init()
        {
            _vPages = new VPages();

            // The frame is mapped to its page factory before base.Init runs.
            _framePageFactoryDict.Add(frmContent, _vPages);

            return base.Init();
        }

        /// <summary>
        /// called to notify VMainBase inheritors that Window state shall be changed:
        /// </summary>         
        protected override void OnBaseChangeWindowState(Object sender, CustomEventArgs<WindowControlID> e)
        {
            e.ErrorCode = 1;

            // Minimize is the only ID that closes the window. Every other ID returns after
            // ErrorCode was set.
            switch (e.ID)
            {
                case WindowControlID.Minimize:
                    break;
                case WindowControlID.Maximize:
                case WindowControlID.Restore:
                case WindowControlID.Close:
                default:
                    return;
            }

            _allowWindowClose = true;
            // Close is skipped while _isWindowClosing is true, so a request during closing does
            // not start a second close.
            if (!_isWindowClosing)
            {
                this.Close();
            }
        }


        protected override void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosingBase(sender, e);
        }
    }
}
