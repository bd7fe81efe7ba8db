/*
 * Holds the extended wireless configuration values in one object: enable and status, bit rate,
 * channel, SSID and BSSID, beacon type, standard, encryption and authentication modes, MAC-address
 * control, and the length limits and allowed-character sets for SSID, PSK and key passphrase. Each
 * property maps to its own backing field and passes values through unchanged. The limits are
 * stored, not enforced: nothing compares a minimum with its maximum or a string with its
 * allowed-character set. Every field starts at its type default, and Dispose releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.LANDevice.WLANConfiguration
{
    public sealed class GetInfoExResponse : IDisposable
    {
        #region Numbered Constructors
        public GetInfoExResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        /// <summary>
        /// Twenty backing fields, one per property below; strings start null, bools false and
        /// numbers 0.
        /// </summary>
        bool _NewEnable;
        string _NewStatus;
        string _NewMaxBitRate;
        uint _NewChannel;
        string _NewSSID;
        string _NewBeaconType;
        bool _NewMACAddressControlEnabled;
        string _NewStandard;
        string _NewBSSID;
        string _NewBasicEncryptionModes;
        string _NewBasicAuthenticationMode;
        int _NewMaxCharsSSID;
        int _NewMinCharsSSID;
        string _NewAllowedCharsSSID;
        int _NewMinCharsPSK;
        int _NewMaxCharsPSK;
        string _NewAllowedCharsPSK;
        int _NewMinCharsKeyPassphrase;
        int _NewMaxCharsKeyPassphrase;
        string _NewAllowedCharsKeyPassphrase;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// Category and DefaultValue on every property here are designer metadata only; they assign
        /// nothing, so NewEnable reads false and NewStatus null until set.
        /// </summary>
        [Category("WLANConfiguration"), DefaultValue("")]
        public bool NewEnable
        {
            get { return _NewEnable; }
            set { _NewEnable = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public string NewStatus
        {
            get { return _NewStatus; }
            set { _NewStatus = value; }
        }
        /// <summary>
        /// Bit rate is held as a string, so no numeric range applies to it here.
        /// </summary>
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewMaxBitRate
        {
            get { return _NewMaxBitRate; }
            set { _NewMaxBitRate = value; }
        }
        /// <summary>
        /// Channel is unsigned, so it cannot go below 0; no upper bound is checked.
        /// </summary>
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public uint NewChannel
        {
            get { return _NewChannel; }
            set { _NewChannel = value; }
        }
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewSSID
        {
            get { return _NewSSID; }
            set { _NewSSID = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public string NewBeaconType
        {
            get { return _NewBeaconType; }
            set { _NewBeaconType = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public bool NewMACAddressControlEnabled
        {
            get { return _NewMACAddressControlEnabled; }
            set { _NewMACAddressControlEnabled = value; }
        }
        /// <summary>
        /// Standard, beacon type and the mode strings are free text, with no fixed set of accepted
        /// values enforced here.
        /// </summary>
        [Category("WLANConfiguration"), DefaultValue("")]
        public string NewStandard
        {
            get { return _NewStandard; }
            set { _NewStandard = value; }
        }
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewBSSID
        {
            get { return _NewBSSID; }
            set { _NewBSSID = value; }
        }
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewBasicEncryptionModes
        {
            get { return _NewBasicEncryptionModes; }
            set { _NewBasicEncryptionModes = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public string NewBasicAuthenticationMode
        {
            get { return _NewBasicAuthenticationMode; }
            set { _NewBasicAuthenticationMode = value; }
        }
        /// <summary>
        /// The SSID, PSK and key passphrase limits are signed ints, unlike the uint channel, so
        /// negative values can be stored; each Min and Max pair is independent, so setting
        /// NewMinCharsSSID to 32 and NewMaxCharsSSID to 8 are both accepted.
        /// </summary>
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public int NewMaxCharsSSID
        {
            get { return _NewMaxCharsSSID; }
            set { _NewMaxCharsSSID = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public int NewMinCharsSSID
        {
            get { return _NewMinCharsSSID; }
            set { _NewMinCharsSSID = value; }
        }
        /// <summary>
        /// Allowed-character sets are plain strings; nothing here checks NewSSID against
        /// NewAllowedCharsSSID or against its length limits.
        /// </summary>
        [Category("WLANConfiguration"), DefaultValue("")]
        public string NewAllowedCharsSSID
        {
            get { return _NewAllowedCharsSSID; }
            set { _NewAllowedCharsSSID = value; }
        }
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public int NewMinCharsPSK
        {
            get { return _NewMinCharsPSK; }
            set { _NewMinCharsPSK = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public int NewMaxCharsPSK
        {
            get { return _NewMaxCharsPSK; }
            set { _NewMaxCharsPSK = value; }
        }
        /// <summary>
        /// Stores the allowed PSK characters as text; the PSK itself is not held by this object.
        /// </summary>
        [DefaultValue("")]
        [Category("WLANConfiguration")]
        public string NewAllowedCharsPSK
        {
            get { return _NewAllowedCharsPSK; }
            set { _NewAllowedCharsPSK = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public int NewMinCharsKeyPassphrase
        {
            get { return _NewMinCharsKeyPassphrase; }
            set { _NewMinCharsKeyPassphrase = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public int NewMaxCharsKeyPassphrase
        {
            get { return _NewMaxCharsKeyPassphrase; }
            set { _NewMaxCharsKeyPassphrase = value; }
        }
        [Category("WLANConfiguration"), DefaultValue("")]
        public string NewAllowedCharsKeyPassphrase
        {
            get { return _NewAllowedCharsKeyPassphrase; }
            set { _NewAllowedCharsKeyPassphrase = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        /// <summary>
        /// Dispose(true) does nothing past its check, so disposing this object leaves every
        /// property value readable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
