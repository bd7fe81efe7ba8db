/*
 * Declares a plain bool attached flag, default false and with no change callback. Setting it only
 * stores a value for bindings and styles to read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

namespace ObmeRia.View.AttachedProperties
{
    public static class InputControlHasErrorAP
    {

        public static readonly DependencyProperty InputControlHasErrorProperty =
            DependencyProperty.RegisterAttached("InputControlHasError", typeof(bool), typeof(InputControlHasErrorAP));

        public static bool GetInputControlHasError(DependencyObject obj)
        {
            return (bool)obj.GetValue(InputControlHasErrorProperty);
        }

        public static void SetInputControlHasError(DependencyObject obj, bool value)
        {
            obj.SetValue(InputControlHasErrorProperty, value);
        }


    }
}
