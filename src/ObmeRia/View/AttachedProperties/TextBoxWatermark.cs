/*
 * Shows placeholder text in a TextBox by writing the watermark string into Text itself and
 * painting it in the watermark brush. Setting WatermarkText fills the box. IsWatermarkEnabled
 * hooks handlers that clear the placeholder on focus, put it back when the box is left empty, and
 * restore the normal foreground once real text appears. The normal foreground is kept in one
 * static field shared by every text box.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;


namespace ObmeRia.View.AttachedProperties
{
    public class TextBoxWatermark
    {
        /// <summary>
        /// Registered with ThreeStateBtn as owner and no default, so an unset value reads null and
        /// GetWatermarkColor falls back to a fixed brush.
        /// </summary>
        public static readonly DependencyProperty WatermarkColorProperty
         = DependencyProperty.Register("WatermarkColor",
             typeof(Brush), typeof(ThreeStateBtn));

        public static readonly DependencyProperty IsWatermarkEnabled =
           DependencyProperty.RegisterAttached("IsWatermarkEnabled", typeof(bool),
           typeof(TextBoxWatermark), new UIPropertyMetadata(false, OnIsWatermarkEnabled));

        public static readonly DependencyProperty WatermarkText = DependencyProperty.RegisterAttached("WatermarkText",
                   typeof(string), typeof(TextBoxWatermark), new UIPropertyMetadata(string.Empty,
                       new PropertyChangedCallback(OnWatermarkTextChanged)));



        /// <summary>
        /// Shared by all text boxes. Each WatermarkText change overwrites it with that box's
        /// foreground, and the handlers restore whatever was captured last.
        /// </summary>
        private static Brush originForeground;

        /// <summary>
        /// Returns the element's brush, or, when none is set, a new brush parsed from "#FFc3c3c3"
        /// on each call.
        /// </summary>
        public static Brush GetWatermarkColor(DependencyObject obj)
        {

            Brush _tmpVal = (Brush)obj.GetValue(WatermarkColorProperty);

            if (_tmpVal == null)
            {
                _tmpVal = (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#FFc3c3c3"));
            }

            return _tmpVal;

        }

        public static void SetWatermarkColor(DependencyObject obj, Brush value)
        {
            obj.SetValue(WatermarkColorProperty, value);
        }

        public static string GetWatermarkText(DependencyObject obj)
        {
            return (string)obj.GetValue(WatermarkText);
        }

        public static void SetWatermarkText(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkText, value);
        }

        public static bool GetIsWatermarkEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsWatermarkEnabled);
        }

        public static void SetIsWatermarkEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsWatermarkEnabled, value);
        }

        /// <summary>
        /// Replaces the box's current Text with the new watermark, whatever was typed. The
        /// foreground is saved before it is recoloured; in the reverse order the watermark brush
        /// would be saved as the original.
        /// </summary>
        private static void OnWatermarkTextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TextBox;

            if (tb != null)
            {
                tb.Text = (string)e.NewValue;
                originForeground = tb.Foreground;
                tb.Foreground = GetWatermarkColor(tb);
            }

        }



        /// <summary>
        /// True attaches the three handlers and false detaches them.
        /// </summary>
        private static void OnIsWatermarkEnabled(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TextBox;

            if (tb != null)
            {
                if ((bool)e.NewValue)
                {
                    tb.GotFocus += OnInputTextBoxGotFocus;
                    tb.LostFocus += OnInputTextBoxLostFocus;
                    tb.TextChanged += Tb_TextChanged;
                }
                else
                {
                    tb.GotFocus -= OnInputTextBoxGotFocus;
                    tb.LostFocus -= OnInputTextBoxLostFocus;
                    tb.TextChanged -= Tb_TextChanged;
                }
            }

        }

        /// <summary>
        /// Restores the saved foreground once the text no longer equals the watermark, provided a
        /// foreground was captured and is not already in use. Text equal to the watermark keeps the
        /// watermark brush.
        /// </summary>
        private static void Tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = e.OriginalSource as TextBox;

            if (tb != null)
            {
                if (tb.Text != GetWatermarkText(tb) && originForeground != null && tb.Foreground != originForeground)
                {
                    tb.Foreground = originForeground;
                }
            }
        }

        /// <summary>
        /// A null or empty box gets the watermark text and brush back. The saved foreground is left
        /// as it was, so OnInputTextBoxGotFocus can restore it later.
        /// </summary>
        private static void OnInputTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox myTextBox = e.OriginalSource as TextBox;
            if (myTextBox != null)
            {
                if (string.IsNullOrEmpty(myTextBox.Text))
                {
                    myTextBox.Text = GetWatermarkText(myTextBox);
                    myTextBox.Foreground = GetWatermarkColor(myTextBox);
                }
            }
        }

        /// <summary>
        /// Any text equal to the watermark, including the same words typed by the user, is treated
        /// as the placeholder and cleared. Opacity is then reset to 1 and the saved foreground
        /// restored.
        /// </summary>
        private static void OnInputTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox myTextBox = e.OriginalSource as TextBox;
            if (myTextBox != null)
            {
                if (myTextBox.Text == GetWatermarkText(myTextBox))
                {

                    myTextBox.Text = string.Empty;
                    myTextBox.Opacity = 1;
                    if (originForeground != null)
                        myTextBox.Foreground = originForeground;

                }
            }
        }
    }
}
