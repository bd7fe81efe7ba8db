/*
 * Turns a WPF MessageBoxImage value into an image for binding by choosing an ImagesEnum entry and
 * returning what ImageLoaderExt provides. A null value or one of another type gives null, and
 * converting back is refused.
 */
using System;
using System.Windows.Data;
using ObmeRia.View.Helper;
using System.Windows;

namespace DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN
{
    public class ConverterMessageBoxImageEnum2Image : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            if (value is MessageBoxImage)
            {
                MessageBoxImage msgBoxImg = (MessageBoxImage)value;
                var image = new ImageLoaderExt();
                // WPF gives several names the same value, so Hand also covers Error and Stop,
                // Exclamation covers Warning, and Asterisk covers Information. None and any other
                // value leave the loader with no image assigned.
                switch (msgBoxImg)
                {
                    case MessageBoxImage.Hand: 
	                    image.Image = ImagesEnum.AttentionRedLarge;
	                    break;
	                case MessageBoxImage.Exclamation :
	                    image.Image = ImagesEnum.AttentionOrangeLarge;
	                    break;
	                case MessageBoxImage.Asterisk:
		                image.Image = ImagesEnum.OperatorAnsagehinweis;
                        break;
	                case MessageBoxImage.Question:
		                image.Image = ImagesEnum.ConnectionStatus2;
                        break;
                    default:
                        break;
                }
                return image.ProvideValue(null);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
