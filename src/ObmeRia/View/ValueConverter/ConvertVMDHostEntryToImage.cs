using System;
using System.Globalization;
using System.Windows.Data;
using Fendavel.MInfraIS2.Info;
using ObmeRia.MView;
using ObmeRia.View.Helper;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The image of how a host of the router is connected, from its interface type.
    /// </summary>
    public class ConvertVMDHostEntryToImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VMDHostEntry entry = value as VMDHostEntry;
            if (entry == null)
                return null;
            ImagesEnum image;
            switch (entry.InterfaceType)
            {
                case HostsInterfaceTyp.ETHERNET:
                    image = ImagesEnum.OM2_devices_netzwerk_icon_lan;
                    break;
                case HostsInterfaceTyp.WLAN:
                    image = ImagesEnum.OM2_devices_netzwerk_icon_wlan;
                    break;
                case HostsInterfaceTyp.USB:
                    image = ImagesEnum.OM2_devices_netzwerk_icon_usb;
                    break;
                case HostsInterfaceTyp.HOMEPLUG:
                    image = ImagesEnum.OM2_devices_netzwerk_icon_homeplug_stromleitung;
                    break;
                case HostsInterfaceTyp.HOMEPNA:
                    image = ImagesEnum.OM2_devices_netzwerk_icon_homeplug_telefonleitung;
                    break;
                default:
                    image = ImagesEnum.OM2_devices_netzwerk_icon_connection_unknown;
                    break;
            }
            return ImageLoaderExt.GetImageFromEnum(image);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
