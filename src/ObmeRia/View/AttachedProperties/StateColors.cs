/*
 * Five attached Brush properties for the enabled, disabled, pressed, hover and focus states, each
 * defaulting to Brushes.Black, with static accessors. Nothing here applies them to a control; they
 * only carry brushes for whatever reads them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Media;

namespace ObmeRia.View.AttachedProperties
{
    /// <summary>
    /// Every member is static; instances hold no state.
    /// </summary>
    public class StateColors
    {

        public static readonly DependencyProperty EnabledColor =
                    DependencyProperty.RegisterAttached("EnabledColor", typeof(System.Windows.Media.Brush), typeof(StateColors),
                    new UIPropertyMetadata(Brushes.Black, new PropertyChangedCallback(OnEnabledColorChange)));

        /// <summary>
        /// Markup must use the registered name DisbaledColor exactly as written, matching its
        /// accessors.
        /// </summary>
        public static readonly DependencyProperty DisbaledColor =
                    DependencyProperty.RegisterAttached("DisbaledColor", typeof(System.Windows.Media.Brush), typeof(StateColors),
                    new UIPropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty PressedColor =
                    DependencyProperty.RegisterAttached("PressedColor", typeof(System.Windows.Media.Brush), typeof(StateColors),
                    new UIPropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty HoverColor =
                    DependencyProperty.RegisterAttached("HoverColor", typeof(System.Windows.Media.Brush), typeof(StateColors),
                    new UIPropertyMetadata(Brushes.Black));
        /// <summary>
        /// Like the other four properties, it falls back to Brushes.Black when no value is set on
        /// the element.
        /// </summary>
        public static readonly DependencyProperty FocusColor =
                    DependencyProperty.RegisterAttached("FocusColor", typeof(System.Windows.Media.Brush), typeof(StateColors),
                    new UIPropertyMetadata(Brushes.Black));

        /// <summary>
        /// Receives every change of EnabledColor but has an empty body, so a new brush has no
        /// effect beyond being stored.
        /// </summary>
        private static void OnEnabledColorChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Getters cast the stored value to Brush; because of the black default they return null
        /// only if null was set explicitly.
        /// </summary>
        public static System.Windows.Media.Brush GetEnabledColor(DependencyObject obj)
        {
            return (System.Windows.Media.Brush)obj.GetValue(EnabledColor);
        }

        public static void SetEnabledColor(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(EnabledColor, value);
        }

        public static System.Windows.Media.Brush GetDisbaledColor(DependencyObject obj)
        {
            return (System.Windows.Media.Brush)obj.GetValue(DisbaledColor);
        }

        public static void SetDisbaledColor(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(DisbaledColor, value);
        }


        public static System.Windows.Media.Brush GetPressedColor(DependencyObject obj)
        {
            return (System.Windows.Media.Brush)obj.GetValue(PressedColor);
        }

        public static void SetPressedColor(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(PressedColor, value);
        }

        public static System.Windows.Media.Brush GetHoverColor(DependencyObject obj)
        {
            return (System.Windows.Media.Brush)obj.GetValue(HoverColor);
        }

        public static void SetHoverColor(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(HoverColor, value);
        }


        public static System.Windows.Media.Brush GetFocusColor(DependencyObject obj)
        {
            return (System.Windows.Media.Brush)obj.GetValue(FocusColor);
        }

        public static void SetFocusColor(DependencyObject obj, System.Windows.Media.Brush value)
        {
            obj.SetValue(FocusColor, value);
        }
    }
}
