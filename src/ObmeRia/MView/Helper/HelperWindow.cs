using System;
using System.Windows;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Owner and placement helpers for WPF windows that tolerate owners which are closed or not
    /// shown yet.
    /// </summary>
    public static class HelperWindow
    {
        /// <summary>
        /// Sets owner as the owner of wnd when owner is a shown window other than wnd; true when
        /// it was set.
        /// </summary>
        public static bool SetWndOwnerSafe(Window wnd, Window owner)
        {
            if (wnd == null || owner == null || owner == wnd || !owner.IsLoaded)
                return false;
            try
            {
                wnd.Owner = owner;
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Detaches wnd from its owner; true when it has none afterwards.
        /// </summary>
        public static bool RemoveWndOwnerSafe(Window wnd)
        {
            if (wnd == null)
                return false;
            try
            {
                wnd.Owner = null;
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// The client area of wnd in screen coordinates (device independent units); topLeft is
        /// its upper left corner. Without a window, the work area of the primary screen.
        /// </summary>
        public static Rect GetClientAreaRect(Window wnd, out Point topLeft)
        {
            Rect r = SystemParameters.WorkArea;
            if (wnd != null && wnd.IsLoaded && wnd.Content is UIElement)
            {
                UIElement content = (UIElement)wnd.Content;
                Point screen = content.PointToScreen(new Point(0, 0));
                PresentationSource source = PresentationSource.FromVisual(content);
                if (source != null && source.CompositionTarget != null)
                    screen = source.CompositionTarget.TransformFromDevice.Transform(screen);
                r = new Rect(screen, content.RenderSize);
            }
            topLeft = r.TopLeft;
            return r;
        }

        /// <summary>
        /// True when the window is shown and lies wholly inside the virtual screen.
        /// </summary>
        public static bool IsWindowFullyVisible(Window wnd)
        {
            if (wnd == null || !wnd.IsVisible || wnd.WindowState == WindowState.Minimized)
                return false;
            Rect screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            if (wnd.WindowState == WindowState.Maximized)
                return true;
            return screen.Contains(new Rect(wnd.Left, wnd.Top, wnd.ActualWidth, wnd.ActualHeight));
        }
    }
}
