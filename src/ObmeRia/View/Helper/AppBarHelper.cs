using System.Drawing;
using System.Windows.Forms;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Where the taskbar is: the part of the primary screen outside its working area.
    /// </summary>
    public static class AppBarHelper
    {
        /// <summary>
        /// The taskbar's rectangle in pixels; an empty rectangle when it hides itself.
        /// </summary>
        public static Rectangle GetTaskBarPosition()
        {
            Screen screen = Screen.PrimaryScreen;
            Rectangle bounds = screen.Bounds;
            Rectangle work = screen.WorkingArea;
            if (work.Top > bounds.Top)
                return new Rectangle(bounds.Left, bounds.Top, bounds.Width, work.Top - bounds.Top);
            if (work.Bottom < bounds.Bottom)
                return new Rectangle(bounds.Left, work.Bottom, bounds.Width, bounds.Bottom - work.Bottom);
            if (work.Left > bounds.Left)
                return new Rectangle(bounds.Left, bounds.Top, work.Left - bounds.Left, bounds.Height);
            if (work.Right < bounds.Right)
                return new Rectangle(work.Right, bounds.Top, bounds.Right - work.Right, bounds.Height);
            return Rectangle.Empty;
        }
    }
}
