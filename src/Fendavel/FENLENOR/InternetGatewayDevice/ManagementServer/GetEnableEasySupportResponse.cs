/*
 * Carries one true/false easy-support state as a public field, with no property or check around
 * it; disposal releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.InternetGatewayDevice.ManagementServer
{
    public sealed class GetEnableEasySupportResponse : IDisposable
    {
        /// <summary>
        /// Being a plain field, it starts false until assigned, and the attributes do not change
        /// that.
        /// </summary>
        [Category("NewInfo"), DefaultValue("")]
        public bool NewEasySupportState;


        public GetEnableEasySupportResponse()
        {
        }


        private void InitializeResponse()
        {
        }

        #region IDisposable Members

        protected void Dispose(bool disposing)
        {
            if (!(disposing))
                return;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
