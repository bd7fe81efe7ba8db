/*
 * Reads RAS dial-up devices and entries into view-model objects for a connection wizard, then
 * checks and saves an entry, and can also make it the default Internet auto-dial connection. The
 * read methods first call ResetPrivateData. On success they keep the entry and its profile name in
 * private fields. SaveProfileWithErrorMsg uses those fields to choose between updating (and
 * perhaps renaming) the loaded entry and creating a new one. For an edit, the same instance must
 * therefore do the read and then the save. Every failure is shown to the user in a message box and
 * also reported through return values.
 */
namespace WizConnectionNS.Shared.MView
{
    using System.Windows;

    using Fendavel.MSystemHlp.Ras;

    using ObmeRia;
    using ObmeRia.MView;
    using ObmeRia.View.Controls;
    
    using System.Collections.Generic;
    using Fendavel.MSystemHlp.OS;

    using DlgManagerNS;

    using MessageBox = DlgManagerNS.MessageBox;


    /// <summary>
    /// Holds state between a read call and a later save call, so one instance belongs to one edit
    /// of one entry.
    /// </summary>
    public class VMLRasHelper
    {
        /// <summary>
        /// Owner window for every message box. Only GetRasDevicesWithErrorMsg checks it for null;
        /// the other methods pass it to MessageBox.Show as it is.
        /// </summary>
        public Window ParentWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Null means no entry has been loaded or created yet. It is a Nullable struct, so reading
        /// .Value gives a copy.
        /// </summary>
        private RasEntry? _RasEntry;
        /// <summary>
        /// Filled by the read methods through a ref argument and rebuilt by BuildRasCredentials on
        /// save. ResetPrivateData does not clear it, so earlier values remain until the next fill.
        /// </summary>
        private RasCredentials _RasCredentials;
        /// <summary>
        /// The name under which the loaded entry currently exists. Save compares it with the
        /// requested name to detect a rename.
        /// </summary>
        private string _ReadProfileName;

        /// <summary>
        /// Clears only the loaded entry and its name. After this call a save creates a new entry
        /// instead of updating one.
        /// </summary>
        private void ResetPrivateData()
        {
            _RasEntry = null;
            _ReadProfileName = string.Empty;
        }


        /// <summary>
        /// Starts with no owner window, so a device lookup that finds nothing shows no message
        /// until ParentWindow is set.
        /// </summary>
        public VMLRasHelper()
        {
            ParentWindow = null;
            ResetPrivateData();
        }

#region public 

    #region Lesen von Daten

        /// <summary>
        /// Liest die Geräte mit RasEnumDevicesEx() aus. Wird kein Gerät gefunden, wird eine Meldung angezeigt.
        /// </summary>
        /// <param name="deviceTypeMask">Spezifiziert die Geräte, von denen RasEnumDevicesEx die Daten einlesen soll.</param>
        /// <param name="deviceNameFilterOption">Filteroption für die Gerätenamen.</param>
        internal VMDRasDev[] GetRasDevicesWithErrorMsg(RasDeviceTypeMask deviceTypeMask, RasDeviceNameFilterOption deviceNameFilterOption)
        {
            // Collects wrapped devices. If enumeration fails, the list stays empty and is handled
            // the same way as finding no devices.
            var arrDev = new List<VMDRasDev>();
            
            RasDevInfo[] rasDevInfo;
            // When the call reports any error, rasDevInfo is never read.
            RasError rasError = RasHelper.RasEnumDevicesEx(deviceTypeMask, deviceNameFilterOption, out rasDevInfo);
            if (rasError == RasError.NoError)
            {
                foreach (var item in rasDevInfo)
                {
                    var dev = new VMDRasDev();
                    dev.FillFromRasDevInfo(item);
                    arrDev.Add(dev);
                }
            }

            // Both an enumeration error and a result of zero devices end here. Callers get null,
            // never an empty array.
            if (arrDev.Count == 0)
            {
                // The message is shown only when an owner window exists. The null return happens
                // either way.
                if (ParentWindow != null)
                {
                    string msg = string.Format("Fehler: Es wurde kein geeignetes Gerät erkannt." +
                        "\n\nInstallieren Sie einen Gerätetreiber nach den" +
                        " Anweisungen, die Sie im Handbuch oder den" +
                        " Informationen zum jeweiligen Gerät (z.B." +
                        " Modem oder ISDN-Karte) finden können.");

                    MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);       
                }
                return null;
            }

