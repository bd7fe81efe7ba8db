/*
 * Declares a Popup subclass that adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObmeRia.View.Helper
{
    class CustomDropDownMenu : Popup
    {
        public CustomDropDownMenu()
        {
        }
    }
}
