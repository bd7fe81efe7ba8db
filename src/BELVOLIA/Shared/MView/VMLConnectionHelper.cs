/*
 * Dials, hangs up, deletes and opens configuration for network connections held as VMDConnection
 * records or scanned CMIOB_WLanBssid entries. These cover RAS and PPPoE entries, WLAN profiles,
 * hotspots, the VPN type (handled through hotspot profiles) and mobile broadband (MBN). Two
 * families share the same helpers: the bool-returning methods report failures with message boxes
 * themselves, while the _ExUI methods return a DialResult that a caller can later pass to
 * Decode_ExUI_DialResult to get a bool by engine type. Dialing and hang-up go through
 * DialerWithDlg, and after a change the ForceRasRefreshCommand and ForceWLanRefreshCommand
 * wrappers ask the application object held in _lorravexMM to refresh its lists. CanDial gates the
 * VMDConnection-based connect and disconnect entry points, and hotspot dials need credentials from
 * the configuration plus an existing or newly written WLAN profile before the dial.
 */
using MCommon;
using MCommon.Dialer;
using MCommon.Helper;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Mbn;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;
using Fendavel.MSystemHlp.WLAN;
using ObmeRia.Model;
using ObmeRia.MView;
using System;
using System.Windows;
using System.Windows.Interop;
using BELVOLIA.Shared.Model;
using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;

namespace BELVOLIA.Shared.MView
{
    using static BELVOLIA.Shared.MView.TAHMVMStatic;
    public class VMLConnectionHelper
    {
        #region Fields

        /// <summary>
        /// Read once when the helper is created, and every MisMain call below goes through it. The
        /// helper must therefore be constructed while Application.Current is set and implements
        /// ITAHMAppMisMain; otherwise the as-cast leaves null and those calls throw
        /// NullReferenceException.
        /// </summary>
        ITAHMAppMisMain _lorravexMM = Application.Current as ITAHMAppMisMain;

        #endregion Fields 

        #region Constructors

        /// <summary>
        /// Nothing to set up here; the only state is the application reference taken by the field
        /// initializer.
        /// </summary>
        public VMLConnectionHelper()
        {
        }

        #endregion Constructors 

        #region Methods

        /// <summary>
        /// Ends with a WLAN refresh request for the entry's adapter and profile. When bssid is null
        /// or its SSID is empty, the SSID falls back to WlanApiHelper.DefaultHotSpotName and a
        /// stored profile for that SSID is looked up. A non-null bssid must have a non-null Ssid,
        /// since its Length is read below.
        /// </summary>
        public void OpenConnCnfExcWLanGalraTiaHS(CMIOB_WLanBssid bssid)
        {
            string ssid = string.Empty;
            string DevGuidString = string.Empty;
            bool ProfileExists = false;
            string ProfileName = string.Empty;

            if (bssid != null)
            {
                ProfileExists = !string.IsNullOrEmpty(bssid.ProfileName);
                ProfileName = bssid.ProfileName;
                ssid = bssid.Ssid;
                // AdapterGuid is a Guid, whose ToString yields a 36-character string, so
                // DevGuidString is empty only when bssid was null. An empty GUID string in the
                // test below therefore means no bssid at all.
                DevGuidString = bssid.AdapterGuid.ToString();
                WlanHotspotAuthentication Hotspotauth = bssid.HotspotAuth;
            }

            // Two cases reach here. With no bssid, both strings are empty and the lookup uses the
            // SSID alone. With a bssid whose SSID is empty, the GUID string is parsed back and the
            // default hotspot name is looked up by adapter and SSID.
            if (ssid.Length == 0 || DevGuidString.Length == 0)
            {
                if (ssid.Length == 0) ssid = WlanApiHelper.DefaultHotSpotName;
                if (DevGuidString.Length == 0)
                {
                    CMIOB_WLanProfile profile = _lorravexMM.MisMain<CMIOB_WLanProfile>(mm => mm.GetWLanProfile4Ssid(ssid, true));
                    if (profile != null)
                    {
                        ProfileExists = true;
                    }
                }
                else
                {
                    CMIOB_WLanProfile profile = _lorravexMM.MisMain<CMIOB_WLanProfile>(mm => mm.GetWLanProfile4Ssid(new Guid(DevGuidString), ssid, true));
                    if (profile != null)
                    {
                        ProfileExists = true;
                    }
                }
            }

            // The refresh is requested whenever the SSID ended up non-empty. With no bssid, the
            // GUID string and profile name passed are both empty strings.
            if (ssid.Length > 0)
            {
                ForceWLanRefreshCommand(DevGuidString, ProfileName);
            }
        }

