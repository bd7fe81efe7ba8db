using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace NetworkMonitor
{
    /// <summary>
    /// The Init and Finalize work that the three event sources share: finding the connection point of
    /// their event interface, and releasing it with every advised sink helper.
    /// </summary>
    internal static class ConnectionPointHelper
    {
        internal static IConnectionPoint Find(IConnectionPointContainer source, Guid iid)
        {
            IConnectionPoint connectionPoint = null;
            source.FindConnectionPoint(ref iid, out connectionPoint);
            return connectionPoint;
        }

        /// <summary>
        /// Unadvises every helper (cookieOf gives its cookie) and releases the connection point, under the
        /// owner's lock.
        /// </summary>
        internal static void Release(object owner, ref IConnectionPoint connectionPoint, ref ArrayList helpers, Func<object, int> cookieOf)
        {
            Monitor.Enter(owner);
            try
            {
                if (connectionPoint != null)
                {
                    if (helpers != null)
                    {
                        foreach (object helper in helpers)
                        {
                            connectionPoint.Unadvise(cookieOf(helper));
                        }
                        helpers = null;
                    }
                    Marshal.ReleaseComObject(connectionPoint);
                    connectionPoint = null;
                }
            }
            catch (Exception)
            {
                // The source may already be gone; nothing is left to release then.
            }
            finally
            {
                Monitor.Exit(owner);
            }
        }
    }
}
