/*
 * Binding converter that turns a width into a ScrollBarVisibility, allowing automatic scrolling
 * only below a limit passed as the converter parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVOLIA.Shared.View.ValueConverter
{
    /// <summary>
    /// Konvertiert die Fenstergröße in die Sichtbarkeit der ScrollBar
    /// </summary>
    [ValueConversion(typeof(double), typeof(ScrollBarVisibility))]
    public class ConverterScrollSizeWidth2Scrollbarvisibility : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double and the parameter a numeric string, or the cast or
            // Parse throws. Parse uses the current culture, not the culture argument. With
            // parameter "800", width 799.5 gives Auto and 800 gives Disabled.
            var windowWidth = (double)value;
            var limit = double.Parse((string)parameter);
            if(windowWidth < limit)
                return ScrollBarVisibility.Auto;

            return ScrollBarVisibility.Disabled;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
