using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Second row of the top navigation: its entries side by side, SelectionIndex the selected
    /// one (-1 none).
    /// </summary>
    public class SecondaryTopNavigation : ListBox
    {
        public SecondaryTopNavigation()
        {
            SelectionMode = SelectionMode.Single;
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        public int SelectionIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }
    }
}
