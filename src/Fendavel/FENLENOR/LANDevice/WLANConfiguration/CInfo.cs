/*
 * Holds the values of a WLAN configuration domain in three sealed, disposable property bags. The
 * first holds a full read of the wireless settings, the second a smaller set of the same settings
 * under the same names and types, and the third a single boolean output. Each property is a plain
 * getter and setter over its own private field with no checks, so any value, null strings
 * included, is stored as given. The Category attributes group properties for display in a property
 * grid. The U1 marshaling on boolean accessors sends them as one byte in interop. Disposal calls
 * Dispose(bool) with true, which reaches an empty ReleaseResources, then suppresses finalization.
 */
namespace FENLENOR.LANDevice.WLANConfiguration
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// データ型 CInfo
    /// </summary>
    public sealed class CInfo : System.IDisposable
    {
        /// <summary>
        /// Starts as false until set; the U1 marshaling on its accessors passes it as a single byte
        /// rather than a four-byte Win32 BOOL.
        /// </summary>
        private bool newEnable;
        /// <summary>
        /// 項目 <c>NewEnable</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public bool NewEnable { [return: MarshalAs(UnmanagedType.U1)] get=>newEnable; [param: MarshalAs(UnmanagedType.U1)] set=>newEnable=value; }

        /// <summary>
        /// No constructor or initializer sets the string fields, so NewStatus and every other
        /// string property returns null, not an empty string, until assigned.
        /// </summary>
        private string newStatus;
        /// <summary>
        /// 項目 <c>NewStatus</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewStatus { get=>newStatus; set=>newStatus=value; }

        private string newMaxBitRate;
        /// <summary>
        /// 項目 <c>NewMaxBitRate</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewMaxBitRate { get=>newMaxBitRate; set=>newMaxBitRate=value; }

        /// <summary>
        /// Unsigned, so a negative channel cannot be stored here. This field and the four int limit
        /// fields below all start at zero.
        /// </summary>
        private uint newChannel;
        /// <summary>
        /// 項目 <c>NewChannel</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public uint NewChannel { get=>newChannel; set=>newChannel=value; }

        private string newSSID;
        /// <summary>
        /// 項目 <c>NewSSID</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewSSID { get=>newSSID; set=>newSSID=value; }

        private string newBeaconType;
        /// <summary>
        /// 項目 <c>NewBeaconType</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewBeaconType { get=>newBeaconType; set=>newBeaconType=value; }

        private bool newMACAddressControlEnabled;
        /// <summary>
        /// 項目 <c>NewMACAddressControlEnabled</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public bool NewMACAddressControlEnabled { [return: MarshalAs(UnmanagedType.U1)] get=>newMACAddressControlEnabled; [param: MarshalAs(UnmanagedType.U1)] set=>newMACAddressControlEnabled=value; }

        private string newStandard;
        /// <summary>
        /// 項目 <c>NewStandard</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewStandard { get=>newStandard; set=>newStandard=value; }

        private string newBSSID;
        /// <summary>
        /// 項目 <c>NewBSSID</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewBSSID { get=>newBSSID; set=>newBSSID=value; }

        private string newBasicEncryptionModes;
        /// <summary>
        /// 項目 <c>NewBasicEncryptionModes</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewBasicEncryptionModes { get=>newBasicEncryptionModes; set=>newBasicEncryptionModes=value; }

        private string newBasicAuthenticationMode;
        /// <summary>
        /// 項目 <c>NewBasicAuthenticationMode</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewBasicAuthenticationMode { get=>newBasicAuthenticationMode; set=>newBasicAuthenticationMode=value; }

        /// <summary>
        /// The SSID minimum and maximum are set independently with no cross-check, so nothing here
        /// keeps the minimum at or below the maximum. Both read zero when unset.
        /// </summary>
        private int newMaxCharsSSID;
        /// <summary>
        /// 項目 <c>NewMaxCharsSSID</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public int NewMaxCharsSSID { get=>newMaxCharsSSID; set=>newMaxCharsSSID=value; }

        private int newMinCharsSSID;
        /// <summary>
        /// 項目 <c>NewMinCharsSSID</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public int NewMinCharsSSID { get=>newMinCharsSSID; set=>newMinCharsSSID=value; }

        private string newAllowedCharsSSID;
        /// <summary>
        /// 項目 <c>NewAllowedCharsSSID</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewAllowedCharsSSID { get=>newAllowedCharsSSID; set=>newAllowedCharsSSID=value; }

        /// <summary>
        /// Same unchecked pattern as the SSID bounds: the PSK minimum and maximum are assigned
        /// separately and can be left at zero or in either order of size.
        /// </summary>
        private int newMinCharsPSK;
        /// <summary>
        /// 項目 <c>NewMinCharsPSK</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public int NewMinCharsPSK { get=>newMinCharsPSK; set=>newMinCharsPSK=value; }

        private int newMaxCharsPSK;
        /// <summary>
        /// 項目 <c>NewMaxCharsPSK</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public int NewMaxCharsPSK { get=>newMaxCharsPSK; set=>newMaxCharsPSK=value; }

        private string newAllowedCharsPSK;
        /// <summary>
        /// 項目 <c>NewAllowedCharsPSK</c> を取得または設定
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewAllowedCharsPSK { get=>newAllowedCharsPSK; set=>newAllowedCharsPSK=value; }

        /// <summary>
        /// Has no body because the class holds only strings, ints and bools. It is the hook that
        /// Dispose(bool) calls when disposing is true.
        /// </summary>
        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true for an explicit Dispose call. The early
        /// return skips ReleaseResources when it is false.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            this.ReleaseResources();
        }

        /// <summary>
        /// Runs the cleanup first and only then suppresses finalization. A second call just repeats
        /// the empty release without error.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    } // CInfo

    /// <summary>
    /// データ型 CSetConfig
    /// </summary>
    public sealed class CSetConfig : System.IDisposable
    {
        /// <summary>
        /// Carries seven of the CInfo settings with matching names and types, so values can be
        /// copied property by property from a CInfo. It leaves out the enable flag, status,
        /// standard, BSSID, and the SSID and PSK character limits. The grouping category here is
        /// NewDeviceInfo rather than NewInfo.
        /// </summary>
        private string newMaxBitRate;
        /// <summary>
        /// 項目 <c>NewMaxBitRate</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewMaxBitRate { get=>newMaxBitRate; set=>newMaxBitRate=value; }

        /// <summary>
        /// Unsigned like the CInfo channel, so a channel read from a CInfo copies across without
        /// conversion.
        /// </summary>
        private uint newChannel;
        /// <summary>
        /// 項目 <c>NewChannel</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public uint NewChannel { get=>newChannel; set=>newChannel=value; }

        private string newSSID;
        /// <summary>
        /// 項目 <c>NewSSID</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewSSID { get=>newSSID; set=>newSSID=value; }

        private string newBeaconType;
        /// <summary>
        /// 項目 <c>NewBeaconType</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewBeaconType { get=>newBeaconType; set=>newBeaconType=value; }

        /// <summary>
        /// Boolean passed as one byte in interop through the U1 attributes, the same as the
        /// matching CInfo property.
        /// </summary>
        private bool newMACAddressControlEnabled;
        /// <summary>
        /// 項目 <c>NewMACAddressControlEnabled</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public bool NewMACAddressControlEnabled { [return: MarshalAs(UnmanagedType.U1)] get=>newMACAddressControlEnabled; [param: MarshalAs(UnmanagedType.U1)] set=>newMACAddressControlEnabled=value; }

        private string newBasicEncryptionModes;
        /// <summary>
        /// 項目 <c>NewBasicEncryptionModes</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewBasicEncryptionModes { get=>newBasicEncryptionModes; set=>newBasicEncryptionModes=value; }

        private string newBasicAuthenticationMode;
        /// <summary>
        /// 項目 <c>NewBasicAuthenticationMode</c> を取得または設定
        /// </summary>
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewBasicAuthenticationMode { get=>newBasicAuthenticationMode; set=>newBasicAuthenticationMode=value; }

        /// <summary>
        /// Empty for the same reason as in CInfo: every field is a managed string or value type.
        /// </summary>
        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Returns early when disposing is false, so ReleaseResources runs only on an explicit
        /// Dispose.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            this.ReleaseResources();
        }

        /// <summary>
        /// Same order as CInfo: release first, then suppress finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    } // CSetConfig

    /// <summary>
    /// ドメイン <c>WLANConfiguration</c> で呼び出された
    /// <c>GetMACAddressControllEnabled</c> アクションのオプション出力引数 <c>NewMACAddressControllEnabled</c> を入れるデータ型 <c>GetMACAddressControllEnabledResponse</c>
    /// </summary>
    public sealed class GetMACAddressControllEnabledResponse : System.IDisposable
    {
        /// <summary>
        /// The name here is spelled with a double l, so it matches no property in CInfo or
        /// CSetConfig. Code that moves this value onto those classes must pair it with
        /// NewMACAddressControlEnabled by hand.
        /// </summary>
        private bool newMACAddressControllEnabled;
        /// <summary>
        /// 項目 <c>NewMACAddressControllEnabled</c> を取得または設定
        /// </summary>
        [Category("WLANConfiguration")]
        [DefaultValue("")]
        public bool NewMACAddressControllEnabled { [return: MarshalAs(UnmanagedType.U1)] get=>newMACAddressControllEnabled; [param: MarshalAs(UnmanagedType.U1)] set=>newMACAddressControllEnabled=value; }

        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Tests disposing directly instead of returning early as the other two classes do, with
        /// the same effect: ReleaseResources runs only when disposing is true.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization, matching the other two classes. A
        /// repeated call does nothing new.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    } // GetMACAddressControllEnabledResponse
}
