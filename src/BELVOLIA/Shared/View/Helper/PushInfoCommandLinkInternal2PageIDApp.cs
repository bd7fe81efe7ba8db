using System.Collections.Generic;
using ObmeRia.MView;
using ObmeRia.View.Helper;

namespace BELVOLIA.Shared.View.Helper
{
    /// <summary>
    /// Hilfsklasse: Zur NotificationCommandLinkInternal-Identifier dazugehörige PageIDApp
    /// -> Durch MView-View-Segmentierung möglich 
    /// </summary>
    class PushInfoCommandLinkInternal2PageIDApp
    {
        /// <summary>
        /// Maps link identifiers from a notification command to top level pages.
        /// </summary>
        private static Dictionary<string, PageIDApp> _notificationCommandLinkInternalToPageIDApp = new Dictionary<string, PageIDApp>
        {
            { PStr_Notification_Command_Link_Internal.OM2b_feedback, PageIDApp.PageOM2b_feedback},
            { PStr_Notification_Command_Link_Internal.OM2b_meinSpeedport, PageIDApp.PageOM2b_meinSpeedport}
        };

        /// <summary>
        /// Die Referenzierung von aktiven Seiten innerhalb anderer Seiten (Pages) müssen in diesem Dictionary eingetragen werden
        /// </summary>
        private static Dictionary<string, PageIDApp> _notificationCommandLinkInternalToSubPageIDApp = new Dictionary<string, PageIDApp>
        {
            { PStr_Notification_Command_Link_Internal.cardMeinSpeedport_Network_Devices, PageIDApp.Card_MeinSpeedport_Devices},
        };



        /// <summary>
        /// Bekommt die für das Sprungziel nötige Seite (PageIDApp) anhand eines String aus dem Notification-Command-String in RFC-URI geliefert
        /// </summary>
        /// <param name="commandLinkInternal"></param>
        /// <returns></returns>
        public static PageIDApp GetPageIDForNotificationCommandLinkInternal(string commandLinkInternal)
        {
            // Null is handled up front because Dictionary.TryGetValue throws on a null key.
            if (null == commandLinkInternal)
                return PageIDApp.nothing;

            var pageIDApp = PageIDApp.nothing;
            // TryGetValue sets pageIDApp to default on a miss, so the explicit nothing return
            // below is what callers see.
            if (_notificationCommandLinkInternalToPageIDApp.TryGetValue(commandLinkInternal, out pageIDApp))
                return pageIDApp;

            return PageIDApp.nothing;
        }

        /// <summary>
        /// Bekommt die für das Sprungziel nötige Subseite (PageIDApp) anhand eines String aus dem Notification-Command-String in RFC-URI geliefert
        /// </summary>
        /// <param name="commandLinkInternal"></param>
        /// <returns></returns>
        public static PageIDApp GetPageIDForNotificationCommandLinkInternalSub(string commandLinkInternal)
        {
            // Same null guard as the top level lookup, for subpage links.
            if (null == commandLinkInternal)
                return PageIDApp.nothing;

            var pageIDApp = PageIDApp.nothing;
            // Unknown identifiers map to nothing instead of throwing.
            if (_notificationCommandLinkInternalToSubPageIDApp.TryGetValue(commandLinkInternal, out pageIDApp))
                return pageIDApp;

            return PageIDApp.nothing;
        }
    }
}
