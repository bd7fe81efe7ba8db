/*
 * Binding converter that produces the mount checkbox label for a network share: two fixed text
 * parts followed by the share's Share value, but only while it is locally mounted.
 */
using System;
using System.Windows.Data;
using ObmeRia.MView;
using System.Text;

namespace BELVOLIA.Shared.View.ValueConverter
{
    public partial class ConverterNetworkShareEntry2MountCBText : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == value)
                return null;

            // A share that is not locally mounted gets an empty string. Null, or a value of
            // another type, gets null instead.
            if (value is VMDNetworkShare)
            {
                VMDNetworkShare networkShare = (VMDNetworkShare)value;
                var result = "";
                if (networkShare.IsLocallyMounted)
                {
                    // The three parts are joined with no separator, so any spacing must already be
                    // part of CCMountEntryCB and CCMountedUnder.
                    var sb = new StringBuilder();
                    sb.Append(CCMountEntryCB);
                    sb.Append(CCMountedUnder);
                    sb.Append(networkShare.Share);
                    result = sb.ToString();
                }
                
                return result;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
