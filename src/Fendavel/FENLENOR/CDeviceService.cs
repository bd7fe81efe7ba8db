/*
 * Base class for the service proxies. It holds the shared SOAP transport plus the service type and
 * control URL that subclasses fill in and pass on with each call. Its own Dispose methods do
 * nothing; subclasses override Dispose(bool), which Dispose() reaches through the virtual call.
 */
using System;
using System.Runtime.InteropServices;

namespace FENLENOR
{
    /// <summary>
    /// CDeviceService
    /// </summary>
    public class CDeviceService : IDisposable
    {
        #region  public Members
        /// <summary>
        /// Referncegenerator for the RPC-Invocation (async/sync) with HTTPS-Options.
        /// </summary>
        public CHTTPSOAPWebProxy httpsoapproxy;

        public string pstrServiceType;

        // steuerungsadresse
        public string pstrControlURL;
        #endregion public Members

        #region Construktor
        /// <summary>
        /// The transport object is stored as given, so every proxy built from one router proxy uses
        /// the same instance.
        /// </summary>
        public CDeviceService(CHTTPSOAPWebProxy phttpsoapproxy)
        {
            // multithreading !!!
            // -------------------------
            httpsoapproxy = phttpsoapproxy;
        }

        public CDeviceService()
        {
            httpsoapproxy = null;
        }
        #endregion Construktor


        private void ReleaseAllocatedObjects()
        {
        }
        #region public Methods of IDisposable

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    } // public class CDeviceService : IDisposable
} // namespace FENLENOR
