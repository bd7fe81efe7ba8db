using System;
using Fendavel.MInfraIS2.Info;
using MCommon;
using ObmeRia.Model;

namespace BELVOLIA.Shared.Model
{
    /// <summary>
    /// Connects to MInfraISClientInfoCBImpl and passes IPMac changes on
    /// to the creation of network notifications
    /// </summary>
    public class NetworkNotificationCreator : IDisposable
    {
        /// <summary>
        /// Threshold for the history of a redetected device
        /// </summary>
        private static TimeSpan m_signalRedetectedDeviceThreshold = TimeSpan.FromDays(28);

        /// <summary>
        /// We receive IPMac and other notifications here
        /// </summary>
        MInfraISClientInfoCBImpl m_clientInfoCallback;
        /// <summary>
        /// The notifications should be posted to the notification system
        /// </summary>
        INSManager4AppX m_notifSystemManager;

        /// <summary>
        /// Did we call Dispose?
        /// </summary>
        bool m_disposed;

        /// <summary>
        /// The only ctor
        /// </summary>
        /// <param name="clientInfoCallback"></param>
        /// <param name="notifSystemManager"></param>
        public NetworkNotificationCreator(MInfraISClientInfoCBImpl clientInfoCallback, INSManager4AppX notifSystemManager)
        {
            // Checked before any field is set or handler attached, so a failed construction leaves
            // no subscription behind.
            if (clientInfoCallback == null || notifSystemManager == null)
                throw new NullReferenceException(Lang.LocalizeUILateWithStaticProp(4473));

            m_clientInfoCallback = clientInfoCallback;
            m_notifSystemManager = notifSystemManager;

            // The event source now holds a reference to this instance, so it stays reachable, and
            // its finalizer cannot run, until Dispose detaches it.
            m_clientInfoCallback.InfoCMIOB_IPMac_Changed += new EventHandler<MISCBCustomEventArgs<CMIOB_IPMac>>(m_clientInfoCallback_InfoCMIOB_IPMac_Changed);
        }

        #region IDisposable Members

        /// <summary>
        /// Finalize
        /// </summary>
        ~NetworkNotificationCreator()
        {
            // The finalizer touches no other objects, since they may already be finalized, so
            // unsubscribing happens only through Dispose.
            Dispose(false);
        }

        /// <summary>
        /// Dispose - clean up
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(
            bool disposing)
        {
            // Calls after the first do nothing.
            if (!m_disposed)
            {
                if (disposing)
                {
                    // A freshly created delegate still removes the earlier subscription, because
                    // delegates compare equal when their target and method match.
                    m_clientInfoCallback.InfoCMIOB_IPMac_Changed -= new EventHandler<MISCBCustomEventArgs<CMIOB_IPMac>>(m_clientInfoCallback_InfoCMIOB_IPMac_Changed);
                    m_clientInfoCallback = null;
                    m_notifSystemManager = null;
                }
                m_disposed = true;
            }
        }

        #endregion

        void m_clientInfoCallback_InfoCMIOB_IPMac_Changed(object sender, MISCBCustomEventArgs<CMIOB_IPMac> e)
        {
            // Events with no args or no data are dropped silently.
            if (e != null && e.Data != null)
                CreateNetworkNotifications(e.Data);
        }

        /// <param name="cMIOB_IPMac"></param>
        private void CreateNetworkNotifications(CMIOB_IPMac cMIOB_IPMac)
        {
        }
    }
}
