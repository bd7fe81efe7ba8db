/*
 * Attached properties that position dialog windows and coordinate them with the application's main
 * window. Setting IsKeeponScreenEnabled or overlayPerentwindow to true hooks one shared Loaded
 * handler. That handler centers the dialog over the main window, can snapshot the owner into
 * ImageForOverlay and set showOverlay on it, and can pull the dialog back onto a screen. A static
 * OverlayWindowCount, shared by every window, counts overlay dialogs between their Loaded and
 * Closed events. It decides when the snapshot is taken and when showOverlay is cleared.
 * HideWindowBelow separately fades the main window's other owned windows and restores them when
 * the marked window starts closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Security.Cryptography;

using Microsoft.Win32;
using MWindowsFormsHlp;

namespace ObmeRia.View.AttachedProperties
{
    /// <summary>
    /// Every member is static, so the counter and the handlers are shared by every window in the
    /// application.
    /// </summary>
    public class Dialoghelper
    {
        #region Keep On Screen Area
        /// <summary>
        /// Attached bool, default false; true on a Window makes Win_Loaded check and correct its
        /// position once it loads.
        /// </summary>
        public static readonly DependencyProperty IsKeeponScreenEnabled =
            DependencyProperty.RegisterAttached("IsKeeponScreenEnabled",typeof(bool),
                                                typeof(Dialoghelper),
                                                new UIPropertyMetadata(false, new PropertyChangedCallback(OnIsKeeponScreenEnabled)));

        public static bool GetIsKeeponScreenEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsKeeponScreenEnabled);
        }

        public static void SetIsKeeponScreenEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsKeeponScreenEnabled, value);
        }

        /// <summary>
        /// Only a true value acts. Removing the handler before adding it keeps a single
        /// subscription, even when this property and overlayPerentwindow both hook the same
        /// Win_Loaded.
        /// </summary>
        private static void OnIsKeeponScreenEnabled(object sender, DependencyPropertyChangedEventArgs e)
        {
            var win = sender as Window;
            
            if ((bool)e.NewValue)
            {
                win.Loaded -= Win_Loaded;
                win.Loaded += Win_Loaded;
            }
        }
        #endregion

        #region Leave Overlay Area
        public static readonly DependencyProperty overlayPerentwindow =
            DependencyProperty.RegisterAttached("overlayPerentwindow", typeof(bool),
                                                typeof(Dialoghelper),
                                                new UIPropertyMetadata(false, new PropertyChangedCallback(OnoverlayPerentwindow)));
        /// <summary>
        /// Incremented in Win_Loaded for each overlay dialog and decremented in Win_ClosedOverlay.
        /// A value of 0 marks the first overlay, when the snapshot is taken, and the last close,
        /// when showOverlay is cleared.
        /// </summary>
        private static int OverlayWindowCount = 0;

        public static bool GetoverlayPerentwindow(DependencyObject obj)
        {
            return (bool)obj.GetValue(overlayPerentwindow);
        }

        public static void SetoverlayPerentwindow(DependencyObject obj, bool value)
        {
            obj.SetValue(overlayPerentwindow, value);
        }

        /// <summary>
        /// Hooks Win_Loaded, where the overlay is set up, and Win_ClosedOverlay, which lowers the
        /// count again. Each handler is removed first, so repeated true values leave one
        /// subscription.
        /// </summary>
        private static void OnoverlayPerentwindow(object sender, DependencyPropertyChangedEventArgs e)
        {
            var win = sender as Window;

            if ((bool)e.NewValue)
            {
               win.Loaded -= Win_Loaded;
               win.Loaded += Win_Loaded;

               win.Closed -= Win_ClosedOverlay;
               win.Closed += Win_ClosedOverlay;
            }
        }

        /// <summary>
        /// Set to true on the owner of an overlay dialog and back to false on the main window. Its
        /// change callback is empty, so the value only matters to whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty showOverlay =
            DependencyProperty.RegisterAttached("showOverlay", typeof(bool),
                                                typeof(Dialoghelper),
                                                new UIPropertyMetadata(false, new PropertyChangedCallback(OnshowOverlay)));

        public static bool GetshowOverlay(DependencyObject obj)
        {
            return (bool)obj.GetValue(showOverlay);
        }

        public static void SetshowOverlay(DependencyObject obj, bool value)
        {
            obj.SetValue(showOverlay, value);
        }

        /// <summary>
        /// Receives the brush made by ConvertWindowContentToImageBrush; the default is null and its
        /// change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ImageForOverlay =
            DependencyProperty.RegisterAttached("ImageForOverlay", typeof(System.Windows.Media.ImageBrush),
                                                typeof(Dialoghelper),
                                                new UIPropertyMetadata(null, new PropertyChangedCallback(OnImageForOverlay)));

        public static System.Windows.Media.ImageBrush GetImageForOverlay(DependencyObject obj)
        {
            return (System.Windows.Media.ImageBrush)obj.GetValue(ImageForOverlay);
        }

        public static void SetImageForOverlay(DependencyObject obj, System.Windows.Media.ImageBrush value)
        {
            obj.SetValue(ImageForOverlay, value);
        }
        
        private static void OnImageForOverlay(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Hide Windows Below
        /// <summary>
        /// Attached bool; true on a window fades the other windows owned by the main window. The
        /// flag also marks where Win_ClosingShowWindows stops restoring them.
        /// </summary>
        public static readonly DependencyProperty HideWindowBelow =
            DependencyProperty.RegisterAttached("HideWindowBelow", typeof(bool),
                                                typeof(Dialoghelper),
                                                new UIPropertyMetadata(false, new PropertyChangedCallback(OnHideWindowBelow)));

        public static bool GetHideWindowBelow(DependencyObject obj)
        {
            return (bool)obj.GetValue(HideWindowBelow);
        }

        public static void SetHideWindowBelow(DependencyObject obj, bool value)
        {
            obj.SetValue(HideWindowBelow, value);
        }

        private static List<Window> HideWindowsBelowList = new List<Window>();

        /// <summary>
        /// Acts only on a true value for a Window sender. The Closing hook is added only when the
        /// main window already owns windows, and every owned window except the sender goes to
        /// opacity 0.01.
        /// </summary>
        private static void OnHideWindowBelow(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool _newVal = (bool)e.NewValue;
            Window _windowHide = (sender as Window);
            Window _mainWindow = System.Windows.Application.Current.MainWindow;
            if (_windowHide != null)
            {
                if (_newVal == true)
                {
                    if(_mainWindow.OwnedWindows.Count > 0)
                        _windowHide.Closing += new System.ComponentModel.CancelEventHandler(Win_ClosingShowWindows);
                    foreach (Window _win in _mainWindow.OwnedWindows)
                        if(_win != sender)
                            _win.Opacity = 0.01;
                }
            }
        }

        /// <summary>
        /// Unhooks itself, then walks the main window's owned windows from last to first, setting
        /// each one's opacity back to 1. It stops after the first window that itself has
        /// HideWindowBelow set. Example with owned windows A, B (marked), C, D (marked, closing): D
        /// is skipped, C and B return to 1, the loop breaks at B, and A stays faded as B left it.
        /// An exception from one window is swallowed and the walk goes on.
        /// </summary>
        private static void Win_ClosingShowWindows(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (sender as Window).Closing -= new System.ComponentModel.CancelEventHandler(Win_ClosingShowWindows);
            Window _mainWindow = System.Windows.Application.Current.MainWindow;
            for (int _i = _mainWindow.OwnedWindows.Count - 1; 0 <= _i; _i--)
            {
                Window win = _mainWindow.OwnedWindows[_i];
                try
                {

                    if (sender == win)
                        continue;

                    win.Opacity = 1;

                    if (GetHideWindowBelow(win) == true)
                        break;
                }
                catch (Exception)
                {
                }          
            }
        }
        #endregion

        private static void OnshowOverlay(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Removes both hooks so the window is not counted again, then lowers the shared count.
        /// showOverlay is cleared on the main window once the count reaches 0 or the main window
        /// owns no windows.
        /// </summary>
        private static void Win_ClosedOverlay(object sender, EventArgs e)
        {
            (sender as Window).Loaded -= Win_Loaded;
            (sender as Window).Closed -= Win_ClosedOverlay;

            OverlayWindowCount += -1;

            var win = System.Windows.Application.Current.MainWindow;
           
            if (win != null)
            {
                if (OverlayWindowCount == 0 || win.OwnedWindows.Count == 0)
                {
                   
                    win.SetValue(Dialoghelper.showOverlay, false);
                }
            }           
        }

        /// <summary>
        /// Centers the window over the main window, not its Owner, using the main window's Width
        /// and Height and this window's rendered size, then moves it down by half the caption
        /// height. Example: main Left 100, Width 1000, Top 50, Height 800, dialog 400 by 300,
        /// caption height 23. Left = 100 + 300 = 400, and Top = 50 + 250 + 11 = 311, because the
        /// caption height is cast to int before the integer division.
        /// </summary>
        private static void Win_Loaded(object sender, RoutedEventArgs e)
        {
            var win = (sender as Window);
            var win1 = System.Windows.Application.Current.MainWindow;

            int _caption = (int)System.Windows.SystemParameters.WindowCaptionHeight / 2;

            win.Left = win1.Left + (win1.Width - win.ActualWidth) / 2;
            win.Top = win1.Top + (win1.Height - win.ActualHeight) / 2 + _caption;

            Rect rectScreen = new Rect(); 

            if (win != null)
            {
                // The snapshot is taken before the count is raised, because
                // SetOverlayImageForWindow captures only while the count is still 0.
                if (GetoverlayPerentwindow(win) == true)
                {
                    SetOverlayImageForWindow(win.Owner);
                    OverlayWindowCount += 1;

                    win.Owner.SetValue(Dialoghelper.showOverlay, true);
                }
                
                // WPF positions are in 1/96-inch units, so they are scaled by device DPI over 96
                // to get the pixel rectangle ScreenHelper checks, and any corrected rectangle is
                // scaled back. Example at 144 DPI: the ratio is 1.5, so Left 1000 becomes 1500
                // pixels, and a corrected left of 1200 pixels becomes 800.
                if(  GetIsKeeponScreenEnabled(win) == true)
                {
                   
                    win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var parentWin = win.Owner;
                    var wi_windowInteropHelpernteropHelper = new System.Windows.Interop.WindowInteropHelper(win);

                    // A GDI+ Graphics on the window handle supplies the DPI of the device the
                    // window is on.
                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(wi_windowInteropHelpernteropHelper.Handle);

                    double wi_advDpux = graphics.DpiX;
                    double wi_advDpuy = graphics.DpiY;
                    double wi_dpiRatex = wi_advDpux / 96;
                    double wi_dpiRatey = wi_advDpuy / 96;

                    var tmpRect = new Rect((int)((double)win.Left * wi_dpiRatex), (int)((double)win.Top * wi_dpiRatey), (int)((double)win.ActualWidth * wi_dpiRatex), (int)((double)win.ActualHeight * wi_dpiRatey));

                    if (ScreenHelper.IsRectOutOfScreen(tmpRect, out rectScreen))
                    {
                        win.Left = (int)((double)rectScreen.Left / wi_dpiRatex);
                        win.Top = (int)((double)rectScreen.Top / wi_dpiRatey);
                    }
                }
            }                     
        }
        
        

        /// <summary>
        /// Captures the owner only for the first overlay dialog, and only when the main window owns
        /// exactly one window; later dialogs leave ImageForOverlay unchanged.
        /// </summary>
        private static void SetOverlayImageForWindow(Window win)
        {
           var win1 = System.Windows.Application.Current.MainWindow;

            if (win1 != null)
            {
                if (OverlayWindowCount == 0 && win1.OwnedWindows.Count == 1)
                {
                  
                    var _imagebrsh = ConvertWindowContentToImageBrush(win);
                    win.SetValue(Dialoghelper.ImageForOverlay, _imagebrsh);
                }
               
            }
        }

        /// <summary>
        /// Returns null when the window is null or its content is not a Grid. Otherwise the grid is
        /// drawn at the origin, through a VisualBrush into a DrawingVisual, then rendered into a
        /// Pbgra32 bitmap. The bitmap is sized in device pixels and tagged with the device DPI, so
        /// it has full pixel detail yet keeps the grid's logical size. Example: an 800 by 600 grid
        /// at 120 DPI gives a ratio of 1.25 and a 1000 by 750 pixel bitmap.
        /// </summary>
        private static ImageBrush ConvertWindowContentToImageBrush(Window win) 
        {
            if (win == null)
                return null;

            var _grd = (win.Content as Grid);
           
            if(_grd != null)
            {
                var wi_windowInteropHelpernteropHelper = new System.Windows.Interop.WindowInteropHelper(win);

                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(wi_windowInteropHelpernteropHelper.Handle);

                double wi_advDpux = graphics.DpiX;
                double wi_advDpuy = graphics.DpiY;
                double wi_dpiRatex = wi_advDpux / 96;
                double wi_dpiRatey = wi_advDpuy / 96;

 
                var rtb = new RenderTargetBitmap((int)(_grd.ActualWidth * wi_dpiRatex), (int)(_grd.ActualHeight *wi_dpiRatey), wi_advDpux, wi_advDpuy, PixelFormats.Pbgra32);

                VisualBrush sourceBrush = new VisualBrush(_grd);

                sourceBrush.Stretch = Stretch.UniformToFill;
                sourceBrush.AlignmentX = AlignmentX.Left;

                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    dc.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0), _grd.RenderSize));
                }
                rtb.Render(drawingVisual);

                return new ImageBrush(rtb);
            }
            return null;
        }
    }
}
