/*
 * Picks which of the four template properties renders a notification in a list. The class never
 * assigns these properties itself; whoever creates the selector sets them. If a chosen property
 * was never assigned, SelectTemplate returns null.
 */
using NotificationSystem;
using System.Windows;
using System.Windows.Controls;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    /// <summary>
    /// Picks the template from the notification's MessageType; a null item, a non-Notification item
    /// or an unlisted type gets DefaultTemplate.
    /// </summary>
    public class NotificationDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Starting from DefaultTemplate means any item the switch does not match falls through
            // to it, with no default branch needed.
            DataTemplate template = DefaultTemplate;
            Notification message = item as Notification;
            if (message != null)
            {
                switch (message.MessageType)
                {
                    // The three OM2 cases share one template, so a new OM2 type needs its own case
                    // here or it gets DefaultTemplate.
                    case NotificationType.OM2StartupOnlineNotification:
                    case NotificationType.OM2HotSpotAutologinCompleteNotification:
                    case NotificationType.OM2BrirenixFreeAvailableNotification:
                        template = OMNotificationTemplate;
                        break;
                    case NotificationType.PushNotification:
                        template = PushNotificationTemplate;
                        break;
                }
            }
            return template;
        }

        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate PushNotificationTemplate { get; set; }
        /// <summary>
        /// The switch never chooses this template.
        /// </summary>
        public DataTemplate NotificationWithHintTemplate { get; set; }
        public DataTemplate OMNotificationTemplate { get; set; }
    }
}
