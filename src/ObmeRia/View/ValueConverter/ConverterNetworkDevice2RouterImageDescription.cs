/*
 * Produces the display text for the router shown for a network device's group, and offers a static
 * lookup from router type codes to model names. Convert answers only for the first device of a
 * group. For that device, a TR064 router's reported model name comes first, then a chain of model
 * flags on the gateway that each map to a fixed IPMacHelper name, and last the gateway's own Name.
 * Text taken from the gateway object passes through StringHelper.CoerceText, while the fixed names
 * are returned as they are. The static lookup is not called by Convert and keeps no state.
 */
using System;
using System.Windows.Data;
using ObmeRia.View.Helper;
using ObmeRia.MView;
using MCommon.Helper;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// ConverterNetworkDevice2RouterImageDescription
    /// </summary>
    public class ConverterNetworkDevice2RouterImageDescription : IValueConverter
    {
        /// <summary>
        /// Maps a router type to its display model name; null means no name is known (Unknown,
        /// TR064_nondefined, TR64_W724_VTA, DC2800HG, DC3011MI and any case not listed).
        /// </summary>
        static public String RouterModelType2Name(Fendavel.MInfraIS2.Info.InfoRouterType infoRouterType)
        {
            // Starting at null is what makes the empty cases and every unlisted code return null,
            // because the switch has no default branch.
            string strRouterModelName = null;
            // Each case assigns once and breaks, so the order of cases carries no meaning. Adding
            // a code means adding one case line, and repeating a case label would not compile.
            switch (infoRouterType)
            {
                case Fendavel.MInfraIS2.Info.InfoRouterType.UNKNOWN:
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR064_nondefined:
                    break;
                // Several codes share a model name, e.g. SP500_V, SPW500_V and TR64_W500_V all give "Speedport W
                // 500V", and TR64_W502_VTA and SPW502_VTA both give "Speedport W 502V Typ A".
                case Fendavel.MInfraIS2.Info.InfoRouterType.SP500_V: strRouterModelName = "Speedport W 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW500_V: strRouterModelName = "Speedport W 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW501_V: strRouterModelName = "Speedport W 501V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW700_V: strRouterModelName = "Speedport W 700V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW701_V: strRouterModelName = "Speedport W 701V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW900_V: strRouterModelName = "Speedport W 900V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW901_V: strRouterModelName = "Speedport W 901V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_500_V: strRouterModelName = "Speedport 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W500_V: strRouterModelName = "Speedport W 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W501_V: strRouterModelName = "Speedport W 501V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W700_V: strRouterModelName = "Speedport W 700V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W701_V: strRouterModelName = "Speedport W 701V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W900_V: strRouterModelName = "Speedport W 900V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W901_V: strRouterModelName = "Speedport W 901V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W502_VTA: strRouterModelName = "Speedport W 502V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W502_VTB: strRouterModelName = "Speedport W 502V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W502_VTC: strRouterModelName = "Speedport W 502V Typ C"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W720_V: strRouterModelName = "Speedport W 720V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W920_V: strRouterModelName = "Speedport W 920V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W721_V: strRouterModelName = "Speedport W 721V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W303_VTA: strRouterModelName = "Speedport W 303V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W303_VTB: strRouterModelName = "Speedport W 303V  Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W503_VTA: strRouterModelName = "Speedport W 503V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W503_VTB: strRouterModelName = "Speedport W 503V Typ B"; break;
                // The SPW502_VTA to SPW720_V codes repeat the names of TR64_W502_VTA to TR64_W720_V.
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW502_VTA: strRouterModelName = "Speedport W 502V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW502_VTB: strRouterModelName = "Speedport W 502V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW502_VTC: strRouterModelName = "Speedport W 502V Typ C"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.SPW720_V: strRouterModelName = "Speedport W 720V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W722_V: strRouterModelName = "Speedport W 722V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W503_VTC: strRouterModelName = "Speedport W 503V Typ C"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W722_VTA: strRouterModelName = "Speedport W 722V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W722_VTB: strRouterModelName = "Speedport W 722V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W504_VTA: strRouterModelName = "Speedport W 504V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W504_VTB: strRouterModelName = "Speedport W 504V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W723_VTA: strRouterModelName = "Speedport W 723V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W723_VTB: strRouterModelName = "Speedport W 723V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W921_VTA: strRouterModelName = "Speedport W 921V Typ A"; break;
                // These three codes are listed explicitly, like UNKNOWN, yet leave the name null,
                // so callers must handle a null result for them.
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR64_W724_VTA:
                case Fendavel.MInfraIS2.Info.InfoRouterType.DC2800HG:
                case Fendavel.MInfraIS2.Info.InfoRouterType.DC3011MI:
                    break;
            }
            return strRouterModelName;
        }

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
            // A null value, a value that is not a VMDNetworkDevice, and a device that is not first
            // in its group all end in null. As a result, the text appears once per group.
            if (value == null)
            {
                return null;
            }

            // The type test accepts VMDNetworkDevice and any subclass of it.
            if (value is VMDNetworkDevice)
            {
                VMDNetworkDevice networkDevice = (VMDNetworkDevice)value;

                if (networkDevice.IsFirstElementInGroup)
                {
                    // A TR064 router with a non-empty model name returns that name. A TR064 router
                    // whose model name is null or empty falls through to the flag checks below,
                    // like any other gateway type.
                    if ((networkDevice.OnlyComputerExtDefaultGW.Type == MVNetworkDeviceType.TR064Router) && (!string.IsNullOrEmpty(networkDevice.OnlyComputerExtDefaultGW.DefaultGWRouterModelName)))
                    {
                        return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.DefaultGWRouterModelName);
                    }

                    // The specific-model flags are tested before the general IsFritzBox flag, and
                    // the first true flag in this order decides the text. A gateway with several
                    // flags set therefore gets the name belonging to the earliest one.
                    if (networkDevice.OnlyComputerExtDefaultGW.UPnPIsFritzBox3170)
                    {
                        return IPMacHelper.FritzBox3170Name;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.UPnPIsFritzBox3270)
                    {
                        return IPMacHelper.FritzBox3270Name;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.UPnPIsFritzBox7170)
                    {
                        return IPMacHelper.FritzBox7170Name;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.UPnPIsFritzBox7270)
                    {
                        return IPMacHelper.FritzBox7270Name;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.UPnPIsFritzBox7390)
                    {
                        return IPMacHelper.FritzBox7390Name;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.UPnPIsFritzBox3370)
                    {
                        return IPMacHelper.FritzBox3370Name;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.IsFritzBox)
                    {
                        return IPMacHelper.FritzBoxName;
                    }

                    // The two LTE flags come after all the others, so they are reached only when
                    // every earlier flag is false.
                    if (networkDevice.OnlyComputerExtDefaultGW.IsSpeedportLTERouter)
                    {
                        return IPMacHelper.SpeedportLTERouterName;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.IsSpeedportLTE2_Router)
                    {
                        return IPMacHelper.SpeedportLTE2_RouterName;
                    }

                    // When no rule above matched, the gateway's own Name is the fallback, again
                    // passed through CoerceText.
                    return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.Name);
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
            // Bindings using this converter must be one-way, since writing a value back to the
            // source throws.
            throw new NotImplementedException();
        }
    }

}
