/*
 * Binding converter that shows the open button for a network share only when the share is signaled
 * and its visibility state is MOUNTABLE. In every other case the button is collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;

namespace BELVOLIA.Shared.View.ValueConverter
{
    class ConverterNetworkShareEntry2ButtonOpenVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == value)
                return Visibility.Collapsed;
            // The value must be the MViewType wrapper, not a bare VMDNetworkShare. An unwrapped
            // share, or a wrapper whose Value is null, stays Collapsed.
            if (value is MViewType<VMDNetworkShare>)
            {
                var viewTypeMViewType = value as MViewType<VMDNetworkShare>;

                if (null != viewTypeMViewType && null != viewTypeMViewType.Value
                        && viewTypeMViewType.Value.IsSignaled
                        && viewTypeMViewType.Value.VisibilityState == MVNetworkDeviceVisibility.MOUNTABLE
                    )
                    return Visibility.Visible;
            }
            return Visibility.Collapsed;            
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
