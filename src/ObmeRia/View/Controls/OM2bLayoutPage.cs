using System.Windows.Media;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Root element of the pages of the newer (OM2b) layout: a LayoutPage that is transparent, so
    /// the page background shows through.
    /// </summary>
    public class OM2bLayoutPage : LayoutPage
    {
        public OM2bLayoutPage()
            : base()
        {
            Background = Brushes.Transparent;
        }
    }
}
