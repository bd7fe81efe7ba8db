using System.Windows;
using System.Windows.Media;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// A half transparent gray window laid over the owner while a child dialog is shown on top of
    /// it, so the owner looks disabled. The result is the child dialog's.
    /// </summary>
    public class WndGrayBackground : Window, IWndGrayBackground
    {
        private readonly IWndGrayBackgroundChild _child;

        private WndGrayBackground(IWndGrayBackgroundChild child)
        {
            _child = child;
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0x80, 0x80, 0x80));
        }

        public static WndGrayBackground GetInstance(IWndGrayBackgroundChild child)
        {
            return new WndGrayBackground(child);
        }

        /// <summary>
        /// Covers owner (or the work area without one), shows the child dialog over it and closes
        /// again when the child is done.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            if (owner != null && owner.IsLoaded)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.Manual;
                if (owner.WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    Left = owner.Left;
                    Top = owner.Top;
                    Width = owner.ActualWidth;
                    Height = owner.ActualHeight;
                }
            }
            else
            {
                Rect area = SystemParameters.WorkArea;
                Left = area.Left;
                Top = area.Top;
                Width = area.Width;
                Height = area.Height;
            }

            Show();
            try
            {
                return _child != null ? _child.ShowDialog(this) : null;
            }
            finally
            {
                Close();
            }
        }
    }
}
