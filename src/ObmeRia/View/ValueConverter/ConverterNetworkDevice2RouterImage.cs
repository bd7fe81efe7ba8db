/*
 * Turns a bound network-device view model into the router picture for its group, or into a
 * connecting-line image when the binding passes a line parameter. Only the first device of a group
 * gets an image, and any other value yields null. Each call sets the chosen image enum on a new
 * ImageLoaderExt and returns what its ProvideValue gives, so calls share no state.
 */
using System;
using System.Windows.Data;
using ObmeRia.MView;
using ObmeRia.View.Helper;

namespace ObmeRia.View.ValueConverter
{

    /// <summary>
    /// ConverterNetworkDevice2RouterImage
    /// </summary>
    public class ConverterNetworkDevice2RouterImage : IValueConverter
    {
        /// <summary>
        /// Convert from NetworkDevice to routerimage
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if(value is VMDNetworkDevice)
            {
                VMDNetworkDevice networkDevice = (VMDNetworkDevice) value;
                ImageLoaderExt imageLoaderExt = new ImageLoaderExt();

                // Returning here keeps later members of a group away from the loader, so only the
                // first member carries an image.
                if (!networkDevice.IsFirstElementInGroup)
                {
                    // Es darf für nachfolgende NetworkDevices nichts zugewiesen werden
                    return null;
                }

                // A string parameter selects a line image instead of the router picture.
                // "Hor32Line" sets the line image only when the gateway type is GWNotKnown and the
                // device is not both on a hotspot and on a connected internet line. "Hor48Line"
                // always sets it, and any other string leaves the image unset.
                if (parameter != null && parameter is String)
                {
                    string customPara = parameter as String;

                    if ((string.Compare(customPara, "Hor32Line") == 0) && (networkDevice.OnlyComputerExtDefaultGW.Type == MVNetworkDeviceType.GWNotKnown))
                    {
                        if (networkDevice.IsConnectedToHotSpot && networkDevice.IsLineToInetConnected)
                        {
                            imageLoaderExt.Image = null;
                        }
                        else
                        {
                            imageLoaderExt.Image = ImagesEnum.topologie_Hor24;
                        }
                    }

                    if (string.Compare(customPara, "Hor48Line") == 0)
                    {
                        imageLoaderExt.Image = ImagesEnum.topologie_Hor24;
                    }
                }
                else if (networkDevice.IsConnectedToHotSpot && networkDevice.IsLineToInetConnected)
                {
                    // When there is no parameter, a hotspot device with a connected internet line
                    // gets the hotspot-portal icon. Otherwise the helper maps the gateway to an
                    // image enum.
                    imageLoaderExt.Image = ImagesEnum.OM2_icon_hotspot_portal_new;
                }
                else
                {
                    imageLoaderExt.Image = HelperNetworkDevice2ImageEnum.NetworkDevice2ImageEnum(networkDevice.OnlyComputerExtDefaultGW, true);
                }

                return imageLoaderExt.ProvideValue(null);
            }

            return null;
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
