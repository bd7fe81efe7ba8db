using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using ObmeRia.View.Interfaces;

namespace ObmeRia.View.BaseClasses
{
    /// <summary>
    /// Base of the main windows of the program, its dialogs and wizards. A derived window puts
    /// each of its frames with the page factory of that frame into _framePageFactoryDict and then
    /// calls Init; every page change of the view model (VMMainBase) is then shown in the frame
    /// whose factory makes that page, and its close requests close the window.
    /// </summary>
    public class VMainBase : Window
    {
        protected Dictionary<Frame, IPageFactory> _framePageFactoryDict = new Dictionary<Frame, IPageFactory>();
        /// <summary>
        /// Set before a close that the page logic asked for.
        /// </summary>
        protected bool _allowWindowClose;
        /// <summary>
        /// True from the Closing event on, unless the close was cancelled.
        /// </summary>
        protected bool _isWindowClosing;
        protected WindowInteropHelper _hwnd;
        protected VMMainBase _vmMain;
        protected IVMFactory _ivmFactory;

        private HelperAeroGlass _aeroGlass;
        private Brush _normalBackground;
        private static readonly int WM_TaskbarButtonCreated = RegisterTaskbarButtonCreated();

        public VMainBase()
        {
            _hwnd = new WindowInteropHelper(this);
            Closing += VMainBase_Closing;
            Closed += VMainBase_Closed;
            CommandBindings.Add(new CommandBinding(NavigBottomBtnCMDs.VMNavigBottomBtnCMD, OnNavigBottomBtnCMD, CanExecuteWithPageLogic));
            CommandBindings.Add(new CommandBinding(NavigationCMDs.VMLPageMngCMD, OnPageMngCMD, CanExecuteWithPageLogic));
            CommandBindings.Add(new CommandBinding(NavigationCMDs.VMLPageMngCMDNotifyPage, OnPageMngCMDNotifyPage, CanExecuteWithPageLogic));
            CommandBindings.Add(new CommandBinding(HelpCMDs.VMCHMHelpCMD, OnCHMHelpCMD, CanExecuteWithPageLogic));
            CommandBindings.Add(new CommandBinding(HelpCMDs.VMOverlayHelpCMD, OnOverlayHelpCMD, CanExecuteWithPageLogic));
        }

        /// <summary>How the wizard or dialog was closed (see VMMainBase.Cleanup); null without a view model.</summary>
        public WizResultContainer ResultContainer
        {
            get { return _vmMain != null ? _vmMain.ResultContainer : null; }
        }

        private VMLMainBase PageLogic
        {
            get { return _vmMain != null ? _vmMain.VMLMain : null; }
        }

        private void CanExecuteWithPageLogic(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PageLogic != null;
        }

        /// <summary>
        /// A button of the bottom navigation bar: its id goes to the page logic.
        /// </summary>
        private void OnNavigBottomBtnCMD(object sender, ExecutedRoutedEventArgs e)
        {
            VMNavigBottomBtnCMDParameter para = e.Parameter as VMNavigBottomBtnCMDParameter;
            NavigBottomBtnID? id = para != null ? para.BtnID : e.Parameter as NavigBottomBtnID?;
            PageLogic.WizBtnCMD(id);
            e.Handled = true;
        }

        private void OnPageMngCMD(object sender, ExecutedRoutedEventArgs e)
        {
            VMLPageMngCMDParameter para = e.Parameter as VMLPageMngCMDParameter;
            if (para != null)
                PageLogic.SelectPageCMD(para.SourcePage, para.TargetPage, para.KillStack);
            e.Handled = true;
        }

        private void OnPageMngCMDNotifyPage(object sender, ExecutedRoutedEventArgs e)
        {
            VMLPageMngCMDNotifyPageParameter para = e.Parameter as VMLPageMngCMDNotifyPageParameter;
            if (para != null)
                PageLogic.NotifyPageCMD(para.TargetPage, para.Payload);
            e.Handled = true;
        }

        private void OnCHMHelpCMD(object sender, ExecutedRoutedEventArgs e)
        {
            VMCHMHelpCMDParameter para = e.Parameter as VMCHMHelpCMDParameter;
            PageLogic.HelpCMD(para != null ? para.TargetHelpTopic : null);
            e.Handled = true;
        }

        private void OnOverlayHelpCMD(object sender, ExecutedRoutedEventArgs e)
        {
            VMOverlayHelpCMDParameter para = e.Parameter as VMOverlayHelpCMDParameter;
            if (para != null)
                PageLogic.OverlayHelpCMD(para);
            e.Handled = true;
        }

        public void SetVMFactory(IVMFactory ivmFactory)
        {
            _ivmFactory = ivmFactory;
        }

        /// <summary>
        /// The view model is also the window's DataContext, so the window can bind its settings.
        /// </summary>
        public void SetVMMainBase(VMMainBase vmMain)
        {
            _vmMain = vmMain;
            DataContext = vmMain;
        }

        /// <summary>
        /// Connects the window to its view model and lets that show the first page. False when no
        /// view model is set or it failed.
        /// </summary>
        public virtual bool Init()
        {
            if (_vmMain == null)
                return false;
            _vmMain.ChangeViewContent -= OnBaseChangeViewContent;
            _vmMain.ChangeWindowState -= OnBaseChangeWindowState;
            _vmMain.ChangeViewContent += OnBaseChangeViewContent;
            _vmMain.ChangeWindowState += OnBaseChangeWindowState;
            return _vmMain.Init();
        }

