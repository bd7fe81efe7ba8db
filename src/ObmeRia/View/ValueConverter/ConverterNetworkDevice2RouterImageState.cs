/*
 * Chooses a small status badge for a group's router. The badge is an unknown-status image when the
 * gateway has not been signaled, an inactive image when it is signaled but not detected, and unset
 * otherwise. Only the first device of a group whose gateway is non-null and of known type gets a
 * badge, and a first device on a hotspot gets none.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ObmeRia.View.Helper;
using ObmeRia.MView;

namespace ObmeRia.View.ValueConverter
{
    public class ConverterNetworkDevice2RouterImageState : IValueConverter
    {
        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value is VMDNetworkDevice)
            {
                VMDNetworkDevice networkDevice = (VMDNetworkDevice)value;

                if (networkDevice.IsFirstElementInGroup && networkDevice.IsConnectedToHotSpot)
                {
                    return null;
                }

                ImageLoaderExt imageLoaderExt = new ImageLoaderExt();
                if (networkDevice.IsFirstElementInGroup && (networkDevice.OnlyComputerExtDefaultGW != null) && (networkDevice.OnlyComputerExtDefaultGW.Type != MVNetworkDeviceType.GWNotKnown))
                {
                    // Signaled is tested first, so an unsignaled gateway shows the unknown badge
                    // whatever its visibility state. A signaled, Detected gateway leaves the image
                    // unset before ProvideValue is called.
                    if (networkDevice.OnlyComputerExtDefaultGW.IsSignaled == false)
                    {
                        imageLoaderExt.Image = ImagesEnum.Status_unknown_200;
                    }
                    else if (networkDevice.OnlyComputerExtDefaultGW.VisibilityState != MVNetworkDeviceVisibility.Detected)
                    {
                        imageLoaderExt.Image = ImagesEnum.Status_inactive_200;
                    }
                }
                else
                {
                    return null;
                }
                return imageLoaderExt.ProvideValue(null);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
