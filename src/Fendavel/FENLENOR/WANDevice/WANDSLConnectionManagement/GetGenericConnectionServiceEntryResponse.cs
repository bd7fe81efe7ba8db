/*
 * Holds the three strings describing one generic connection service entry: the WAN connection
 * device, the WAN connection service and a name. Each property stores and returns its own field
 * unchanged, with no link or check between the three values. All start null, and Dispose releases
 * nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.WANDevice.WANDSLConnectionManagement
{
    public sealed class GetGenericConnectionServiceEntryResponse : IDisposable
    {
        #region Numbered Constructors
        public GetGenericConnectionServiceEntryResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        /// <summary>
        /// Three independent backing fields, one per property below; the constructor sets none of
        /// them.
        /// </summary>
        string _NewWANConnectionDevice;
        string _NewWANConnectionService;
        string _NewName;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        [Category("WANDSLConnectionManagement"), DefaultValue("")]
        public string NewWANConnectionDevice
        {
            get { return _NewWANConnectionDevice; }
            set { _NewWANConnectionDevice = value; }
        }
        /// <summary>
        /// DefaultValue is metadata for designers; it does not replace the null starting value.
        /// </summary>
        [DefaultValue("")]
        [Category("WANDSLConnectionManagement")]
        public string NewWANConnectionService
        {
            get { return _NewWANConnectionService; }
            set { _NewWANConnectionService = value; }
        }
        [Category("WANDSLConnectionManagement"), DefaultValue("")]
        public string NewName
        {
            get { return _NewName; }
            set { _NewName = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        /// <summary>
        /// Repeated Dispose calls change nothing, since Dispose(bool) has no cleanup beyond its
        /// check.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
