using System.Collections;
using NETWORKLIST;

namespace NetworkMonitor
{
    internal sealed partial class NetworkConnectionEventSource
    {
        /// <summary>
        /// Finds the INetworkConnectionEvents connection point of the source and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            m_connectionPoint = ConnectionPointHelper.Find(source, typeof(INetworkConnectionEvents).GUID);
            m_aHelpers = new ArrayList();
        }

        /// <summary>
        /// Unadvises every helper and releases the connection point (called by Dispose).
        /// </summary>
        public void Finalize()
        {
            ConnectionPointHelper.Release(this, ref m_connectionPoint, ref m_aHelpers, helper => ((INetworkConnectionEvents_SinkHelper)helper).m_dwCookie);
        }
    }
}
