/*
 * Holds one Ethernet link status string for the WAN side, stored in _NewEthernetLinkStatus and
 * returned unchanged by NewEthernetLinkStatus. No set of allowed status values is enforced, and
 * Dispose releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANEthernetLinkConfig
{
    public sealed class GetEthernetLinkStatusResponse : IDisposable
    {
        #region Numbered Constructors
        public GetEthernetLinkStatusResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        string _NewEthernetLinkStatus;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// The string is null until assigned; the attributes only describe the property to
        /// designers.
        /// </summary>
        [DefaultValue("")]
        [Category("WANEthernetLinkConfig")]
        public string NewEthernetLinkStatus
        {
            get { return _NewEthernetLinkStatus; }
            set { _NewEthernetLinkStatus = value; }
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
            // Fully qualified here, but it is the same System.GC call that the other response
            // classes make.
            System.GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
