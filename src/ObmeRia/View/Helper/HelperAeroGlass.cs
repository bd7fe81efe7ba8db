/*
 * Gives a WPF window a glass frame and blur-behind through the desktop window manager, and falls
 * back to solid system colours when composition is off. ExtendAeroGlassFrame must run first, once
 * the window has a native handle. It sets the flag that UpdateGlass checks, so UpdateGlass does
 * nothing unless glass was actually applied. Dispose only drops the window and handle references,
 * and after that UpdateGlass is a no-op.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace ObmeRia.View.Helper
{
    public class HelperAeroGlass : IDisposable
    {
        #region Fields

        private WindowInteropHelper _hwnd;
        private bool _useGlassExt;
        private Window _window;
        #endregion Fields

        #region Constructors

        public HelperAeroGlass(Window window, WindowInteropHelper hwnd)
        {
            _useGlassExt = false;
            _window = window;
            _hwnd = hwnd;
        }

        #endregion Constructors

        #region Methods

        public bool ExtendAeroGlassFrame(Thickness margin)
        {
            if (Win32ApiAeroGlass.DwmIsCompositionEnabled())
            {
                _useGlassExt = true;

                //apply the backgroundcolor attribute from app.xaml
                if (_hwnd.Handle == IntPtr.Zero)
                {
                    // A zero handle means the native window has not been created yet, so there is
                    // nothing to extend the frame into.
                    throw new InvalidOperationException(
                            "BaseWindow: No hwnd for frame extend");
                }

                // Both the WPF background and the HwndSource render target must be transparent, or
                // they paint over the glass extended beneath them.
                _window.Background = Brushes.Transparent;
                HwndSource.FromHwnd(_hwnd.Handle).CompositionTarget.
                                        BackgroundColor = Colors.Transparent;

                Win32ApiAeroGlass.MARGINS m = new Win32ApiAeroGlass.MARGINS(margin);
                Win32ApiAeroGlass.DwmExtendFrameIntoClientArea(_hwnd.Handle, ref m);
            }
            else
            {
              _window.Background = SystemColors.ActiveBorderBrush;
              HwndSource.FromHwnd(_hwnd.Handle).CompositionTarget.
                  BackgroundColor = SystemColors.ActiveBorderColor;
            }
            // Returns true on both branches; failure only shows up as an exception.
            return true;
        }

        public void UpdateGlass()
        {
            if (_useGlassExt == true && _hwnd != null)
            {
                IntPtr hRgn = IntPtr.Zero;

                //see http://blogs.msdn.com/b/greg_schechter/archive/2007/02/16/stupid-glass-tricks.aspx
                hRgn = Win32ApiAeroGlass.CreateRectRgn(0, 0, (int)_window.ActualWidth, (int)_window.ActualHeight);

                // The region spans the current ActualWidth and ActualHeight truncated to int, so
                // 800.6 x 600.4 gives (0,0,800,600). A resize needs another call for the blur to
                // keep covering the window.
                if (hRgn != IntPtr.Zero)
                {
                    Win32ApiAeroGlass.DWM_BLURBEHIND bh;
                    bh.bEnable = true;
                    bh.dwFlags = (0x00000001 | 0x00000002);
                    bh.hrgnBlur = hRgn;
                    bh.bTransitionOnMaximized = false;

                    Win32ApiAeroGlass.DwmEnableBlurBehindWindow(_hwnd.Handle, ref bh);
                    // The region is created anew on each call and freed right after use, so
                    // repeated updates do not pile up GDI objects.
                    Win32ApiAeroGlass.DeleteObject(hRgn);
                }
            }
        }

        public void Dispose()
        {
            _window = null;
            _hwnd = null;
        }
    }
}
#endregion Methods
