using System;
using System.Globalization;
using System.Windows.Data;
using Fendavel.MSystemHlp.WLAN;
using ObmeRia.View.Helper;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The signal strength image of a WLAN from its RSSI in dBm (an int, also when passed as a
    /// uint): six steps from no signal to full signal.
    /// </summary>
    public class ConverterWLanBssidRssi2Image : IValueConverter
    {
        private static readonly ImagesEnum[] Steps =
        {
            ImagesEnum.Signalstaerke_35a, ImagesEnum.Signalstaerke_35b, ImagesEnum.Signalstaerke_35c,
            ImagesEnum.Signalstaerke_35d, ImagesEnum.Signalstaerke_35e, ImagesEnum.Signalstaerke_35f
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int dbm;
            if (value is uint)
                dbm = unchecked((int)(uint)value);
            else if (value is int)
                dbm = (int)value;
            else
                return null;
            uint percent = WlanApiHelper.RssiDbmToRssiPerc(dbm);
            int step = percent == 0 ? 0 : Math.Min(Steps.Length - 1, 1 + (int)(percent - 1) / 20);
            return ImageLoaderExt.GetImageFromEnum(Steps[step]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
