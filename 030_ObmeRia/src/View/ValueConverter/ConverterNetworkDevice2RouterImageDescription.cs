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
        /// TR064_nondefined, D35, DC2800HG, DC3011MI and any case not listed).
        /// </summary>
        static public String RouterModelType2Name(Fendavel.MInfraIS2.Info.InfoRouterType infoRouterType)
        {
            string strRouterModelName = null;
            switch (infoRouterType)
            {
                // Listed only to make the null result explicit; removing these cases gives the
                // same result.
                case Fendavel.MInfraIS2.Info.InfoRouterType.Unknown:
                case Fendavel.MInfraIS2.Info.InfoRouterType.TR064_nondefined:
                    break;
                // Several codes share a model name, e.g. D1, D2 and D9 all give "Speedport W
                // 500V", and D15 and D100 both give "Speedport W 502V Typ A".
                case Fendavel.MInfraIS2.Info.InfoRouterType.D1: strRouterModelName = "Speedport W 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D2: strRouterModelName = "Speedport W 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D3: strRouterModelName = "Speedport W 501V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D4: strRouterModelName = "Speedport W 700V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D5: strRouterModelName = "Speedport W 701V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D6: strRouterModelName = "Speedport W 900V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D7: strRouterModelName = "Speedport W 901V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D8: strRouterModelName = "Speedport 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D9: strRouterModelName = "Speedport W 500V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D10: strRouterModelName = "Speedport W 501V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D11: strRouterModelName = "Speedport W 700V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D12: strRouterModelName = "Speedport W 701V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D13: strRouterModelName = "Speedport W 900V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D14: strRouterModelName = "Speedport W 901V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D15: strRouterModelName = "Speedport W 502V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D16: strRouterModelName = "Speedport W 502V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D17: strRouterModelName = "Speedport W 502V Typ C"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D18: strRouterModelName = "Speedport W 720V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D20: strRouterModelName = "Speedport W 920V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D21: strRouterModelName = "Speedport W 721V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D22: strRouterModelName = "Speedport W 303V Typ A"; break;
                // The double space in this name is part of the returned text.
                case Fendavel.MInfraIS2.Info.InfoRouterType.D23: strRouterModelName = "Speedport W 303V  Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D24: strRouterModelName = "Speedport W 503V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D25: strRouterModelName = "Speedport W 503V Typ B"; break;
                // The D100 to D103 codes repeat the names of D15 to D18.
                case Fendavel.MInfraIS2.Info.InfoRouterType.D100: strRouterModelName = "Speedport W 502V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D101: strRouterModelName = "Speedport W 502V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D102: strRouterModelName = "Speedport W 502V Typ C"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D103: strRouterModelName = "Speedport W 720V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D26: strRouterModelName = "Speedport W 722V"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D27: strRouterModelName = "Speedport W 503V Typ C"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D28: strRouterModelName = "Speedport W 722V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D29: strRouterModelName = "Speedport W 722V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D30: strRouterModelName = "Speedport W 504V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D31: strRouterModelName = "Speedport W 504V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D32: strRouterModelName = "Speedport W 723V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D33: strRouterModelName = "Speedport W 723V Typ B"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D34: strRouterModelName = "Speedport W 921V Typ A"; break;
                case Fendavel.MInfraIS2.Info.InfoRouterType.D35:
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
            if (value == null)
            {
                return null;
            }

            if (value is VMDNetworkDevice)
            {
                VMDNetworkDevice networkDevice = (VMDNetworkDevice)value;

                if (networkDevice.IsFirstElementInGroup)
                {
                    // No null check on OnlyComputerExtDefaultGW here; the first element of a group
                    // is expected to carry a gateway.
                    if ((networkDevice.OnlyComputerExtDefaultGW.Type == MVNetworkDeviceType.TR064Router) && (!string.IsNullOrEmpty(networkDevice.OnlyComputerExtDefaultGW.DefaultGWRouterModelName)))
                    {
                        return StringHelper.CoerceText(networkDevice.OnlyComputerExtDefaultGW.DefaultGWRouterModelName);
                    }

                    // Order matters: a TR-064 model name wins, then the specific Fritz!Box models,
                    // then the generic Fritz!Box, then the Speedport LTE variants, then Name.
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

                    // Checked after the specific models so that a known model keeps its exact name
                    // instead of the generic one.
                    if (networkDevice.OnlyComputerExtDefaultGW.IsFritzBox)
                    {
                        return IPMacHelper.FritzBoxName;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.IsSpeedportLTERouter)
                    {
                        return IPMacHelper.SpeedportLTERouterName;
                    }

                    if (networkDevice.OnlyComputerExtDefaultGW.IsSpeedportLTE2_Router)
                    {
                        return IPMacHelper.SpeedportLTE2_RouterName;
                    }

                    // Fallback for every other gateway; the raw Name passes through
                    // StringHelper.CoerceText.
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
            throw new NotImplementedException();
        }
    }

}
