/*
 * Runs the notification panel page. On activation it subscribes to the NotifDataChanged event of
 * the NotificationSystemManager taken from the page parameter, and it unsubscribes only in
 * OnCleanupPage. Each event rebuilds the view model from scratch: first the one visible
 * notification, then the list of network notifications, each with its visibility and header. User
 * actions such as clicks, closes and deletes are passed to that manager and do not touch the view
 * model here. The lifecycle overrides forward to the page manager.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using NotificationSystem;
using System.Windows;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    public class VMLPageDlgNotificationSystem : VMLPageBase
    {
        private MCommon.ModelMain _modelMain;
        private ITAHMAppModelMain _lorravexAppModelMain;

        public DlgNotificationSystemParameter param
        {
            get
            {
                return GetParam<DlgNotificationSystemParameter>();
            }
        }

        public VMPageDlgNotificationSystem vm
        {
            get
            {
                return GetVM<VMPageDlgNotificationSystem>();
            }
        }

        #region Databinding

        #region -> CMDs & Bindings

        /// <summary>
        /// A null argument leaves the panel as it was. Otherwise both lists are replaced completely
        /// on every event.
        /// </summary>
        private void notificationManager_NotifDataChanged(object sender, ObmeRia.Model.NotifDataChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            DisplayNotifications(e.VisibleNotification);
            DisplayNetworkNotifications(e.VisibleNetworkNotifications);
            HandleEmptyMessagesAndNotification();
        }

        private void HandleEmptyMessagesAndNotification()
        {
        }

        /// <summary>
        /// Clears and refills vm.Messages. The header counts the sum of each entry's Count, not the
        /// number of entries. Example: two entries with Count 3 and 2 give "5 Netzwerkhinweise"
        /// while Messages holds 2 items. A null list gives 0, an empty list, and a collapsed
        /// expander.
        /// </summary>
        private void DisplayNetworkNotifications(System.Collections.Generic.List<VMDNetworkNotification> networkNotifs)
        {
            int msgCount = 0;
            vm.Messages.Clear();
            if (networkNotifs != null)
            {
                foreach (var notif in networkNotifs)
                {
                    msgCount = msgCount + notif.Count;
                    vm.Messages.Add(notif);
                }
            }

            vm.MessagesExpanderHeaderString.Value = "" + msgCount + " Netzwerkhinweise";

            if ((vm.Messages == null) || (vm.Messages.Count == 0))
            {
                vm.MessagesExpanderVisibility.Value = Visibility.Collapsed;
            }
            else
            {
                // The expander is opened again on every non-empty update, even if the user
                // collapsed it.
                vm.MessagesExpanderVisibility.Value = Visibility.Visible;
                vm.MessagesIsExpanded.Value = true;
            }
        }

        /// <summary>
        /// Shows at most one notification. The do-not-show-again flag is reset on every update,
        /// including when the same notification arrives again.
        /// </summary>
        private void DisplayNotifications(Notification notif)
        {
            vm.Notifications.Clear();
            vm.ResetDoNotShowAgainFlag();
            if (notif == null)
            {
                vm.NotificationsVisibility.Value = Visibility.Collapsed;
            }
            else
            {
                vm.Notifications.Add(notif);
                vm.NotificationsVisibility.Value = Visibility.Visible;
            }
        }

        /// <summary>
        /// These handlers need param and its NotificationSystemManager. Any change they cause on
        /// screen comes back only through NotifDataChanged.
        /// </summary>
        internal void MessagesDeleted()
        {
            param.NotificationSystemManager.NetworkNotifDeleted();
        }

        internal void OpenMessageConfig()
        {
            param.NotificationSystemManager.NotificationOptionsClicked();
        }

        internal void MessageClicked(VMDNetworkNotification message)
        {
            param.NotificationSystemManager.NetworkNotifClicked(message);
        }

        internal void NotifClicked(Notification notif)
        {
            param.NotificationSystemManager.NotifClicked(notif);
        }

        internal void NotifLinkClicked(Notification notif)
        {
            param.NotificationSystemManager.NotifLinkClicked(notif);
        }

        internal void NotifClosed(Notification notif, NotifCloseAction action)
        {
            param.NotificationSystemManager.NotifClosed(notif,action);
        }
        #endregion

        #endregion Databinding

        #region Page functions

        public override void OnInitPage()
        {
            this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            // Both fields are set before the base and manager init calls.
            this._modelMain = this._lorravexAppModelMain.GetModelMain();

            base.OnInitPage();
            this.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // The handler is detached before it is attached, so repeated activation keeps a
            // single subscription; cleanup detaches it.
            param.NotificationSystemManager.NotifDataChanged -= new NotifDataChangedEventHandler(notificationManager_NotifDataChanged);
            param.NotificationSystemManager.NotifDataChanged += new NotifDataChangedEventHandler(notificationManager_NotifDataChanged);
            return this.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            this.PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Does not unsubscribe, so the page keeps getting notification updates while inactive
        /// until OnCleanupPage.
        /// </summary>
        public override bool OnKillActive()
        {
            return this.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            this.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            // Removed before the manager is told, so no further update reaches the page after
            // cleanup.
            param.NotificationSystemManager.NotifDataChanged -= new NotifDataChangedEventHandler(notificationManager_NotifDataChanged);
            this.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return this.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return this.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            this.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return this.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            this.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return this.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return this.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return this.PageCalledOnFinish(this);
        }

        #endregion
    }
}
