/*
 * Declares a templated control with two dependency properties, a tooltip text and a three-valued
 * State, and no logic beyond storing them; its appearance comes from a style.
 */
#region USING_DIRECTIVES

using System.Windows;
using System.Windows.Controls;

#endregion

namespace ObmeRia.View.Controls
{
    public class TrafficLightLed : Control
    {
        #region PUBLIC_STATIC_FIELDS

        public static readonly DependencyProperty ToolTipTextProperty;

        public static readonly DependencyProperty StateProperty;

        #endregion

        #region PUBLIC_PROPERTIES

        public string ToolTipText
        {
            get { return GetValue(TrafficLightLed.ToolTipTextProperty) as string; }
            set { SetValue(TrafficLightLed.ToolTipTextProperty, value); }
        }

        public bool? State
        {
            // Reading with as bool? gives null both when the property is unset and when it holds a
            // non-bool value.
            get { return GetValue(TrafficLightLed.StateProperty) as bool?; }
            set { SetValue(TrafficLightLed.StateProperty, value); }
        }

        #endregion

        #region PUBLIC_CTOR

        static TrafficLightLed()
        {
            TrafficLightLed.ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(TrafficLightLed));
            TrafficLightLed.StateProperty = DependencyProperty.Register("State", typeof(bool?), typeof(TrafficLightLed));
            // Overriding the default style key makes WPF look up this control's style under its
            // own type instead of Control's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TrafficLightLed), new FrameworkPropertyMetadata(typeof(TrafficLightLed)));
        }
        #endregion
    }
}
