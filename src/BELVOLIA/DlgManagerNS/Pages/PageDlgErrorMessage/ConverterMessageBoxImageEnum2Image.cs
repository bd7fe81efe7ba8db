/*
 * Turns a WPF MessageBoxImage value into an image for binding, and supports one direction only.
 */
using ObmeRia.View.Helper;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DlgManagerNS.Pages.PageDlgErrorMessage
{
    public class ConverterMessageBoxImageEnum2Image : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Any other value type yields null, as does a null value.
            if (value is System.Windows.MessageBoxImage)
            {
                System.Windows.MessageBoxImage tempValue = (System.Windows.MessageBoxImage)value;
                ImageLoaderExt retValue = new ImageLoaderExt();
                switch (tempValue)
                {
                    // Hand shares its value with Error and Stop, Exclamation with Warning, and
                    // Asterisk with Information, so those aliases map to the same images.
                    case System.Windows.MessageBoxImage.Hand:
                        retValue.Image = ImagesEnum.Error128;
                        break;
                    case System.Windows.MessageBoxImage.Exclamation:
                        retValue.Image = ImagesEnum.Warning128;
                        break;
                    case System.Windows.MessageBoxImage.Asterisk:
                        retValue.Image = ImagesEnum.Information128;
                        break;
                    case System.Windows.MessageBoxImage.Question:
                        retValue.Image = ImagesEnum.Question128;
                        break;
                    // None and unlisted values leave Image unset, and ProvideValue is still called
                    // on the empty loader.
                    case System.Windows.MessageBoxImage.None:
                        break;
                    default:
                        break;
                }
                return retValue.ProvideValue(null);
            }

            return null;

        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter; a write-back throws.
            throw new NotSupportedException();
        }
    }
}
