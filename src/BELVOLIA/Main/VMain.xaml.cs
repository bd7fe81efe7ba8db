/*
 * Code-behind for the main WPF window. It hosts three frames: a top navigation frame, a left menu
 * frame and a right content frame. Init registers a page factory for each frame. Once the native
 * handle exists, the window sizes itself from fixed client dimensions plus border offsets that
 * VMainBase_Loaded later measures, and it strips the maximize button through user32 calls.
 * Scrollbar behaviour is chosen from the active page ID, which comes from the view model. On close
 * the window either hides itself and records an iconized start state, or asks the application
 * model to disconnect and finish updates before saving its placement and shutting down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace BELVOLIA.Main
{
    /// <summary>
    /// VMain.xaml 的交互逻辑
    /// </summary>
    public partial class VMain : ObmeRia.View.BaseClasses.VMainBase, ObmeRia.Model.IWindowOwnableWithStartupLocation
    {
        #region KeyFunctions
        /// <summary>
        /// Routed command that goes back to the main page. The constructor creates its binding and
        /// adds it to the window's CommandBindings.
        /// </summary>
        public static readonly RoutedCommand CMDBackAction = new RoutedCommand("CMDBackAction", typeof(VMain));

        public CommandBinding BindingCMDBackAction { get; private set; }

        /// <summary>
        /// Reaches the page switch by casting Application.Current through two model interfaces in
        /// turn. The page enum is converted to int because TryToSwitchToPage takes an integer ID.
        /// </summary>
        public void CMDBackAction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ObmeRia.Model.NMRcPageChangeErrorCode rchResult = ((Application.Current as ObmeRia.Model.IOM2b_ModelMain) as ObmeRia.Model.IAppXWindowHandling).TryToSwitchToPage((int)BELVOLIA.Shared.View.Helper.PageIDApp.PageOM2b_main);
        }


        #endregion

        #region class

        /// <summary>
        /// Thin wrappers over user32 system-menu and window-style functions. Each wrapper turns a
        /// failure return into a Win32Exception carrying the last Win32 error, which is available
        /// because every import sets SetLastError = true.
        /// </summary>
        public class WindowUtil
        {
            #region Windows API declarations
            private const int MF_BYCOMMAND = 0x00000000;
            private const int MF_BYPOSITION = 0x00000400;
            private const uint MFT_SEPARATOR = 0x00000800;
            private const uint MIIM_FTYPE = 0x00000100;
            /// <summary>
            /// Mirrors the native MENUITEMINFO layout. Sequential layout plus a cbSize set from
            /// Marshal.SizeOf tell the native side which structure size it is reading.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct MenuItemInfo
            {
                public uint cbSize;
                public uint fMask;
                public uint fType;
                public uint fState;
                public uint wID;
                public IntPtr hSubMenu;
                public IntPtr hbmpChecked;
                public IntPtr hbmpUnchecked;
                public IntPtr dwItemData;
                public IntPtr dwTypeData;
                public uint cch;
                public IntPtr hbmpItem;
            }

            public enum MenuCommand : uint
            {
                SC_CLOSE = 0xF060,
                SC_MAXIMIZE = 0xF030,
            }
            [Flags]
            public enum WindowStyle : int
            {
                WS_MINIMIZEBOX = 0x00020000,
                WS_MAXIMIZEBOX = 0x00010000,
            }

            [DllImport("user32", SetLastError = true)]
            private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);
            [DllImport("user32", SetLastError = true)]
            private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
            [DllImport("user32", SetLastError = true)]
            private static extern int GetMenuItemCount(IntPtr hWnd);
            [DllImport("user32", SetLastError = true)]
            private static extern int GetMenuItemInfo(IntPtr hMenu, uint uItem, bool fByPosition, ref MenuItemInfo itemInfo);
            [DllImport("user32", SetLastError = true)]
            private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
            [DllImport("user32", SetLastError = true)]
            private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
            /// <summary>
            /// GWL_STYLE (-16) selects the window style value for GetWindowLong and SetWindowLong.
            /// </summary>
            private const int GWL_STYLE = -16;
            #endregion

            /// <summary>
            /// Resolves the window's HWND and fetches its system menu with bRevert false, which
            /// returns the current, modifiable menu. It then hands the menu handle to the callback.
            /// If the window has no handle yet, GetSystemMenu yields zero and this throws.
            /// </summary>
            public static void WithSystemMenu(Window win, Action<IntPtr> action)
            {                                                              
                var interop = new System.Windows.Interop.WindowInteropHelper(win);
                IntPtr hMenu = GetSystemMenu(interop.Handle, bRevert: false);
                if (hMenu == IntPtr.Zero)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "GetSystemMenu failed");
                }
                action(hMenu);
            }

            /// <summary>
            /// Removes an entry by command ID, so SC_CLOSE removes the Close entry wherever it
            /// sits. A zero return from RemoveMenu is treated as failure.
            /// </summary>
            public static void RemoveMenuItem(Window win, MenuCommand command)
            {
                WithSystemMenu(win, hMenu =>
                {
                    if (RemoveMenu(hMenu, (uint)command, MF_BYCOMMAND) == 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error(), "RemoveMenu failed");
                    }
                });
            }
            /// <summary>
            /// The callback returns nothing, so the result is carried out of the lambda through a
            /// captured local.
            /// </summary>
            public static bool RemoveTrailingSeparator(Window win)
            {
                bool result = false;
                WithSystemMenu(win, hMenu =>
                {
                    result = RemoveTrailingSeparator(hMenu);
                });
                return result;
            }
            /// <summary>
            /// Inspects only the last item. A count below zero signals an error, and an empty menu
            /// returns false. Otherwise the item at position count-1 is queried, so a 7-item menu
            /// checks index 6.
            /// </summary>
            public static bool RemoveTrailingSeparator(IntPtr hMenu)
            {
                int menuCount = GetMenuItemCount(hMenu);
                if (menuCount < 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "GetMenuItemCount failed");
                }

                if (menuCount == 0)
                {
                    return false;
                }

                uint lastItemIndex = Convert.ToUInt32(menuCount - 1);
                // Only MIIM_FTYPE is requested, so only fType is filled in by the call.
                MenuItemInfo itemInfo = new MenuItemInfo { cbSize = Convert.ToUInt32(Marshal.SizeOf(typeof(MenuItemInfo))), fMask = MIIM_FTYPE };
                if (GetMenuItemInfo(hMenu, lastItemIndex, fByPosition: true, itemInfo: ref itemInfo) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "GetMenuItemInfo failed");
                }

                // Exact equality: an item whose type carries other bits besides MFT_SEPARATOR does
                // not match.
                if (itemInfo.fType == MFT_SEPARATOR)
                {
                    // Intentionally not checking the info fStates because if a user had a 
                    // separator explicitly added, overwriting the state doesn't seem right
                    if (RemoveMenu(hMenu, lastItemIndex, MF_BYPOSITION) == 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error(), "RemoveMenu failed");
                    }

                    return true;
                }
                return false;
            }
            /// <summary>
            /// Sets the OR flags, then clears the AND-NOT flags, and returns the previous style. A
            /// zero result from GetWindowLong or SetWindowLong counts as failure, so a window whose
            /// previous style value was zero also throws.
            /// </summary>
            public static int AlterWindowStyle(Window win, WindowStyle orFlags, WindowStyle andNotFlags)
            {
                var interop = new System.Windows.Interop.WindowInteropHelper(win);
                IntPtr handle = interop.Handle;
                int oldValue = GetWindowLong(handle, GWL_STYLE);
                if (oldValue == 0) throw new Win32Exception(Marshal.GetLastWin32Error(), "GetWindowLong failed");
                int newValue = (oldValue | (int)orFlags) & ~(int)andNotFlags;
                if (SetWindowLong(handle, GWL_STYLE, newValue) == 0)
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "SetWindowLong failed");
                return oldValue;
            }

            /// <summary>
            /// Clears only WS_MAXIMIZEBOX and adds nothing. The returned value is the style before
            /// the change.
            /// </summary>
            public static int DisableMaximizeButton(Window win)
            {
                return AlterWindowStyle(win, 0, WindowStyle.WS_MAXIMIZEBOX);
            }
        }
        #endregion

        #region member
        //所有界面
        VPages _vPages = null;
        //头部界面
        VNavigTopFact _vNavigTop = null;
        //左侧界面
        VNavigLeftFact _vNavigLeft = null;

        /// <summary>
        /// Top border background captured in the constructor, so RestoreNormalBackground can undo
        /// RestoreTransparentBackground.
        /// </summary>
        Brush _backgroundFrmTop = null;

        /// <summary>
        /// Type of the page last shown in frmRight. frmRight_Navigated sets it, and the loaded and
        /// ContentRendered handlers reuse it so the title bar visibility follows the current page.
        /// </summary>
        Type _Pagetype = null;

        /// <summary>
        /// Window ActualWidth as measured in VMainBase_Loaded; it becomes the base of the maximum
        /// window width.
        /// </summary>
        private double _max_real_Client_Width;

        const double DESIRED_CLIENTHEIGHT =  680d;
        /// <summary>
        /// The maximum client height (680) drives the forced window height. The minimum is assigned
        /// to MinHeight directly, with no border or caption added.
        /// </summary>
        const double DESIRED_CLIENT_MIN_HEIGHT =  525d;
        const double DESIRED_CLIEN_MAX_HEIGHT =  680d;
        const double DESIRED_CLIENTWIDTH_MIN =  450d; 

        /// <summary>
        /// Differences between the expected and measured client area, found in VMainBase_Loaded.
        /// They stay zero until then, so size calculations made earlier use only the constants and
        /// system metrics.
        /// </summary>
        double __HACK_Offset_Height_Found = 0;
        double __HACK_Offset_Width_Found = 0;

        /// <summary>
        /// Page types for which the title bar is hidden.
        /// </summary>
        List<Type> _PagesWithOutTitleBar = new List<Type>()
        {
            typeof(BELVOLIA.OM2bPages.PageOM2b_Loading.VPageOM2b_Loading),
        };

        #endregion

        #region Constructors
        /// <summary>
        /// InitializeComponent must run before borderFrmTop, MenuFrame, NavigLeftWrapper and the
        /// frames are read. All three frames use the parent journal, so navigation history is kept
        /// on the window. Sizing waits for SourceInitialized because it needs the native handle.
        /// </summary>
        public VMain()
        {
            BindingCMDBackAction = new CommandBinding(CMDBackAction, CMDBackAction_Executed);

            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            InitializeComponent();

            _backgroundFrmTop = borderFrmTop.Background;


            BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            CommandBindings.Add(BindingCMDBackAction);

            // Publishes this window and its menu parts through static members, so creating another
            // VMain would overwrite them.
            BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd = this;

            ObmeRia.View.Helper.TitleBar.TitleMenuFrame = MenuFrame;
            ObmeRia.View.Helper.TitleBar.NavigLeft = NavigLeftWrapper;
            ObmeRia.View.Helper.TitleBar.MenuPopup = MenuPopup;

            MenuFrame.JournalOwnership = System.Windows.Navigation.JournalOwnership.UsesParentJournal;
            frmRight.JournalOwnership = System.Windows.Navigation.JournalOwnership.UsesParentJournal;
            frmTop.JournalOwnership = System.Windows.Navigation.JournalOwnership.UsesParentJournal;

            this.SourceInitialized += VMain_SourceInitialized;

        }

        /// <summary>
        /// Two horizontal frame borders, the 680 client height, the measured offset and the caption
        /// height. For example, with a border of 4, a caption of 23 and an offset of 0, the result
        /// is 8 + 680 + 0 + 23 = 711.
        /// </summary>
        private double GetForcedWindowHeight()
        {
            return System.Windows.SystemParameters.ResizeFrameHorizontalBorderHeight * 2 + DESIRED_CLIEN_MAX_HEIGHT + __HACK_Offset_Height_Found + SystemParameters.WindowCaptionHeight;
        }

        private double GetForcedWindowWidth_Max()
        {
            return _max_real_Client_Width + __HACK_Offset_Width_Found + System.Windows.SystemParameters.ResizeFrameVerticalBorderWidth * 2;
        }

        private double GetForcedWindowWidth_Min()
        {
            // For example, with a border of 4 and an offset of 0, the minimum width is 450 + 0 + 8
            // = 458.
            return DESIRED_CLIENTWIDTH_MIN + __HACK_Offset_Width_Found + System.Windows.SystemParameters.ResizeFrameVerticalBorderWidth * 2;
        }

        /// <summary>
        /// Runs only once, because it unsubscribes itself. It removes the maximize button, pins the
        /// height to the forced maximum and sets the width. It then lets the screen helper fit a
        /// centered rectangle on the primary screen, and finally applies the saved placement, which
        /// therefore overrides the centering.
        /// </summary>
        private void VMain_SourceInitialized(object sender, EventArgs e)
        {
            Rect calc_rekt;

            this.SourceInitialized -= VMain_SourceInitialized;

            RemoveMaxButton(this);

            var config = BELVOLIA.Shared.Model.Factory.Configuration;
            ObmeRia.View.Helper.WINDOWPLACEMENTWrapper placement = null;
            // Placement stays null when no configuration exists, and that null is passed on to
            // RestoreWindowPlacementAndAdjustPosition.
            if (config != null)
                placement = config.GuiWndPlacement;

            MaxHeight = GetForcedWindowHeight();
            MinHeight = DESIRED_CLIENT_MIN_HEIGHT;
            Height = MaxHeight;

            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            MaxWidth = GetForcedWindowWidth_Max();
            MinWidth = GetForcedWindowWidth_Min();

            Height = MaxHeight;
            Width = MaxWidth;

            if (MWindowsFormsHlp.ScreenHelper.GetCenteredRectOnPrimaryScreen(new System.Windows.Rect(this.Left, this.Top, this.Width, this.Height), this.MinWidth,
                out calc_rekt))
            {

                // The window is moved or resized only when at least one value of the computed
                // rectangle differs from the current one.
                if (((Width != calc_rekt.Width) ||
                   (Left != calc_rekt.Left) ||
                   (Top != calc_rekt.Top) ||
                   (Height != calc_rekt.Height)))
                {
                    Left = calc_rekt.Left;
                    Width = calc_rekt.Width;
                    Height = calc_rekt.Height;
                    Top = calc_rekt.Top;
                }
            }

            ObmeRia.View.Helper.WindowPlacementHelper.RestoreWindowPlacementAndAdjustPosition(this, placement);

            this.SizeChanged += new SizeChangedEventHandler(VMain_SizeChanged);


            CloseSplashScreen();

            IsScrollBarNeeded();
        }

        /// <summary>
        /// Closes the splash screen through the view model. Nothing happens when _vmMain is not a
        /// VMMain.
        /// </summary>
        private void CloseSplashScreen()
        {
            var vmMain = _vmMain as VMMain;
            if (vmMain != null)
            {
                vmMain.CloseSplashScreen();
            }
        }

        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            base.OnChildDesiredSizeChanged(child);
        }

        void VMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var currentWindow = (Window)sender;

            IsScrollBarNeeded();


        }

        /// <summary>
        /// NetworkOverview and Security get no scrollbars at all and keep their frame cap. Every
        /// other page scrolls vertically as needed. Below 876 wide, horizontal scrolling turns on
        /// and frmRight is capped at 876. Otherwise horizontal scrolling is off and the cap rises
        /// to 1344. For example, 800 scrolls with a cap of 876, while 1000 does not scroll
        /// horizontally and has a cap of 1344.
        /// </summary>
        private void IsScrollBarNeeded()
        {
            var pageid = this.GetActivePageID();

            var DESIRED_MAX_WIDTH = 876d;
            
            var DESIRED_MIN_WIDTH = 1344d;

            if (pageid != null && (pageid == BELVOLIA.Shared.View.Helper.PageIDApp.PageOM2b_NetworkOverview || 
                                   pageid == BELVOLIA.Shared.View.Helper.PageIDApp.PageOM2b_Security))
            {
                contentScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                contentScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                return;
            }

            contentScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            if (this.ActualWidth < DESIRED_MAX_WIDTH)
            {
                contentScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                frmRight.MaxWidth = DESIRED_MAX_WIDTH;
            }
            else
            {
                contentScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                frmRight.MaxWidth = DESIRED_MIN_WIDTH;
            }
        }
        #endregion

        #region IVMainInternal impl
        /// <summary>
        /// A factory is added for each frame before base.Init is called. The glass control is
        /// applied to the top border only when the OS major version is not 10.
        /// </summary>
        public override bool Init()
        {
            _vPages = new VPages();
            _vNavigTop = new VNavigTopFact();
            _vNavigLeft = new VNavigLeftFact();

            _framePageFactoryDict.Add(frmRight, _vPages);
            _framePageFactoryDict.Add(MenuFrame, _vNavigLeft);
            _framePageFactoryDict.Add(frmTop, _vNavigTop);

            bool blRet = base.Init();

            //Navig-top should neither white at win10 nor be to high (now).
            if (System.Environment.OSVersion.Version.Major != 10)
            {
                base.SetGlasControl(borderFrmTop);
            }

            return blRet;
        }

        override protected void OnBaseChangeViewContent(object sender, ObmeRia.MView.ChangeContentEventArgs e)
        {
            base.OnBaseChangeViewContent(sender, e);
        }

        /// <summary>
        /// ErrorCode is set to 1 for every ID, and only Close has an effect. It marks closing as
        /// allowed and calls Close unless a close is already in progress.
        /// </summary>
        override protected void OnBaseChangeWindowState(Object sender, ObmeRia.MView.CustomEventArgs<ObmeRia.View.Helper.WindowControlID> e)
        {
            e.ErrorCode = 1;
            switch (e.ID)
            {
                case ObmeRia.View.Helper.WindowControlID.Close:
                    _allowWindowClose = true;
                    if (_isWindowClosing == false)
                    {
                        if (_allowWindowClose == true)
                            this.Close();
                    }
                    break;
                case ObmeRia.View.Helper.WindowControlID.Minimize:
                    break;
                case ObmeRia.View.Helper.WindowControlID.Maximize:
                    break;
                case ObmeRia.View.Helper.WindowControlID.Restore:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With MinimizeOnClose set and an app model present, base closing runs only if the
        /// application is already shutting down. Otherwise the close is cancelled and the window is
        /// hidden later; placement is saved in both cases. Without MinimizeOnClose, the close is
        /// vetoed if either shutdown step returns false. Because || short-circuits, the update step
        /// is not attempted when disconnecting fails. After base closing, an uncancelled close
        /// saves placement and calls ShutdownApp(0).
        /// </summary>
        override protected void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var config = BELVOLIA.Shared.Model.Factory.Configuration;

            var vmAppBase = (Application.Current as ObmeRia.Model.ITAHMAppModelMain);

            if (config.MinimizeOnClose)
            {
                if (vmAppBase != null)
                {
                    bool dispatcherCall = false; 
                    if (Application.Current is ObmeRia.Model.ITAHMAppModelMain && ((ObmeRia.Model.ITAHMAppModelMain)Application.Current).ApplicationIsShuttingDown)
                    {
                        dispatcherCall = true;
                        base.OnClosingBase(sender, e);
                    }

                    if (!dispatcherCall)
                    {
                        // Hiding is queued on the dispatcher, so it runs after this handler has
                        // returned with Cancel set. The IsVisible check skips hiding and the
                        // Iconized state when the window is no longer shown.
                        DispatcherOperation dispatcherOp = Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                new DispatcherOperationCallback(
                              delegate
                              {
                                  if (this.IsVisible)
                                  {
                                      this.Hide();

                                      config.StartAppState = ObmeRia.Model.StartAppState.Iconized;
                                  }
                                  return null;
                              }), null);
                        e.Cancel = true;
                    }

                    SaveWindowPlacement(config);
                }
                else
                {
                    base.OnClosingBase(sender, e);
                }
                return;
            }
            if (vmAppBase != null)
            {
                if (vmAppBase.DisconnectEstablishedConnectionsOnShutdown() == false || vmAppBase.FinishHSDBUdpateOnShutdown() == false)
                {
                    e.Cancel = true;
                    return;
                }

            }

            base.OnClosingBase(sender, e);

            if (!e.Cancel && vmAppBase != null)
            {
                SaveWindowPlacement(config);
                vmAppBase.ShutdownApp(0);
            }
        }

        /// <summary>
        /// Overwrites the stored placement only when reading it succeeds and a configuration
        /// exists.
        /// </summary>
        private void SaveWindowPlacement(BELVOLIA.Shared.Model.Configuration config)
        {
            ObmeRia.View.Helper.WINDOWPLACEMENT placement;
            if (ObmeRia.View.Helper.WindowPlacementHelper.GetWindowPlacement(this, out placement))
            {
                if (config != null)
                    config.GuiWndPlacement = new ObmeRia.View.Helper.WINDOWPLACEMENTWrapper(placement);
            }
        }

        override public void RestoreNormalBackground()
        {
            borderFrmTop.Background = _backgroundFrmTop;
        }
        override public void RestoreTransparentBackground()
        {
            borderFrmTop.Background = Brushes.Transparent;
        }

        #endregion

        #region IEditablePageChangeStack impl: PROXY TO VMMAIN
        /// <summary>
        /// These proxies forward to VMMain and return null, or false, when _vmMain is not a VMMain.
        /// </summary>
        internal BELVOLIA.Shared.View.Helper.PageIDApp[] GetPageStackPageIDs()
        {
            var vmMain = _vmMain as VMMain;
            if (vmMain != null)
                return vmMain.GetPageStackPageIDs();
            return null;
        }

        internal Nullable<Shared.View.Helper.PageIDApp> GetActivePageID()
        {
            var vmMain = _vmMain as VMMain;
            if (vmMain != null)
                return vmMain.GetActivePageID();
            return null;
        }

        internal ObmeRia.MView.BaseClasses.VMLPageBase GetActivePage()
        {
            var vmMain = _vmMain as VMMain;
            if (vmMain != null)
                return vmMain.GetActivePage();
            return null;
        }

        internal bool SetActivePage(Int32 id, bool addPrevPage2Stack)
        {
            // Runs both before and after the switch; only the second call sees the new active page
            // ID.
            IsScrollBarNeeded();
            var vmMain = _vmMain as VMMain;
            if (vmMain != null)
            {
                var result = vmMain.SetActivePage(id, addPrevPage2Stack);
                IsScrollBarNeeded();

                return result;
                
                }
            return false;
        }


        #endregion


        #region Toolbar
        /// <summary>
        /// Non-client mouse-down messages for the left, right and middle buttons, such as clicks on
        /// the caption or frame.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCRBUTTONDOWN = 0x00A4;
        private const int WM_NCMBUTTONDOWN = 0x00A7;

        /// <summary>
        /// Any of these presses schedules closing of the title bar menu. The message itself is
        /// always passed to the base procedure, and handled is left unchanged here.
        /// </summary>
        protected override IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_NCLBUTTONDOWN || msg == WM_NCRBUTTONDOWN || msg == WM_NCMBUTTONDOWN)
            {
                DispatcherOperation dispatcherOp = Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new DispatcherOperationCallback(
                      delegate
                      {
                          try
                          {
                              ((ObmeRia.View.Helper.ITitleBarMenu)ObmeRia.View.Helper.TitleBar.self).CloseMenu();
                          }
                          catch (Exception)
                          {
                              //Ist in Ordnung, falls kein Menü geöffnet ist!
                          }
                          return null;
                      }), null);
            }

            return base.WindowProc(hwnd, msg, wParam, lParam, ref handled);
        }


        protected override void ReceivedWMTaskbarButtonCreated()
        {
            base.ReceivedWMTaskbarButtonCreated();
        }
        #endregion

        #region IWindowOwnableWithStartupLocation impl
        /// <summary>
        /// Reports CenterOwner as the startup location, which differs from the CenterScreen this
        /// window uses for itself.
        /// </summary>
        public WindowStartupLocation GetStartupLocation()
        {
            return WindowStartupLocation.CenterOwner;
        }

        #endregion

        private void RemoveMaxButton(Window win)
        {
            int res = WindowUtil.DisableMaximizeButton(win);
        }

        /// <summary>
        /// Measures the window after layout. The width offset is the window width minus
        /// OuterBorder's width. When nonzero, the two frame borders are taken off again, because
        /// GetForcedWindowWidth_* add them back. The height offset is 680 minus OuterGrid's height,
        /// so an OuterGrid of 660 gives 20 and raises the forced height by 20.
        /// </summary>
        private void VMainBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The template must contain a Border named OuterBorder; otherwise reading its
            // ActualWidth below throws.
            Border MainBorder = (Border)this.Template.FindName("OuterBorder", this);

            _max_real_Client_Width = this.ActualWidth;

            __HACK_Offset_Width_Found = this.ActualWidth - MainBorder.ActualWidth;

            if (__HACK_Offset_Width_Found != 0d)
                __HACK_Offset_Width_Found -= SystemParameters.ResizeFrameVerticalBorderWidth * 2;

            __HACK_Offset_Height_Found = DESIRED_CLIEN_MAX_HEIGHT - OuterGrid.ActualHeight;

            if (__HACK_Offset_Height_Found != 0d)
            {
                MaxHeight = GetForcedWindowHeight();
                MinHeight = DESIRED_CLIENT_MIN_HEIGHT;
            }

            // Title bar visibility is refreshed here for whatever page type was recorded before
            // this point.
            toggleNM2Menus(_Pagetype);
            MaxWidth = GetForcedWindowWidth_Max();
            MinWidth = GetForcedWindowWidth_Min();
        }


        public ObmeRia.MView.DatabindingHelper.MViewType<bool> ToggleBtnState { get; set; }
        /// <summary>
        /// Records the page type and updates the title bar. Content must be non-null for GetType to
        /// succeed.
        /// </summary>
        private void frmRight_Navigated(object sender, NavigationEventArgs e)
        {
            _Pagetype = e.Content.GetType();
            toggleNM2Menus(_Pagetype);
        }


        /// <summary>
        /// Uses Hidden rather than Collapsed, so the title bar keeps its space. A null type, as
        /// before the first navigation, also hides it.
        /// </summary>
        public void toggleNM2Menus(Type pagetype)
        {
            ObmeRia.View.Helper.TitleBar octoMenu = WindowTitleBar;
            if (pagetype == null || _PagesWithOutTitleBar.Contains(pagetype))
            {
                if (octoMenu != null) octoMenu.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                if (octoMenu != null) octoMenu.Visibility = System.Windows.Visibility.Visible;
            }
        }


        /// <summary>
        /// Reapplies the title bar visibility once the window content has rendered, using the last
        /// recorded page type.
        /// </summary>
        private void OMMain_ContentRendered(object sender, EventArgs e)
        {
            toggleNM2Menus(_Pagetype);
        }
    }




}
