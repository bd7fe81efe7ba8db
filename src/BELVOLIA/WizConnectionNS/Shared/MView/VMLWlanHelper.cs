/*
 * Wraps a WLAN API helper and an adapter-information source for a connection wizard. It checks and
 * opens the WLAN API, lists usable WLAN adapters, and creates, renames, edits or deletes WLAN
 * profiles. Callers open the API with InitWlanApiWithErrorMsg before making profile calls and
 * release it with CloseWlanApi. Saves pass from the public SaveProfileWithErrorMsg overloads into
 * the internal one, which decides between create and edit, checks name clashes, sets encryption
 * through SetProfileEncryptParams, validates the key, writes the profile and passes the result to
 * a shared handler that also deletes the old profile after a rename. Message boxes appear only
 * when an owner window is set; otherwise outcomes are reported only through return values and out
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.OS;
using ObmeRia.Model;
using ObmeRia.MView;
using System.Diagnostics;
using Fendavel.MSystemHlp;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Shared.MView
{
    public class VMLWlanHelper
    {
        /// <summary>
        /// App model taken from the running application. It is null when the application does not
        /// implement the interface, and then _mis also stays null.
        /// </summary>
        private ITAHMAppModelMain _lorravexAppModelMain;
        /// <summary>
        /// Adapter information source read by GetWlanInterfacesWithErrorMsg and
        /// IsWLANInterfaceAvailable. Both call it directly, so they require the constructor to have
        /// found the app model.
        /// </summary>
        private MCommon.MInfraISClientInfoMain _mis;
        /// <summary>
        /// Created once in the constructor and never reassigned in this class, yet most methods
        /// still test it for null and fall back to GeneralError.
        /// </summary>
        private Fendavel.MSystemHlp.WLAN.WlanApiHelper _wlanApiHelper;

        /// <summary>
        /// Owner of every message box this class raises on its own. When it is null the class shows
        /// nothing, and SaveProfileWithErrorMsg treats a name clash as a refusal to overwrite.
        /// </summary>
        public Window ParentWindow { get; set; }

        public VMLWlanHelper()
        {
            ParentWindow = null;
            _wlanApiHelper = new Fendavel.MSystemHlp.WLAN.WlanApiHelper();

            //-----------------------------------------------
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            //-----------------------------------------------

            if (_lorravexAppModelMain != null)
                _mis = _lorravexAppModelMain.GetMInfraISClientInfoMain();
        }

        //-------------------------------------------------------------------------
        public bool InitWlanApiWithErrorMsg(out WlanApiAvailability avail, out SystemErrorCodes ec, out bool ShowErrorAssistant)
        {
            // Checks availability first and opens the handle second, and returns true only if both
            // succeed. If availability fails, ec stays 0 and avail tells the caller why, so the
            // two kinds of failure can be told apart.
            ShowErrorAssistant = false;
            ec = 0;
            avail = WlanApiHelper.WlanIsApiAvailable();
            // Available_NoAdapter still counts as usable, so the API is opened even without an
            // adapter. Whether an adapter is present is checked separately by the adapter-listing
            // methods.
            if (avail != WlanApiAvailability.Available && avail != WlanApiAvailability.Available_NoAdapter)
            {
                if (ParentWindow != null)
                {
                    var sMessageString = "Die Funknetzwerk (WLAN)-Nutzung ist nicht vollständig gewährleistet.\n\n" +
                                                    "Wollen Sie die Unterstützung bei der Problembehebung anzeigen?";
                    // ShowErrorAssistant becomes true only when the user answers Yes. The method
                    // still returns false, and the caller decides whether to open the
                    // troubleshooting assistant.
                    if (DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.YesNo, MessageBoxImage.Hand) == MessageBoxResult.Yes)
                    {
                        ShowErrorAssistant = true;
                    }
                }
                return false;
            }
            // The open call is reached only after availability passed, and its result is handed
            // back through ec whether or not it succeeded.
            ec = _wlanApiHelper.WlanOpen();
            if (ec != SystemErrorCodes.WlanApiSuccess)
            {
                if (ParentWindow != null)
                {
                    var sMessageString = string.Format("Fehler: Die „WLAN Konfiguration“ des Systems ist nicht verwendbar.\n Fehlercode {0}", ec);
                    DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                return false;
            }
            return true;
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public SystemErrorCodes WlanGetProfileWithErrorMsg(Guid guid, string profName, out WLanProfile Profile)
        {
            // Plain lookup with no dialog. If the helper is missing, it returns GeneralError and
            // Profile stays null.
            SystemErrorCodes ec = SystemErrorCodes.GeneralError;
            Profile = null;
            if (_wlanApiHelper != null)
            {
                ec = _wlanApiHelper.WlanGetProfile(guid, profName, out Profile);
            }
            return ec;
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        internal VMDWlanInterface[] GetWlanInterfacesWithoutErrorMsg(string devGuidStr, bool profileFound)
        {
            // Same search as the dialog variant, but never shows a message, whatever it finds.
            return GetWlanInterfacesWithErrorMsg(devGuidStr, profileFound, false);
        }

        internal VMDWlanInterface[] GetWlanInterfacesWithErrorMsg(string devGuidStr, bool profileFound)
        {
            // Same search, and it may show one of the two not-found messages when ParentWindow is
            // set.
            return GetWlanInterfacesWithErrorMsg(devGuidStr, profileFound, true);
        }

        /// <summary>
        /// Tries the preferred adapter GUID string first. If that adapter is missing, not WLAN, not
        /// signaled or in an unusable state, it falls back to every adapter, but only when
        /// profileFound is false. Example: devGuidStr names a WLAN adapter in state
        /// L2MediaWLan_Down and the result is a one-entry array. If it names a wired adapter and
        /// profileFound is false, every qualifying WLAN adapter is listed. If profileFound is true,
        /// the result is null.
        /// </summary>
        private VMDWlanInterface[] GetWlanInterfacesWithErrorMsg(string devGuidStr, bool profileFound, bool messageboxAllowed)
        {
            List<VMDWlanInterface> ifs = null;

            string adptFound = devGuidStr;
            if (!string.IsNullOrEmpty(adptFound))
            {
                bool adapterAdded = false;
                CMIOB_Adapter a = null;
                a = _mis.GetAdapter(adptFound, true);
                // All three conditions must hold. An unknown GUID gives null, and the adapter is
                // then simply treated as not found.
                if (a != null && a.IsWlan() && a.isSignaled)
                {
                    // Only these three states count as usable: IP layer up, IP layer down, or WLAN
                    // media down. Any other state excludes the adapter exactly as if it were
                    // missing.
                    if (a.AdapterState == AdapterStateValues.L3IP_Up || a.AdapterState == AdapterStateValues.L3IP_Down || a.AdapterState == AdapterStateValues.L2MediaWLan_Down)
                    {
                        if (ifs == null)
                        {
                            ifs = new List<VMDWlanInterface>();
                        }
                        if (ifs != null)
                        {
                            VMDWlanInterface newIf = new VMDWlanInterface();
                            newIf.InterfaceDescription.Value = a.Name;
                            newIf.InterfaceGuid.Value = a.wmiGUID;
                            ifs.Add(newIf);
                        }
                        adapterAdded = true;
                    }
                }
                // Clearing adptFound lets the fallback search below run. If that also finds
                // nothing, the empty value selects which not-found message is shown.
                if (!adapterAdded)
                {
                    //clear result
                    adptFound = string.Empty;
                }
            }

            // With profileFound true the caller is bound to the adapter named in the profile, so
            // no other adapter is substituted for it.
            if (string.IsNullOrEmpty(adptFound) && !profileFound)
            {
                CMIOB_Adapter[] adapters = _mis.GetAdapterList();
                if (adapters != null)
                {
                    foreach (CMIOB_Adapter adpt in adapters)
                    {
                        // Same filter as the preferred-adapter check above and as
                        // IsWLANInterfaceAvailable, so all three agree on what counts as usable.
                        if (adpt.IsWlan() && adpt.isSignaled)
                        {
                            if (adpt.AdapterState == AdapterStateValues.L3IP_Up || adpt.AdapterState == AdapterStateValues.L3IP_Down || adpt.AdapterState == AdapterStateValues.L2MediaWLan_Down)
                            {
                                if (ifs == null)
                                {
                                    ifs = new List<VMDWlanInterface>();
                                }
                                if (ifs != null)
                                {
                                    VMDWlanInterface newIf = new VMDWlanInterface();
                                    newIf.InterfaceDescription.Value = adpt.Name;
                                    newIf.InterfaceGuid.Value = adpt.wmiGUID;
                                    //store the first one as "active" interfaces
                                    if (string.IsNullOrEmpty(adptFound))
                                    {
                                        // Only the first qualifying adapter fills adptFound. From
                                        // here on it serves only as a found or not-found marker;
                                        // the array keeps the order returned by GetAdapterList.
                                        adptFound = adpt.wmiGUID.ToString();
                                    }
                                    ifs.Add(newIf);
                                }
                            }
                        }
                    }
                }
            }

            // An empty adptFound means no adapter qualified on either path. profileFound chooses
            // between the generic message and the profile-adapter message.
            if (string.IsNullOrEmpty(adptFound))
            {
                if (!profileFound)
                {
                    if (messageboxAllowed)
                    {
                        ShowWLANInterfaceNotFoundErrorMsg(ParentWindow);
                    }
                }
                else
                {
                    if (messageboxAllowed)
                    {
                        ShowWLANInterfaceForProfileNotFoundErrorMsg(ParentWindow);
                    }
                }
            }

            // Callers get null, not an empty array, when nothing qualified.
            if (ifs == null)
            {
                return null;
            }
            return ifs.ToArray();
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public void ShowWLANInterfaceNotFoundErrorMsg(Window owner)
        {
            // Public so other code can show the same no-adapter message. Nothing is shown when
            // owner is null.
            string sMessageString = string.Format("Fehler: Es wurde kein WLAN Adapter erkannt.");
            if (owner != null)
            {
                DlgManagerNS.MessageBox.Show(owner, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Message for the case where the adapter recorded in a profile is not present. It shows
        /// nothing without an owner.
        /// </summary>
        public void ShowWLANInterfaceForProfileNotFoundErrorMsg(Window owner)
        {
            string sMessageString = string.Format("Fehler: Der im Profil eingetragene WLAN Adapter wurde nicht erkannt.");
            if (owner != null)
            {
                DlgManagerNS.MessageBox.Show(owner, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public bool IsWLANInterfaceAvailable()
        {
            // Applies the same adapter filter as the listing method but stops at the first match
            // and never shows a dialog. It returns false when the list is null or empty.
            bool retValue = false;

            CMIOB_Adapter[] adapters = null;
            adapters = _mis.GetAdapterList();
            if (adapters != null)
            {
                foreach (CMIOB_Adapter adpt in adapters)
                {
                    if (adpt.IsWlan() && adpt.isSignaled)
                    {
                        if (adpt.AdapterState == AdapterStateValues.L3IP_Up || adpt.AdapterState == AdapterStateValues.L3IP_Down || adpt.AdapterState == AdapterStateValues.L2MediaWLan_Down)
                        {
                            retValue = true;
                            break;
                        }
                    }
                }
            }

            return retValue;
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public bool SaveProfileWithErrorMsg(Guid guid, string actProfName, string rename2ProfName, string ssid, string netzwerkschluessel, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType, bool autoConnect, bool NonBroadcast, out SystemErrorCodes ec, out WlanReasonCode reasonCode)
        {
            // Passing null selects the third mode of the internal overload: always create, and
            // skip the name-clash check, so an existing profile with that name is overwritten
            // without asking.
            return SaveProfileWithErrorMsg(null, guid, actProfName, rename2ProfName, ssid, netzwerkschluessel, EncType, autoConnect, NonBroadcast, out ec, out reasonCode);
        }

        public bool SaveProfileWithErrorMsg(bool createNewProfile, Guid guid, string actProfName, string rename2ProfName, string ssid, string netzwerkschluessel, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType, bool autoConnect, bool NonBroadcast, out SystemErrorCodes ec, out WlanReasonCode reasonCode)
        {
            // Converted to bool? so that true and false mean create and edit, kept separate from
            // the null mode used by the shorter overload.
            bool? cNewProfile = createNewProfile;
            return SaveProfileWithErrorMsg(cNewProfile, guid, actProfName, rename2ProfName, ssid, netzwerkschluessel, EncType, autoConnect, NonBroadcast, out ec, out reasonCode);
        }

        /// <summary>
        /// Central save. createNewProfile true creates a new profile; false edits the stored
        /// profile actProfName and falls back to create if it cannot be read; null creates without
        /// the name-clash check. An empty rename2ProfName keeps the current name. It returns true
        /// only when the profile was written. On an early return, ec can still hold the result of
        /// the last profile lookup.
        /// </summary>
        internal bool SaveProfileWithErrorMsg(bool? createNewProfile, Guid guid, string actProfName, string rename2ProfName, string ssid, string netzwerkschluessel, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType, bool autoConnect, bool NonBroadcast, out SystemErrorCodes ec, out WlanReasonCode reasonCode)
        {
            bool retVal = false;
            ec = SystemErrorCodes.GeneralError;
            reasonCode = (WlanReasonCode)WlanReasonCodeValues.UnspecifedFailure;
            // Without a helper, the outputs stay at GeneralError and UnspecifedFailure and nothing
            // is shown.
            if (_wlanApiHelper == null)
            {
                return retVal;
            }
            // A missing current name is treated as an internal error, because both the lookup and
            // the rename comparison depend on it.
            if (string.IsNullOrEmpty(actProfName))
            {
                if (ParentWindow != null)
                {
                    var sMessageString = string.Format("Fehler in der internen Verarbeitung: Für das Speichern muss ein Profilname angegeben werden.");
                    DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                return retVal;
            }
            if (string.IsNullOrEmpty(rename2ProfName))
            {
                rename2ProfName = actProfName;
            }

            // Trace: null gives create=true and forget=true; true gives create=true and
            // forget=false; false gives create=false and forget=false, unless the lookup below
            // fails.
            bool bCreateNewProfile = createNewProfile.HasValue && createNewProfile.Value;
            bool bCreateNewProfileAndForgetUser = false;
            if (!createNewProfile.HasValue)
            {
                bCreateNewProfile = true;
                bCreateNewProfileAndForgetUser = true;
            }
            // The comparison is ordinal, so a change in case only, such as "Home" to "home",
            // counts as a rename and later causes the old profile to be deleted.
            bool bRenameProfile = !actProfName.Equals(rename2ProfName, StringComparison.Ordinal);

            // Starts from an empty profile. When editing, the lookup below replaces it with the
            // stored profile.
            WLanProfile profile = new WLanProfile();

            if (!bCreateNewProfile)
            {
                // If the stored profile cannot be read, the edit becomes a create. No old
                // encryption is then known, so a key is required for protected types.
                ec = _wlanApiHelper.WlanGetProfile(guid, actProfName, out profile);
                if (ec != SystemErrorCodes.WlanApiSuccess)
                {
                    bCreateNewProfile = true;
                }
            }
            // Runs for creates and renames, but not in the null mode. For a plain create,
            // rename2ProfName equals actProfName, so the current name is the one checked against
            // the adapter's existing profiles.
            if ((bRenameProfile || bCreateNewProfile) && !bCreateNewProfileAndForgetUser)
            {
                //new profile or renaming existent one:
                //check for existent profile with existent name
                //if exists then force the user to change the name

                WLanProfile existentProild = null;
                ec = _wlanApiHelper.WlanGetProfile(guid, rename2ProfName, out existentProild);
                // A successful lookup means a profile with the target name already exists on this
                // adapter GUID.
                if (ec == SystemErrorCodes.WlanApiSuccess)
                {
                    if (ParentWindow != null)
                    {
                        var sMessageString = string.Format("Es existiert bereits ein Verbindungsprofil mit dem Namen \"{0}\" und dem gewählten Adapter.\n\nSie können den Verbindungsnamen ändern oder ggf. einen anderen Adapter wählen, wenn Sie hier <Nein> wählen.\n\nWollen Sie die vorhandenen Einstellungen im bestehenden Verbindungsprofil überschreiben?", rename2ProfName);
                        if (DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return false;//no overwriting
                        }
                    }
                    else
                    {
                        return false;//if the dlg has no parent then we can't tell if overwriting is desired from the user, so we return without saving
                    }
                }
            }

            // These fields overwrite whatever the loaded profile held. The mode is always
            // infrastructure, and the connection mode is manual unless autoConnect is set.
            profile.Name = rename2ProfName;
            profile.SSID = ssid;
            profile.NonBroadcast = NonBroadcast;
            profile.ConnectionType = Dot11BssType.INFRASTRUCTURE;
            profile.ConnectionMode = WLanProfileConnectionMode.WLAN_CONNECTION_MANUAL;
            if (autoConnect)
            {
                profile.ConnectionMode = WLanProfileConnectionMode.WLAN_CONNECTION_AUTO;
            }


            if (bCreateNewProfile)
            {//alter den Wert NIE ändern. Er wird direkt im Profil benutzt!
                // Only new profiles get these flags; an edited profile keeps its stored flags.
                profile.ProfileFlags = WlanProfileFlags.ProfileUnknown;
                profile.SharedKeyProtected = false;
            }

            if (bCreateNewProfile)
            {
                //new profile
                bool bKeyNeeded = false;
                // This sets the cipher and the authentication. needKey is true only for WEP64, WPA
                // and WPA2.
                SetProfileEncryptParams(ref profile, EncType, out bKeyNeeded);

                //only for "not none encryption" need a key and no empty password
                if (bKeyNeeded)
                {
                    // Open networks skip all key handling, and KeyMaterial is left unset.
                    if (netzwerkschluessel == null || netzwerkschluessel.Length == 0)
                    {
                        if (ParentWindow != null)
                        {
                            var sMessageString = string.Format("Für die Verbindung zum gewählten geschützten Funknetzwerk (WLAN) wird ein WLAN-Schlüssel benötigt.\n\nBitte geben Sie den WLAN-Schlüssel ein.");
                            DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        return false;
                    }
                }
                if (bKeyNeeded)
                {
                    //if key is needed than validate it
                    netzwerkschluessel = netzwerkschluessel.Trim();
                    if (!ValidateKeyWithErrorMessage(netzwerkschluessel, EncType))
                    {
                        return false;
                    }
                    profile.KeyMaterial = netzwerkschluessel;
                }
            }
            else
            {
                //change existent profile(rename or att data)
                MCommon.Helper.WlanHelper.WLanBssidFlatEncType oldEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(profile.Encryption);
                //old existent etc type

                //new etc type
                bool bKeyNeeded = false;
                // oldEncType must be read before this call, because the call overwrites
                // profile.Encryption with the values for the new type.
                SetProfileEncryptParams(ref profile, EncType, out bKeyNeeded);
                // A given key replaces the stored one, and SharedKeyProtected is cleared along
                // with it. Without a key, the stored key material is kept.
                if (!string.IsNullOrEmpty(netzwerkschluessel))
                {
                    {
                        //if key is "given" then we will "overwrite" the actual one
                        netzwerkschluessel = netzwerkschluessel.Trim();
                        if (!ValidateKeyWithErrorMessage(netzwerkschluessel, EncType))
                        {
                            return false;
                        }
                        //Encryption, Authentication and KeyIndex was changed in SetProfileEncryptParams,
                        //becouse after selecting crypting method in WizConnectionEditingView.xaml for instance WEP128 from
                        //t "non-crypting" method the property EncType get this value and the method SetProfileEncryptParams()
                        //change the profile profile.Encryption from Dot11CipherAlgorithm.None to Dot11CipherAlgorithm.WEP and
                        //set the EncType for instance on WEP128. So the property profile.Encryption is no more valid to validate
                        //a key which are given in the netzwerkschluessel parameter and we using EncType instead.
                        profile.SharedKeyProtected = false;
                        profile.KeyMaterial = netzwerkschluessel;
                    }
                }
                else
                {
                    // No key was given, so the stored key is kept unless the type change makes it
                    // unusable. Traces: WPA2 to WEP64 shows a message and returns false; WPA to
                    // WPA2 keeps the old key; Open to WPA2 shows a message; WEP64 to Open saves
                    // without asking.
                    bool bOldKeyNeeded = true;
                    if (oldEncType != EncType)
                    {
                        if ((oldEncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA || oldEncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2)
                            && EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP64)
                        {
                            //the old key can't be reused
                            bOldKeyNeeded = false;
                        }
                        else if (oldEncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP64
                            && (EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA || EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2))
                        {
                            //the old key can't be reused
                            bOldKeyNeeded = false;
                        }
                        else if (oldEncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open && EncType != MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open)
                        {
                            //there is no old key
                            bOldKeyNeeded = false;
                        }
                    }
                    // Reaching this means a new type needs a key that the old profile cannot
                    // supply, so the user has to enter one.
                    if (!bOldKeyNeeded)
                    {
                        //first check is says no key available
                        if (ParentWindow != null)
                        {
                            var sMessageString = string.Format("Für die Verbindung zum gewählten geschützten Funknetzwerk (WLAN) wird ein WLAN-Schlüssel benötigt.\n\nBitte geben Sie den WLAN-Schlüssel ein.");
                            DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        return false;
                    }
                }
            }

            // Overwrite is always requested here, because name clashes were already settled above
            // or are allowed in the null mode.
            bool overwrite = true;

            // reasonCode goes in as UnspecifedFailure and is updated by reference with the API's
            // reason.
            ec = _wlanApiHelper.WlanSetProfile(guid, profile, overwrite, ref reasonCode);

            if (ec == SystemErrorCodes.WlanApiSuccess)
            {
                // Profiles are recorded as user-created only after a successful write. After a
                // rename, the handler below removes the record for the old name.
                MCommon.Helper.WlanHelper.AddUserCreatedProfile(guid, profile.Name);
            }
            // The handler reports failures and, for a rename of an edited profile, deletes the
            // profile under the old name.
            retVal = SaveProfileWithErrorMessageErrorHandler(ec, ref reasonCode, bRenameProfile, bCreateNewProfile, guid, actProfName, rename2ProfName);

            return retVal;
        }

        /// <summary>
        /// Writes a caller-built profile as it is, with no key validation and no name-clash check,
        /// and uses the caller's overwrite flag. Passing true for both rename and create to the
        /// handler means no old profile is ever deleted; only failure messages can appear.
        /// </summary>
        public bool SaveProfileFromStructureWithErrorMessage(Guid guid, WLanProfile profile, bool overwrite, out WlanReasonCode reasonCode)
        {
            Fendavel.CommonUtils.ParameterTester.TestObjectArgumentsOnNull(guid, profile);

            reasonCode = (WlanReasonCode)WlanReasonCodeValues.UnspecifedFailure;
            SystemErrorCodes ec = (SystemErrorCodes)_wlanApiHelper.WlanSetProfile(guid, profile, overwrite, ref reasonCode);
            if (ec == SystemErrorCodes.WlanApiSuccess)
            {
                MCommon.Helper.WlanHelper.AddUserCreatedProfile(guid, profile.Name);
            }
            return SaveProfileWithErrorMessageErrorHandler(ec, ref reasonCode, true, true, guid, profile.Name, profile.Name);
        }

        /// <summary>
        /// Turns the API result into the return value and messages. A failed deletion of the old
        /// name still returns true and only warns, because the new profile has already been saved.
        /// On failure it prefers the API's reason text and otherwise shows a generic message.
        /// </summary>
        private bool SaveProfileWithErrorMessageErrorHandler(SystemErrorCodes ec, ref WlanReasonCode reasonCode, bool bRenameProfile, bool bCreateNewProfile, Guid guid, string actProfName, string rename2ProfName)
        {
            bool retVal;

            if (ec == SystemErrorCodes.WlanApiSuccess)
            {
                // A new profile under a new name leaves any profile under actProfName alone. Only
                // an edit combined with a rename deletes the old entry.
                if (bRenameProfile && !bCreateNewProfile)
                {
                    //remove old ai.sw.network.profile
                    SystemErrorCodes ecDel = SystemErrorCodes.GeneralError;
                    ecDel = _wlanApiHelper.WlanDeleteProfile(guid, actProfName);
                    if (ecDel != SystemErrorCodes.WlanApiSuccess)
                    {
                        if (ParentWindow != null)
                        {
                            var sMessageString = string.Format("Das Verbindungsprofil wurde unter dem neuen Namen „{0}“ gespeichert.\n\nDas alte Verbindungsprofil unter dem Namen „{1}“ konnte jedoch nicht entfernt werden.\n\nFehlercode {2}", rename2ProfName, actProfName, ecDel);
                            DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    else
                    {
                        // The record is removed only after a successful deletion, so the
                        // user-created list matches the profiles that still exist.
                        MCommon.Helper.WlanHelper.RemoveUserCreatedProfile(guid, actProfName);
                    }
                }
                retVal = true;
            }
            else
            {
                //the most important message :)
                string reasonString = string.Empty;
                // ERROR_SUCCESS or a failed translation means no usable reason text exists, so the
                // generic message is used.
                if (reasonCode != (WlanReasonCode)WlanReasonCodeValues.ERROR_SUCCESS && _wlanApiHelper.WlanReasonCodeToString(reasonCode, out reasonString) == SystemErrorCodes.WlanApiSuccess)
                {
                    if (ParentWindow != null)
                    {
                        var sMessageString = string.Format("Das Profil konnte nicht gespeichert werden.\n{0}\n\nFehlercode {1} : {2}", reasonString, ec, reasonCode, guid);
                        DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    if (ParentWindow != null)
                    {
                        var sMessageString = string.Format("Das Profil konnte nicht gespeichert werden.\n\n");
                        DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }

                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the localized text for the page and key from the factory's language resource
        /// manager.
        /// </summary>
        private object GetRDEntry(int? pageID, string key)
        {
            return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageID, key);
        }

        /// <summary>
        /// Validator for views: instead of a message box, it returns an error description built on
        /// defaultError for the "key" field, with page-specific text and the resource key in
        /// strErrorKey. For types other than WEP64, WPA and WPA2 it returns true without checking.
        /// Example: WPA2 with a too-short passphrase gives Error_WPA_WPA2KeyLengthTooShort.
        /// </summary>
        public bool ValidateKeyWithErrorMessage(string netzwerkschluessel, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType, int? pageID, ObmeRia.View.Helper.NewErrorDescription defaultError, out ObmeRia.View.Helper.NewErrorDescription retError)
        {
            retError = null;
            switch (EncType)
            {
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP64:
                    if (!WlanKeyConverterValidator.IsWepKey(netzwerkschluessel))
                    {
                        retError = new ObmeRia.View.Helper.NewErrorDescription(defaultError,
                            "key"
                            , new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry(pageID, "Error_WEPWrongKeyLength")),
                            new ObmeRia.View.Helper.ErrorSetting("notification_brush", true),
                            new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.icon_warn16_wo_background),
                            new ObmeRia.View.Helper.ErrorSetting("key_brush", true)
                          );
                        retError.strErrorKey = "Error_WEPWrongKeyLength";
                        return false;
                    }
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA:
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2:
                    // WPA and WPA2 share one validator. Four result states map to four resource
                    // keys, and every other state passes.
                    WPAWPA2KeyValidationState wpaWpaKeyValidationState = WlanKeyConverterValidator.IsWpaOrWpa2Key(netzwerkschluessel);
                    if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByLengthToShort)
                    {
                        retError = new ObmeRia.View.Helper.NewErrorDescription(defaultError,
                            "key"
                            , new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry(pageID, "Error_WPA_WPA2KeyLengthTooShort")),
                            new ObmeRia.View.Helper.ErrorSetting("notification_brush", true),
                            new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.icon_warn16_wo_background),
                            new ObmeRia.View.Helper.ErrorSetting("key_brush", true)
                          );
                        retError.strErrorKey = "Error_WPA_WPA2KeyLengthTooShort";
                        return false;
                    }
                    else if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByLengthToLong)
                    {
                        retError = new ObmeRia.View.Helper.NewErrorDescription(defaultError,
                            "key"
                            , new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry(pageID, "Error_WPA_WPA2KeyLengthTooLong")),
                            new ObmeRia.View.Helper.ErrorSetting("notification_brush", true),
                            new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.icon_warn16_wo_background),
                            new ObmeRia.View.Helper.ErrorSetting("key_brush", true)
                          );
                        retError.strErrorKey = "Error_WPA_WPA2KeyLengthTooLong";
                        return false;
                    }
                    else if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByWrongChars)
                    {
                        retError = new ObmeRia.View.Helper.NewErrorDescription(defaultError,
                            "key"
                            , new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry(pageID, "Error_WPA_WPA2InvalidPassphrase")),
                            new ObmeRia.View.Helper.ErrorSetting("notification_brush", true),
                            new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.icon_warn16_wo_background),
                            new ObmeRia.View.Helper.ErrorSetting("key_brush", true)
                          );
                        retError.strErrorKey = "Error_WPA_WPA2InvalidPassphrase";
                        return false;
                    }
                    else if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidKeyByWrongChars)
                    {
                        retError = new ObmeRia.View.Helper.NewErrorDescription(defaultError,
                            "key"
                            , new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry(pageID, "Error_WPA_WPA2InvalidNetworkKey")),
                            new ObmeRia.View.Helper.ErrorSetting("notification_brush", true),
                            new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.icon_warn16_wo_background),
                            new ObmeRia.View.Helper.ErrorSetting("key_brush", true)
                          );
                        retError.strErrorKey = "Error_WPA_WPA2InvalidNetworkKey";
                        return false;
                    }
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Dialog variant used by SaveProfileWithErrorMsg, with the same checks as the public
        /// overload. It returns false for an invalid key even when there is no owner window to show
        /// the message.
        /// </summary>
        private bool ValidateKeyWithErrorMessage(string netzwerkschluessel, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType)
        {
            WPAWPA2KeyValidationState wpaWpaKeyValidationState;
            switch(EncType)
            {
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP64:
                    if (!WlanKeyConverterValidator.IsWepKey(netzwerkschluessel))
                    {
                        if (ParentWindow != null)
                        {
                            var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel hat eine falsche Länge. Für WEP ist eine Eingabe von 5 oder 13 Zeichen erforderlich. Alternativ können Sie auch einen Schlüssel bestehend aus 10 oder 26 hexadezimalen Zeichen (0-9, A-F) eingeben.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                            DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        return false;
                    }
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA:
                    // Same four failure states as the WPA2 branch below; only the text of the hex
                    // message differs.
                    wpaWpaKeyValidationState = WlanKeyConverterValidator.IsWpaOrWpa2Key(netzwerkschluessel);
                     if(wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByLengthToShort)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel hat eine falsche Länge. Für WPA oder WPA2 muss der WLAN-Schlüssel mindestens 8 Zeichen lang sein.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                     else if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByLengthToLong)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel hat eine falsche Länge. Für WPA oder WPA2 darf der WLAN-Schlüssel höchstens 64 Zeichen lang sein.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                     else if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByWrongChars)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel beinhaltet ungültige Zeichen.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                     else if (wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidKeyByWrongChars)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel beinhaltet ungültige hexadezimal Zeichen. Erlaubt sind Zeichen zwischen 0-9 und A-F.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2:
                     wpaWpaKeyValidationState = WlanKeyConverterValidator.IsWpaOrWpa2Key(netzwerkschluessel);
                     if(wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByLengthToShort)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel hat eine falsche Länge. Für WPA oder WPA2 muss der WLAN-Schlüssel mindestens 8 Zeichen lang sein.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                     else if(wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByLengthToLong)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel hat eine falsche Länge. Für WPA oder WPA2 darf der WLAN-Schlüssel höchstens 64 Zeichen lang sein.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                     else if(wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidPhraseByWrongChars)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel beinhaltet ungültige Zeichen.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                     else if(wpaWpaKeyValidationState == WPAWPA2KeyValidationState.InvalidKeyByWrongChars)
                     {
                         if (ParentWindow != null)
                         {
                             var sMessageString = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel beinhaltet ungültige hexadezimal Zeichen.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                             DlgManagerNS.MessageBox.Show(ParentWindow, "Verbindungsassistent", sMessageString, MessageBoxButton.OK, MessageBoxImage.Hand);
                         }
                         return false;
                     }
                    break;
                default:
                    break;
            }

            return true;//default : everything is okay
        }

        /// <summary>
        /// Maps the flat type to a cipher and authentication pair: WEP64 gives WEP with open
        /// authentication and key index 0, WPA gives TKIP with WPA-PSK, WPA2 gives CCMP with
        /// RSNA-PSK. Any other type gets no cipher. KeyMaterial is never touched here.
        /// </summary>
        private void SetProfileEncryptParams(ref WLanProfile profile, MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType, out bool needKey)
        {
            needKey = false;

            switch (EncType)
            {
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP64:
                    profile.KeyIndex = 0;
                    needKey = true;
                    profile.Encryption = Dot11CipherAlgorithm.Dot11_Cipher_Algo_WEP;
                    profile.Authentication = Dot11AuthAlgorithm.Dot11_Auth_Algo_80211_Open;
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA:
                    needKey = true;
                    profile.Encryption = Dot11CipherAlgorithm.Dot11_Cipher_Algo_TKIP;
                    profile.Authentication = Dot11AuthAlgorithm.Dot11_Auth_Algo_WPA_PSK;
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2:
                    needKey = true;
                    profile.Encryption = Dot11CipherAlgorithm.Dot11_Cipher_Algo_CCMP;
                    profile.Authentication = Dot11AuthAlgorithm.Dot11_Auth_Algo_RSNA_PSK;
                    break;
                default:
                    break;
            }

            //every other type gets no encryption
            if (!needKey)
            {
                profile.Encryption = Dot11CipherAlgorithm.Dot11_Cipher_Algo_None;
                profile.Authentication = default(Dot11AuthAlgorithm);
            }

        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public bool DeleteProfile(Guid guid, string actProfName, out SystemErrorCodes ec)
        {
            // Silent deletion: it shows no dialog and, unlike the rename path, leaves the
            // user-created profile record untouched. It returns false with GeneralError when the
            // helper is missing or the name is empty.
            bool retVal = false;
            ec = SystemErrorCodes.GeneralError;
            if (_wlanApiHelper == null)
            {
                return retVal;
            }
            if (string.IsNullOrEmpty(actProfName))
            {
                return retVal;
            }

            ec = _wlanApiHelper.WlanDeleteProfile(guid, actProfName);

            if (ec == SystemErrorCodes.WlanApiSuccess)
            {
                retVal = true;
            }

            return retVal;
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public SystemErrorCodes CloseWlanApi()
        {
            // Counterpart to the open call in InitWlanApiWithErrorMsg. It returns GeneralError
            // when there is no helper.
            SystemErrorCodes retVal = SystemErrorCodes.GeneralError;
            if (_wlanApiHelper != null)
            {
                retVal = _wlanApiHelper.WlanClose();
            }
            return retVal;
        }
        //-------------------------------------------------------------------------

        [Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            // Because of the Conditional attribute, this only runs in builds that define
            // DEBUG_OUT. Each line is prefixed with "WLnH:".
            OutputHelper.WriteLine("WLnH:" + str);
        }
    }
}
