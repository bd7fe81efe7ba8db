/*
 * Holds the data behind each page of the connection wizard: router WLAN, RAS dial-up and DSL, WLAN
 * profile and hotspot, PIN entry, login services, WPS and channel pages. Most editable values are
 * wrapped in MViewType<T>, and each constructor seeds them with defaults. Three base classes keep
 * a secret in a PasswordBoxPlainTextDatabinding and expose it as Secret, SecretChanged and
 * SecretExists. Subclasses rename these three as a network key, e-mail password or PIN, and the
 * renamed members read and write the same store. CnfWLANErrorHelper supplies Match4, which the
 * WLAN pages inherit to turn a WLAN API availability value into their own error code.
 */
namespace WizConnectionNS.Shared.MView
{
    using System;
    using System.Windows;

    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp.OS;
    using Fendavel.MSystemHlp.WLAN;
    using MCommon.Helper;
    using ObmeRia.MView;
    using ObmeRia.MView.DatabindingHelper;
    using ObmeRia.View.Controls;
    using Visibility = System.Windows.Visibility;

    /// <summary>
    /// Page data for configuring a router's WLAN; the base class gives it the WLAN error enum and
    /// Match4.
    /// </summary>
    public class VMDPageCnfRouterWLAN : CnfWLANErrorHelper
    {
        // Pagecontent
        public CnfWLANErrorCode Error { get; set; }

        public string rtrSerialnumber_Key { get; set; }

        public string rtrConfigPwd { get; set; }

        public string rtrWLANEncrKey { get; set; }

        public bool rtrWLANEncrKeyUserInputIsAscii { get; set; }

        /// <summary>
        /// This flag and newProfileCreation are separate booleans and both start false; nothing
        /// here stops both from being true at once.
        /// </summary>
        public bool noProfileCreation { get; set; }

        public bool newProfileCreation { get; set; }
        
        public Guid interfaceGuid { get; set; }

        public MViewType<bool> EnableWlan { get; set; }

        public MViewType<string> Ssid { get; set; }

        public MViewType<bool> HideSsid { get; set; }

        public MViewType<VMDWlanEncType> EncTypeSel { get; set; }

        public PasswordBoxPlainTextDatabinding InOutSecret { get; set; }

        /// <summary>
        /// The setter stores the value and then updates the existence state. For example, Secret =
        /// "abc" calls ResetPasswordExists(true) and clears the changed flag, so a value loaded
        /// into the page does not count as a user edit. Secret = "" or null calls
        /// ResetPasswordExists(false).
        /// </summary>
        public String Secret
        {
            get { return InOutSecret.Passwd.Value; }
            set
            {
                InOutSecret.Passwd.Value = value;
                if (value != null && value.Length > 0)
                {
                    InOutSecret.ResetPasswordExists(true);
                    InOutSecret.ExistingPasswdWasChanged.Value = false;
                }
                else
                {
                    InOutSecret.ResetPasswordExists(false);
                }
            }
        }

        /// <summary>
        /// This reads and writes the same flag that the Secret setter clears, so callers can mark
        /// an edit explicitly.
        /// </summary>
        public bool SecretChanged
        {
            get { return InOutSecret.ExistingPasswdWasChanged.Value; }
            set { InOutSecret.ExistingPasswdWasChanged.Value = value; }
        }

        public bool SecretExists { get { return InOutSecret.PasswordExists.Value.Value; } }


        /// <summary>
        /// Defaults: WLAN enabled, empty SSID, SSID not hidden, a new encryption selection and an
        /// empty secret store.
        /// </summary>
        public VMDPageCnfRouterWLAN()
            : base()
        {
            EnableWlan = new MViewType<bool>(true);
            Ssid = new MViewType<string>(string.Empty);
            HideSsid = new MViewType<bool>(false);
            EncTypeSel = new MViewType<VMDWlanEncType>(new VMDWlanEncType());
            InOutSecret = new PasswordBoxPlainTextDatabinding();

            this.noProfileCreation = false;
            this.newProfileCreation = false;
        }
    }

