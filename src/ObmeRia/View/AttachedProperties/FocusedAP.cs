/*
 * Attached property that gives keyboard focus to the element it is set on when it receives a
 * DataBindingFunctionInvokerParameter whose Parameter is true.
 */
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.Windows.Input;

namespace ObmeRia.View.AttachedProperties
{
    public static class FocusedAP
    {

        /// <summary>
        /// Runs only when the stored value changes, so focusing again needs a different value. A
        /// null value, a false Parameter or a target that is not a UIElement does nothing.
        /// Parameter is cast to bool, so it must hold one.
        /// </summary>
        private static void InvokeFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (e.NewValue == null)
                return;

            if ((bool)(e.NewValue as DataBindingFunctionInvokerParameter).Parameter)
            {
                UIElement control = d as UIElement;
                if (control == null)
                {
                    return;
                }
                Keyboard.Focus(control);
            }
        }

        public static readonly DependencyProperty InvokeFocusProperty =
        DependencyProperty.RegisterAttached("InvokeFocus", typeof(DataBindingFunctionInvokerParameter), typeof(FocusedAP), new PropertyMetadata(null, InvokeFocus));

        public static void SetInvokeFocus(DependencyObject d, DataBindingFunctionInvokerParameter value)
        {
            d.SetValue(InvokeFocusProperty, value);
        }

        public static DataBindingFunctionInvokerParameter GetInvokeFocus(DependencyObject d)
        {
            return (DataBindingFunctionInvokerParameter)d.GetValue(InvokeFocusProperty);
        }

    }
}
