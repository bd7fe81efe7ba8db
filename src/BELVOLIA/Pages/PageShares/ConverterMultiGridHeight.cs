/*
 * Computes a grid row height from two bool bindings: when the first is true the row gets a star
 * share of the remaining space, otherwise it sizes to its content.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BELVOLIA.Pages.PageShares
{
    class ConverterMultiGridHeight : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 2 && (values[0] is bool) && (values[1] is bool))
            {
                bool networkShares = (bool)values[0];
                bool ownPCShare = (bool)values[1];

                if (networkShares)
                    return new GridLength(1, GridUnitType.Star);
                else
                    return GridLength.Auto;
            }

            // Any input that is not exactly two bools yields the integer 0.
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