    /// <summary>
    /// Shared page data for the RAS-based dial-up and DSL pages: device choice, connect options,
    /// entry name and credentials.
    /// </summary>
    public class VMDPageCnfRAS
    {
        public enum ErrorCode
        {
            undefined,
            NoDeviceFound,
            EntryNotSaved,
            InetSetDefaultConnectionFailed,
            InetAutodialSettingsReadError,
            InetAutodialSettingsWriteError,
            CredentialsMissing,
            EntryRenameFailed,
            NoRenameAllowed,
        }

        public ErrorCode Error { get; set; }

        public MViewType<VMDRasDev> RasDevSel { get; set; }

        public MViewType<bool> ConnectNow { get; set; }

        public MViewType<bool> AutoConnect { get; set; }

        public MViewType<Visibility> AutoConnectVisibility { get; set; }

        public MViewType<string> Name { get; set; }

        /// <summary>
        /// This is a public field, not a property. The constructor creates it, but any caller may
        /// replace it.
        /// </summary>
        public UsernamePwInputDatabinding InOutCredentials;

        public bool UseExistingProfil { get; set; }

        /// <summary>
        /// Error starts as undefined and both connect options start false, so nothing connects
        /// until a page turns it on. The auto-connect option starts visible.
        /// </summary>
        public VMDPageCnfRAS()
        {
            this.Error = ErrorCode.undefined;
            this.InOutCredentials = new UsernamePwInputDatabinding();
            this.RasDevSel = new MViewType<VMDRasDev>(new VMDRasDev());
            this.ConnectNow = new MViewType<bool>(false);
            this.AutoConnect = new MViewType<bool>(false);
            this.AutoConnectVisibility = new MViewType<Visibility>(Visibility.Visible);
            this.Name = new MViewType<string>(string.Empty);
            this.UseExistingProfil = false;
        }
    }

    /// <summary>
    /// Adds the number to dial to the shared RAS page data. The number starts as an empty string.
    /// </summary>
    public class VMDPageCnfDialUp : VMDPageCnfRAS
    {
        // Pagecontent
        public MViewType<string> DialNumber { get; set; }

        public VMDPageCnfDialUp()
        : base()
        {
            this.DialNumber = new MViewType<string>(string.Empty);
        }
    }

    public class VMDPageCnfDSL : VMDPageCnfRAS
    {
        /// <summary>
        /// Starts as an empty SecureString rather than null, so readers can use it before anything
        /// has been typed.
        /// </summary>
        public MViewType<System.Security.SecureString> KennwortS { get; set; }

        public VMDPageCnfDSL()
        : base()
        {
            KennwortS = new MViewType<System.Security.SecureString>(new System.Security.SecureString());
        }
    }

    /// <summary>
    /// Base class for the WLAN page models. It holds the WLAN error enum and the
    /// availability-to-error mapping.
    /// </summary>
    public class CnfWLANErrorHelper
    {
        public enum CnfWLANErrorCode
        {
            undefined,
            NoDeviceFound,
            EntryNotSaved,
            WLAN_NotAvailable,
            WLAN_TemporarilyNotAvailable,
            WLAN_WinXPSP2NoWlanApi,
            WLAN_WinXPSP2NoWpa2Patch,
            WLAN_ZeroConfigNotRunning,
            DlgError
        }

        /// <summary>
        /// Match4 maps each listed availability to its own error code. Only the "available" case
        /// returns the caller's old code. For example, ZeroConfigNotRunning with old =
        /// EntryNotSaved gives WLAN_ZeroConfigNotRunning, while WlanApiAvivaliable with the same
        /// old gives EntryNotSaved. WLAN_WinXPSP2NoWlanApi, DlgError, NoDeviceFound and
        /// EntryNotSaved come back only when they are passed in as old.
        /// </summary>
        public CnfWLANErrorCode Match4(WlanApiAvailability avail, CnfWLANErrorCode old)
        {
            CnfWLANErrorCode retval = old;

            switch (avail)
            {
                // Any availability value without its own case is reported as WLAN_NotAvailable.
                default:
                    retval = CnfWLANErrorCode.WLAN_NotAvailable;
                    break;

                case WlanApiAvailability.WlanApiAvivaliable:
                    retval = old;
                    break;

                case WlanApiAvailability.WlanApiNotAvailable:
                    retval = CnfWLANErrorCode.WLAN_NotAvailable;
                    break;

                case WlanApiAvailability.WlanApiNotAvailable_TemporarilyUnavailable:
                    retval = CnfWLANErrorCode.WLAN_TemporarilyNotAvailable;
                    break;

                case WlanApiAvailability.WlanApiNotAvailable_XpSp2NoWpa2PatchInstalled:
                    retval = CnfWLANErrorCode.WLAN_WinXPSP2NoWpa2Patch;
                    break;

                case WlanApiAvailability.WlanApiNotAvailable_ZeroConfigNotRunning:
                    retval = CnfWLANErrorCode.WLAN_ZeroConfigNotRunning;
                    break;
            }

            return retval;
        }
    }

