/*
 * Carries a single unsigned count of forwarding entries as a plain value holder. The count is
 * stored in _NewForwardNumberOfEntries and exposed unchanged through NewForwardNumberOfEntries;
 * the class has no other state, and disposing it releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.InternetGatewayDevice.Layer3Forwarding
{
    public sealed class GetForwardNumberOfEntriesResponse : IDisposable
    {
        #region Declarations

        #region Output Property Variables
        uint _NewForwardNumberOfEntries;
        #endregion Output Property Variables

        #endregion Declarations

        #region Numbered Constructors
        public GetForwardNumberOfEntriesResponse()
        {
        }
        #endregion Numbered Constructors

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// Category and DefaultValue are only metadata for designers and property tools; they do
        /// not set the field, so the property reads 0 until a value is assigned.
        /// </summary>
        [Category("Hosts"), DefaultValue("")]
        public uint NewForwardNumberOfEntries
        {
            get { return _NewForwardNumberOfEntries; }
            set { _NewForwardNumberOfEntries = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
