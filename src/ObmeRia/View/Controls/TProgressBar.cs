/*
 * Extends the WPF ProgressBar with three dependency properties, two strings and a flag, through
 * which styles and bindings can supply extra display data; the class itself adds no logic beyond
 * the property wrappers.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
    public class TProgressBar : ProgressBar
    {
        public string ValueText
        {
            // The as cast turns a never-set value into null instead of throwing.
            get { return GetValue(ValueTextProperty) as string; }
            set { SetValue(ValueTextProperty, value); }
        }

        public string Description
        {
            get { return GetValue(DescriptionProperty) as string; }
            set { SetValue(DescriptionProperty, value); }
        }

        public bool UseGrayIndicator
        {
            get { return (bool)GetValue(UseGrayIndicatorProperty); }
            set { SetValue(UseGrayIndicatorProperty, value); }
        }

        public static readonly DependencyProperty ValueTextProperty =
            DependencyProperty.Register("ValueText", typeof(string), typeof(TProgressBar));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(TProgressBar));

        /// <summary>
        /// Registered without metadata, so the default is false and the unboxing cast in the getter
        /// never meets null.
        /// </summary>
        public static readonly DependencyProperty UseGrayIndicatorProperty =
            DependencyProperty.Register("UseGrayIndicator", typeof(bool), typeof(TProgressBar));
    }
}
