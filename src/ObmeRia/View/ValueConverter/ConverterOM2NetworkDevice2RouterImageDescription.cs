/*
 * Produces the router label for a network device's group, optionally preferring the gateway's
 * free-text description. Only the first device of a group with a non-null gateway gets text, and
 * every other case gets null. Without the "description" parameter, a TR064 router with a non-empty
 * model name shows that model name and any other gateway shows its Name. Each of these passes
 * through StringHelper.CoerceText.
 */
using System;
using System.Windows.Data;
using ObmeRia.View.Helper;
using ObmeRia.MView;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// ConverterOM2NetworkDevice2RouterImageDescription
    /// </summary>
    public class ConverterOM2NetworkDevice2RouterImageDescription : IValueConverter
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
            
            // A non-string parameter becomes null here, so it never selects the description.
            string customPara = parameter as String;

            if (value is VMDNetworkDevice)
            {
                VMDNetworkDevice networkDevice = (VMDNetworkDevice)value;

                if (networkDevice.IsFirstElementInGroup)
                {
                    if ((networkDevice.OnlyComputerExtDefaultGW != null) && (networkDevice.OnlyComputerExtDefaultGW.Type == MVNetworkDeviceType.TR064Router) && (!string.IsNullOrEmpty(networkDevice.OnlyComputerExtDefaultGW.DefaultGWRouterModelName)))
                    {
                        // The description replaces the model name only when the parameter is
                        // exactly "description" and the description is neither empty nor the
                        // literal "leer". For example, a Description of "leer" with that parameter
                        // still returns the model name.
                        if ((networkDevice.OnlyComputerExtDefaultGW.Description != "leer") && (!string.IsNullOrEmpty(networkDevice.OnlyComputerExtDefaultGW.Description)) && (!string.IsNullOrEmpty(customPara)) && (customPara == "description"))
                        {
                            return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.Description);
                        }
                        return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.DefaultGWRouterModelName);
                    }
                    else
                    {
                        // The combined condition above also fails for a null gateway, so that case
                        // lands in this branch and is caught here before any member access.
                        if (networkDevice.OnlyComputerExtDefaultGW == null)
                        {
                            return null;
                        }

                        // This applies the same description rule as the TR064 branch, with Name as
                        // the fallback instead of the model name.
                        if ((networkDevice.OnlyComputerExtDefaultGW.Description != "leer") && (!string.IsNullOrEmpty(networkDevice.OnlyComputerExtDefaultGW.Description)) && (!string.IsNullOrEmpty(customPara)) && (customPara == "description"))
                        {
                            return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.Description);
                        }

                        return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.Name);
                        
                    }


                }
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
