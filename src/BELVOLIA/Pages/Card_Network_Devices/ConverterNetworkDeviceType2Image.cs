using System;
using System.Windows.Data;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;


namespace BELVOLIA.Pages.Card_Network_Devices
{
    /// <summary>
    /// The icon of a network device by its type, or the icon the user chose for it.
    /// </summary>
    public class ConverterNetworkDeviceType2Image : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            VMDNetworkDevice device = value as VMDNetworkDevice;
            if (null == device)
                return null;
            ImageLoaderExt imageLoader = new ImageLoaderExt();
            imageLoader.Image = HelperNetworkDevice2ImageEnum.NetworkDevice2ImageEnum(device, true);
            return imageLoader.ProvideValue(null);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