    /// <summary>
    /// Base page data for WLAN profile pages: SSID, profile name, device selection, connect options
    /// and the secret store. The hotspot and profile pages derive from it.
    /// </summary>
    public class VMDPageCnfWLAN : CnfWLANErrorHelper
    {
        public bool CreateNewProfile { get; set; }

        public CnfWLANErrorCode Error { get; set; }

        public MViewType<string> ProfileName { get; set; }

        public MViewType<Visibility> ProfileNameVisibility { get; set; }

        // Eingabe
        public MViewType<string> Ssid { get; set; }

        public MViewType<bool> NonBroadcast { get; set; }

        public MViewType<System.Windows.Visibility> NonBroadcastVisibility { get; set; }

        public string DeviceGuidString { get; set; }

        /// <summary>
        /// Set to the enum's zero value in the constructor.
        /// </summary>
        public WlanHelper.WLanBssidFlatEncType EncType { get; set; }

        public MViewType<VMDWlanInterface> WLanDevSel { get; set; }

        public MViewType<bool> ConnectNow { get; set; }

        public MViewType<bool> AutoConnect { get; set; }

        public MViewType<Visibility> AutoConnectVisibility { get; set; }

        public PasswordBoxPlainTextDatabinding InOutSecret { get; set; }

        public String Secret
        {
            get { return InOutSecret.Passwd.Value; }
            set
            {
                InOutSecret.Passwd.Value = value;
                if (value != null && value.Length > 0)
                {
                    InOutSecret.ResetPasswordExists(true);
                    InOutSecret.ExistingPasswdWasChanged.Value = false;
                }
                else
                {
                    InOutSecret.ResetPasswordExists(false);
                }
            }
        }

        public bool SecretChanged
        {
            get { return InOutSecret.ExistingPasswdWasChanged.Value; }
            set { InOutSecret.ExistingPasswdWasChanged.Value = value; }
        }

        public bool SecretExists { get { return InOutSecret.PasswordExists.Value.Value; } }

        /// <summary>
        /// CreateNewProfile starts true. The error starts undefined, the text fields start empty,
        /// and both connect options start false.
        /// </summary>
        public VMDPageCnfWLAN()
            : base()
        {
            this.CreateNewProfile = true;

            this.Error = CnfWLANErrorCode.undefined;
            this.Ssid = new MViewType<string>(string.Empty);
            this.ProfileName = new MViewType<string>(string.Empty);

            // The profile name field is collapsed when OSInfo reports 32-bit Windows XP and
            // visible otherwise. Each derived page repeats this check when it is constructed.
            if (OSInfo.IsOsWinXP32())
            {
                this.ProfileNameVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            }
            else
            {
                this.ProfileNameVisibility = new MViewType<Visibility>(System.Windows.Visibility.Visible);
            }
            this.DeviceGuidString = string.Empty;
            this.NonBroadcast = new MViewType<bool>(false);
            this.NonBroadcastVisibility = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Visible);
            this.WLanDevSel = new MViewType<VMDWlanInterface>(new VMDWlanInterface());
            this.ConnectNow = new MViewType<bool>(false);
            this.AutoConnect = new MViewType<bool>(false);
            this.AutoConnectVisibility = new MViewType<Visibility>(System.Windows.Visibility.Visible);

