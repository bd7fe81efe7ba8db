using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Check box of the newer (OM2b) layout: its content wraps, and a click on the text toggles
    /// it like a click on the box.
    /// </summary>
    public class OM2BCheckBox : CheckBox
    {
        public OM2BCheckBox()
        {
            VerticalContentAlignment = VerticalAlignment.Center;
            Resources.Add(typeof(TextBlock), new Style(typeof(TextBlock)) { Setters = { new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap) } });
        }
    }
}
