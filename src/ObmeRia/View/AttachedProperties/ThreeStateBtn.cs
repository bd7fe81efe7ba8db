/*
 * Five Brush dependency properties for the enabled, disabled, focus, pressed and hover states,
 * with static Get and Set accessors that work on any DependencyObject. They are registered with
 * Register and have no metadata, so they default to null and nothing reacts to changes.
 * TextBoxWatermark also registers its WatermarkColorProperty on this owner type.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media;

namespace ObmeRia.View.AttachedProperties
{
    /// <summary>
    /// The same state names are also registered under StateColors. WPF allows this because each
    /// registration pairs the name with a different owner type.
    /// </summary>
    public class ThreeStateBtn
    {
        /// <summary>
        /// With no default, GetEnabledColor returns null until a brush is set, unlike the black
        /// default in StateColors.
        /// </summary>
        public static readonly DependencyProperty EnabledColorProperty
            = DependencyProperty.Register("EnabledColor",
                typeof(Brush), typeof(ThreeStateBtn));

        public static readonly DependencyProperty DisabledColorProperty 
                    = DependencyProperty.Register("DisabledColor",
                        typeof(Brush), typeof(ThreeStateBtn));

        public static readonly DependencyProperty FocusColorProperty
           = DependencyProperty.Register("FocusColor",
               typeof(Brush), typeof(ThreeStateBtn));

        public static readonly DependencyProperty PressedColorProperty
           = DependencyProperty.Register("PressedColor",
               typeof(Brush), typeof(ThreeStateBtn));

        public static readonly DependencyProperty HoverColorProperty
           = DependencyProperty.Register("HoverColor",
               typeof(Brush), typeof(ThreeStateBtn));
       

        /// <summary>
        /// Each getter casts the stored value to Brush, so an unset property yields null and
        /// callers must handle that.
        /// </summary>
        public static Brush GetEnabledColor(DependencyObject obj)
        {
            return (Brush)obj.GetValue(EnabledColorProperty);
        }

        public static void SetEnabledColor(DependencyObject obj, Brush value)
        {
            obj.SetValue(EnabledColorProperty, value);
        }

        public static Brush GetDisabledColor(DependencyObject obj)
        {
            return (Brush)obj.GetValue(DisabledColorProperty);
        }

        public static void SetDisabledColor(DependencyObject obj, Brush value)
        {
            obj.SetValue(DisabledColorProperty, value);
        }

        public static Brush GetFocusColor(DependencyObject obj)
        {
            return (Brush)obj.GetValue(FocusColorProperty);
        }

        public static void SetFocusColor(DependencyObject obj, Brush value)
        {
            obj.SetValue(FocusColorProperty, value);
        }

        public static Brush GetPressedColor(DependencyObject obj)
        {
            return (Brush)obj.GetValue(PressedColorProperty);
        }

        public static void SetPressedColor(DependencyObject obj, Brush value)
        {
            obj.SetValue(PressedColorProperty, value);
        }

        public static Brush GetHoverColor(DependencyObject obj)
        {
            return (Brush)obj.GetValue(HoverColorProperty);
        }

        public static void SetHoverColor(DependencyObject obj, Brush value)
        {
            obj.SetValue(HoverColorProperty, value);
        }
    }
}