            this.EncType = default(WlanHelper.WLanBssidFlatEncType);
            InOutSecret = new PasswordBoxPlainTextDatabinding();
        }
    }

    /// <summary>
    /// Carries only the secret store and its three accessors, with no WLAN fields. It is the base
    /// for the PIN page.
    /// </summary>
    public class VMD_OM2_Page_Param
    {
        public PasswordBoxPlainTextDatabinding InOutSecret { get; set; }

        public String Secret
        {
            get { return InOutSecret.Passwd.Value; }
            set
            {
                InOutSecret.Passwd.Value = value;
                if (value != null && value.Length > 0)
                {
                    InOutSecret.ResetPasswordExists(true);
                    InOutSecret.ExistingPasswdWasChanged.Value = false;
                }
                else
                {
                    InOutSecret.ResetPasswordExists(false);
                }
            }
        }

        public bool SecretChanged
        {
            get { return InOutSecret.ExistingPasswdWasChanged.Value; }
            set { InOutSecret.ExistingPasswdWasChanged.Value = value; }
        }

        public bool SecretExists { get { return InOutSecret.PasswordExists.Value.Value; } }

        public VMD_OM2_Page_Param() 
        {
            InOutSecret = new PasswordBoxPlainTextDatabinding();
        }
    }

    /// <summary>
    /// The MBN_PIN members are aliases of Secret, SecretChanged and SecretExists. MBN_PIN_MV is a
    /// separate value that no constructor here creates, so it is null until assigned.
    /// </summary>
    public class VMD_OM2_Page_s_mo_01Param : VMD_OM2_Page_Param
    {
        public MViewType<String> MBN_PIN_MV { get; set; }

        public String MBN_PIN
        {
            get { return Secret; }
            set { Secret = value; }
        }

        public bool changedMBN_PIN
        {
            get { return SecretChanged; }
            set { SecretChanged = value; }
        }

        public bool MBN_PIN_Exists { get { return SecretExists;; } }
    }

    
    /// <summary>
    /// Hotspot page data. The EMailKennwort members alias the inherited secret accessors, so the
    /// e-mail password and the WLAN secret share one store.
    /// </summary>
    public class VMDPageCnfTalvoZoHS : VMDPageCnfWLAN
    {
        public MViewType<string> EMailUser { get; set; }

        public string EMailKennwort { get { return Secret; } set { Secret = value; } }
        public bool changedEMailKennwort { get { return SecretChanged; } set { SecretChanged = value; } }
        public bool EMailKennwortExists { get { return SecretExists; } }

        public MViewType<bool> StartTMobVPN { get;set; }

        public WlanHotspotAuthentication HotspotAuth { get; set; }

        public VMDPageCnfTalvoZoHS()
            : base()
        {
            this.EMailUser = new MViewType<string>(string.Empty);

            // This writes the shared changed flag, which is the same one SecretChanged reads.
            this.changedEMailKennwort = false;

            this.StartTMobVPN = new MViewType<bool>(false);

            // Authentication starts as user and password. StartTMobVPN starts false.
            this.HotspotAuth = WlanHotspotAuthentication.UserPassword;
        }
    }

    /// <summary>
    /// The Netzwerkschluessel members alias the inherited secret accessors. The constructor clears
    /// the shared changed flag.
    /// </summary>
    public class VMDPageCnfWLANProfileHS : VMDPageCnfWLAN
    {
        public string Netzwerkschluessel { get { return Secret; } set { Secret = value; } }
        public bool changedNetzwerkschluessel { get { return SecretChanged; }  set { SecretChanged = value; } }
        public bool NetzwerkschluesselExists { get { return SecretExists; } }

        public VMDPageCnfWLANProfileHS()
            : base()
        {
            this.changedNetzwerkschluessel = false;
        }
    }

    /// <summary>
    /// Manual WLAN profile page data. The Netzwerkschluessel members alias the inherited secret.
    /// </summary>
    public class VMDPageCnfWLANProfileManual : VMDPageCnfWLAN
    {
        public MViewType<bool> AllowConnectHidden { get; set; }

        public string Netzwerkschluessel { get { return Secret; } set { Secret = value; } }
        public bool changedNetzwerkschluessel { get { return SecretChanged; } set { SecretChanged = value; } }
        public bool NetzwerkschluesselExists { get { return SecretExists; } }

        /// <summary>
        /// A plain string field kept apart from the secret store. Writing it does not touch Secret
        /// or its flags.
        /// </summary>
        public string GivenNetzwerkschluessel;

        public bool GotXMLImportWLanData { get; set; }

        public VMDPageCnfWLANProfileManual()
            : base()
        {
            this.changedNetzwerkschluessel = false;

            this.GivenNetzwerkschluessel = string.Empty;

            this.GotXMLImportWLanData = false;
        }
    }

    /// <summary>
    /// Data for one WLAN or hotspot entry. It uses plain properties rather than MViewType wrappers.
    /// </summary>
    public class VMDPageWLANHSList
    {
        public string ProfileName { get; set; }

        public string Ssid { get; set; }

        public bool NonBroadcast { get; set; }

        public string DeviceGuidString { get; set; }

        public WlanHelper.WLanBssidFlatEncType EncType  { get; set; }

        public bool ProfileExists { get; set; }

        public bool IsHotSpot { get; set; }

        public WlanHotspotAuthentication HotspotAuth { get; set; }

        public bool IsWPSAvailable { get; set; }

        public Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup.WPSDeviceParameter WPSDeviceParam { get; set; }

        public bool UseWPS { get; set; }
    
         public VMDPageWLANHSList()
        {
            this.ProfileName = string.Empty;
            this.Ssid = string.Empty;
            this.NonBroadcast = false;
            this.DeviceGuidString = string.Empty;
            this.ProfileExists = false;
            this.IsHotSpot = false;
            this.HotspotAuth = default(WlanHotspotAuthentication);
            this.IsWPSAvailable = false;
            this.WPSDeviceParam = null;
            // UseWPS starts true even though IsWPSAvailable starts false, so callers have to check
            // availability themselves.
            this.UseWPS = true;
        }
    }

    /// <summary>
    /// Records which dialogue opened the login services page. The parameterless constructor records
    /// Nonspecified.
    /// </summary>
    public class VMDPageCnfSELROLIALoginServices
    {
        public enum SELROLIALoginServicesEntryFrom
        {
            Nonspecified,
            Nowhere,
            ServicesOverviewDialogue
        }

        public SELROLIALoginServicesEntryFrom EntryPoint;

        public VMDPageCnfSELROLIALoginServices(SELROLIALoginServicesEntryFrom wherefrom)
        {
            EntryPoint = wherefrom;
        }

        public VMDPageCnfSELROLIALoginServices()
        {
            EntryPoint = SELROLIALoginServicesEntryFrom.Nonspecified;
        }                        
    }
    
    /// <summary>
    /// Page data for a WPS run: the outcome, the device parameters and the profile WPS produced.
    /// </summary>
    public class VMDPageCnfWLANWPS
    {
        /// <summary>
        /// The codes are numbered explicitly from 0 to 11, with Success at 0.
        /// </summary>
        public enum WPSResult
        {
            Success=0,
            Error_Undef=1,
            Error_ConfigFail=2,
            Error_NotSupported=3,
            Error_DeviceNotFound=4,
            Error_WPSAPNotDiscovered=5,
            Error_DeviceRemoved=6,
            Error_WlanApi=7,
            Error_TimeOut=8,
            Error_PushButtonNotPressed=9,
            Error_ProfileError=10,
            Error_Canceled=11
        }

        public WPSResult Result { get; set; }
        public Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup.WPSDeviceParameter DeviceParameter { get; set; }
        public WLanProfile wpsResultProfile { get; set; }

        /// <summary>
        /// The constructor sets nothing, so Result is Success (0) and the two reference properties
        /// are null until assigned.
        /// </summary>
        public VMDPageCnfWLANWPS()
        {
        }
    }

    /// <summary>
    /// Inputs and outcome for setting a router's WLAN channel: the target BSSID, connection, router
    /// and channel number.
    /// </summary>
    public class VMDPageCnfWLANChannel
    {
        public CMIOB_WLanBssid WLANBssidOfRouter { get; set; }
        public CMIOB_Connection WLANConnection { get; set; }
        public CMIOB_TR64Router RouterToConfigure { get; set; }
        /// <summary>
        /// Starts at 0 unless a caller sets it.
        /// </summary>
        public uint WLANChannelToSet { get; set; }

        public enum CnfWLANChannelResult
        {
            None,
            Success,
            Error_RouterConnectionMissing,
            Error_WlanCtrlNotInitializedGhz,
        }
        

        public CnfWLANChannelResult Result { get; set; }

        /// <summary>
        /// Result starts as Success rather than None.
        /// </summary>
        public VMDPageCnfWLANChannel()
        {
            Result = CnfWLANChannelResult.Success;
        }
    }
}
