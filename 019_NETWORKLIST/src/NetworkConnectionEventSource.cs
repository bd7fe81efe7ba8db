using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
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
            IConnectionPoint connectionPoint = null;
            Guid iid = typeof(INetworkConnectionEvents).GUID;
            source.FindConnectionPoint(ref iid, out connectionPoint);
            m_connectionPoint = connectionPoint;
            m_aHelpers = new ArrayList();
        }

        /// <summary>
        /// Unadvises every helper and releases the connection point (called by Dispose).
        /// </summary>
        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (m_connectionPoint != null)
                {
                    if (m_aHelpers != null)
                    {
                        foreach (INetworkConnectionEvents_SinkHelper helper in m_aHelpers)
                        {
                            m_connectionPoint.Unadvise(helper.m_dwCookie);
                        }
                        m_aHelpers = null;
                    }
                    Marshal.ReleaseComObject(m_connectionPoint);
                    m_connectionPoint = null;
                }
            }
            catch (Exception)
            {
                // The source may already be gone; nothing is left to release then.
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
