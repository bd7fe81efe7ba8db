/*
 * Lets a WPF view model open the Windows WLAN API, find usable wireless adapters, and create,
 * rename, update or delete WLAN profiles, reporting problems in message boxes owned by
 * ParentWindow. The constructor creates a WlanApiHelper and takes the adapter-information source
 * from the current Application, if that object implements the app-model interface.
 * InitWlanApiWithErrorMsg must open the API session before profile work, and CloseWlanApi ends it.
 * The public save methods all lead into the internal SaveProfileWithErrorMsg overload. That
 * overload reads or builds a profile, applies encryption settings, checks the key and writes the
 * profile, then passes the result to a shared handler that removes the old name after a rename and
 * reports failures. Message boxes appear only when ParentWindow (or a passed owner) is set; the
 * failure result is returned either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.OS;
using Fendavel.MInfraIS2.Info;
using MCommon;
using MCommon.Helper;
using System.Windows;
using BELVOLIA.Shared.MView;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;
namespace BELVOLIA.Shared.MView
{
    using static BELVOLIA.Shared.MView.TAHMVMStatic;
    /// <summary>
    /// Stateful helper that holds one WlanApiHelper session and one adapter-information source; a
    /// caller creates it, optionally sets ParentWindow, opens the API, does its profile work and
    /// closes the API.
    /// </summary>
    public class VMLWlanHelper
    {
        /// <summary>
        /// The current WPF Application cast to the app-model interface; it is null when
        /// Application.Current is not that type, and then _mis is never assigned.
        /// </summary>
        private ObmeRia.Model.ITAHMAppModelMain _lorravexAppModelMain;
        /// <summary>
        /// Adapter-information source queried by the interface lookups; it is set in the
        /// constructor only when _lorravexAppModelMain is not null.
        /// </summary>
        private MCommon.MInfraISClientInfoMain _mis;
        /// <summary>
        /// Returns/sets parent window for showing errors and messages
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// WLAN API wrapper created in the constructor; InitWlanApiWithErrorMsg opens its session
        /// and CloseWlanApi closes it, and several methods check it for null before calling it.
        /// </summary>
        private WlanApiHelper _wlanApiHelper;

        /// <summary>
        /// default constructor
        /// </summary>
        public VMLWlanHelper()
        {
            // Null owner means every message box in this class is skipped, while return values
            // still report the failure.
            ParentWindow = null;
            _wlanApiHelper = new WlanApiHelper();
            // The `as` cast yields null instead of throwing when the Application is some other
            // type or when there is no current WPF Application.
            this._lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            if (_lorravexAppModelMain != null)
            {
                _mis = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            }
        }
 
        /// <summary>
        /// Initaliserer api og gir error melding ut om error
        /// </summary>
        public bool InitWlanApiWithErrorMsg(out WlanApiAvailability avail, out SystemErrorCodes ec, out bool ShowErrorAssistant)
        {
            // All out values are given defaults first so every return path leaves them defined; ec
            // stays 0 when the availability check fails, because WlanOpen is then never tried.
            ShowErrorAssistant = false;
            ec = 0;
            // The availability check is static and works before any session is open.
            avail = WlanApiHelper.WlanIsApiAvailable();
            if (avail != WlanApiAvailability.Available)
            {
                switch (avail)
                {
                    // PartiallyAvailable leaves the switch and goes on to open the API, exactly
                    // like Available.
                    case WlanApiAvailability.PartiallyAvailable:
                        break;
                    // Any other availability asks a Yes/No question; Yes only sets
                    // ShowErrorAssistant for the caller to act on, and the method returns false
                    // whatever the answer. Without ParentWindow no question is asked and
                    // ShowErrorAssistant stays false.
                    default:
                        if (ParentWindow != null)
                        {
                            string str = A.R.B(150879);
                            if (DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.YesNo, MessageBoxImage.Hand) == MessageBoxResult.Yes)
                            {
                                ShowErrorAssistant = true;
                            }
                        }
                        return false;
                }
            }
            // The session's error code is handed back in ec and also formatted into the message
            // shown on failure.
            ec = _wlanApiHelper.WlanOpen();
            if (ec != SystemErrorCodes.ERROR_SUCCESS)
            {
                if (ParentWindow != null)
                {
                    string str = string.Format(A.R.B(151145), ec);
                    MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                return false;
            }
            // True only when the API is Available or PartiallyAvailable and WlanOpen returned
            // ERROR_SUCCESS.
            return true;
        }

        /// <summary>
        /// WlanApiHelper Wrapper für Methode mit Errormeldung
        /// </summary>
        public SystemErrorCodes WlanGetProfileWithErrorMsg(Guid guid, string profName, out WLanProfile Profile)
        {
            // ERROR_NOT_SUPPORTED with a null Profile is the result when there is no helper; no
            // message is shown here, so the caller gets only the raw code.
            SystemErrorCodes ec = SystemErrorCodes.ERROR_NOT_SUPPORTED;
            Profile = null;
            if (this._wlanApiHelper != null)
            {
                ec = this._wlanApiHelper.WlanGetProfile(guid, profName, out Profile);
            }
            return ec;
        }

        /// <summary>
        /// Returns wlan device (devGuidStr) if it is signaled and connecting, connected or disconnecting,
        /// otherwise all such wlan devices (only if no profile was found),
        /// or null if there is no proper wlan device
        /// </summary>
        internal VMDWlanInterface[] GetWlanInterfacesWithoutErrorMsg(string devGuidStr, bool profileFound)
        {
            // Same lookup as the public variant, but with message boxes turned off.
            return GetWlanInterfacesWithErrorMsg(devGuidStr, profileFound, false);
        }

        /// <summary>
        /// Returns wlan device (devGuidStr) if it is signaled and connecting, connected or disconnecting,
        /// otherwise all such wlan devices (only if no profile was found),
        /// or null if there is no proper wlan device
        /// </summary>
        internal VMDWlanInterface[] GetWlanInterfacesWithErrorMsg(string devGuidStr, bool profileFound)
        {
            // Same lookup, with message boxes allowed when nothing is found.
            return GetWlanInterfacesWithErrorMsg(devGuidStr,profileFound, true);
        }
        /// <summary>
        /// Works in two phases. It first checks the requested adapter; if that adapter is not
        /// active and no profile was found, it then gathers every active wireless adapter.
        /// devGuidStr serves as the "something found" marker in the final check.
        /// </summary>
        private VMDWlanInterface[] GetWlanInterfacesWithErrorMsg(string devGuidStr, bool profileFound, bool messageboxAllowed)
        {
            // Stays null until the first matching adapter is added, so a null return means no
            // adapter qualified.
            List<VMDWlanInterface> retWlanDeviceList = null;
            if (!string.IsNullOrEmpty(devGuidStr))
            {
                CMIOB_Adapter Wlan = null;
                Wlan = this._mis.GetAdapter(devGuidStr, true);
                bool bActiveWlan = false;
                if ((Wlan != null) && Wlan.IsWlan())
                {
                    // "Active" means signaled with state L3IP_Down or L3IP_Up; the adapter-list
                    // scan below and IsWLANInterfaceAvailable use the same test.
                    if (Wlan.isSignaled && ((Wlan.AdapterState == AdapterStateValues.L3IP_Down) || (Wlan.AdapterState == AdapterStateValues.L3IP_Up)))
                    {
                        bActiveWlan = true;
                        if (retWlanDeviceList == null)
                            retWlanDeviceList = new List<VMDWlanInterface>();
                        if (retWlanDeviceList != null)
                        {
                            VMDWlanInterface TW = new VMDWlanInterface();
                            TW.InterfaceDescription.Value = Wlan.Name;
                            TW.InterfaceGuid.Value = Wlan.wmiGUID;
                            retWlanDeviceList.Add(TW);
                        }
                    }
                }
                // Clearing the guid turns the requested-adapter miss into the trigger for the
                // fallback scan below.
                if (!bActiveWlan)
                    devGuidStr = string.Empty;
            }
            if (string.IsNullOrEmpty(devGuidStr))
            {
                // The fallback runs only when no profile was found; if a profile exists but its
                // adapter is inactive, no other adapter is offered and the profile-specific
                // message follows.
                if (!profileFound)
                {
                    Fendavel.MInfraIS2.Info.CMIOB_Adapter[] adpList = this._mis.GetAdapterList();
                    if (adpList != null)
                    {
                        int siz = adpList.Length;
                        foreach (Fendavel.MInfraIS2.Info.CMIOB_Adapter adp in adpList)
                        {
                            if (adp.IsWlan())
                            {
                                if (adp.isSignaled && (adp.AdapterState == AdapterStateValues.L3IP_Down || adp.AdapterState == AdapterStateValues.L3IP_Up))
                                {
                                    if (retWlanDeviceList == null)
                                        retWlanDeviceList = new List<VMDWlanInterface>();
                                    if (retWlanDeviceList != null)
                                    {
                                        VMDWlanInterface TW = new VMDWlanInterface();
                                        TW.InterfaceDescription.Value = adp.Name;
                                        TW.InterfaceGuid.Value = adp.wmiGUID;
                                        // The first active adapter's guid marks the search as
                                        // successful, but the loop keeps adding the rest. Example:
                                        // the requested guid is inactive, adapters A and B are
                                        // active and profileFound is false, so the result is [A,
                                        // B].
                                        if (string.IsNullOrEmpty(devGuidStr))
                                            devGuidStr = adp.wmiGUID.ToString();
                                        retWlanDeviceList.Add(TW);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // An empty guid here means neither phase found an adapter; profileFound decides which
            // of the two messages applies.
            if (string.IsNullOrEmpty(devGuidStr))
            {// no wlan device found
                if (!profileFound)
                {
                    string str = string.Format(A.R.B(151313));
                    if (messageboxAllowed)
                        ShowWLANInterfaceNotFoundErrorMsg(this.ParentWindow);
                }
                else
                {
                    string str = string.Format(A.R.B(151400));
                    if (messageboxAllowed)
                        ShowWLANInterfaceForProfileNotFoundErrorMsg(this.ParentWindow);
                }
            }
            // Null is returned instead of an empty array when no adapter matched.
            if (retWlanDeviceList == null)
                return null;
            return retWlanDeviceList.ToArray();
        }

        /// <summary>
        /// Shows a messagebox for user attension to inform him that wlan device not found
        /// other error message handling functions with errormessage
        /// </summary>
        /// <param name="owner"></param>
        public void ShowWLANInterfaceNotFoundErrorMsg(Window owner)
        {
            // The box is shown only when owner is not null; otherwise the call has no visible
            // effect.
            string str = string.Format(A.R.B(151313));
            if (owner != null)
            {
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(owner, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Shows a messagebox for user attension to inform him that the wlan device profile not found
        /// other error message handling functions with errormessage
        /// </summary>
        /// <param name="owner"></param>
        public void ShowWLANInterfaceForProfileNotFoundErrorMsg(Window owner)
        {
            // Same pattern as the adapter-not-found message, with the profile-specific text and
            // the same owner check.
            string str = string.Format(A.R.B(151400));
            if (owner != null)
            {
                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(owner, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// determine if a WLAN interface is available
        /// (signaled and connecting, connected or disconnecting)
        /// </summary>
        public bool IsWLANInterfaceAvailable()
        {
            bool available = false;
            Fendavel.MInfraIS2.Info.CMIOB_Adapter[] adpList = null;
            // Scans the adapter list with the same activity test as the interface lookup and stops
            // at the first match; a null or empty list gives false.
            adpList = this._mis.GetAdapterList();
            if (adpList != null)
            {
                foreach (Fendavel.MInfraIS2.Info.CMIOB_Adapter adp in adpList)
                {
                    if (adp.IsWlan())
                    {
                        if (adp.isSignaled && (adp.AdapterState == AdapterStateValues.L3IP_Down || adp.AdapterState == AdapterStateValues.L3IP_Up))
                        {
                            available = true;
                            break;
                        }
                    }
                }
            }
            return available;
        }
        /// <summary>
        /// WlanApiHelper Wrapper für Methode mit Errormeldung
        /// </summary>
        public bool SaveProfileWithErrorMsg(Guid guid, 
                                    string actProfName, 
                                    string rename2ProfName, 
                                    string ssid, 
                                    string netzwerkschluessel, 
                                    WLanBssidFlatEncType EncType, 
                                    bool autoConnect,
                                    bool NonBroadcast, 
                                    out SystemErrorCodes ec, 
                                    out WlanReasonCode reasonCode)
        {
            // Passing null for createNewProfile selects the mode that builds a fresh profile
            // without reading the existing one and skips the existing-name question.
            return SaveProfileWithErrorMsg(null, guid, actProfName, rename2ProfName, ssid, netzwerkschluessel, EncType, autoConnect, NonBroadcast, out ec, out reasonCode);
        }
        public bool SaveProfileWithErrorMsg(bool createNewProfile,
                                    Guid guid,
                                    string actProfName,
                                    string rename2ProfName,
                                    string ssid,
                                    string netzwerkschluessel,
                                    WLanBssidFlatEncType EncType,
                                    bool autoConnect,
                                    bool NonBroadcast,
                                    out SystemErrorCodes ec,
                                    out WlanReasonCode reasonCode)
        {
            // Wraps the bool in a nullable so that true or false selects the modes in which the
            // name-collision check runs.
            bool? btmp = new bool?(createNewProfile);
            return SaveProfileWithErrorMsg(btmp, guid, actProfName, rename2ProfName, ssid, netzwerkschluessel, EncType, autoConnect, NonBroadcast, out ec, out reasonCode);
        }
        internal bool SaveProfileWithErrorMsg(
                                    bool? createNewProfile,
                                    Guid guid,
                                    string actProfName,
                                    string rename2ProfName,
                                    string ssid,
                                    string netzwerkschluessel,
                                    WLanBssidFlatEncType EncType,
                                    bool autoConnect,
                                    bool NonBroadcast,
                                    out SystemErrorCodes ec,
                                    out WlanReasonCode reasonCode)
        {
            // Defaults cover the early exits: false, ERROR_NOT_SUPPORTED and
            // WlanReasonCode.Unknown.
            bool bRetOK = false;
            ec = SystemErrorCodes.ERROR_NOT_SUPPORTED;
            reasonCode = WlanReasonCode.Unknown;
            if (this._wlanApiHelper == null)
            {
                return bRetOK;
            }
            // A missing current name shows a message and stops the save.
            if (string.IsNullOrEmpty(actProfName))
            {
                if (this.ParentWindow != null)
                {
                    string str = string.Format(A.R.B(151538));
                    MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                return bRetOK;
            }
            // An empty target name means "keep the current name", so no rename happens.
            if (string.IsNullOrEmpty(rename2ProfName))
            {
                rename2ProfName = actProfName;
            }
            // bCreateNewProfile only seeds bForceCreateNewProfile. Traced: null gives force=true
            // and explicitNo=true; true gives force=true and explicitNo=false; false gives
            // force=false, which can still become true below.
            bool bCreateNewProfile = (createNewProfile.HasValue) ? createNewProfile.Value : false;
            bool bForceCreateNewProfile = bCreateNewProfile;
            bool bExplicitNOCreateProfile = false;
            if (!createNewProfile.HasValue)
            {
                bForceCreateNewProfile = bExplicitNOCreateProfile = true;
            }
            // Ordinal comparison is case-sensitive, so "Home" to "home" counts as a rename.
            bool bRenameProfile = !actProfName.Equals(rename2ProfName, StringComparison.Ordinal);
            // Starts from an empty profile; when an existing profile is read below, the read
            // result replaces it.
            WLanProfile Profile = new WLanProfile();
            if (bForceCreateNewProfile == false)
            {
                // In update mode the current profile is read first; if the read fails, the save
                // becomes a fresh creation.
                ec = this._wlanApiHelper.WlanGetProfile(guid, actProfName, out Profile);
                if (ec != SystemErrorCodes.ERROR_SUCCESS)
                {
                    bForceCreateNewProfile = true;
                }
            }
            if ((bRenameProfile || bForceCreateNewProfile) && (!bExplicitNOCreateProfile))
            {
                WLanProfile tmpProfile = null;
                // Collision check: if a profile named rename2ProfName already exists, the user
                // must confirm with Yes; No, or no ParentWindow to ask, aborts with false. This
                // lookup overwrites ec.
                ec = this._wlanApiHelper.WlanGetProfile(guid, rename2ProfName, out tmpProfile);
                if (ec == SystemErrorCodes.ERROR_SUCCESS)
                {
                    if (this.ParentWindow != null)
                    {
                        string str = string.Format(A.R.B(151724), rename2ProfName);
                        if (DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Settings applied in every mode: name, SSID, hidden-network flag, infrastructure
            // mode, and Manual connection unless autoConnect asks for Auto.
            Profile.Name = rename2ProfName;
            Profile.SSID = ssid;
            Profile.NonBroadcast = NonBroadcast;
            Profile.ConnectionType = Dot11BssType.Infrastructure;
            Profile.ConnectionMode = WLanProfileConnectionMode.Manual;
            if (autoConnect)
            {
                Profile.ConnectionMode = WLanProfileConnectionMode.Auto;
            }
            // A fresh profile gets cleared flags, an unprotected key and encryption derived from
            // EncType; WEP, WPA and WPA2 then require a key.
            if (bForceCreateNewProfile)
            {
                Profile.ProfileFlags = WlanProfileFlags.None;
                Profile.SharedKeyProtected = false;
                bool needKey;
                SetProfileEncryptParams(ref Profile, EncType, out needKey);
                // A required but null or empty key shows a message and aborts before anything is
                // written.
                if (needKey && ((netzwerkschluessel == null) || (netzwerkschluessel.Length == 0)))
                {
                    if (this.ParentWindow != null)
                    {
                        string str = string.Format(A.R.B(152302));
                        MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    return false;
                }
                if (needKey)
                {
                    // Trimming before validation and storage means leading and trailing spaces are
                    // never part of the saved key.
                    netzwerkschluessel = netzwerkschluessel.Trim();
                    if (ValidateKeyWithErrorMessage(netzwerkschluessel, EncType) == false)
                    {
                        return false;
                    }
                    Profile.KeyMaterial = netzwerkschluessel;
                }
            }
            else
            {
                // The existing profile's encryption type is captured before
                // SetProfileEncryptParams overwrites it, so it can decide whether the stored key
                // may be kept.
                WLanBssidFlatEncType ExistingEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(Profile.Encryption);
                bool needKey;
                SetProfileEncryptParams(ref Profile, EncType, out needKey);               
                // A new key in update mode replaces the stored key in plain form
                // (SharedKeyProtected false), after the same trimming and validation as for a
                // fresh profile.
                if (netzwerkschluessel.Length > 0)
                {
                    netzwerkschluessel = netzwerkschluessel.Trim();
                    if (ValidateKeyWithErrorMessage(netzwerkschluessel, EncType) == false)
                    {
                        return false;
                    }
                    Profile.SharedKeyProtected = false;
                    Profile.KeyMaterial = netzwerkschluessel;
                }
                else
                {
                    // With no new key, the stored key is kept only if the change stays within a
                    // compatible family. Example: WPA to WPA2 keeps the passphrase, while WPA to
                    // WEP, WEP to WPA, or Open to any encrypted type needs a key and aborts.
                    // Switching to Open, or from an existing Unknown type, passes.
                    bool bCheckSetupTmp = true;
                    if (ExistingEncType != EncType)
                    {
                        switch (ExistingEncType)
                        {
                            case WLanBssidFlatEncType.WPA:  // von existierenden WPA
                            case WLanBssidFlatEncType.WPA2: // oder von existierendem WPA2
                                if (EncType == WLanBssidFlatEncType.WEP) // nach WEP
                                    bCheckSetupTmp = false;
                                break;
                            case WLanBssidFlatEncType.WEP:  // von existierenden WEP
                                if ((EncType == WLanBssidFlatEncType.WPA) || (EncType == WLanBssidFlatEncType.WPA2)) // auf WPA oder WPA2
                                    bCheckSetupTmp = false;
                                break;
                            case WLanBssidFlatEncType.Open: // von keinem
                                if (EncType != WLanBssidFlatEncType.Open) // auf verschlüsselt
                                    bCheckSetupTmp = false;
                                break;
                        }
                    }
                    if (!bCheckSetupTmp)
                    {
                        if (this.ParentWindow != null)
                        {
                            string str = string.Format(A.R.B(152302));
                            MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        return false;
                    }
                }
            }

            // true is passed in the position that SaveProfileFromStructureWithErrorMessage fills
            // from its overwrite parameter.
            bool autoCreateProfile = true;
            ec = this._wlanApiHelper.WlanSetProfile(guid, Profile, autoCreateProfile, ref reasonCode);
            if (ec == SystemErrorCodes.ERROR_SUCCESS)
            {
                // After a successful write the name is recorded as user-created in WlanHelper; the
                // result of that call does not affect the return value.
                bool bTmpOK = MCommon.Helper.WlanHelper.AddUserCreatedProfile(guid, Profile.Name);
            }
            // The handler turns ec and reasonCode into the final result and removes the old name
            // if needed.
            bRetOK = SaveProfileWithErrorMessageErrorHandler(ec, ref reasonCode, bRenameProfile, bForceCreateNewProfile, guid, actProfName, rename2ProfName);
            return bRetOK;
        }
        public bool SaveProfileFromStructureWithErrorMessage(Guid guid, WLanProfile profile, bool overwrite, out WlanReasonCode reasonCode)
        {
            // Argument check on the inputs before any WLAN call.
            ParameterTester.TestObjectArgumentsOnNull(guid, profile);
            reasonCode = WlanReasonCode.Unknown;
            // The caller's overwrite flag goes straight to WlanSetProfile; no key validation or
            // collision question happens on this path.
            SystemErrorCodes ec = _wlanApiHelper.WlanSetProfile(guid, profile, overwrite, ref reasonCode);
            if (ec == SystemErrorCodes.ERROR_SUCCESS)
            {
                bool bTmpOK = MCommon.Helper.WlanHelper.AddUserCreatedProfile(guid, profile.Name);
            }
            // Passing true for both rename and create means the handler never deletes anything,
            // because the old and new names are the same profile.
            return SaveProfileWithErrorMessageErrorHandler(ec, ref reasonCode, true, true, guid, profile.Name, profile.Name);
        }
        private bool SaveProfileWithErrorMessageErrorHandler(
            SystemErrorCodes ec,
            ref WlanReasonCode reasonCode,
            bool bRenameProfile,
            bool bCreateNewProfile,
            Guid guid,
            string actProfName,
            string rename2ProfName)
        {
            bool bRetOK = false;
            if (ec == SystemErrorCodes.ERROR_SUCCESS)
            {
                // The old profile is deleted only after a rename of a profile that was read, not
                // forced. Example: "Home" read successfully and saved as "Home2" leads to deleting
                // "Home".
                if (bRenameProfile)
                {
                    /// nun das nicht mehr benötigte, nur neu benamte Profil löschen
                    if (!bCreateNewProfile)
                    {
                        SystemErrorCodes tmpec = SystemErrorCodes.ERROR_NOT_SUPPORTED;
                        tmpec = this._wlanApiHelper.WlanDeleteProfile(guid, actProfName);
                        // A failed delete only warns; the save still counts as successful and the
                        // old name stays recorded as user-created.
                        if (tmpec != SystemErrorCodes.ERROR_SUCCESS)
                        {
                            if (this.ParentWindow != null)
                            {
                                string str = string.Format(A.R.B(152582), rename2ProfName, actProfName, tmpec);
                                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow,
                                    A.R.B(137790)
                                    , str, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                        }
                        else
                        {
                            // On a successful delete the old name is removed from the user-created
                            // record, mirroring the AddUserCreatedProfile call after the write.
                            bool bTmpOK = MCommon.Helper.WlanHelper.RemoveUserCreatedProfile(guid, actProfName);
                        }
                    }
                }
                bRetOK = true;
            }
            else
            {
                string reasonStr = string.Empty;
                // A detailed message needs a non-Success reason code that converts to text; that
                // message includes the text, ec and the reason code.
                if (reasonCode != WlanReasonCode.Success)
                {
                    if (this._wlanApiHelper.WlanReasonCodeToString(reasonCode, out reasonStr) == SystemErrorCodes.ERROR_SUCCESS)
                    {
                        if (this.ParentWindow != null)
                        {
                            string str = string.Format(A.R.B(152926), reasonStr, ec, reasonCode);
                            MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        return false;
                    }
                }
                {
                    // Fallback generic message when no reason text is available; the method
                    // returns false on this path as well.
                    if (this.ParentWindow != null)
                    {
                        string str = string.Format(A.R.B(153066));
                        MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow, A.R.B(137790), str, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }

                return false;
            }
            return bRetOK;
        }
        private object GetRDEntry(int? pageID, string key)
        {
            // Resource lookup through ViewModelFactory.LanguageResourceManager; a null pageID is
            // passed through unchanged.
            return ViewModelFactory.LanguageResourceManager.GetRDEntry(pageID, key);
        }
        /// <summary>
        /// Non-interactive counterpart of the private validator: the same WEP and WPA/WPA2 checks,
        /// but the failure is returned as a NewErrorDescription built on defaultError instead of a
        /// message box. retError stays null on success, and Open, Unknown and other types always
        /// pass.
        /// </summary>
        public bool ValidateKeyWithErrorMessage(string netzwerkschluessel, WLanBssidFlatEncType EncType, int? pageID, NewErrorDescription defaultError, out NewErrorDescription retError)
        {
            retError = null;
            switch (EncType)
            {
                case WLanBssidFlatEncType.WEP:
                    if (!WlanKeyConverterValidator.IsWepKey(netzwerkschluessel))
                    {
                        // Each error description sets strErrorKey to the same key used for the
                        // GetRDEntry lookup, so a caller can tell which rule failed.
                        retError = new NewErrorDescription(defaultError, A.R.B(153157),
                            new ErrorSetting(A.R.B(74659), this.GetRDEntry(pageID, A.R.B(153164))),
                            new ErrorSetting(A.R.B(153211), true),
                            new ErrorSetting(A.R.B(74684), ImagesEnum.E_16_Warning),
                            new ErrorSetting(A.R.B(153248), true)
                            )
                        {
                            strErrorKey = A.R.B(153164),
                        };
                        return false;
                    }
                    break;
                case WLanBssidFlatEncType.WPA:
                case WLanBssidFlatEncType.WPA2:
                    {
                        // The validator returns a state; any state not tested below falls through
                        // to break and counts as valid.
                        WPAWPA2KeyValidationState state = WlanKeyConverterValidator.IsWpaOrWpa2Key(netzwerkschluessel);
                        if (state == WPAWPA2KeyValidationState.ShortLengthKey)
                        {
                            retError = new NewErrorDescription(defaultError, A.R.B(153157),
                                new ErrorSetting(A.R.B(74659), this.GetRDEntry(pageID, A.R.B(153267))),
                                new ErrorSetting(A.R.B(153211), true),
                                new ErrorSetting(A.R.B(74684), ImagesEnum.E_16_Warning),
                                new ErrorSetting(A.R.B(153248), true)
                                );
                            retError.strErrorKey = A.R.B(153267);
                            return false;
                        }
                        else if (state == WPAWPA2KeyValidationState.LongKeyDoesNotContainsOnlyHexDigits)
                        {
                            retError = new NewErrorDescription(defaultError, A.R.B(153157),
                                new ErrorSetting(A.R.B(74659), this.GetRDEntry(pageID, A.R.B(153330))),
                                new ErrorSetting(A.R.B(153211), true),
                                new ErrorSetting(A.R.B(74684), ImagesEnum.E_16_Warning),
                                new ErrorSetting(A.R.B(153248), true)
                                );
                            retError.strErrorKey = A.R.B(153330);
                            return false;
                        }
                        else if (state == WPAWPA2KeyValidationState.LongKeyContainsNotSupportedAscii)
                        {
                            retError = new NewErrorDescription(defaultError, A.R.B(153157),
                                new ErrorSetting(A.R.B(74659), this.GetRDEntry(pageID, A.R.B(153391))),
                                new ErrorSetting(A.R.B(153211), true),
                                new ErrorSetting(A.R.B(74684), ImagesEnum.E_16_Warning),
                                new ErrorSetting(A.R.B(153248), true)
                                );
                            retError.strErrorKey = A.R.B(153391);
                            return false;
                        }
                        else if (state == WPAWPA2KeyValidationState.InvalidKey)
                        {
                            retError = new NewErrorDescription(defaultError, A.R.B(153157),
                                new ErrorSetting(A.R.B(74659), this.GetRDEntry(pageID, A.R.B(153454))),
                                new ErrorSetting(A.R.B(153211), true),
                                new ErrorSetting(A.R.B(74684), ImagesEnum.E_16_Warning),
                                new ErrorSetting(A.R.B(153248), true)
                                );
                            retError.strErrorKey = A.R.B(153454);
                            return false;
                        }
                        break;
                    }
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Interactive validator used by the save path; it returns false after showing the matching
        /// message, or silently when ParentWindow is null.
        /// </summary>
        private bool ValidateKeyWithErrorMessage(string netzwerkschluessel, WLanBssidFlatEncType EncType)
        {
            switch (EncType)
            {
                case WLanBssidFlatEncType.WEP:
                    if (!WlanKeyConverterValidator.IsWepKey(netzwerkschluessel))
                    {
                        if (this.ParentWindow != null)
                        {
                            string str = A.R.B(153517);
                            MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow,
                                 A.R.B(137790)
                                , str, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        return false;
                    }
                    break;
                case WLanBssidFlatEncType.WPA:
                case WLanBssidFlatEncType.WPA2:
                    {
                        WPAWPA2KeyValidationState state = WlanKeyConverterValidator.IsWpaOrWpa2Key(netzwerkschluessel);
                        if (state == WPAWPA2KeyValidationState.ShortLengthKey)
                        {
                            if (this.ParentWindow != null)
                            {
                                string str = A.R.B(154139);
                                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow,
                                    A.R.B(137790)
                                    , str, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            return false;
                        }
                        else if (state == WPAWPA2KeyValidationState.LongKeyDoesNotContainsOnlyHexDigits)
                        {
                            if (this.ParentWindow != null)
                            {
                                string str = A.R.B(154565);
                                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow,
                                    A.R.B(137790)
                                    , str, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            return false;
                        }
                        else if (state == WPAWPA2KeyValidationState.LongKeyContainsNotSupportedAscii)
                        {
                            if (this.ParentWindow != null)
                            {
                                string str = A.R.B(154991);
                                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow,
                                    A.R.B(137790)
                                    , str, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            return false;
                        }
                        else if (state == WPAWPA2KeyValidationState.InvalidKey)
                        {
                            if (this.ParentWindow != null)
                            {
                                // Only the InvalidKey case chooses its text by type, with
                                // different messages for WPA and WPA2.
                                string str = (EncType == WLanBssidFlatEncType.WPA) ? A.R.B(155281) : A.R.B(155681);
                                MessageBoxResult mbr = DlgManagerNS.MessageBox.Show(this.ParentWindow,
                                    A.R.B(137790)
                                    , str, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            return false;
                        }
                        break;
                    }
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Maps the flat type to a cipher/authentication pair: WEP gives the WEP cipher with Open
        /// authentication and key index 0, WPA gives TKIP with WPAPSK, and WPA2 gives CCMP with
        /// WPA2PSK. Any other value gives no cipher and the default authentication value, and
        /// needKey stays false.
        /// </summary>
        private void SetProfileEncryptParams(ref WLanProfile profile, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType, out bool needKey)
        {
            needKey = false;
            switch (EncType)
            {
                case WLanBssidFlatEncType.WEP:
                    {
                        profile.KeyIndex = 0;
                        needKey = true;
                        profile.Encryption = Dot11CipherAlgorithm.WEP;
                        profile.Authentication = Dot11AuthAlgorithm.Open;
                        break;
                    }
                case WLanBssidFlatEncType.WPA:
                    needKey = true;
                    profile.Encryption = Dot11CipherAlgorithm.TKIP;
                    profile.Authentication = Dot11AuthAlgorithm.WPAPSK;
                    break;
                case WLanBssidFlatEncType.WPA2:
                    needKey = true;
                    profile.Encryption = Dot11CipherAlgorithm.CCMP;
                    profile.Authentication = Dot11AuthAlgorithm.WPA2PSK;
                    break;
                case WLanBssidFlatEncType.Unknown:
                case WLanBssidFlatEncType.Open:
                default:  // WLanBssidFlatEncType.Open:
                    profile.Encryption = Dot11CipherAlgorithm.None;
                    profile.Authentication = default(Dot11AuthAlgorithm);
                    break;
            }
        }
        /// <summary>
        /// WlanApiHelper Wrapper für Methode
        /// </summary>
        public bool DeleteProfile(Guid guid,
                                    string actProfName, 
                                    out SystemErrorCodes ec)
        {
            // Returns false without a message for a missing helper or an empty name; otherwise the
            // result follows WlanDeleteProfile, whose code is returned in ec.
            bool bRetOK = false;
            ec = SystemErrorCodes.ERROR_NOT_SUPPORTED;
            if (this._wlanApiHelper == null)
            {
                return bRetOK;
            }
            if (string.IsNullOrEmpty(actProfName))
            {
                return bRetOK;
            }

            ec = this._wlanApiHelper.WlanDeleteProfile(guid, actProfName);
            if (ec == SystemErrorCodes.ERROR_SUCCESS)
            {
                bRetOK = true;
            }
            return bRetOK;
        }
        /// <summary>
        /// Muss aufgerufen werden, wenn die Wlan Hilfsklasse nicht mehr verwendet wird
        /// </summary>
        public SystemErrorCodes CloseWlanApi()
        {
            // ERROR_NOT_SUPPORTED when there is no helper; otherwise the result of WlanClose.
            SystemErrorCodes ec = SystemErrorCodes.ERROR_NOT_SUPPORTED;
            if (this._wlanApiHelper != null)
            {
                ec = this._wlanApiHelper.WlanClose();
            }
            return ec;
        }
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when the
        /// DEBUG_OUT symbol is defined; otherwise the call sites are dropped.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            // Writes str prefixed with the string returned by A.R.B(70792).
            Fendavel.MSystemHlp.OutputHelper.WriteLine(A.R.B(70792) + str);
        }
    }
}
