/*
 * Implements ICertificatePolicy to decide whether a server certificate is accepted, and answers
 * yes to every request. It holds no state, and its Dispose pattern calls an empty release method.
 */
using System;


namespace  FENLENOR
{
    /// <summary>
    ///     CRouterCertificatePolicy wird um das Zertifikat ggf. wegzubekommen
    /// </summary>
    public sealed class CRouterCertificatePolicy : IDisposable, System.Net.ICertificatePolicy
    {
        public CRouterCertificatePolicy() {}

        private void ReleaseAllocatedObjects()
        {
        }// private void ReleaseAllocatedObjects()


        #region public Methods of ICertificatePolicy
        /// <summary>
        /// Validate es immer okay weil der Importpfad fehlt, notwendig schon wegen der Ausnahmeprozedur
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="cert"></param>
        /// <param name="req"></param>
        /// <param name="problem"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public Boolean CheckValidationResult(System.Net.ServicePoint sp, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Net.WebRequest req, int problem)

        {
            // Returns true whatever the service point, certificate, request or problem code, so
            // every certificate checked through this policy is accepted.
            return true;
        } // public Boolean CheckValidationResult(ServicePoint sp, X509Certificate cert, WebRequest req, int problem)

        #endregion public Methods of ICertificatePolicy

        
        /// <summary>
        /// Only the true branch does anything, and it calls an empty method, so disposing has no
        /// effect.
        /// </summary>
        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseAllocatedObjects();
            }
        } // protected void Dispose(bool disposing)

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } // public void Dispose()
    } // public sealed class CRouterCertificatePolicy() : IDisposable, ICertificatePolicy
} // namespace
