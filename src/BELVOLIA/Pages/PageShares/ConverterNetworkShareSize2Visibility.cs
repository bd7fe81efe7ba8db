/*
 * Shows the share-size element only for a VMDNetworkShare that is not locally mounted and has a
 * non-empty ShareSizeString; null, other types and every other share collapse it.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace BELVOLIA.Pages.PageShares
{
    class ConverterNetworkShareSize2Visibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // Collapsed rather than Hidden, so the element takes no layout space.
                return Visibility.Collapsed;
            }

            if (value is ObmeRia.MView.VMDNetworkShare)
            {
                ObmeRia.MView.VMDNetworkShare vmd = (ObmeRia.MView.VMDNetworkShare)value;

                // Both conditions are needed: a locally mounted share stays collapsed even when it
                // has a size string.
                if (!vmd.IsLocallyMounted && !string.IsNullOrEmpty(vmd.ShareSizeString))
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;

        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