            return arrDev.ToArray(); 
        }


        /// <summary>
        /// ruft die Eigenschaften einer RAS-Einwählverbindung vom Typ ISDN oder Modem ab
        /// </summary>
        /// <param name="ProfileName">Name der Einwählverbindung</param>
        /// <param name="RasDevSel">das ausgelesene Gerät</param>
        /// <param name="DialNumber">die ausgelesene Anwahlnummer</param>
        /// <param name="InOutCredentials">die ausgelesenen Zugangsdaten</param>
        /// <returns>der RAS-Fehlercode</returns>
        internal RasError GetIsdnOrModemRasEntryWithErrorMsg(string ProfileName, out VMDRasDev RasDevSel, out string DialNumber,
            ref UsernamePwInputDatabinding InOutCredentials)
        {
            // Clearing the state first means a failed read cannot leave an older entry behind, so
            // a later save would create a new entry.
            ResetPrivateData();

            // Display für RAS....
            RasDevSel = new VMDRasDev();

            RasError rasError;
            var rasEntry = new RasEntry();

            // The entry is read into a local copy, but the credentials go straight into the field
            // so that the save can reuse them.
            rasError = DialerHelper.GetIsdnOrModemRasEntryData((string)null, ProfileName, ref rasEntry, ref _RasCredentials);
            if (rasError != RasError.NoError)
            {
                string msg = string.Format("Die Eigenschaften der Einwahlverbindung können nicht gelesen werden.\n Fehlercode {0}",
                     rasError);

                MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);

                // An out parameter must be assigned, so a failed read returns an empty dial
                // number.
                DialNumber = string.Empty;
            }
            else
            {
                // The name and the entry are stored only on success. They mark an existing entry
                // for the later save.
                _ReadProfileName = ProfileName;

                _RasEntry = rasEntry;

                RasDevSel.DeviceName.Value = rasEntry.szDeviceName;
                RasDevSel.DeviceType.Value = rasEntry.szDeviceType;
                DialNumber = rasEntry.szLocalPhoneNumber;

                // Turns the raw RAS credentials into the wizard's username/password binding. This
                // read passes false; the PPPoE read passes true.
                DialerHelper.AnalyzeRasCredentials(false, _RasCredentials, ref InOutCredentials);
            }

            return rasError;
        }

        /// <summary>
        /// The PPPoE version of the ISDN/modem read. It has no dial number and passes true when
        /// analysing credentials; otherwise the state handling is the same.
        /// </summary>
        internal RasError GetPPPoERasEntryWithErrorMsg(string ProfileName, out VMDRasDev RasDevSel,
            ref UsernamePwInputDatabinding InOutCredentials)
        {
            ResetPrivateData();

            // Display für RAS....
            RasDevSel = new VMDRasDev();
            
            RasError rasError;
            var rasEntry = new RasEntry();

            // On failure _RasEntry stays null after the reset, so a later save treats the profile
            // as new.
            rasError = DialerHelper.GetDslRasEntryData((string)null, ProfileName, ref rasEntry, ref _RasCredentials);
            if (rasError != RasError.NoError)
            {
                string msg = string.Format("Die Eigenschaften der Einwahlverbindung können nicht ermittelt werden." +
                     "\n\n(Fehlercode {0})",
                     rasError);

                MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                _ReadProfileName = ProfileName;

                _RasEntry = rasEntry;

                RasDevSel.DeviceName.Value = rasEntry.szDeviceName;
                RasDevSel.DeviceType.Value = rasEntry.szDeviceType;
                
                DialerHelper.AnalyzeRasCredentials(true, _RasCredentials, ref InOutCredentials);
            }

            return rasError;
        }
#endregion Lesen von Daten

