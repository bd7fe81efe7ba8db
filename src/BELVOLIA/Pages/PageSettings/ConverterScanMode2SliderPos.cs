/*
 * Lets a WPF binding move between a ScanMode value and a slider position; both directions first
 * check the requested target type, then hand the value to ScanSettingsConverter for the number
 * conversion.
 */
using System;
using System.Text;
using System.Windows.Data;
using ObmeRia.Model;

namespace BELVOLIA.Pages.PageSettings
{
    [ValueConversion(typeof(ObmeRia.Model.ScanMode), typeof(int))]
    public class ConverterScanMode2SliderPos : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            // Rejects any target other than Double with an ArgumentException naming the target
            // type, before the value itself is looked at.
            if (targetType != typeof(Double))
                throw new ArgumentException(String.Format(A.R.B(62386), targetType.Name));

            return ScanSettingsConverter.Convert(value);

        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {

            if (targetType != typeof(ScanMode))
                throw new ArgumentException(String.Format(A.R.B(62386), targetType.Name));
            return ScanSettingsConverter.ConvertBack(value);
        }
    }
}
