/*
 * Turns a numeric size into a top margin that shrinks by one eighth of that size. For example, 40
 * gives 5 − 5 = 0, so Thickness(0, 0, 0, 10). Non-double values yield a zero margin, and
 * ConvertBack is unsupported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BELVOLIA.Pages.PageSettings
{
    public class ConverterSizeToMargin : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if( !( value is double ) )
                return new Thickness( 0, 0, 0, 0);

            var offset = (double) value / 8;



            return new Thickness( 0, 5 + offset * ( -1), 0, 10);
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }
}
