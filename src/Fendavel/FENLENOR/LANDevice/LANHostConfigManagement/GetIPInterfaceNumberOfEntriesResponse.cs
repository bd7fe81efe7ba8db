/*
 * Holds one unsigned count of IP interface entries. The value lives in
 * _NewIPInterfaceNumberOfEntries and passes through NewIPInterfaceNumberOfEntries without checks;
 * the constructor does no work, and disposal releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
    public sealed class GetIPInterfaceNumberOfEntriesResponse : IDisposable
    {
        #region Numbered Constructors
        public GetIPInterfaceNumberOfEntriesResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        uint _NewIPInterfaceNumberOfEntries;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// Category and DefaultValue only describe the property to designers; they leave the field
        /// at 0 until a value is assigned.
        /// </summary>
        [Category("Hosts"), DefaultValue("")]
        public uint NewIPInterfaceNumberOfEntries
        {
            get { return _NewIPInterfaceNumberOfEntries; }
            set { _NewIPInterfaceNumberOfEntries = value; }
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
