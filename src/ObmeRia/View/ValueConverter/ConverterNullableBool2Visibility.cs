/*
 * Maps a bool? to Visibility: true becomes Visible and false becomes Hidden, and the parameter
 * "reverse" swaps them. Hidden keeps the element's layout space, unlike Collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace ObmeRia.View.ValueConverter {

    public class ConverterNullableBool2Visibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the exact, case-sensitive string "reverse" swaps the mapping. Any other
            // parameter, or none, keeps true as Visible.
            string customPara = parameter as String;

            Visibility visibilityTrue = Visibility.Visible;
            Visibility visibilityFalse = Visibility.Hidden;

            // Mapping wird von optional 'reverse' beeinflußt
            if ((customPara != null) && customPara.Equals("reverse"))
            {
                visibilityTrue = Visibility.Hidden;
                visibilityFalse = Visibility.Visible;
            }

            // A null value does not pass this type test, so it returns null rather than the false
            // visibility, as any non-bool value does.
            if (value is Nullable<bool>)
            {
                Nullable<bool> converterNullableBoolValue = value as Nullable<bool>;

                if (converterNullableBoolValue.HasValue)
                {
                    if (converterNullableBoolValue == true)
                    {
                        return visibilityTrue;
                    }
                }

                return visibilityFalse;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
