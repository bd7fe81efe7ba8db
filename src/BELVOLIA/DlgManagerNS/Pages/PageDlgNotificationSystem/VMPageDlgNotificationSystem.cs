/*
 * Holds the state that the notification dialog view binds to and turns the view's routed commands
 * into calls on the page logic. The page logic (VMLPageDlgNotificationSystem) fills Notifications
 * and Messages and sets the MViewType values on each data change. The command bindings are built
 * in the constructor and exposed as properties. A routed command only reaches its handler once its
 * binding is in the CommandBindings of an element on the route. The private do-not-show-again flag
 * is shared between the checkbox command and the close command, and the page logic clears it on
 * each refresh.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.Model;
using NotificationSystem;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    /// <summary>
    /// View model for the notification dialog: it holds the bound collections and visibility flags
    /// and the command bindings that forward user actions to the page logic.
    /// </summary>
    public class VMPageDlgNotificationSystem : VMPageBase
    {
        /// <summary>
        /// Resolved through GetVML on each access; every command handler forwards its action
        /// through this page logic.
        /// </summary>
        public VMLPageDlgNotificationSystem vml
        {
            get
            {
                return GetVML<VMLPageDlgNotificationSystem>();
            }
        }

        /// <summary>
        /// Read through the page logic rather than kept as a separate copy here.
        /// </summary>
        public DlgNotificationSystemParameter param
        {
            get
            {
                return this.vml.GetParam<DlgNotificationSystemParameter>();
            }
        }

        /// <summary>
        /// Notifications holds at most one item, because DisplayNotifications clears it before
        /// adding. Messages is cleared and rebuilt from the network hints on every data change.
        /// </summary>
        public ObservableCollection<Notification> Notifications { get; set; }
        public ObservableCollection<VMDNetworkNotification> Messages { get; set; }
        public MViewType<Visibility> NotificationsVisibility { get; set; }
        public MViewType<bool> MessagesIsExpanded { get; set; }
        public MViewType<string> MessagesExpanderHeaderString { get; set; }
        public MViewType<Visibility> MessagesExpanderVisibility { get; set; }

        #region Databinding

        #region -> CMDs & Bindings

        /// <summary>
        /// Every collection and MViewType wrapper is created here, so the page logic can clear and
        /// set them without null checks.
        /// </summary>
        public VMPageDlgNotificationSystem()
        {
            this.Notifications = new ObservableCollection<Notification>();
            this.Messages = new System.Collections.ObjectModel.ObservableCollection<VMDNetworkNotification>();
            // Until the first data change, the notification area is hidden while the messages
            // expander is visible, expanded and showing the placeholder header.
            this.NotificationsVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.MessagesIsExpanded = new MViewType<bool>(true);
            // This is a placeholder header that stays until the first data change sets the real
            // count.
            this.MessagesExpanderHeaderString = new MViewType<string>("TBD");
            this.MessagesExpanderVisibility = new MViewType<Visibility>(Visibility.Visible);

            // Each binding pairs one static RoutedCommand with this instance's handler.
            this.BindingCMDClickMessage = new CommandBinding(CMDClickMessage, BindingCMDClickMessage_Executed);
            this.BindingCMDClickNotification = new CommandBinding(CMDClickNotification, BindingCMDClickNotification_Executed);
            this.BindingCMDClickNotificationLink = new CommandBinding(CMDClickNotificationLink, BindingCMDClickNotificationLink_Executed);
            this.BindingCMDCloseMessages = new CommandBinding(CMDCloseMessages, BindingCMDCloseMessages_Executed);
            this.BindingCMDCloseNotification = new CommandBinding(CMDCloseNotification, BindingCMDCloseNotification_Executed);
            this.BindingCMDOpenMessagesConfig = new CommandBinding(CMDOpenMessagesConfig, BindingCMDOpenMessagesConfig_Executed);
            this.BindingCMDDoNotShowNotificationAgain = new CommandBinding(CMDDoNotShowNotificationAgain, BindingCMDDoNotShowNotificationAgain_Executed);
            this.BindingCMDBlockNotification = new CommandBinding(CMDBlockNotification, BindingCMDBlockNotification_Executed);
        }

        /// <summary>
        /// The command is static, so all instances and the view share one command object; the
        /// binding on the element route decides which handler runs.
        /// </summary>
        public static readonly RoutedCommand CMDClickMessage = new RoutedCommand("CMDClickMessage", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDClickMessage
        {
            get;
            private set;
        }
        /// <summary>
        /// Parameters that are null or of the wrong type are ignored without any message; the same
        /// pattern is used in the other notification commands.
        /// </summary>
        private void BindingCMDClickMessage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            // The parameter has to be the network hint item itself; any other object is dropped by
            // the following check.
            VMDNetworkNotification message = e.Parameter as VMDNetworkNotification;

            if (message == null)
            {
                return;
            }

            vml.MessageClicked(message);
        }

        public static readonly RoutedCommand CMDClickNotification = new RoutedCommand("CMDClickNotification", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDClickNotification
        {
            get;
            private set;
        }
        /// <summary>
        /// Clicks on the notification body go to NotifClicked, and clicks on its link go to a
        /// separate manager call.
        /// </summary>
        private void BindingCMDClickNotification_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            Notification notif = e.Parameter as Notification;

            if (notif == null)
            {
                return;
            }

            vml.NotifClicked(notif);
        }

        public static readonly RoutedCommand CMDClickNotificationLink = new RoutedCommand("CMDClickNotificationLink", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDClickNotificationLink
        {
            get;
            private set;
        }
        private void BindingCMDClickNotificationLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            Notification notif = e.Parameter as Notification;

            if (notif == null)
            {
                return;
            }

            vml.NotifLinkClicked(notif);
        }

        public static readonly RoutedCommand CMDCloseMessages = new RoutedCommand("CMDCloseMessages", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDCloseMessages
        {
            get;
            private set;
        }
        /// <summary>
        /// Closing the messages acts on all network hints at once, so no parameter is needed.
        /// </summary>
        private void BindingCMDCloseMessages_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.MessagesDeleted();
        }

        public static readonly RoutedCommand CMDCloseNotification = new RoutedCommand("CMDCloseNotification", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDCloseNotification
        {
            get;
            private set;
        }
        /// <summary>
        /// The "do not show again" flag only changes the result for rich push notifications; every
        /// other type is always just Closed.
        /// </summary>
        private void BindingCMDCloseNotification_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            Notification notif = e.Parameter as Notification;

            if (notif == null)
            {
                return;
            }
            // Example: a push notification closed with the box ticked gives DoNotShowAgain, and
            // with the box unticked or reset it gives NormalClose. An OM2 notification closed with
            // the box ticked still gives NormalClose.
            if (notif.MessageType == NotificationType.PushNotification)
            {
                vml.NotifClosed(notif, _is_doNotCheckAgain_checked ? NotifCloseAction.DoNotShowAgain : NotifCloseAction.NormalClose);
            }
            else
            {
                vml.NotifClosed(notif, NotifCloseAction.NormalClose);
            }
        }

        public static readonly RoutedCommand CMDOpenMessagesConfig = new RoutedCommand("CMDOpenMessagesConfig", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDOpenMessagesConfig
        {
            get;
            private set;
        }
        private void BindingCMDOpenMessagesConfig_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OpenMessageConfig();
        }

        /// <summary>
        /// Starts false and is written only by the do-not-show-again command and by
        /// ResetDoNotShowAgainFlag. Because it is a private field, no binding sees it.
        /// </summary>
        private bool _is_doNotCheckAgain_checked;
        public static readonly RoutedCommand CMDDoNotShowNotificationAgain = new RoutedCommand("CMDDoNotShowNotificationAgain", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDDoNotShowNotificationAgain
        {
            get;
            private set;
        }
        /// <summary>
        /// A parameter that is not a boolean leaves the flag as it was, because the failed cast is
        /// caught.
        /// </summary>
        private void BindingCMDDoNotShowNotificationAgain_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            try
            {
                // Unboxing succeeds only for a boxed bool. A string parameter such as "True"
                // throws InvalidCastException, which is swallowed, so the flag keeps its previous
                // value.
                Boolean is_checked = (Boolean)e.Parameter;
                _is_doNotCheckAgain_checked = is_checked;
            }
            catch(Exception)
            {
            }
        }

        public static readonly RoutedCommand CMDBlockNotification = new RoutedCommand("CMDBlockNotification", typeof(VMPageDlgNotificationSystem));
        public CommandBinding BindingCMDBlockNotification
        {
            get;
            private set;
        }
        private void BindingCMDBlockNotification_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            Notification notif = e.Parameter as Notification;

            if (notif == null)
            {
                return;
            }

            // Blocking reuses the close call with CloseAndBlock. Unlike the close command, it
            // ignores both the do-not-show-again flag and the notification type.
            vml.NotifClosed(notif, NotifCloseAction.CloseAndBlock);
        }

        /// <summary>
        /// DisplayNotifications calls this before it adds the new item. Only the field is reset,
        /// and no change notification is raised for it.
        /// </summary>
        internal void ResetDoNotShowAgainFlag()
        {
            _is_doNotCheckAgain_checked = false;
        }
        #endregion

        #endregion Databinding
    }
}
