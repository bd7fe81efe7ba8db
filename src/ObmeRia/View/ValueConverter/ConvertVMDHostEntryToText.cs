using System;
using System.Globalization;
using System.Windows.Data;
using Fendavel.MInfraIS2.Info;
using ObmeRia.MView;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// How a host of the router is connected (LAN, WLAN, USB, powerline ...), from its interface
    /// type.
    /// </summary>
    public class ConvertVMDHostEntryToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VMDHostEntry entry = value as VMDHostEntry;
            if (entry == null)
                return null;
            switch (entry.InterfaceType)
            {
                case HostsInterfaceTyp.ETHERNET:
                    return "LAN";
                case HostsInterfaceTyp.WLAN:
                    return "WLAN";
                case HostsInterfaceTyp.USB:
                    return "USB";
                case HostsInterfaceTyp.HOMEPLUG:
                    return "Stromleitung";
                case HostsInterfaceTyp.HOMEPNA:
                    return "Telefonleitung";
                default:
                    return "Unbekannt";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