        /// <summary>
        /// Shows the page e.TargetPage in each frame whose factory makes it; ErrorCode is 0 when
        /// at least one frame shows it.
        /// </summary>
        protected virtual void OnBaseChangeViewContent(object sender, ChangeContentEventArgs e)
        {
            e.ErrorCode = (int)CustomEventArgsError.NotSucessfull;
            if (e.TargetPage == null)
                return;
            foreach (KeyValuePair<Frame, IPageFactory> fp in _framePageFactoryDict)
            {
                Page page = fp.Value.GetPageInstance(e.TargetPage.Value, e.VM);
                if (page == null)
                    continue;
                if (fp.Key.Content != page)
                    fp.Key.Content = page;
                e.ErrorCode = (int)CustomEventArgsError.Sucessfull;
            }
        }

        /// <summary>
        /// Carries out a window request of the view model.
        /// </summary>
        protected virtual void OnBaseChangeWindowState(object sender, CustomEventArgs<WindowControlID> e)
        {
            e.ErrorCode = (int)CustomEventArgsError.Sucessfull;
            switch (e.ID)
            {
                case WindowControlID.Close:
                    _allowWindowClose = true;
                    if (!_isWindowClosing)
                        Close();
                    break;
                case WindowControlID.Maximize:
                    WindowState = WindowState.Maximized;
                    break;
                case WindowControlID.Minimize:
                    WindowState = WindowState.Minimized;
                    break;
                case WindowControlID.Activate:
                    Activate();
                    break;
                case WindowControlID.Focus:
                    Focus();
                    break;
                case WindowControlID.Restore:
                    WindowState = WindowState.Normal;
                    break;
                case WindowControlID.Move:
                    if (System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                        DragMove();
                    break;
                case WindowControlID.ExitApp:
                    if (Application.Current != null)
                        Application.Current.Shutdown();
                    break;
                default:
                    e.ErrorCode = (int)CustomEventArgsError.NotSucessfull;
                    break;
            }
        }

        /// <summary>
        /// Runs on the Closing event: a close the page logic did not ask for is cancelled while
        /// the page logic blocks closing (VMLPageBase.BlockClosing). Derived windows may cancel
        /// the close here as well.
        /// </summary>
        protected virtual void OnClosingBase(object sender, CancelEventArgs e)
        {
            if (!_allowWindowClose && PageLogic != null && PageLogic.IsClosingBlocked())
                e.Cancel = true;
        }

        private void VMainBase_Closing(object sender, CancelEventArgs e)
        {
            _isWindowClosing = true;
            OnClosingBase(sender, e);
            if (e.Cancel)
                _isWindowClosing = false;
        }

        private void VMainBase_Closed(object sender, EventArgs e)
        {
            if (_vmMain != null)
            {
                _vmMain.ChangeViewContent -= OnBaseChangeViewContent;
                _vmMain.ChangeWindowState -= OnBaseChangeWindowState;
            }
            if (_aeroGlass != null)
            {
                _aeroGlass.Dispose();
                _aeroGlass = null;
            }
        }

        /// <summary>
        /// Puts back the background the window had before RestoreTransparentBackground.
        /// </summary>
        public virtual void RestoreNormalBackground()
        {
            if (_normalBackground != null)
                Background = _normalBackground;
        }

        public virtual void RestoreTransparentBackground()
        {
            if (Background != Brushes.Transparent)
                _normalBackground = Background;
            Background = Brushes.Transparent;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = HwndSource.FromHwnd(_hwnd.Handle);
            if (source != null)
                source.AddHook(WindowProc);
        }

        /// <summary>
        /// Window procedure hook; the base reports the taskbar button of the window.
        /// </summary>
        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (WM_TaskbarButtonCreated != 0 && msg == WM_TaskbarButtonCreated)
                ReceivedWMTaskbarButtonCreated();
            return IntPtr.Zero;
        }

        /// <summary>
        /// Called when the shell created the taskbar button of the window (e.g. after an Explorer
        /// restart); derived windows set their taskbar state again here.
        /// </summary>
        protected virtual void ReceivedWMTaskbarButtonCreated()
        {
        }

        public virtual float GetDpiX()
        {
            PresentationSource source = PresentationSource.FromVisual(this);
            return source != null && source.CompositionTarget != null
                ? (float)(96.0 * source.CompositionTarget.TransformToDevice.M11) : 96f;
        }

        public virtual float GetDpiY()
        {
            PresentationSource source = PresentationSource.FromVisual(this);
            return source != null && source.CompositionTarget != null
                ? (float)(96.0 * source.CompositionTarget.TransformToDevice.M22) : 96f;
        }

        /// <summary>
        /// Extends the glass frame of the window from the top over the height of control.
        /// </summary>
        protected bool SetGlasControl(FrameworkElement control)
        {
            if (control == null || _hwnd.Handle == IntPtr.Zero)
                return false;
            if (_aeroGlass == null)
                _aeroGlass = new HelperAeroGlass(this, _hwnd);
            double top = control.ActualHeight > 0 ? control.ActualHeight : control.Height;
            if (double.IsNaN(top))
                top = 0;
            return _aeroGlass.ExtendAeroGlassFrame(new Thickness(0, top, 0, 0));
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegisterWindowMessage(string lpString);

        private static int RegisterTaskbarButtonCreated()
        {
            try
            {
                return RegisterWindowMessage("TaskbarButtonCreated");
            }
            catch (DllNotFoundException)
            {
                return 0;
            }
            catch (EntryPointNotFoundException)
            {
                return 0;
            }
        }
    }
}