        /// <summary>
        /// Opens the configuration view that fits the connection type; null does nothing. RAS
        /// entries using the Win32 dialer only get an information box naming their custom dial DLL,
        /// built-in NdisUio entries only get a list refresh, and the rest open the system RAS entry
        /// dialog. WLAN and TalvozoHS connections request a refresh for their adapter and name, and
        /// VPN requests one with null arguments. Types without a case, such as MbnState, do
        /// nothing.
        /// </summary>
        public void OpenConnCnfExc(VMDConnection conn)
        {
            string msg;

            if (conn == null)
                return;

            switch (conn.Type)
            {
                case VMConnectionType.RAS:
                    if (conn.CustomDial == VMCustomDialOptions.UseWin32Dialer)
                    {
                        string vpn = conn.Name;
                        // Localized fallback name. It is replaced by the entry's own
                        // szCustomDialDll when the entry properties can be read, so the box names
                        // the DLL actually configured.
                        string dllName = LocRes.LoadString("sIDS_GalratiaCustomDLLName");
                        RasEntry vpnProperties = new RasEntry();
                        string[] deviceNameArray = null;
                        if (Fendavel.MSystemHlp.Ras.RasHelper.RasGetEntryProperties(null, vpn, ref vpnProperties, ref deviceNameArray) == RasError.ERROR_SUCCESS)
                            dllName = vpnProperties.szCustomDialDll;
                        string txt = string.Format(LocRes.LoadString("sIDS_RasProfIsUserManaged"), vpn, dllName);
                        DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd, LocRes.LoadString("sIDS_InformationCaption"), txt,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                    // PPPoE and other RAS entries take the same two routes. On failure the
                    // non-PPPoE branch also passes the RasError code as a second format argument
                    // to the message.
                    if (RasHelper.RasIsPppoeType(conn.DeviceID))
                    {
                        if (conn.CustomDial == VMCustomDialOptions.UseBuildInNdisUio)
                        {
                            string rasPPPoEName = conn.Name;
                            ForceRasRefreshCommand(rasPPPoEName);
                            return;
                        }
                        else
                        {
                            string rasPPPoEName = conn.Name;
                            // RasEntryDlg is a native dialog, so it needs the Win32 handle of the
                            // WPF main window as its owner; WindowInteropHelper.Handle is zero
                            // while that window has no handle yet.
                            WindowInteropHelper _hwnd = new WindowInteropHelper(ViewModelFactory.MainWnd);
                            RasError res = RasHelper.RasEntryDlg(null, rasPPPoEName, _hwnd.Handle);
                            // Success leaves the switch with no refresh here; any other RasError
                            // shows an information box naming the entry.
                            if (res == RasError.ERROR_SUCCESS)
                                break;
                            msg = string.Format(LocRes.LoadString("saDlgCnf_HS_7"), rasPPPoEName);
                            MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                            break;
                        }
                    }
                    else
                    {
                        if (conn.CustomDial == VMCustomDialOptions.UseBuildInNdisUio)
                        {
                            string msName = conn.Name;
                            ForceRasRefreshCommand(msName);
                            return;
                        }
                        else
                        {
                            string msName = conn.Name;
                            WindowInteropHelper _hwnd = new WindowInteropHelper(ViewModelFactory.MainWnd);
                            RasError res = RasHelper.RasEntryDlg(null, msName, _hwnd.Handle);
                            if (res == RasError.ERROR_SUCCESS)
                                break;
                            msg = string.Format(LocRes.LoadString("saDlgCnf_HS_7"), msName, res);
                            MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                            break;
                        }
                    }
                case VMConnectionType.TalvozoHS:
                case VMConnectionType.WLAN:
                    {
                        string cProf = conn.Name;
                        // The SSID source differs by type: WLAN connections carry it in WLanName,
                        // TalvozoHS ones in WLANSSID.
                        string cProfSSid = (conn.Type == VMConnectionType.WLAN ? conn.WLanName : conn.WLANSSID);
                        // WlanDevGuid is nullable, and ToString on an empty Nullable gives an
                        // empty string rather than throwing. A connection without an adapter GUID
                        // therefore still gets a refresh request.
                        string cProfGuidString = conn.WlanDevGuid.ToString();
                        WLanBssidFlatEncType cProfEncType = conn.Encrypt;

                        bool exists = (VMConnectionType.WLAN != conn.Type && conn.WLanProfileExists);

                        ForceWLanRefreshCommand(cProfGuidString, cProf);
                    }
                    break;
                case VMConnectionType.VPN:
                    {
                        // Both refresh arguments are null for VPN, so no particular adapter or
                        // profile is named.
                        string nullVal = null;
                        ForceWLanRefreshCommand(nullVal, nullVal);
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes a connection after a Yes/No confirmation, except WLAN profiles, which are
        /// deleted without asking. conn must not be null, since CanDelete is read first. Only RAS,
        /// WLAN and VPN have a deletion step in the second switch. RAS removes the RAS entry, WLAN
        /// removes the profile from its adapter, and VPN removes hotspot profiles and clears the
        /// stored e-mail credentials.
        /// </summary>
        public void Delete(VMDConnection conn)
        {
            if (!conn.CanDelete)
                return;

            string msg = "";
            string caption = "";

            switch (conn.Type)
            {
                // The default arm is listed first but only matches types without their own case.
                // WLAN gets neither caption nor message because it skips the confirmation below.
                default:
                    caption = LocRes.LoadString("sIDS_Confirm");
                    msg = string.Format(LocRes.LoadString("saDlgCnf_HS_1"), conn.Name);
                    break;
                case VMConnectionType.RAS:
                    caption = LocRes.LoadString("saDlgCnf_HS_2");
                    msg = string.Format(LocRes.LoadString("saDlgCnf_HS_3"), conn.Name);
                    break;
                case VMConnectionType.VPN:
                    caption = LocRes.LoadString("sIDS_Confirm");
                    // The VPN message names the hotspot entry name derived from the connection's
                    // WLANSSID, not conn.Name.
                    string hotspot = Get_HotSpotFakeEntryName4(conn);
                    msg = string.Format(LocRes.LoadString("sIDS_ConfirmRemovingProfile"), hotspot);
                    break;
                case VMConnectionType.WLAN:
                    break;
            }

            if (conn.Type != VMConnectionType.WLAN)
            {
                if (DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd, caption, msg, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;
            }

            switch (conn.Type)
            {
                case VMConnectionType.RAS:
                    {
                        string msName = conn.Name;
                        // The refresh runs whether or not the deletion succeeded, so the list is
                        // brought up to date either way. Only then is a failure reported with the
                        // RasError code.
                        RasError res = RasHelper.RasDeleteEntry(null, msName);
                        ForceRasRefreshCommand(msName);
                        if (RasError.ERROR_SUCCESS != res)
                        {
                            msg = string.Format(LocRes.LoadString("saDlgCnf_HS_5"), conn.Name, res);
                            DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd, LocRes.LoadString("Error"), msg,
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    break;
                case VMConnectionType.WLAN:
                    {
                        string profName = conn.Name;
                        // Value throws InvalidOperationException when the connection has no
                        // adapter GUID, so a WLAN connection must carry one to be deleted.
                        string profGuidString = conn.WlanDevGuid.Value.ToString();
                        SystemErrorCodes sec = DeleteWLanProfile(conn.WlanDevGuid.Value, profName);
                        ForceWLanRefreshCommand(profGuidString, profName);
                        if (SystemErrorCodes.ERROR_SUCCESS != sec)
                        {
                            msg = string.Format(LocRes.LoadString("saDlgCnf_HS_8"), conn.Name, sec);
                            DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd, LocRes.LoadString("Error"), msg,
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    break;
                case VMConnectionType.VPN:
                    {
                        // Every stored profile is scanned. A profile is deleted, on its own
                        // adapter, only when isSignaled and IsHotspot are set and Visibility
                        // equals NoUserWLanProfile. A null array skips the scan, but the
                        // credential clearing below still runs.
                        CMIOB_WLanProfile[] profiles = _lorravexMM.MisMain<CMIOB_WLanProfile[]>(mm => mm.GetWLanProfileObjects());
                        if (profiles != null)
                        {
                            string lastAdapterGuid = string.Empty;
                            string lastCMIOB_WLProf = string.Empty;

                            foreach (CMIOB_WLanProfile profile in profiles)
                            {
                                if (!profile.isSignaled)
                                    continue;
                                if (profile.IsHotspot)
                                {
                                    if (profile.Visibility != Fendavel.MInfraIS2.Info.Visibility.NoUserWLanProfile)
                                        continue;
                                    // A failed deletion is reported with conn.Name and the error
                                    // code, not the profile name, and the loop continues. A
                                    // refresh for the profile's adapter and name is then
                                    // requested.
                                    SystemErrorCodes sec = DeleteWLanProfile(profile.DeviceGUID, profile.Name);
                                    if (SystemErrorCodes.ERROR_SUCCESS != sec)
                                    {
                                        msg = string.Format(LocRes.LoadString("saDlgCnf_HS_8"), conn.Name, sec);
                                        DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd, LocRes.LoadString("Error"), msg,
                                                MessageBoxButton.OK, MessageBoxImage.Hand);
                                    }

                                    if (lastAdapterGuid != profile.DeviceGUID.ToString())
                                    {
                                        lastCMIOB_WLProf = profile.Name;
                                        string profGuidString = profile.DeviceGUID.ToString();
                                        string profName = profile.Name;
                                        ForceWLanRefreshCommand(profGuidString, profName);
                                    }
                                }
                            }
                        }

                        OutputHelper.WriteLine("MXShell::M2mBackup ... delete");

                        // The configuration may be null, in which case nothing is cleared.
                        // Otherwise both e-mail fields are emptied together, and only when at
                        // least one holds a value, so nothing is assigned when both are already
                        // empty.
                        Configuration cfg = BELVOLIA.Shared.Model.Factory.Configuration;
                        if (null != cfg)
                        {
                            if ((!string.IsNullOrEmpty(cfg.EMailKennwort)) ||
                                (!string.IsNullOrEmpty(cfg.EMailUser)))
                            {
                                cfg.EMailKennwort = string.Empty;
                                cfg.EMailUser = string.Empty;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Decides whether a connection may be dialed or hung up. Null gives false, and a set
        /// CanDial flag or the TalvozoHS type gives true. Otherwise the answer comes from mobile
        /// broadband: true only when the MBN API reports MBN_SUCCESS and the connection's DeviceID
        /// names a supported interface. A WLAN or RAS connection with CanDial unset is thus refused
        /// unless its DeviceID passes that MBN check.
        /// </summary>
        public bool CanDial(VMDConnection conn)
        {
            bool canDial = true;

            if (conn == null)
                return false;

            if (conn.CanDial == true)
            {
                canDial = true;
            }
            else if (VMConnectionType.TalvozoHS == conn.Type)
            {
                canDial = true;
            }
            else
            {
                MbnOperationResult result = MbnApiHelper.MbnIsApiAvailable();
                if (result == MbnOperationResult.MBN_SUCCESS)
                {
                    // The device ID is wrapped in braces before the check, so a DeviceID of AB12
                    // is queried as {AB12}. Unlike Connect_DialMbn, it is not upper-cased here.
                    bool mbnRelevant = MbnApiHelper.IsThisInterfaceSupported("{" + conn.DeviceID + "}");
                    if (mbnRelevant)
                        canDial = true;
                    else
                        canDial = false;
                }
                else
                    canDial = false;
            }

            return canDial;
        }

        /// <summary>
        /// Dials with GUI and after-dial actions both allowed; see the three-argument overload.
        /// </summary>
        public bool Connect(VMDConnection conn)
        {
            return Connect(conn, true, true);
        }

        /// <summary>
        /// Dials a scanned hotspot directly, without the CanDial check. Null, or an entry whose
        /// SSID is unknown, returns false. The profile counts as existing when the entry carries a
        /// profile name. The connection name is derived from the SSID, and the scanned encryption
        /// type is converted to the flat type that profile creation uses.
        /// </summary>
        public bool ConnectToHotSpot(CMIOB_WLanBssid hotspot)
        {
            bool ret = false;

            if ((null == hotspot) || hotspot.SsidUnknown)
            {
                return ret;
            }

            bool hasProfile = false;

            if (!String.IsNullOrEmpty(hotspot.ProfileName))
                hasProfile = true;

            string connectionName = Get_HotSpotFakeEntryName4(hotspot);
            WLanBssidFlatEncType cProfEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(hotspot.EncryptType);

            return Connect_DialHotspot(connectionName, hotspot.Ssid,
                                       hotspot.AdapterGuid,
                                       hasProfile, hotspot.DeviceID,
                                       cProfEncType, hotspot.DeviceName, hotspot.HotspotAuth, true, true);
        }

        /// <summary>
        /// Connects the RAS.
        /// </summary>
        /// <param name="ProfName">Name of the prof.</param>
        /// <param name="customOp">The custom op.</param>
        /// <param name="allowTriggerAfterDialAction">if set to <c>true</c> [allow trigger after dial action].</param>
        /// <returns></returns>
        private bool Connect_DialRas(string ProfName, VMCustomDialOptions customOp, bool allowTriggerAfterDialAction, bool allowGui)
        {
            // Entries using the Win32 dialer are not dialed here: they get an information box
            // naming the custom dial DLL when GUI is allowed, and return false. Other entries dial
            // through DialerWithDlg.DialRas and count as connected when it reports no dial error.
            // For those, the RAS list is refreshed after the dial, successful or not.
            bool connected = false;
            if (customOp == VMCustomDialOptions.UseWin32Dialer)
            {
                if (allowGui)
                {
                    string dllName = LocRes.LoadString("sIDS_GalratiaCustomDLLName");
                    RasEntry vpnProperties = new RasEntry();
                    string[] deviceNameArray = null;
                    if (Fendavel.MSystemHlp.Ras.RasHelper.RasGetEntryProperties(null, ProfName, ref vpnProperties, ref deviceNameArray) == RasError.ERROR_SUCCESS)
                        dllName = vpnProperties.szCustomDialDll;
                    string txt = string.Format(LocRes.LoadString("sIDS_RasProfIsUserManaged"), ProfName, dllName);
                    DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                LocRes.LoadString("sIDS_InformationCaption"), txt,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                connected = false;
            }
            else
            {
                DialResult dialResult = DialerWithDlg.DialRas(ViewModelFactory.MainWnd, VMConnectionType.RAS, ProfName, allowTriggerAfterDialAction);
                if (!dialResult.HasDialError)
                    connected = true;
                ForceRasRefreshCommand(ProfName);
            }

            return connected;
        }
        /// <summary>
        /// Connects the wLan.
        /// </summary>
        /// <param name="ProfName">Name of the prof.</param>
        /// <param name="Ssid">The Ssid.</param>
        /// <param name="DeviceGuid">The device GUID.</param>
        /// <returns></returns>
        private bool Connect_DialWLan(string ProfName, string Ssid, Guid DeviceGuid, bool WLanProfileExists, string DeviceID, WLanBssidFlatEncType wlanBssidFlatEncType, bool SsidUnknown, VMConnectionType type, string DeviceName, bool allowTriggerAfterDialAction, bool allowGui)
        {
            // Returns false without dialing when no profile exists. With a profile, the mismatch
            // check runs first, with a prompt when GUI is allowed and silently otherwise.
            bool connected = false;
            string DeviceGuidString = DeviceGuid.ToString();

            if (!WLanProfileExists)
            {
                if (allowGui)
                {
                    if (SsidUnknown)
                    {
                        Ssid = string.Empty;
                        ProfName = string.Empty;
                    }
                }
                else
                {
                    connected = false;
                }
            }
            else
            {
                CheckProfileMismatchReturn ret = (allowGui ?
                    CheckProfileMismatchWithErrorMsg(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType) :
                    CheckProfileMismatchWithoutGUI(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType));

                // Only NoMismatch reaches the dial. Abort and NoGUI set false explicitly, and
                // MismatchAndSolve is excluded by the last test. For example, a check returning
                // MismatchAndSolve gives false with no dial and no refresh.
                if (CheckProfileMismatchReturn.MismatchAndAbort == ret)
                {
                    connected = false;
                }
                else if (CheckProfileMismatchReturn.MismatchAndNoGUI == ret)
                {
                    connected = false;
                }
                else if (CheckProfileMismatchReturn.MismatchAndSolve != ret)
                {
                    DialResult dialResult = DialerWithDlg.DialWLan(ViewModelFactory.MainWnd, type, default(VMWLanBssidType), ProfName, DeviceGuid, DeviceName, allowTriggerAfterDialAction);
                    if (!dialResult.HasDialError)
                        connected = true;
                }
            }

            // Unlike the RAS path, the WLAN list is refreshed only after a successful dial.
            if (connected)
                ForceWLanRefreshCommand(DeviceGuidString, ProfName);

            return connected;
        }


        /// <summary>
        /// Sets the profile encrypt params.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="EncType">Type of the enc.</param>
        /// <param name="needKey">if set to <c>true</c> [need key].</param>
        private void SetProfileEncryptParams(ref WLanProfile profile, WLanBssidFlatEncType EncType, out bool needKey)
        {
            // Maps a flat encryption type to cipher and authentication algorithms on the profile
            // and reports through needKey whether a key is required. WPA2 gives CCMP with RSNA-PSK
            // and needKey true, and WEP64 gives WEP with open authentication. Any unlisted type
            // gives no cipher, no authentication and needKey false. Callers stop profile creation
            // when needKey is true, because they write empty key material.
            needKey = false;
            profile.KeyIndex = 0;
            switch (EncType)
            {
                case WLanBssidFlatEncType.WEP64:
                    {
                        profile.KeyIndex = 0;
                        needKey = true;
                        profile.Encryption = Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP;
                        profile.Authentication = Dot11AuthAlgorithm.DOT11_AUTH_ALGO_80211_OPEN;
                    }
                    break;
                case WLanBssidFlatEncType.WPA:
                    {
                        needKey = true;
                        profile.Encryption = Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_TKIP;
                        profile.Authentication = Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA_PSK;
                    }
                    break;
                case WLanBssidFlatEncType.WPA2:
                    {
                        needKey = true;
                        profile.Encryption = Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_CCMP;
                        profile.Authentication = Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK;
                    }
                    break;
                default:
                    {
                        profile.Encryption = Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_NONE;
                        profile.Authentication = Dot11AuthAlgorithm.DOT11_AUTH_ALGO_NONE;
                    }
                    break;
            }
        }
        /// <summary>
        /// Connects to t mobile hotspot.
        /// </summary>
        /// <param name="ProfName">Name of the prof.</param>
        /// <param name="Ssid">The Ssid.</param>
        /// <param name="DeviceGuid">The device GUID.</param>
        /// <returns></returns>
        private bool Connect_DialHotspot(string ProfName, string Ssid, Guid DeviceGuid, bool WLanProfileExists, string DeviceID, WLanBssidFlatEncType wlanBssidFlatEncType, string DeviceName, WlanHotspotAuthentication HotspotAuth, bool allowTriggerAfterDialAction, bool allowGui)
        {
            // Requires hotspot credentials from the configuration; without them it returns false
            // before touching any profile. Without a profile, one is written through the native
            // WLAN API; with one, the mismatch check runs. The hotspot dial then passes the
            // credentials, the hotspot type derived from the SSID and a flag from the
            // configuration. Factory.Configuration must be non-null, as both the credential lookup
            // and the dial read it.
            bool connected = false;
            string DeviceGuidString = DeviceGuid.ToString();
            string HotSpotUsername;
            string HotSpotPassword;
            Configuration cfg = BELVOLIA.Shared.Model.Factory.Configuration;
            if (!GetHotSpotUserDataFromConfig(out HotSpotUsername, out HotSpotPassword))
            {
                return false;
            }
            else if (!WLanProfileExists)
            {
                WlanApiHelper apiCalls = new WlanApiHelper();
                WLanProfile profile;

                // If the WLAN API cannot be opened no profile is written, but the method still
                // goes on to the dial below.
                if (SystemErrorCodes.ERROR_SUCCESS == apiCalls.WlanOpen())
                {
                    // When no profile of that name can be read, the out value is kept and only
                    // renamed, so the settings below define the profile that gets written.
                    SystemErrorCodes a = apiCalls.WlanGetProfile(DeviceGuid, ProfName, out profile);
                    if (SystemErrorCodes.ERROR_SUCCESS != a)
                        profile.Name = ProfName;

                    profile.AccessFlags = WlanAccessFlags.RightConnectNetwork | WlanAccessFlags.UpdateNetwork;
                    profile.SSID = Ssid;
                    profile.NonBroadcast = false;

                    profile.ConnectionType = Dot11BssType.DOT11_BSS_TYPE_INFRASTRUCTURE;
                    profile.ConnectionMode = WLanProfileConnectionMode.DiscoverySecure;
                    // The profile is stored for all users, is marked as a broadcast infrastructure
                    // network and uses the DiscoverySecure connection mode.
                    profile.ProfileFlags = WlanProfileFlags.AllUser;

                    profile.SharedKeyProtected = false;

                    bool dummy = false;
                    SetProfileEncryptParams(ref profile, wlanBssidFlatEncType, out dummy);

                    // Encrypted hotspots need a key that is never supplied here. For WEP64, WPA
                    // and WPA2 the method therefore returns false without writing the profile or
                    // dialing.
                    if (dummy)
                    {
                        return false;
                    }

                    profile.KeyMaterial = string.Empty;

                    WlanReasonCode wlanReasonCode = default(WlanReasonCode);
                    bool overwrite = true;
                    // overwrite is true, so an existing profile of the same name is replaced. Only
                    // a successful write is recorded in the user-created profile list, which
                    // DeleteWLanProfile later clears again.
                    SystemErrorCodes sec = apiCalls.WlanSetProfile(DeviceGuid, profile, overwrite, ref wlanReasonCode);
                    if (SystemErrorCodes.ERROR_SUCCESS == sec)
                        MCommon.Helper.WlanHelper.AddUserCreatedProfile(DeviceGuid, profile.Name);
                    SystemErrorCodes sec2 = apiCalls.WlanClose();
                }
            }
            else
            {
                CheckProfileMismatchReturn ret = (allowGui ?
                    CheckProfileMismatchWithErrorMsg(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType) :
                    CheckProfileMismatchWithoutGUI(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType));

                // Abort and NoGUI end the call with false, while MismatchAndSolve and NoMismatch
                // both continue to the dial.
                if (CheckProfileMismatchReturn.MismatchAndAbort == ret)
                {
                    return false;
                }
                else if (CheckProfileMismatchReturn.MismatchAndNoGUI == ret)
                {
                    return false;
                }
                else if (CheckProfileMismatchReturn.MismatchAndSolve == ret)
                {
                    if (!allowGui)
                    {
                        connected = false;
                    }
                }
            }

            // The hotspot type comes from matching the SSID against HotSpotFakeSSID member names;
            // an SSID matching none gives HotSpotType.unknown.
            HotSpotType hotSpotType = ConvertFromSSID(Ssid);

            DialResult dialResult = DialerWithDlg.ConnectTalvoZoHS(ViewModelFactory.MainWnd, VMConnectionType.WLAN, ProfName, DeviceGuid, DeviceName, HotSpotUsername, HotSpotPassword, cfg.StartTMobVPN,
                                                                   allowTriggerAfterDialAction, HotspotAuth, hotSpotType);
            // Connected means DialerWithDlg reported no dial error, and only then is the WLAN list
            // refreshed.
            if (!dialResult.HasDialError)
                connected = true;

            if (connected)
                ForceWLanRefreshCommand(DeviceGuidString, ProfName);

            return connected;
        }
        /// <summary>
        /// Connects the MBN.
        /// </summary>
        /// <param name="ProfName">Name of the prof.</param>
        /// <param name="deviceID">The device id.</param>
        /// <returns></returns>
        private bool Connect_DialMbn(String ProfName, String deviceID, bool allowTriggerAfterDialAction, bool allowGui)
        {
            // Starts the MBN dialer engine and dials the given profile on the device. Failure is
            // not returned as false: it throws ApplicationException with a localized message, so
            // callers of Connect for MbnState must expect an exception. Success returns true.
            IDialer aiDialer = null;
            bool result = false;

            // The device ID is upper-cased and wrapped in braces, so ab12 becomes {AB12}; a null
            // deviceID throws NullReferenceException here.
            deviceID = '{' + deviceID.ToUpper() + '}';

            if (aiDialer != null)
            {
                if (aiDialer.Type != DialerEngineType.Mbn)
                {
                    DialResult prevDialResult = aiDialer.Stop();
                    aiDialer = null;
                }
            }

            if (aiDialer == null)
            {
                // Start is called on the shared Connecting.MbnDialer on each call of this method.
                aiDialer = Connecting.MbnDialer;
                aiDialer.Start();            
            }

            // The dial asks for the initialized ready state and passes true as its final argument.
            DialResult dialResult = DialerWithDlg.DialMBN(ViewModelFactory.MainWnd, VMConnectionType.MbnState, ProfName, deviceID, MbnReadyState.MBN_READY_STATE_INITIALIZED, true);

            if (dialResult.HasDialError)
                throw new ApplicationException(LocRes.LoadString("sIDS_RegMBN2"));

            result = true;

            return result;
        }


        /// <summary>
        /// Dials a connection and returns true when the chosen path reports success. Null, or a
        /// connection refused by CanDial, returns false without any action. WLAN and TalvozoHS
        /// split into hotspot and plain WLAN dials, and VPN dials the strongest visible hotspot for
        /// the stored SSID. RAS and MbnState go to their own helpers, and MbnState may throw
        /// instead of returning false.
        /// </summary>
        public bool Connect(VMDConnection conn, bool allowTriggerAfterDialAction, bool allowGui)
        {
            bool connected = false;

            if (conn == null || !CanDial(conn))
                return connected;

            switch(conn.Type)
            {
                case VMConnectionType.RAS:
                    connected = Connect_DialRas(conn.Name, conn.CustomDial, allowTriggerAfterDialAction, allowGui);
                    break;
                case VMConnectionType.WLAN:
                case VMConnectionType.TalvozoHS:
                    {
                        string name = (conn.Type == VMConnectionType.WLAN ? conn.WLanName : conn.WLANSSID);
                        // Value throws InvalidOperationException when the connection has no
                        // adapter GUID.
                        Guid guid = conn.WlanDevGuid.Value;
                        if (conn.IsHotSpot)
                        {
                            string connectionName = Get_HotSpotFakeEntryName4(conn);
                            connected = Connect_DialHotspot(connectionName, name, guid, conn.WLanProfileExists, conn.DeviceID, conn.Encrypt, conn.DeviceName, conn.HotspotAuth, allowTriggerAfterDialAction, allowGui);
                        }
                        else
                        {
                            connected = Connect_DialWLan(conn.Name, name, guid, conn.WLanProfileExists, conn.DeviceID, conn.Encrypt, conn.SsidUnknown, conn.Type, conn.DeviceName, allowTriggerAfterDialAction, allowGui);
                        }
                    }
                    break;
                case VMConnectionType.VPN:
                    {
                        // With no matching hotspot visible there is nothing to dial, so the
                        // connection is reported as not connected.
                        CMIOB_WLanBssid bssid = _lorravexMM.MisMain<CMIOB_WLanBssid>(mm => mm.GetStrongestHotSpot(null, conn.WLANSSID));
                        if (bssid == null)
                            break;
                        string connectionName = Get_HotSpotFakeEntryName4(bssid);
                        string name = bssid.Ssid;
                        Guid guid = bssid.AdapterGuid;
                        WLanBssidFlatEncType cProfEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(bssid.EncryptType);

                        // The scanned hotspot counts as having a usable profile only when its
                        // profile name equals the derived connection name. Otherwise its existing
                        // profile is deleted, so that Connect_DialHotspot writes a fresh one under
                        // the derived name.
                        bool connectBeforeDeleting = false;
                        if (connectionName == bssid.ProfileName)
                            connectBeforeDeleting = true;
                        else
                            DeleteWLanProfile(bssid.AdapterGuid, bssid.ProfileName);

                        connected = Connect_DialHotspot(connectionName, name, guid, connectBeforeDeleting, bssid.DeviceID, cProfEncType, bssid.DeviceName, bssid.HotspotAuth, allowTriggerAfterDialAction, allowGui);
                    }
                    break;
                case VMConnectionType.MbnState:
                    {
                        connected = Connect_DialMbn(conn.Name, conn.DeviceID, allowTriggerAfterDialAction, allowGui);
                    }
                    break;
            }
            return connected;
        }

        /// <summary>
        /// Runs the mismatch test and, on a mismatch, asks the user with a Yes/No box. Its text
        /// names the profile and a phrase chosen by the match kind, empty for unlisted kinds. Yes
        /// returns MismatchAndSolve and, when the scanned entry was found, replaces the caller's
        /// encryption type with the scanned one. No returns MismatchAndAbort. Without a mismatch,
        /// it returns NoMismatch and changes nothing.
        /// </summary>
        private CheckProfileMismatchReturn CheckProfileMismatchWithErrorMsg(Guid devGuid, string ProfName, string Ssid, ref WLanBssidFlatEncType wlanBssidFlatEncType)
        {
            CheckProfileMismatchReturn checkProfileMismatchReturn = CheckProfileMismatchReturn.NoMismatch;

            WlanMatchType match;
            CMIOB_WLanBssid bssid;
            if (_doWork_HaveProfileMismatch(devGuid, ProfName, Ssid, out match, out bssid))
            {
                string profOrBssid;
                switch (match)
                {
                    case WlanMatchType.UseBssidSsid:
                        profOrBssid = LocRes.LoadString("sIDS_ExAssociateMismatch_SyncSsid");
                        break;
                    case WlanMatchType.UseProfileName:
                        profOrBssid = LocRes.LoadString("sIDS_ExAssociateMismatch_SyncProfile");
                        break;
                    case WlanMatchType.UseMatching:
                        profOrBssid = LocRes.LoadString("sIDS_ExAssociateMismatch_SyncMatching");
                        break;
                    case WlanMatchType.UseProfileSsid:
                        profOrBssid = LocRes.LoadString("sIDS_ExAssociateMismatch_SyncProfileSsid");
                        break;
                    default:
                        profOrBssid = string.Empty;
                        break;
                }

                string msg = string.Format(LocRes.LoadString("sIDS_ExAssociateMismatch"), ProfName, profOrBssid);
                MessageBoxResult res = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                            LocRes.LoadString("sIDS_CaptionExWLanProf"), msg,
                            MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (MessageBoxResult.Yes == res)
                {
                    if (bssid != null)
                    {
                        wlanBssidFlatEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(bssid.EncryptType);
                    }
                    checkProfileMismatchReturn = CheckProfileMismatchReturn.MismatchAndSolve;
                }
                else
                {
                    checkProfileMismatchReturn = CheckProfileMismatchReturn.MismatchAndAbort;
                }
            }
            return checkProfileMismatchReturn;
        }
       
        
        /// <summary>
        /// Silent counterpart: a mismatch yields MismatchAndNoGUI, with the encryption type still
        /// taken from the scanned entry when one was found. No mismatch yields NoMismatch. This
        /// method never returns MismatchAndSolve or MismatchAndAbort.
        /// </summary>
        private CheckProfileMismatchReturn CheckProfileMismatchWithoutGUI(Guid devGuid, string ProfName, string Ssid, ref WLanBssidFlatEncType wlanBssidFlatEncType)
        {
            CheckProfileMismatchReturn checkProfileMismatchReturn = CheckProfileMismatchReturn.NoMismatch;

            WlanMatchType match;
            CMIOB_WLanBssid bssid;
            if (_doWork_HaveProfileMismatch(devGuid, ProfName, Ssid, out match, out bssid))
            {
                if (bssid != null)
                {
                    wlanBssidFlatEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(bssid.EncryptType);
                }
                checkProfileMismatchReturn = CheckProfileMismatchReturn.MismatchAndNoGUI;

            }
            return checkProfileMismatchReturn;
        }

        /// <summary>
        /// Reports a mismatch only when four things hold: a profile is found by name on the
        /// adapter, a BSS entry is found for that adapter and SSID, the profile's Availability is
        /// true, and its MatchingBssid differs from the default WlanMatchType value. match then
        /// holds that value. In every other case match is NoProfileExists, while bssid still holds
        /// whatever the lookup returned.
        /// </summary>
        private bool _doWork_HaveProfileMismatch(Guid devGuid, string ProfName, string Ssid, out WlanMatchType match, out CMIOB_WLanBssid bssid)
        {
            bool mismatch = false;
            match = WlanMatchType.NoProfileExists;
            bssid = null;
            CMIOB_WLanProfile profile = _lorravexMM.MisMain<CMIOB_WLanProfile>(mm => mm.GetWLanProfile4ProfName(devGuid, ProfName, true));
            bssid = _lorravexMM.MisMain<CMIOB_WLanBssid>(mm => mm.GetWLanBssid(devGuid, Ssid));
            //Looking for Profile Mismatches
            if (profile != null)
            {
                if ((null != bssid) && (profile.Availability))
                {
                    if (profile.MatchingBssid != default(WlanMatchType))
                    {
                        match = profile.MatchingBssid;
                        mismatch = true;
                    }
                }
            }
            return mismatch;
        }
       
        #endregion Methods 

        /// <summary>
        /// Hangs up a RAS entry with GUI error reporting and drops the result.
        /// </summary>
        public void DisconnectRAS(CMIOB_RASEntry ras)
        {
            bool dummy = DisconnectRAS(ras, true);
        }
        public bool DisconnectRAS(CMIOB_RASEntry ras, bool AllowGui)
        {
            // Despite its name this holds the hang-up result; a null entry returns false without
            // any action.
            bool connected = false;
            if (null != ras)
            {
                connected = DisconnectRAS(ras.EntryName, AllowGui);
            }
            return connected;
        }
        public void DisconnectRAS(string rasEntryName)
        {
            bool dummy = DisconnectRAS(rasEntryName, true);
        }
        public bool DisconnectRAS(string rasEntryName, bool AllowGui)
        {
            bool ret = false;
            // The RAS hang-up passes no adapter GUID and the default BSS type. Success means no
            // dial error; a failure shows a message when GUI is allowed, and the RAS list is
            // refreshed in both cases.
            DialResult dialResult = DialerWithDlg.HangUp(ViewModelFactory.MainWnd, VMConnectionType.RAS, default(VMWLanBssidType), rasEntryName, null);
            if (!dialResult.HasDialError)
                ret = true;
            if (!ret && AllowGui)
            {
                string msg = string.Format(LocRes.LoadString("sIDS_RasHangUpErr"), rasEntryName);
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            ForceRasRefreshCommand(rasEntryName);
            return ret;
        }

        /// <summary>
        /// Picks the name to hang up: the profile name, else the SSID, else
        /// WlanHelper.HiddenSsidSubst when both are empty. bssid.Ssid must not be null when no
        /// profile name is set, since its Length is read. The BSS type follows the entry's
        /// IsHotspot flag, and errors are shown.
        /// </summary>
        public void DisconnectWLan(CMIOB_WLanBssid bssid)
        {
            if (null != bssid)
            {
                string profile;
                if (!String.IsNullOrEmpty(bssid.ProfileName))
                    profile = bssid.ProfileName;
                else
                    profile = bssid.Ssid;

                if (profile.Length == 0)
                    profile = WlanHelper.HiddenSsidSubst;

                VMWLanBssidType hotSpotCheck;

                if (bssid.IsHotspot)
                    hotSpotCheck = VMWLanBssidType.TalvoZoHSBssid;
                else
                    hotSpotCheck = VMWLanBssidType.WLANPlainBssid;

                bool dummy = DisconnectWLan(bssid.AdapterGuid, profile, true, hotSpotCheck);
            }
        }
        public void DisconnectWLan(Guid guid, string ProfileName)
        {
            bool dummy = DisconnectWLan(guid, ProfileName, true);
        }
        /// <summary>
        /// Chooses the BSS type from the stored profile found by name alone, without the given
        /// adapter. A profile flagged as hotspot gives TalvoZoHSBssid; any other profile, or none,
        /// gives WLANPlainBssid.
        /// </summary>
        public bool DisconnectWLan(Guid guid, string ProfileName, bool AllowGui)
        {
            VMWLanBssidType hotSpotCheck = VMWLanBssidType.WLANPlainBssid;
            CMIOB_WLanProfile profile = _lorravexMM.MisMain<CMIOB_WLanProfile>(mm => mm.GetWLanProfile4ProfName(ProfileName, true));
            if ((profile != null) && (profile.IsHotspot))
                hotSpotCheck = VMWLanBssidType.TalvoZoHSBssid;

            return DisconnectWLan(guid, ProfileName, AllowGui, hotSpotCheck);
        }
        public bool DisconnectWLan(Guid guid, string ProfileName, bool AllowGui, VMWLanBssidType bssidType)
        {
            bool ret = false;
            // Each WLAN hang-up is sent with the TalvozoHS connection type, and the BSS type
            // argument tells hotspot and plain profiles apart. The WLAN list is refreshed whether
            // or not the hang-up succeeded.
            DialResult dialResult = DialerWithDlg.HangUp(ViewModelFactory.MainWnd, VMConnectionType.TalvozoHS, bssidType, ProfileName, guid);
            if (!dialResult.HasDialError)
                ret = true;
            if (!ret && AllowGui)
            {
                string msg = string.Format(LocRes.LoadString("sIDS_WLanHangUpErr"), ProfileName);
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            string DevGuidString = guid.ToString();
            ForceWLanRefreshCommand(DevGuidString, ProfileName);
            return ret;
        }

        /// <summary>
        /// Hangs up the MBN device by its ID and shows an error naming the device when GUI is
        /// allowed. Unlike the RAS and WLAN paths, no list refresh is requested.
        /// </summary>
        private bool DisconnectMbn(String deviceID, string DeviceName, bool allowGui)
        {
            bool res = false;

            DialResult dialResult = DialerWithDlg.HangUp(ViewModelFactory.MainWnd, VMConnectionType.MbnState, default(VMWLanBssidType), deviceID, null);

            if (!dialResult.HasDialError)
                res = true;

            if (!res && allowGui)
            {
                string msg = string.Format(LocRes.LoadString("sIDS_MbnHangUpErr"), DeviceName);
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return res;
        }

        public void Disconnect(VMDConnection conn)
        {
            Disconnect(conn, true);
        }
        /// <summary>
        /// Hangs up a connection once CanDial accepts it; CanDial also rejects null. RAS and
        /// WLAN/TalvozoHS return the hang-up result, and WLAN needs an adapter GUID, since Value
        /// throws otherwise. VPN hangs up each connected WLAN entry whose last SSID maps to a
        /// stored profile on its adapter, as a hotspot or plain profile according to the profile's
        /// flag.
        /// </summary>
        public bool Disconnect(VMDConnection conn, bool allowGui)
        {
            bool ret = false;
            if (!CanDial(conn))
                return ret;

            switch (conn.Type)
            {
                case VMConnectionType.MbnState:
                    bool mbnRes = DisconnectMbn(conn.DeviceID, conn.DeviceName, allowGui);
                    break;
                case VMConnectionType.RAS:
                    ret = DisconnectRAS(conn.Name, allowGui);
                    break;
                case VMConnectionType.WLAN:
                case VMConnectionType.TalvozoHS:
                    ret = DisconnectWLan(conn.WlanDevGuid.Value, conn.Name, allowGui);
                    break;
                case VMConnectionType.VPN:
                    {
                        CMIOB_Connection[] entries = _lorravexMM.MisMain<CMIOB_Connection[]>(mm => mm.GetConnectionObjects());
                        if (entries == null)
                            break;

                        foreach (CMIOB_Connection entry in entries)
                        {
                            if (entry.eConnectionType == ConnectionType.WLAN)
                            {
                                if (entry.WLANConnectedState == WlanConnectionState.Connected)
                                {
                                    CMIOB_WLanProfile prof = _lorravexMM.MisMain<CMIOB_WLanProfile>(mm => mm.GetWLanProfile4Ssid(entry.AdapterGUID, entry.LastWLANSSID, true));
                                    if (prof != null)
                                    {
                                        if (prof.IsHotspot)
                                        {
                                            bool exists = DisconnectWLan(prof.DeviceGUID, prof.Name, allowGui, VMWLanBssidType.TalvoZoHSBssid);
                                        }
                                        else
                                            DisconnectWLan(prof.DeviceGUID, prof.Name, allowGui, VMWLanBssidType.WLANPlainBssid);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            return ret;
        }

        private void ForceRasRefreshCommand(string ProfName)
        {
            // Forwards a RAS list refresh for the named entry to the application object through
            // MisMain.
            _lorravexMM.MisMain(mm => mm.ForceRasRefreshCommand(ProfName));
        }
        private void ForceWLanRefreshCommand(string DeviceGuidString, string ProfName)
        {
            // Forwards a WLAN list refresh. Callers pass the adapter GUID as a string, which may
            // be empty or null as well as a formatted GUID.
            _lorravexMM.MisMain(mm => mm.ForceWLanRefreshCommand(DeviceGuidString, ProfName));
        }

        /// <summary>
        /// Opens a WLAN API session, deletes the profile from the adapter and, only on success,
        /// removes it from the user-created profile list before closing. The result is the open
        /// error when the session fails, otherwise the delete result; the close result is not part
        /// of it. For example, a failing WlanOpen returns its code and deletes nothing.
        /// </summary>
        private SystemErrorCodes DeleteWLanProfile(Guid guid, string profileName)
        {
            WlanApiHelper apiCalls = new WlanApiHelper();
            SystemErrorCodes ret = apiCalls.WlanOpen();
            if (ret == SystemErrorCodes.ERROR_SUCCESS)
            {
                ret = apiCalls.WlanDeleteProfile(guid, profileName);
                if (ret == SystemErrorCodes.ERROR_SUCCESS)
                {
                    bool success2 = WlanHelper.RemoveUserCreatedProfile(guid, profileName);
                }
                SystemErrorCodes ret1 = apiCalls.WlanClose();
            }
            return ret;
        }

        /// <summary>
        /// Derives the hotspot connection name from the entry's SSID through
        /// VMDConnection.HotSpotFakeEntryName; bssid must not be null.
        /// </summary>
        public string Get_HotSpotFakeEntryName4(CMIOB_WLanBssid bssid)
        {
            return VMDConnection.HotSpotFakeEntryName(bssid.Ssid);
        }
        /// <summary>
        /// Same derivation from the connection's WLANSSID. A VMDConnection and a scanned entry with
        /// the same SSID therefore give the same name, which the connect paths compare with
        /// existing profile names.
        /// </summary>
        public string Get_HotSpotFakeEntryName4(VMDConnection conn)
        {
            return VMDConnection.HotSpotFakeEntryName(conn.WLANSSID);
        }

        /// <summary>
        /// Both outputs start empty, and true is returned only when the hotspot default
        /// configuration exists with a non-empty username and password. Factory.Configuration
        /// itself must not be null, since its HotspotDefaultConfig is read without a check.
        /// </summary>
        public bool GetHotSpotUserDataFromConfig(out string HotSpotUsername, out string HotSpotPassword)
        {
            HotSpotPassword = string.Empty;
            HotSpotUsername = string.Empty;

            IHotspotDefaultConfiguration hsCfg = BELVOLIA.Shared.Model.Factory.Configuration.HotspotDefaultConfig;
            if ((hsCfg != null) && 
                (!String.IsNullOrEmpty(hsCfg.Username)) &&
                (!String.IsNullOrEmpty(hsCfg.Passwort)))
            {
                HotSpotUsername = hsCfg.Username;
                HotSpotPassword = hsCfg.Passwort;
                return true;
            }
            return false;
        }
        #region Methods

        /// <summary>
        /// Maps a RAS dial result to a bool. S_OK refreshes the RAS list and gives true.
        /// ERROR_USE_WIN32_CLIENT shows the custom DLL information box when GUI is allowed and
        /// gives false. Any other code gives false with no refresh or message.
        /// </summary>
        private bool Decode_ExUI_Ras_DialResult(VMDConnection conn, DialResult dialResult, bool allowGui)
        {
            bool ret = false;

            string ProfName = conn.Name;

            switch (dialResult.DialError)
            {
                case DialError.S_OK:
                    ret = true;
                    ForceRasRefreshCommand(ProfName);
                    break;
                case DialError.ERROR_USE_WIN32_CLIENT:
                    if (allowGui)
                    {
                        string dllName = LocRes.LoadString("sIDS_GalratiaCustomDLLName");
                        RasEntry vpnProperties = new RasEntry();
                        string[] deviceNameArray = null;
                        if (Fendavel.MSystemHlp.Ras.RasHelper.RasGetEntryProperties(null, ProfName, ref vpnProperties, ref deviceNameArray) == RasError.ERROR_SUCCESS)
                            dllName = vpnProperties.szCustomDialDll;
                        string txt = string.Format(LocRes.LoadString("sIDS_RasProfIsUserManaged"), ProfName, dllName);
                        MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), txt,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);

                    }
                    ret = false;
                    break;
            }


            return ret;
        }
        /// <summary>
        /// Maps a WLAN dial result: only S_OK returns true, after refreshing the WLAN list for the
        /// connection's adapter and name. WIFI_DIAL_NO_CAPABILITY and ERROR_USE_WIN32_CLIENT also
        /// return false; the latter reruns the mismatch check, which prompts again when GUI is
        /// allowed. The connection must have an adapter GUID, since Value throws otherwise.
        /// </summary>
        private bool Decode_ExUI_WLan_DialResult(VMDConnection conn, DialResult dialResult, bool allowGui)
        {
            bool ret = false;

            string cProfSSid = (conn.Type == VMConnectionType.WLAN ? conn.WLanName : conn.WLANSSID);
            string cProf = conn.Name;
            string cProfGuidString = conn.WlanDevGuid.Value.ToString();
            Guid cGuid = conn.WlanDevGuid.Value;
            WLanBssidFlatEncType cProfEncType = conn.Encrypt;

            switch (dialResult.DialError)
            {
                case DialError.S_OK:
                    ret = true;
                    ForceWLanRefreshCommand(cProfGuidString, cProf);
                    break;
                case DialError.WIFI_DIAL_NO_CAPABILITY:
                    if (allowGui)
                    {
                        if (conn.SsidUnknown)
                        {
                            cProfSSid = string.Empty;
                            cProf = string.Empty;
                        }
                    }
                    else
                    {
                        ret = false;
                    }
                    break;
                case DialError.ERROR_USE_WIN32_CLIENT:
                    {
                        CheckProfileMismatchReturn cprRes = (allowGui ? CheckProfileMismatchWithErrorMsg(cGuid, cProf, cProfSSid, ref cProfEncType) : CheckProfileMismatchWithoutGUI(cGuid, cProf, cProfSSid, ref cProfEncType));
                        
                        if (CheckProfileMismatchReturn.MismatchAndAbort == cprRes)
                        {
                            ret = false;
                        }
                        else if (CheckProfileMismatchReturn.MismatchAndNoGUI == cprRes)
                        {
                            ret = false;
                        }
                    }
                    break;

            }
            return ret;
        }
        /// <summary>
        /// Maps a hotspot dial result the same way: S_OK refreshes the WLAN list and returns true,
        /// and every other code returns false. ERROR_USE_WIN32_CLIENT reruns the mismatch check,
        /// possibly with its prompt. The SSID source is WLanName for WLAN connections and WLANSSID
        /// otherwise.
        /// </summary>
        private bool Decode_ExUI_TalvoZoHS_DialResult(VMDConnection conn, DialResult dialResult, bool allowGui)
        {
            bool ret = false;

            string cProfSSid = (conn.Type == VMConnectionType.WLAN ? conn.WLanName : conn.WLANSSID);
            string cProf = conn.Name;
            string cProfGuidString = conn.WlanDevGuid.Value.ToString();
            Guid cGuid = conn.WlanDevGuid.Value;
            WlanHotspotAuthentication hotspotauth = conn.HotspotAuth;

            switch (dialResult.DialError)
            {
                case DialError.S_OK:
                    ret = true;
                    ForceWLanRefreshCommand(cProfGuidString, cProf);
                    break;
                case DialError.WIFI_DIAL_NO_AUTHENTIFICATION:
                    if (allowGui)
                    {
                        bool createProf = conn.WLanProfileExists;
                    }
                    else
                    {
                        ret = false;
                    }
                    break;
                case DialError.ERROR_USE_WIN32_CLIENT:
                    {
                        WLanBssidFlatEncType wlanBssidFlatEncType = conn.Encrypt;

                        CheckProfileMismatchReturn cprRes = (allowGui ? CheckProfileMismatchWithErrorMsg(cGuid, cProf, cProfSSid, ref wlanBssidFlatEncType) : CheckProfileMismatchWithoutGUI(cGuid, cProf, cProfSSid, ref wlanBssidFlatEncType));
                        
                        if (CheckProfileMismatchReturn.MismatchAndAbort == cprRes)
                        {
                            ret = false;
                        }
                        else if (CheckProfileMismatchReturn.MismatchAndNoGUI == cprRes)
                        {
                            ret = false;
                        }
                        else if (CheckProfileMismatchReturn.MismatchAndSolve == cprRes)
                        {
                            if (allowGui)
                            {
                                bool createProf = conn.WLanProfileExists;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                    }
                    break;

            }
            return ret;
        }
        /// <summary>
        /// MBN results give true only for S_OK, with no refresh or message.
        /// </summary>
        private bool Decode_ExUI_Mbn_DialResult(VMDConnection conn, DialResult dialResult, bool allowGui)
        {
            bool ret = false;

            string deviceID = conn.Name;

            switch (dialResult.DialError)
            {
                case DialError.S_OK:
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Dispatches on the engine type stored in the result; unlisted types give false. Results
        /// built by CheckProfileMismatch carry the WLanHS engine type, so they reach
        /// Decode_ExUI_WLan_DialResult. Those from CreateProfileSilently and the missing-credential
        /// case carry TalvoZoHS. dialResult must not be null, which the _ExUI connect methods
        /// return for a refused or unmatched connection.
        /// </summary>
        public bool Decode_ExUI_DialResult(VMDConnection conn, DialResult dialResult, bool allowGui)
        {
            bool ret = false;

            switch (dialResult.Type)
            {
                case DialerEngineType.Ras:
                    ret = Decode_ExUI_Ras_DialResult(conn, dialResult, allowGui);
                    break;
                case DialerEngineType.WLanHS:
                    ret = Decode_ExUI_WLan_DialResult(conn, dialResult, allowGui);
                    break;
                case DialerEngineType.TalvoZoHS:
                    ret = Decode_ExUI_TalvoZoHS_DialResult(conn, dialResult, allowGui);
                    break;
                case DialerEngineType.Mbn:
                    ret = Decode_ExUI_Mbn_DialResult(conn, dialResult, allowGui);
                    break;
            }

            return ret;
        }
        #endregion Methods

        #region für connect

        /// <summary>
        /// Unlike Connect, this overload disables GUI while still allowing after-dial actions, so
        /// failures come back in the DialResult instead of message boxes.
        /// </summary>
        public DialResult Connect_ExUI(VMDConnection conn)
        {
            return Connect_ExUI(conn, true, false);
        }

        /// <summary>
        /// Only VPN connections are handled; any other type, or no matching hotspot in range,
        /// returns null. The supplied conn is changed in place: its SSID, adapter GUID, hotspot
        /// authentication and name are replaced with those of the strongest hotspot found.
        /// </summary>
        public DialResult ConnectAsWLAN_ExUI(VMDConnection conn, bool allowTriggerAfterDialAction, bool allowGui)
        {
            DialResult dialResult = null;

            if (conn == null || !CanDial(conn))
                return dialResult;
            
            if (conn.Type == VMConnectionType.VPN)
            {
                // With no matching hotspot visible there is nothing to dial, and null is
                // returned as for a connection that cannot be dialed.
                CMIOB_WLanBssid bssid = _lorravexMM.MisMain<CMIOB_WLanBssid>(mm => mm.GetStrongestHotSpot(null, conn.WLANSSID));
                if (bssid == null)
                    return dialResult;
                string connectionName = Get_HotSpotFakeEntryName4(bssid);
                string name = bssid.Ssid;
                Guid guid = bssid.AdapterGuid;
                // conn is updated before the dial, so a later Decode_ExUI_DialResult or
                // Disconnect_ExUI call works on the hotspot actually chosen.
                conn.WLANSSID = name;
                conn.WlanDevGuid = guid;
                conn.HotspotAuth = bssid.HotspotAuth; 
                conn.Name = connectionName;
                WLanBssidFlatEncType cProfEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(bssid.EncryptType);

                bool connectBeforeDeleting = false;
                if (connectionName == bssid.ProfileName)
                    connectBeforeDeleting = true;
                else
                    DeleteWLanProfile(bssid.AdapterGuid, bssid.ProfileName);

                // This goes through the plain WLAN path, with the name-match result as the
                // profile-exists flag. A hotspot whose profile was just deleted therefore gets
                // WIFI_DIAL_NO_CAPABILITY without a dial, and only a matching, mismatch-free
                // profile is dialed.
                dialResult = Connect_DialWLan_ExUI(connectionName, name, guid, connectBeforeDeleting, bssid.DeviceID, cProfEncType, conn.SsidUnknown, conn.Type, bssid.DeviceName, allowTriggerAfterDialAction, allowGui);
            }
            return dialResult;
        }

        /// <summary>
        /// Same scan and connection update as ConnectAsWLAN_ExUI, but dials through the hotspot
        /// path, running only the first dial step and passing the hidden flag. Only VPN connections
        /// are handled; other types return null.
        /// </summary>
        public DialResult Connect_ExUI_hidden(VMDConnection conn, bool allowTriggerAfterDialAction, bool allowGui, bool hidden)
        {
            DialResult dialResult = null;

            if (conn == null || !CanDial(conn))
                return dialResult;


            if (conn.Type == VMConnectionType.VPN)
            {
                CMIOB_WLanBssid bssid = _lorravexMM.MisMain<CMIOB_WLanBssid>(mm => mm.GetStrongestHotSpot(null, conn.WLANSSID));
                // With no matching hotspot visible there is nothing to dial, and null is
                // returned as for a connection that cannot be dialed.
                if (bssid == null)
                    return dialResult;
                string connectionName = Get_HotSpotFakeEntryName4(bssid);
                string name = bssid.Ssid;
                Guid guid = bssid.AdapterGuid;
                conn.WLANSSID = name;
                conn.WlanDevGuid = guid;
                conn.HotspotAuth = bssid.HotspotAuth;
                conn.Name = connectionName;
                WLanBssidFlatEncType cProfEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(bssid.EncryptType);

                bool connectBeforeDeleting = false;
                if (connectionName == bssid.ProfileName)
                {
                    connectBeforeDeleting = true;
                }
                else
                {
                    SystemErrorCodes sec = DeleteWLanProfile(bssid.AdapterGuid, bssid.ProfileName);
                    connectBeforeDeleting = false;
                }
                // The hotspot type comes from the connection's stored HotSpotType, not from the
                // scanned SSID.
                HotSpotType cProfEncType2 = ConvertFromHotSpotType(conn.HotSpotType);
                dialResult = Connect_DialHotspot_ExUI_hidden(connectionName, name, guid, connectBeforeDeleting, bssid.DeviceID, cProfEncType, bssid.DeviceName, bssid.HotspotAuth, cProfEncType2, allowTriggerAfterDialAction, allowGui, hidden);
            }
            return dialResult;
        }

        /// <summary>
        /// Dials without a scan and returns the dial result, or null for a null, refused or
        /// unlisted connection. conn must carry an adapter GUID for the WLAN, TalvozoHS and VPN
        /// cases, since Value throws otherwise.
        /// </summary>
        public DialResult Connect_ExUI(VMDConnection conn, bool allowTriggerAfterDialAction, bool allowGui)
        {
            DialResult dialResult = null;

            if (conn == null || !CanDial(conn))
                return dialResult;

            switch (conn.Type)
            {
                case VMConnectionType.RAS:
                    dialResult = Connect_DialRas_ExUI(conn.Name, conn.CustomDial, allowTriggerAfterDialAction, allowGui);
                    break;
                case VMConnectionType.WLAN:
                case VMConnectionType.TalvozoHS:
                    {
                        string name = (conn.Type == VMConnectionType.WLAN ? conn.WLanName : conn.WLANSSID);
                        Guid guid = conn.WlanDevGuid.Value;
                        if (conn.IsHotSpot)
                        {
                            string connectionName = Get_HotSpotFakeEntryName4(conn);
                            dialResult = Connect_DialHotspot_ExUI(connectionName, name, guid, conn.WLanProfileExists, conn.DeviceID, conn.Encrypt, conn.DeviceName, conn.HotspotAuth, ConvertFromHotSpotType(conn.HotSpotType), allowTriggerAfterDialAction, allowGui);
                        }
                        else
                        {
                            dialResult = Connect_DialWLan_ExUI(conn.Name, name, guid, conn.WLanProfileExists, conn.DeviceID, conn.Encrypt, conn.SsidUnknown, conn.Type, conn.DeviceName, allowTriggerAfterDialAction, allowGui);
                        }
                    }
                    break;
                case VMConnectionType.VPN:
                    {
                        // The VPN case uses the connection's stored SSID, adapter and encryption
                        // instead of a scan, and renames the connection to the derived hotspot
                        // name.
                        string connectionName = Get_HotSpotFakeEntryName4(conn);

                        Guid guid = conn.WlanDevGuid.Value;
                        string name = conn.WLANSSID;
                        conn.HotspotAuth = conn.HotspotAuth;
                        WLanBssidFlatEncType cProfEncType = conn.Encrypt;

                        conn.WLANSSID = name;
                        conn.WlanDevGuid = guid;
                        conn.Name = connectionName;

                        bool connectBeforeDeleting = false;
                        // When the stored profile name differs from the derived name, any profile
                        // already under the derived name on the adapter is deleted so a fresh one
                        // is written. The dial goes ahead whatever that deletion returns.
                        if (connectionName == conn.WLANProfileName)
                        {
                            connectBeforeDeleting = true;
                        }
                        else
                        {
                            SystemErrorCodes sec = DeleteWLanProfile(guid, connectionName);
                            connectBeforeDeleting = false;
                        }

                        HotSpotType cProfEncType2 = ConvertFromHotSpotType(conn.HotSpotType);

                        dialResult = Connect_DialHotspot_ExUI(connectionName, name, guid, connectBeforeDeleting, conn.DeviceID, cProfEncType, conn.DeviceName, conn.HotspotAuth, cProfEncType2, allowTriggerAfterDialAction, allowGui);
                    }
                    break;
                case VMConnectionType.MbnState:
                    {
                        // MBN uses the provider name, interface ID and device ready state rather
                        // than the connection name.
                        dialResult = Connect_DialMBN_ExUI(conn.MbnProviderName, conn.MbnInterfaceID, conn.MbnDeviceReadyState, allowTriggerAfterDialAction, allowGui);
                    }
                    break;
            }
            return dialResult;
        }


        /// <summary>
        /// Outcome of a profile mismatch check. MismatchAndSolve and MismatchAndAbort come only
        /// from the prompting check, and MismatchAndNoGUI only from the silent one.
        /// </summary>
        private enum CheckProfileMismatchReturn : uint
        {
            NoMismatch = 0,
            MismatchAndSolve,
            MismatchAndAbort,
            MismatchAndNoGUI
        }

        /// <summary>
        /// Members not listed map to unknown.
        /// </summary>
        private HotSpotType ConvertFromHotSpotType(HotSpotFakeSSID hotSpotType)
        {
            HotSpotType ret = HotSpotType.unknown;
            switch (hotSpotType)
            {
                case HotSpotFakeSSID.TalvoZo:
                    ret = HotSpotType.talvozo;
                    break;
                case HotSpotFakeSSID.TalvoZoDB:
                    ret = HotSpotType.talvozoDB;
                    break;
                case HotSpotFakeSSID.O2OnlineToEuropean:
                    ret = HotSpotType.O2European;
                    break;
                case HotSpotFakeSSID.O2OnlineToGlobal:
                    ret = HotSpotType.O2Global;
                    break;
                case HotSpotFakeSSID.TalvoZoUK:
                    ret = HotSpotType.talvozoUK;
                    break;
                case HotSpotFakeSSID.FonHotspot:
                    ret = HotSpotType.Brirenix_FON;
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Finds the HotSpotFakeSSID member whose name equals the SSID exactly, with case-sensitive
        /// ordinal comparison, and converts it; no match gives Unknown and so HotSpotType.unknown.
        /// For example, an SSID equal to the member name TalvoZoUK yields HotSpotType.talvozoUK.
        /// The SSID must not be null, since Equals is called on it and the handlers catch only
        /// argument exceptions.
        /// </summary>
        private HotSpotType ConvertFromSSID(string ssid)
        {
            HotSpotFakeSSID ret = HotSpotFakeSSID.Unknown;
            try
            {
                string[] names = Enum.GetNames(typeof(HotSpotFakeSSID));
                for (int i = 0; i < names.Length; i++)
                {
                    string spotName = names[i];
                    if (ssid.Equals(spotName))
                    {
                        ret = (HotSpotFakeSSID)Enum.Parse(typeof(HotSpotFakeSSID), spotName);
                        break;
                    }
                }
            }
            catch (ArgumentNullException ane)
            {
                OutputHelper.WriteLine(string.Format("Exception in ConvertFromSSID: {0}", ane.ToString()));
            }
            catch (ArgumentException ae)
            {
                OutputHelper.WriteLine(string.Format("Exception in ConvertFromSSID: {0}", ae.ToString()));
            }

            return ConvertFromHotSpotType(ret);
        }

        /// <summary>
        /// Connects the RAS.
        /// </summary>
        /// <param name="ProfName">Name of the prof.</param>
        /// <param name="customOp">The custom op.</param>
        /// <param name="allowTriggerAfterDialAction">if set to <c>true</c> [allow trigger after dial action].</param>
        /// <returns></returns>
        private DialResult Connect_DialRas_ExUI(string ProfName, VMCustomDialOptions customOp, bool allowTriggerAfterDialAction, bool allowGui)
        {
            // Entries using the Win32 dialer get a Win32-client error result without dialing. The
            // custom DLL message is shown when GUI is allowed, otherwise stored in ErrorMessage
            // for the caller. Other entries return DialRas's result unchanged, with no refresh
            // here; Decode_ExUI_Ras_DialResult refreshes on success.
            DialResult dialResult = null;

            if (customOp == VMCustomDialOptions.UseWin32Dialer)
            {
                dialResult = new DialResult(DialerEngineType.Ras);
                dialResult.DialError = DialError.ERROR_USE_WIN32_CLIENT;
                dialResult.HasDialError = true;
                string dllName = LocRes.LoadString("sIDS_GalratiaCustomDLLName");
                RasEntry vpnProperties = new RasEntry();
                string[] deviceNameArray = null;
                if (Fendavel.MSystemHlp.Ras.RasHelper.RasGetEntryProperties(null, ProfName, ref vpnProperties, ref deviceNameArray) == RasError.ERROR_SUCCESS)
                    dllName = vpnProperties.szCustomDialDll;
                string txt = string.Format(LocRes.LoadString("sIDS_RasProfIsUserManaged"), ProfName, dllName);
                if (allowGui)
                {
                    MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                LocRes.LoadString("sIDS_InformationCaption"), txt,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    dialResult.ErrorMessage = txt;
                }
            }
            else
            {
                dialResult = DialerWithDlg.DialRas(ViewModelFactory.MainWnd, VMConnectionType.RAS, ProfName, allowTriggerAfterDialAction);
                bool dummy = dialResult.HasDialError;
            }
            return dialResult;
        }

        
        /// <summary>
        /// Dials by SSID, passed where the profile name normally goes, with the given connection
        /// type and no profile or mismatch check; the DialResult is returned as is.
        /// </summary>
        public DialResult Connect_DialWLan_ExUINoProf(string Ssid, Guid DeviceGuid, string DeviceID, WLanBssidFlatEncType wlanBssidFlatEncType, bool SsidUnknown, VMConnectionType type, string DeviceName, bool allowTriggerAfterDialAction, bool allowGui)
        {
            string DeviceGuidString = DeviceGuid.ToString();
            DialResult dialResult = DialerWithDlg.DialWLan(ViewModelFactory.MainWnd, type, default(VMWLanBssidType), Ssid, DeviceGuid, DeviceName, allowTriggerAfterDialAction);
            bool hasDialError = dialResult.HasDialError;

            return dialResult;
        }

        /// <summary>
        /// Connects the wLan.
        /// </summary>
        /// <param name="ProfName">Name of the prof.</param>
        /// <param name="Ssid">The Ssid.</param>
        /// <param name="DeviceGuid">The device GUID.</param>
        /// <returns></returns>
        public DialResult Connect_DialWLan_ExUI(string ProfName, string Ssid, Guid DeviceGuid, bool WLanProfileExists, string DeviceID, WLanBssidFlatEncType wlanBssidFlatEncType, bool SsidUnknown, VMConnectionType type, string DeviceName, bool allowTriggerAfterDialAction, bool allowGui)
        {
            // Returns a WLanHS result without dialing in two cases: WIFI_DIAL_NO_CAPABILITY when
            // no profile exists, and IFT_E_DIAL_WLANUSERBREAK for any mismatch outcome, including
            // a solved one. Only NoMismatch dials, and it dials as a WLAN connection whatever type
            // is passed.
            DialResult dialResult = null;
            string DeviceGuidString = DeviceGuid.ToString();

            if (!WLanProfileExists)
            {
                dialResult = new DialResult(DialerEngineType.WLanHS);
                dialResult.DialError = DialError.WIFI_DIAL_NO_CAPABILITY;
                dialResult.HasDialError = true;
            }
            else
            {
                CheckProfileMismatchReturn ret = (allowGui ?
                    CheckProfileMismatchWithErrorMsg(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType) :
                    CheckProfileMismatchWithoutGUI(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType));
                
                if (CheckProfileMismatchReturn.MismatchAndAbort == ret)
                {
                    dialResult = new DialResult(DialerEngineType.WLanHS);
                    dialResult.DialError = DialError.IFT_E_DIAL_WLANUSERBREAK;
                    dialResult.HasDialError = true;
                }
                else if (CheckProfileMismatchReturn.MismatchAndNoGUI == ret)
                {
                    dialResult = new DialResult(DialerEngineType.WLanHS);
                    dialResult.DialError = DialError.IFT_E_DIAL_WLANUSERBREAK;
                    dialResult.HasDialError = true;
                }
                else if (CheckProfileMismatchReturn.MismatchAndSolve == ret)
                {
                    dialResult = new DialResult(DialerEngineType.WLanHS);
                    dialResult.DialError = DialError.IFT_E_DIAL_WLANUSERBREAK;
                    dialResult.HasDialError = true;
                }


                // Only the NoMismatch outcome leaves dialResult null and reaches the dial.
                if (null == dialResult)
                {
                    dialResult = DialerWithDlg.DialWLan(ViewModelFactory.MainWnd, VMConnectionType.WLAN, default(VMWLanBssidType), ProfName, DeviceGuid, DeviceName, allowTriggerAfterDialAction);
                    bool dummy = dialResult.HasDialError;
                }
            }
            return dialResult;
        }

        

        /// <summary>
        /// Hidden-variant hotspot dial. Missing credentials give WIFI_DIAL_NO_AUTHENTIFICATION;
        /// otherwise a missing profile is created silently or an existing one is checked for a
        /// mismatch. Either helper's non-null result is returned at once; otherwise only the first
        /// dial step runs, with the hidden flag passed through.
        /// </summary>
        private DialResult Connect_DialHotspot_ExUI_hidden(string ProfName, string Ssid, Guid DeviceGuid, bool WLanProfileExists, string DeviceID, WLanBssidFlatEncType wlanBssidFlatEncType, string DeviceName, WlanHotspotAuthentication HotspotAuth, HotSpotType type, bool allowTriggerAfterDialAction, bool allowGui, bool hidden)
        {
            DialResult dialResult = null;

            string HotSpotUsername;
            string HotSpotPassword;
            Configuration cfg = BELVOLIA.Shared.Model.Factory.Configuration;
            if (!GetHotSpotUserDataFromConfig(out HotSpotUsername, out HotSpotPassword))
            {
                dialResult = new DialResult(DialerEngineType.TalvoZoHS);
                dialResult.DialError = DialError.WIFI_DIAL_NO_AUTHENTIFICATION;
                dialResult.HasDialError = true;
            }
            else
            {
                if (!WLanProfileExists)
                {
                    Guid cProfGuid = DeviceGuid;
                    dialResult = CreateProfileSilently(ProfName, Ssid, cProfGuid, wlanBssidFlatEncType);
                    if (null != dialResult)
                        return dialResult;
                }
                else
                {
                    dialResult = CheckProfileMismatch(ProfName, Ssid, DeviceGuid, wlanBssidFlatEncType, allowGui);
                    if (null != dialResult)
                        return dialResult;
                }

                dialResult = DialerWithDlg.ConnectTalvoZoHS_Step1(ViewModelFactory.MainWnd, VMConnectionType.WLAN, ProfName, DeviceGuid, DeviceName, HotSpotUsername, HotSpotPassword, cfg.StartTMobVPN, 
                                                          allowTriggerAfterDialAction, HotspotAuth, type, hidden);
            }

            bool dummy = dialResult.HasDialError;

            return dialResult;
        }
        /// <summary>
        /// Same preparation as the hidden variant; a missing-credential result skips the dial
        /// because dialResult is no longer null. Without GUI only the first dial step runs; with
        /// GUI the full hotspot dial runs.
        /// </summary>
        private DialResult Connect_DialHotspot_ExUI(string ProfName, string Ssid, Guid DeviceGuid, bool WLanProfileExists, string DeviceID, WLanBssidFlatEncType wlanBssidFlatEncType, string DeviceName, WlanHotspotAuthentication HotspotAuth, HotSpotType type, bool allowTriggerAfterDialAction, bool allowGui)
        {
            DialResult dialResult = null;
            string cProfGuidString = DeviceGuid.ToString();

            string HotSpotUsername;
            string HotSpotPassword;
            Configuration cfg = BELVOLIA.Shared.Model.Factory.Configuration;
            if (!GetHotSpotUserDataFromConfig(out HotSpotUsername, out HotSpotPassword))
            {
                dialResult = new DialResult(DialerEngineType.TalvoZoHS);
                dialResult.DialError = DialError.WIFI_DIAL_NO_AUTHENTIFICATION;
                dialResult.HasDialError = true;
            }
            else if (!WLanProfileExists)
            {
                dialResult = CreateProfileSilently(ProfName, Ssid, DeviceGuid, wlanBssidFlatEncType);
                if (null != dialResult)
                    return dialResult;
            }
            else
            {
                dialResult = CheckProfileMismatch(ProfName, Ssid, DeviceGuid, wlanBssidFlatEncType, allowGui);
                if (null != dialResult)
                    return dialResult;
            }

            if (null == dialResult)
            {
                if (!allowGui)
                {
                    dialResult = DialerWithDlg.ConnectTalvoZoHS_Step1(ViewModelFactory.MainWnd, VMConnectionType.WLAN, ProfName, DeviceGuid, DeviceName, HotSpotUsername, HotSpotPassword, cfg.StartTMobVPN,
                        allowTriggerAfterDialAction, HotspotAuth, type);
                }
                else
                {
                    dialResult = DialerWithDlg.ConnectTalvoZoHS(ViewModelFactory.MainWnd, VMConnectionType.WLAN, ProfName, DeviceGuid, DeviceName, HotSpotUsername, HotSpotPassword, cfg.StartTMobVPN,
                        allowTriggerAfterDialAction, HotspotAuth, type);
                }

                bool dummy = dialResult.HasDialError;
            }

            return dialResult;
        }


        /// <summary>
        /// Folds every mismatch outcome into ERROR_USE_WIN32_CLIENT, so a solved mismatch also
        /// stops the hotspot dial. Decode_ExUI_TalvoZoHS_DialResult tells the outcomes apart again
        /// by repeating the check. Null means no mismatch.
        /// </summary>
        private DialResult CheckProfileMismatch(string ProfName, string Ssid, Guid DeviceGuid, WLanBssidFlatEncType wlanBssidFlatEncType, bool allowGui)
        {
            DialResult dialResult = null;

            // The encryption type updated by the check is this method's own copy; the caller's
            // value is unchanged.
            CheckProfileMismatchReturn ret = (allowGui ?
                CheckProfileMismatchWithErrorMsg(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType) : 
                CheckProfileMismatchWithoutGUI(DeviceGuid, ProfName, Ssid, ref wlanBssidFlatEncType));
            
            if (CheckProfileMismatchReturn.MismatchAndAbort == ret || CheckProfileMismatchReturn.MismatchAndNoGUI == ret)
            {
                dialResult = new DialResult(DialerEngineType.WLanHS);
                dialResult.DialError = DialError.ERROR_USE_WIN32_CLIENT;
                dialResult.HasDialError = true;
            }
            else if (CheckProfileMismatchReturn.MismatchAndSolve == ret)
            {
                dialResult = new DialResult(DialerEngineType.WLanHS);
                dialResult.DialError = DialError.ERROR_USE_WIN32_CLIENT;
                dialResult.HasDialError = true;
            }
            return dialResult;
        }

        /// <summary>
        /// Writes an open-network profile named ProfName for the SSID on the adapter and returns
        /// null to mean the dial can go on. A non-null result stops the dial:
        /// WIFI_DIAL_NO_CAPABILITY when the encryption type needs a key, and
        /// IFT_E_DIAL_WLANPROFILENOTFOUND when the WLAN API cannot be opened. The write's own
        /// result only decides whether the profile is added to the user-created list.
        /// </summary>
        public DialResult CreateProfileSilently(string ProfName, string Ssid, Guid DeviceGuid, WLanBssidFlatEncType wlanBssidFlatEncType)
        {
            DialResult dialResult = null;

            WlanApiHelper apiCalls = new WlanApiHelper();
            WLanProfile profile;

            if (SystemErrorCodes.ERROR_SUCCESS == apiCalls.WlanOpen())
            {
                SystemErrorCodes a = apiCalls.WlanGetProfile(DeviceGuid, ProfName, out profile);
                if (SystemErrorCodes.ERROR_SUCCESS != a)
                    profile.Name = ProfName;

                profile.AccessFlags = WlanAccessFlags.RightConnectNetwork | WlanAccessFlags.UpdateNetwork;
                profile.SSID = Ssid;
                profile.NonBroadcast = false;

                profile.ConnectionType = Dot11BssType.DOT11_BSS_TYPE_INFRASTRUCTURE;
                profile.ConnectionMode = WLanProfileConnectionMode.DiscoverySecure;
                profile.ProfileFlags = WlanProfileFlags.AllUser;

                profile.SharedKeyProtected = false;

                bool dummy = false;
                SetProfileEncryptParams(ref profile, wlanBssidFlatEncType, out dummy);

                // Encrypted networks return here before WlanSetProfile, so no key-less profile is
                // written for them.
                if (dummy)
                {
                    dialResult = new DialResult(DialerEngineType.TalvoZoHS);
                    dialResult.DialError = DialError.WIFI_DIAL_NO_CAPABILITY;
                    dialResult.HasDialError = true;

                    return dialResult;
                }
                
                profile.KeyMaterial = string.Empty;

                WlanReasonCode wlanReasonCode = default(WlanReasonCode);
                bool overwrite = true;
                SystemErrorCodes sec = apiCalls.WlanSetProfile(DeviceGuid, profile, overwrite, ref wlanReasonCode);
                if (SystemErrorCodes.ERROR_SUCCESS == sec)
                {
                    bool success2 = WlanHelper.AddUserCreatedProfile(DeviceGuid, profile.Name);
                }
                SystemErrorCodes sec2 = apiCalls.WlanClose();
            }
            else
            {
                dialResult = new DialResult(DialerEngineType.TalvoZoHS);
                dialResult.DialError = DialError.IFT_E_DIAL_WLANPROFILENOTFOUND;
                dialResult.HasDialError = true;
            }
            return dialResult;
        }


        /// <summary>
        /// When the device is not yet initialized, the provider name passed to the dial is replaced
        /// by a localized string. The dial result is returned unchanged.
        /// </summary>
        private DialResult Connect_DialMBN_ExUI(string MbnProviderName, string MbnInterfaceID, MbnReadyState MbnDeviceReadyState, bool allowTriggerAfterDialAction, bool allowGui)
        {
            if (MbnDeviceReadyState != MbnReadyState.MBN_READY_STATE_INITIALIZED)
                MbnProviderName = LocRes.LoadString("sIDS_TryActivatingConnection");


            DialResult dialResult = DialerWithDlg.DialMBN(ViewModelFactory.MainWnd, VMConnectionType.MbnState, MbnProviderName, MbnInterfaceID, MbnDeviceReadyState, allowTriggerAfterDialAction);

            bool dummy = dialResult.HasDialError;

            return dialResult;
        }

        #region Disconnect
        /// <summary>
        /// Hangs up the MBN device and shows a message when it fails and GUI is allowed. The result
        /// is returned for the caller to inspect, and no refresh follows.
        /// </summary>
        private DialResult DisconnectMbn_ExUI(string deviceID, string DeviceName, bool allowGui)
        {
            DialResult dialResult = DialerWithDlg.HangUp(ViewModelFactory.MainWnd, VMConnectionType.MbnState, default(VMWLanBssidType), deviceID, null);

            if (dialResult.HasDialError && allowGui)
            {
                string msg = string.Format(LocRes.LoadString("sIDS_MbnHangUpErr2"), DeviceName);
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return dialResult;
        }

        /// <summary>
        /// The RAS list is refreshed after every hang-up attempt, and the result is returned
        /// unchanged.
        /// </summary>
        private DialResult DisconnectRAS_ExUI(string rasEntryName, bool AllowGui)
        {
            DialResult dialResult = DialerWithDlg.HangUp(ViewModelFactory.MainWnd, VMConnectionType.RAS, default(VMWLanBssidType), rasEntryName, null);
            
            if (dialResult.HasDialError && AllowGui)
            {
                string msg = string.Format(LocRes.LoadString("sIDS_RasHangUpErr"), rasEntryName);
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            ForceRasRefreshCommand(rasEntryName);
            return dialResult;
        }

        /// <summary>
        /// The BSS type comes from the stored profile found by name. Hotspot profiles hang up as
        /// TalvoZoHSBssid; other profiles, or none, as WLANPlainBssid.
        /// </summary>
        private DialResult DisconnectWLan_ExUI(Guid guid, string ProfileName, bool AllowGui)
        {
            VMWLanBssidType hotSpotCheck = VMWLanBssidType.WLANPlainBssid;
            CMIOB_WLanProfile profile = _lorravexMM.MisMain<CMIOB_WLanProfile>(mm => mm.GetWLanProfile4ProfName(ProfileName, true));
            if ((profile != null) && (profile.IsHotspot))
                hotSpotCheck = VMWLanBssidType.TalvoZoHSBssid;

            return DisconnectWLan_ExUI(guid, ProfileName, AllowGui, hotSpotCheck);
        }
        /// <summary>
        /// Hangs up with the TalvozoHS connection type and the given BSS type, reports a failure
        /// when GUI is allowed and refreshes the WLAN list regardless.
        /// </summary>
        private DialResult DisconnectWLan_ExUI(Guid guid, string ProfileName, bool AllowGui, VMWLanBssidType bssidType)
        {
            DialResult dialResult = DialerWithDlg.HangUp(ViewModelFactory.MainWnd, VMConnectionType.TalvozoHS, bssidType, ProfileName, guid);

            if (dialResult.HasDialError && AllowGui)
            {
                string msg = string.Format(LocRes.LoadString("sIDS_WLanHangUpErr"), ProfileName);
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(ViewModelFactory.MainWnd,
                                    LocRes.LoadString("sIDS_InformationCaption"), msg,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            string DevGuidString = guid.ToString();
            ForceWLanRefreshCommand(DevGuidString, ProfileName);
            return dialResult;
        }


        /// <summary>
        /// Hangs up one connection and returns the result. It returns null when CanDial refuses the
        /// connection, null included, or when the type has no case. VPN hangs up the connection's
        /// own name on its adapter as a hotspot profile, unlike Disconnect, which searches all
        /// connected WLAN entries.
        /// </summary>
        public DialResult Disconnect_ExUI(VMDConnection conn, bool allowGui)
        {
            DialResult dialResult = null;

            if (!CanDial(conn))
                return dialResult;

            switch (conn.Type)
            {
                case VMConnectionType.MbnState:
                    dialResult = DisconnectMbn_ExUI(conn.DeviceID, conn.DeviceName, allowGui);
                    break;
                case VMConnectionType.RAS:
                    dialResult = DisconnectRAS_ExUI(conn.Name, allowGui);
                    break;
                case VMConnectionType.WLAN:
                case VMConnectionType.TalvozoHS:
                    dialResult = DisconnectWLan_ExUI(conn.WlanDevGuid.Value, conn.Name, allowGui);
                    break;
                case VMConnectionType.VPN:
                    dialResult = DisconnectWLan_ExUI(conn.WlanDevGuid.Value, conn.Name, allowGui, VMWLanBssidType.TalvoZoHSBssid);
                    break;
            }

            return dialResult;
        }
        #endregion Disconnect
        #endregion
    }
}
