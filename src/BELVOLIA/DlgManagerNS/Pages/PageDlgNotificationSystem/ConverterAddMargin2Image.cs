/*
 * A one-way WPF binding converter that turns a NotificationIconType into a Thickness margin for
 * the notification image. The margin comes from a static lookup table. A value that is not that
 * enum, or that has no table entry, gets a zero margin, and ConvertBack throws
 * NotSupportedException.
 */
using NotificationSystem;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    public class ConverterAddMargin2Image : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // as with a nullable enum gives null both for a null value and for a value of any
            // other type.
            NotificationIconType? iType = value as NotificationIconType?;
            if (!iType.HasValue)
            {
                return new Thickness(0);
            }

            if (value == null)
            {
                return new Thickness(0);
            }

            Thickness margin;
            // Example: InfoMsgAssignNumber gives Thickness(0, -11, 0, -12), which is left 0, top
            // -11, right 0, bottom -12. A type not in the table falls through to a zero margin.
            if (_notificationIconTypeToMargin.TryGetValue(iType.Value, out margin))
            {
                return margin;
            }

            return new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// One static table shared by every converter instance and only read. Negative top and
        /// bottom values let the image reach past its layout slot.
        /// </summary>
        private static Dictionary<NotificationIconType, Thickness> _notificationIconTypeToMargin = new Dictionary<NotificationIconType, Thickness>()
        {
            { NotificationIconType.InfoMsgAssignNumber, new Thickness(0, -11, 0, -12) },
            { NotificationIconType.InfoMsgHint, new Thickness(0, 0, 0, 0) },
            { NotificationIconType.InfoMsgBackupPlease, new Thickness(0, -12, 0, -9) },
            { NotificationIconType.InfoMsgTransferFeatureFreeOfCharge, new Thickness(0, 0, 0, 0) },
            { NotificationIconType.PushNotificationUnreadMessages, new Thickness(0, 0, 0, 0) },
        };
    }
}
