/*
 * Holds the values reported for one wireless associated device: its MAC address text, its IP
 * address text and an authentication flag. Each property passes its own backing field through
 * unchanged, with no format checks on the address strings, so any text, including null, can be
 * stored. The constructor does no work, and Dispose releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.LANDevice.WLANConfiguration
{
    public sealed class GetGenericAssociatedDeviceInfoResponse : IDisposable
    {
        #region Numbered Constructors
        public GetGenericAssociatedDeviceInfoResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        string _NewAssociatedDeviceMACAddress;
        string _NewAssociatedDeviceIPAddress;
        bool _NewAssociatedDeviceAuthState;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// Both address strings stay null until assigned; the attributes only describe them to
        /// designers.
        /// </summary>
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewAssociatedDeviceMACAddress
        {
            get { return _NewAssociatedDeviceMACAddress; }
            set { _NewAssociatedDeviceMACAddress = value; }
        }
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewAssociatedDeviceIPAddress
        {
            get { return _NewAssociatedDeviceIPAddress; }
            set { _NewAssociatedDeviceIPAddress = value; }
        }
        /// <summary>
        /// Starts false until assigned, so an unset state reads the same as false.
        /// </summary>
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public bool NewAssociatedDeviceAuthState
        {
            get { return _NewAssociatedDeviceAuthState; }
            set { _NewAssociatedDeviceAuthState = value; }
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