#region Schreiben von Daten


        /// <summary>
        /// Returns true only when an auto-connect entry exists and its name equals ProfileName
        /// under a case-sensitive string.Compare. Private state is not touched.
        /// </summary>
        internal bool CheckRasEntry4AutoConnect(string ProfileName)
        {
            bool autoConnect = false;

            string rasNameOfDefaultInetConnection;
            if (RasHelper.CheckGetAutoConnectRasEntry(out rasNameOfDefaultInetConnection))
                if (string.Compare(ProfileName, rasNameOfDefaultInetConnection) == 0)
                    autoConnect = true;

            return autoConnect;
        }

        /// <summary>
        /// Prüfung der einzulesenden Adressdaten und anschließendem Speichern
        /// der Einwahlverbindung und 
        /// Zeige Korrekturhinweise für die PropSheetPage.
        /// </summary>
        /// <param name="EntryName">der benötigte Einwahlnamen</param>
        /// <param name="RasDevSel">der ausgelesene TAPI-Device</param>
        /// <param name="InOutCredentials">die benötigten Username, Kennwort</param>
        internal WizConnectionResult SaveProfileWithErrorMsg(string EntryName, VMDRasDev RasDevSel, bool? autoConnect,
            UsernamePwInputDatabinding InOutCredentials, ref bool RASOverrideCheck_Omit, 
            out VMDPageCnfRAS.ErrorCode reasonCode)
        {
            // Passes an empty dial number. A PPPoE device does not use it, but for ISDN or modem
            // devices the empty number is later rejected as missing data.
            return SaveProfileWithErrorMsg(EntryName, RasDevSel, string.Empty, autoConnect, InOutCredentials, ref RASOverrideCheck_Omit, out reasonCode);  
        }

        /// <summary>
        /// Prüfung der einzulesenden Adressdaten und anschließendem Speichern
        /// der Einwahlverbindung und 
        /// Zeige Korrekturhinweise für die PropSheetPage.
        /// </summary>
        /// <param name="EntryName">der benötigte Einwahlnamen</param>
        /// <param name="RasDevSel">der ausgelesene TAPI-Device</param>
        /// <param name="DialNumber">die Anwahlnummer</param>
        /// <param name="InOutCredentials">die benötigten Username, Kennwort</param>
        internal WizConnectionResult SaveProfileWithErrorMsg(string EntryName, VMDRasDev RasDevSel, string DialNumber, bool? autoConnect,
            UsernamePwInputDatabinding InOutCredentials, ref bool RASOverrideCheck_Omit, out VMDPageCnfRAS.ErrorCode reasonCode)
        {
            // Receives the current auto-dial setting when Internet options are checked after a
            // successful save.
            InetAutodialOptions autodial = default(InetAutodialOptions);
            
            WizConnectionResult retVal = WizConnectionResult.Ok;
            // Stays undefined when the save succeeds. Each failure path sets its own reason before
            // returning Error.
            reasonCode = VMDPageCnfRAS.ErrorCode.undefined;

            RasError rasError;
            // die RAS-Credentials sollen immer gefüllt werden, auch wenn sie leer sind,
            // damit der Vergleich nicht scheitern kann (weil eine der Strukturen undefiniert
            // und damit Müll ist)

            DialerHelper.BuildRasCredReturn buildRas =
                DialerHelper.BuildRasCredentials(InOutCredentials, ref _RasCredentials);
            // Credential checks run before any RAS change, so invalid input leaves the entry
            // unchanged. Every case here reports CredentialsMissing; only the message text
            // differs.
            if (buildRas != DialerHelper.BuildRasCredReturn.ok)
            {
                string msg = string.Empty;
                switch (buildRas)
                    {
                        case DialerHelper.BuildRasCredReturn.anschlusskFalsch:
                            msg = string.Format("Bitte geben Sie eine gültige Anschlusskennung ein." +
                                "\n\nSie muss aus genau 12 Ziffern bestehen.");
                            break;
                        case DialerHelper.BuildRasCredReturn.zugangsnummerFalsch:
                            msg = string.Format("Bitte geben Sie eine gültige Zugangsnummer (ehem. ObleNor Nummer) ein." +
                                "\n\nDiese muss zwischen 1 und 12 Zeichen lang sein und darf nur aus Ziffern bestehen.");
                            break;
                        case DialerHelper.BuildRasCredReturn.mitbenutzernummerFalsch:
                            msg = string.Format("Bitte geben Sie eine gültige Mitbenutzernummer ein." +
                                "\n\nDiese muss zwischen 1 und 4 Zeichen lang sein und darf nur aus Ziffern bestehen.");
                            break;
                        case DialerHelper.BuildRasCredReturn.usernameMissing:
                            msg = string.Format("Zum Einrichten einer Einwahlverbindung werden die vollständigen" +
                                " Zugangsdaten benötigt." +
                                "\n\nBitte geben Sie einen Benutzernamen an.");
                            break;
                        case DialerHelper.BuildRasCredReturn.passwordMissing:
                            msg = string.Format("Zum Einrichten einer Einwahlverbindung werden die vollständigen" +
                                 " Zugangsdaten benötigt." +
                                 "\n\nBitte geben Sie das persönliche Kennwort ein. Ihr persönliches Kennwort" +
                                 " finden Sie in den Zugangsdaten, die Sie per Post erhalten haben.");
                            break;
                        default:
                            msg = string.Format("Zum Einrichten einer Einwahlverbindung werden die vollständigen" +
                                 " Zugangsdaten benötigt." +
                                 "\n\nBitte füllen Sie alle Felder mit ihren Zugangsdaten aus.");
                            break;
                    }
                
                    MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);
                    retVal = WizConnectionResult.Error;
                    reasonCode = VMDPageCnfRAS.ErrorCode.CredentialsMissing;
                    return retVal;
                }

            // Records whether this call created the entry. On a failed save this decides between
            // clearing state and setting RASOverrideCheck_Omit.
            bool newRasEntry = false;
            RasEntry rasEntry;

            // A loaded entry is updated in place. Without one, a new entry is built from the
            // chosen device and dial number.
            if (_RasEntry != null)
            {
                // Example: an entry read as "Home" and saved as "Work" is renamed from Home to
                // Work. If the read name is empty or unchanged, nothing is renamed.
                if (string.IsNullOrEmpty(_ReadProfileName) == false && _ReadProfileName != EntryName)
                {
                    // umbenennen
                    rasError = RasHelper.RasRenameEntry(null, _ReadProfileName, EntryName);
                    if (rasError != RasError.NoError)
                    {
                        string msg;
                        // This error gets the message about the naming rules. Every other rename
                        // error shows its numeric code.
                        if (rasError == RasError.DestinationAlreadyExists)
                        {
                            msg = string.Format("Der gewünschte Name der Einwahlverbindung kann nicht verwendet werden." +
                               "\n\nDer Name darf nicht leer sein, nicht mit einem Punkt beginnen und keines der" +
                               " folgenden Zeichen" +
                               " enthalten: | > < ? * \\ / :");
                        }
                        else
                        {
                            msg = string.Format("Die Einwahlverbindung konnte nicht umbenannt werden." +
                              "\n\nPrüfen Sie Ihre Einstellungen und versuchen Sie es erneut." +
                              "\n\nFehlercode {0}",
                              rasError);
                        }

                        MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);

                        retVal = WizConnectionResult.Error;
                        reasonCode = VMDPageCnfRAS.ErrorCode.EntryRenameFailed;
                        return retVal;
                    }

                    // Updated so that a repeated save with the same name does not try to rename
                    // again.
                    _ReadProfileName = EntryName;
                }

                // The copy gets the new device and number, while _RasEntry keeps the values as
                // read.
                rasEntry = _RasEntry.Value;

                rasEntry.szDeviceType = RasDevSel.DeviceType.Value;
                rasEntry.szDeviceName = RasDevSel.DeviceName.Value;

                // Overwritten even when empty. For ISDN or modem an empty number is caught below.
                rasEntry.szLocalPhoneNumber = DialNumber;
            }
            else
            {
                // The new entry is stored in the field before saving. On failure it is cleared
                // again below.
                _RasEntry = new RasEntry(RasDevSel.DeviceType.Value, RasDevSel.DeviceName.Value, 
                    DialNumber, string.Empty);
                rasEntry = _RasEntry.Value;
                   
                newRasEntry = true;
            }

            // Einwahlverbindung speichern
            rasError = RasError.NoError;

            // PPPoE devices go to the DSL writer. Every other device type goes to the ISDN/modem
            // writer, which needs a phone number.
            if (RasHelper.RasIsPppoeType(RasDevSel.DeviceType.Value))
            {
                rasError = DialerHelper.GenerateDslEntry((string) null, EntryName, rasEntry, 
                    RASOverrideCheck_Omit, _RasCredentials);
            }
            else // RDT_Modem or RDT_Isdn
            {
                // This check runs after any rename above, so a rename already made remains when
                // the check fails.
                if (string.IsNullOrEmpty(rasEntry.szLocalPhoneNumber))
                {
                    string msg =
                    string.Format("Zum Einrichten einer Einwahlverbindung werden die vollständigen" +
                                   " Zugangsdaten benötigt." +
                                   "\n\nBitte geben Sie eine Anwahlnummer an.");

                    MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);
                    retVal = WizConnectionResult.Error;
                    reasonCode = VMDPageCnfRAS.ErrorCode.CredentialsMissing;
                    return retVal;
                }
                rasError = DialerHelper.GenerateIsdnOrModemEntry((string) null, EntryName, rasEntry, 
                    RASOverrideCheck_Omit, _RasCredentials);
            }
            
            // Compared as integers because the writers can return the Win32 "already exists" code
            // inside a RasError.
            if ((int)rasError == (int)Win32ErrorCode.ERROR_ALREADY_EXISTS)
            {
                string msg = string.Format("Der gewünschte Name der Einwahlverbindung kann nicht verwendet werden." +
                     "\n\nEs existiert bereits ein Eintrag mit gleichem Namen.");

                MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);

                reasonCode = VMDPageCnfRAS.ErrorCode.NoRenameAllowed;
                retVal = WizConnectionResult.Error;
                // A newly created entry clears the state so the next save creates it again. For a
                // loaded entry, RASOverrideCheck_Omit is set and passed back to the caller by ref.
                if (newRasEntry)
                {
                    // Neuanlage durch den Nutzer mit existierenden Einwahlnamen
                    // --> Übergabeparameter wieder leeren
                    ResetPrivateData();
                }
                else
                {
                    // wir waren beim Umbenennen --> nicht als ActiveDesk-Netzwerkverbindung anlegen
                    // verwaist sonst im Firewall-Display
                    RASOverrideCheck_Omit = true;
                }
            }
            else if (rasError == RasError.DestinationAlreadyExists)
            {
                string msg = string.Format("Der gewünschte Name der Einwahlverbindung kann nicht verwendet werden." +
                      "\n\nDer Name darf nicht leer sein, nicht mit einem Punkt beginnen und keines der" +
                      " folgenden Zeichen" +
                      " enthalten: | > < ? * \\ / :");

                MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);

                reasonCode = VMDPageCnfRAS.ErrorCode.EntryRenameFailed;
                retVal = WizConnectionResult.Error;
            }
            else if (rasError == RasError.NoError)
            {
                reasonCode = VMDPageCnfRAS.ErrorCode.undefined;
                if (autoConnect != null)
                {
                    // VPN connections are accepted for the default connection only on Windows XP.
                    bool acceptVpnConnections = OSInfo.IsOSWinXP() ? true : false;
                    RegistryError regError;
                    // False removes the default connection; true makes EntryName the default.
                    if (autoConnect == false)
                        regError = RasHelper.InetRemoveDefaultConnection(acceptVpnConnections);
                    else
                        regError = RasHelper.InetSetDefaultConnection(acceptVpnConnections, EntryName);

                    // A failed registry write keeps the saved entry but reports Error and sets
                    // RASOverrideCheck_Omit.
                    if (regError != RegistryError.NoError)
                    {
                        string msg = string.Format("Das {0} der Einwahlverbindung in den Internetoptionen" +
                            "\n\nzum \"Verbindungsaufbau bei Bedarf\" ist gescheitert." +
                            "\nFehlercode {1}",
                           (autoConnect == false) ? "Entfernen" : "Eintragen",
                           regError);

                        MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, 
                            MessageBoxImage.Error);
                        RASOverrideCheck_Omit = true;

                        reasonCode = VMDPageCnfRAS.ErrorCode.InetSetDefaultConnectionFailed;
                        retVal = WizConnectionResult.Error;
                    }
                    else
                    {
                        // "Verbindungsaufbau bei Bedarf" ist eingetragen
                        // ggf. noch die Nutzung der Einstellungen in den Internetoptionen forcieren
                        regError = RasHelper.InetGetCUAutodialEnabled(ref autodial);

                        if (regError == RegistryError.NoError)
                        {
                            // Example: autoConnect true with mode None forces CurrentUser, while
                            // LocalMachine is accepted as is. autoConnect false with mode
                            // CurrentUser forces None.
                            if ((autoConnect == true && autodial != InetAutodialOptions.CurrentUser
                                    && autodial != InetAutodialOptions.LocalMachine)
                                || (autoConnect == false && autodial != InetAutodialOptions.None))
                            {
                                // forcieren des Autodials
                                regError = RasHelper.InetSetCUAutodialEnabled((autoConnect == true) 
                                    ? InetAutodialOptions.CurrentUser : InetAutodialOptions.None);

                                if (regError != RegistryError.NoError)
                                {
                                    string msg = string.Format("Nach dem  {0} dieser Einwahlverbindung in den" +
                                        " Internetoptionen" +
                                        "\n\nist das {0} weiterer Systemparameter gescheitert." +
                                        "\nFehlercode {1}",
                                       (autoConnect == false) ? "Entfernen" : "Eintragen",
                                       regError);

                                    MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, 
                                        MessageBoxImage.Error);
                                    RASOverrideCheck_Omit = true;

                                    reasonCode = VMDPageCnfRAS.ErrorCode.InetAutodialSettingsWriteError;
                                    retVal = WizConnectionResult.Error;
                                }
                            }
                        }
                        else
                        {
                            // Failing to read the mode is reported separately from failing to
                            // write it, with a different reason code.
                            string msg = string.Format("Nach dem {0} dieser Einwahlverbindung in den Internetoptionen" +
                                "\n\nist das Überprüfen weiterer Systemparameter gescheitert." +
                                "\nFehlercode {1}",
                               (autoConnect == false) ? "Entfernen" : "Eintragen",
                               regError);

                            MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, 
                                MessageBoxImage.Error);
                            RASOverrideCheck_Omit = true;

                            reasonCode = VMDPageCnfRAS.ErrorCode.InetAutodialSettingsReadError;
                            retVal = WizConnectionResult.Error;
                        }
                    }
                }
            }
            else
            {
                // Any other RAS error counts as "not saved". It sets RASOverrideCheck_Omit and
                // clears the state of a new entry.
                string msg = string.Format("Die Einwahlverbindung konnte nicht eingerichtet werden." +
                      "\n\nPrüfen Sie Ihre Einstellungen und versuchen Sie es erneut." +
                      "\n\nFehlercode {0}",
                      rasError);
                
                MessageBox.Show(ParentWindow, "Verbindungsassistent", msg, MessageBoxButton.OK, MessageBoxImage.Error);
                RASOverrideCheck_Omit = true;

                reasonCode = VMDPageCnfRAS.ErrorCode.EntryNotSaved;
                retVal = WizConnectionResult.Error;
                if (newRasEntry)
                {
                    // wir hatten keinen Einwahlnamen und der Einwahlvorgang scheiterte
                    // --> Übergabeparameter wieder leeren
                    ResetPrivateData();
                }

            }

            // Ok only when no branch above set Error. reasonCode then stays undefined.
            return retVal;
        }
    #endregion Schreiben von Daten

#endregion public
    }
}
