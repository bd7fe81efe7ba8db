/*
 * Wraps local Windows file and printer sharing and firewall handling. Reads run in-process:
 * firewall state and rule groups through the firewall COM objects, directory ACLs through .NET,
 * and the guest check through UserAccountManagement. Access and COM errors are collapsed into null
 * or a return code. Changes are not made here. The public methods that modify shares, firewall or
 * network category check their string inputs, build a quoted command line and hand it to
 * CallAdminProcess. CallAdminProcess starts the helper executable, elevated when needed, and reads
 * its exit code as LocalShareHelper_ReturnValues. Successful disk share creation and deletion also
 * update LocalShareUserCreatedList.
 */
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.OS;
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace MCommon.LocalShare
{
    public class LocalShareHelper
    {
        /// <summary>
        /// Rückgabewerte von OnlineManager_Freigabe_Verwaltung.exe
        /// </summary>
        public static string VerboseLocalShareHelper_ReturnValues(LocalShareHelper_ReturnValues ret)
        {
            string strRet = String.Empty;
            // Helper exit codes are cast straight to this enum, so a value it does not define
            // lands in the default text.
            switch (ret)
            {
                case LocalShareHelper_ReturnValues.Success:
                    {
                        strRet = "Die Ausführung wurde erfolgreich abgeschlossen.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Access_Denied:
                    {
                        strRet = "Für die Ausführung sind Administrator-Rechte nötig.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Unknown_Failure:
                    {
                        strRet = "Zum Fehler liegen keine weiteren Informationen vor.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Invalid_Name:
                    {
                        strRet = "Der Name ist ungültig bzw. enthält ungültige Zeichen.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Invalid_Level:
                    {
                        strRet = "Die Funktion kann auf dem aktuellen Leven nicht ausgeführt werden.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Invalid_Parameter:
                    {
                        strRet = "Die gewünschten Parameter sind ungültig bzw. können nicht umgesetzt werden.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Duplicate_Share:
                    {
                        strRet = "Eine Freigabe mit dem gewünschten Namen existiert bereits und kann deshalb nicht angelegt werden.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Redirected_Path:
                    {
                        strRet = "Ungültiger Pfad (Redirect).";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Unknown_Device_or_Directory:
                    {
                        strRet = "Das Gerät bzw. der Pfad ist unbekannt oder nicht zugreifbar.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Net_Name_Not_Found:
                    {
                        strRet = "Der Netzwerkname wurde nicht gefunden.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.InvalidCmdLine:
                    {
                        strRet = "Die Befehlszeile ist ungültig.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.UserBreak:
                    {
                        strRet = "Die Ausführung wurde abgebrochen.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Invalid_Path:
                    {
                        strRet = "Der Pfad ist ungültig bzw. enthält ungültige Zeichen.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.ExeNotFound:
                    {
                        strRet = "Das auszuführende Programm wurde nicht gefunden.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.Path_not_exists:
                    {
                        strRet = "Der angegebene Pfad existiert nicht.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.WinFWnotActivated:
                    {
                        strRet = "Die Windows Firewall konnte nicht aktiviert werden.";
                        break;
                    }
                case LocalShareHelper_ReturnValues.EnableSharingNotChanged:
                    {
                        strRet = "Die Ordnerfreigabe konnte nicht geändert werden.";
                        break;
                    }
                default:
                    {
                        strRet = "Es ist ein unbekannter nicht beschriebener Rückgabewert aufgetreten.";
                        break;
                    }
            }
            return strRet;
        }

        //*************************   XP ***************************************************************

        private static bool ConvertNetworkCategorie2FWProfileType(LocalShareHelper_Network_Category category, out NET_FW_PROFILE_TYPE2_ profileType)
        {
            bool ret = true;
            // Every path assigns profileType, as the out parameter requires; callers must ignore
            // it when the result is false.
            profileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_ALL;

            // Only the three single categories map. None and any value not listed, such as a
            // combined one, return false.
            switch (category)
            {
                case LocalShareHelper_Network_Category.None:
                    {
                        ret = false;
                        break;
                    }
                case LocalShareHelper_Network_Category.privateNetwork:
                    {
                        profileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE;
                        break;
                    }
                case LocalShareHelper_Network_Category.publicNetwork:
                    {
                        profileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PUBLIC;
                        break;
                    }
                case LocalShareHelper_Network_Category.domainNetwork:
                    {
                        profileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_DOMAIN;
                        break;
                    }
                default:
                    {
                        ret = false;
                        break;
                    }
            }
            return ret;
        }

        public static bool? IsWindowsFirewallEnabledNonXP(LocalShareHelper_Network_Category category)
        {
            bool? b = null;
            NET_FW_PROFILE_TYPE2_ fwProfileType;
            bool bCategoryValid = ConvertNetworkCategorie2FWProfileType(category, out fwProfileType);

            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

            try
            {
                // A category that does not map skips the query, so null means both "unknown
                // category" and "access or COM failure".
                if (bCategoryValid)
                {
                    b = fwPolicy2.get_FirewallEnabled(fwProfileType);
                }
                else
                {
                    b = null;
                }
            }
            catch (UnauthorizedAccessException)
            {
                b = null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                b = null;
            }
            return b;
        }

        private static INetFwMgr GetXPFirewallManager()
        {
            INetFwMgr mgr = null;
            // Any exception while resolving or creating the manager is swallowed and null is
            // returned, so callers chaining members on the result can hit a
            // NullReferenceException.
            try
            {
                Guid CLSID_NetFwMgr = new Guid(@"{304CE942-6E39-40D8-943A-B913C40C9CD4}");
                Type objectType = Type.GetTypeFromCLSID(CLSID_NetFwMgr);
                mgr = (INetFwMgr)Activator.CreateInstance(objectType);
            }
            catch (Exception)
            {
                mgr = null;
            }
            return mgr;
        }

        public static bool? IsWindowsFirewallEnabledXP()
        {
            bool? b = null;
            try
            {
                // Reads the firewall flag of the currently active XP profile; access and COM
                // errors give null.
                if (GetXPFirewallManager().LocalPolicy.CurrentProfile.FirewallEnabled)
                {
                    b = true;
                }
                else
                {
                    b = false;
                }
            }
            catch (UnauthorizedAccessException)
            {
                b = null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                b = null;
            }
            return b;
        }

        public static bool? GetSharingStateOtherXP(LocalShareHelper_Network_Category networkCategory)
        {
            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            // PRIVATE is the default, so None or any unlisted category is checked against the
            // private profile.
            NET_FW_PROFILE_TYPE2_ fwProfileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE;

            bool? res = true;

            switch (networkCategory)
            {
                case LocalShareHelper_Network_Category.domainNetwork:
                    fwProfileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_DOMAIN;
                    break;
                case LocalShareHelper_Network_Category.privateNetwork:
                    fwProfileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE;
                    break;
                case LocalShareHelper_Network_Category.publicNetwork:
                    fwProfileType = NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PUBLIC;
                    break;
                default:
                    break;
            }

            try
            {
                res = fwPolicy2.get_FirewallEnabled(fwProfileType);
                // If the firewall is enabled for the profile, the result is whether the named rule
                // group is enabled for that profile. If the firewall is off, true is reported.
                // Access, COM and null-reference errors give null.
                if (res == true)
                {
                    res = fwPolicy2.IsRuleGroupEnabled((int)fwProfileType, "@FirewallAPI.dll,-28502");
                }
                else
                {
                    res = true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                res = null;
            }
            catch (NullReferenceException)
            {
                res = null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                res = null;
            }

            return res;
        }

        /// <summary>
        /// Fragt die Status der Freigabe-Einstellungen für Private und Public Network XP Firewall ab.
        /// </summary>
        /// <returns>Aktueller Status der Freigabebereinstellungen</returns>
        public static SharingStateOtherXP GetSharingStateOtherXP()
        {
            SharingStateOtherXP rets = new SharingStateOtherXP();

            // Only private and public are queried, so SharingStateDomain stays null.
            rets.SharingStatePrivate = GetSharingStateOtherXP(LocalShareHelper_Network_Category.privateNetwork);
            rets.SharingStatePublic = GetSharingStateOtherXP(LocalShareHelper_Network_Category.publicNetwork);

            return rets;
        }

        /// <summary>
        /// Fragt die Status der Freigabe-Einstellungen XP Firewall ab
        /// </summary>
        /// <returns></returns>
        public static bool? GetSharingStateXP()
        {
            bool? b = null;
            try
            {
                INetFwServices services = GetXPFirewallManager().LocalPolicy.CurrentProfile.Services;
                // The first File and Print service in the current profile decides the result. If
                // the profile has none, null is returned, the same as on errors.
                foreach (INetFwService service in services)
                {
                    if (service.Type.Equals(NET_FW_SERVICE_TYPE_.NET_FW_SERVICE_FILE_AND_PRINT))
                    {
                        b = service.Enabled;
                        break;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                b = null;
            }
            catch (NullReferenceException)
            {
                b = null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                b = null;
            }
            return b;
        }

        public static LocalShareHelper_ReturnValues SetSharingActiveXP(bool acticate, bool switchWinFw)
        {
            // bool.ToString gives True or False, so the helper receives for example
            // "/EnableALLSharesXP" "/State:True" "/SwitchWinFw:False".
            return CallAdminProcess("\"/EnableALLSharesXP\" " +
                                "\"/State:" + acticate.ToString() +
                                "\" \"/SwitchWinFw:" + switchWinFw.ToString() +
                                "\"");
        }

        public static LocalShareHelper_ReturnValues EnableWinFwXP(bool enableFw)
        {
            return CallAdminProcess("\"/EnableWinFwXP\" " +
                                "\"/SwitchWinFw:" + enableFw.ToString() +
                                "\"");
        }

        public static LocalShareHelper_ReturnValues SetSharingActiveOtherXP(bool acticate, bool switchWinFw, LocalShareHelper_Network_Category category)
        {
            // immer beide Profile Schalten
            category = LocalShareHelper_Network_Category.privateNetwork | LocalShareHelper_Network_Category.publicNetwork;
            // The caller's category was overwritten above, so the helper always receives the
            // ToString text of the private and public combination, whatever was passed in.
            return CallAdminProcess("\"/EnableALLSharesOther\" " +
                              "\"/State:" + acticate.ToString() +
                              "\" \"/Category:" + category.ToString() +
                              "\" \"/SwitchWinFw:" + switchWinFw.ToString() +
                              "\"");
        }

        public static LocalShareHelper_ReturnValues EnableWinFwOtherXP(bool enableFw)
        {
            return CallAdminProcess("\"/EnableWinFwOtherXP\" " +
                                "\"/SwitchWinFw:" + enableFw.ToString() +
                                "\"");
        }

        public static LocalShareHelper_ReturnValues XPDefaultShareEnable()
        {
            return CallAdminProcess("\"/XPDefaultShareEnable\"");
        }

        public static LocalShareHelper_ReturnValues IsXPDefaultShareEnabled(out bool enabled)
        {
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;

            // Prüfe ob Gast enabled && hat NetworkLogonRight
            try
            {
                // Success only when the guest check returns S_OK. Any other code or exception
                // forces enabled to false, so false can also mean the check failed.
                if (UserAccountManagement.IsGuestAccountActiveAndHasLogonRights(out enabled) == SystemErrorCodes.S_OK)
                {
                    ret = LocalShareHelper_ReturnValues.Success;
                }
                else
                {
                    ret = LocalShareHelper_ReturnValues.Unknown_Failure;
                    enabled = false;
                }
            }
            catch (Exception)
            {
                ret = LocalShareHelper_ReturnValues.Unknown_Failure;
                enabled = false;
            }

            return ret;
        }

        #region NONE XP 

        private static object[] SID_Everyone = { 1, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0 };

        #endregion 
        //================================Vista+ ===================================
        public static LocalShareHelper_ReturnValues VistaNetworkChangeCategory(Guid VistaNetworkGuid, LocalShareHelper_Network_Category networkCategory)
        {
            LocalShareHelper_ReturnValues retValue = LocalShareHelper_ReturnValues.Invalid_Parameter;
            // Guid.Empty, None or any other category value returns Invalid_Parameter without
            // starting the helper.
            if (VistaNetworkGuid == Guid.Empty)
            {
                retValue = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }
            else if (networkCategory == LocalShareHelper_Network_Category.privateNetwork ||
                networkCategory == LocalShareHelper_Network_Category.publicNetwork ||
                networkCategory == LocalShareHelper_Network_Category.domainNetwork)
            {
                // Guid.ToString gives the hyphenated 32-digit form without braces.
                retValue = CallAdminProcess("\"/VistaNetworkChangeCategory\" " +
                                    "\"/VistaNetworkGuid:" + VistaNetworkGuid.ToString() +
                                    "\" \"/Category:" + networkCategory.ToString()
                                    + "\"");
            }
            return retValue;
        }

        /// <summary>
        /// Prüft, ob ein Wert sicher in ein Argument in Anführungszeichen eingefügt werden kann.
        /// </summary>
        private static bool IsSafeArgument(string value)
        {
            // A quote would end the quoted argument early, and a trailing backslash would escape
            // the closing quote under Windows command-line parsing. Both are rejected, along with
            // null.
            return value != null && !value.Contains("\"") && !value.EndsWith("\\");
        }

        /// <summary>
        /// Erzeugt einen Prozess im AdminModus.
        /// </summary>
        /// <param name="arguements"></param>
        /// <returns></returns>
        private static LocalShareHelper_ReturnValues CallAdminProcess(string arguements)
        {
            // Starts as Unknown_Failure and is replaced either by a catch branch or by the
            // helper's exit code.
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;

            ProcessStartInfo psi = null;
            //Process wird ebenfalls auserhalb des Process-Blockes genutzt!
            //Bei Änderungen Process Start Block kontrollieren!!!
            Process myProc = null;
            bool started = false;
            try
            {
                psi = new ProcessStartInfo();
                psi.CreateNoWindow = true;
                psi.WorkingDirectory = Environment.CurrentDirectory;
                // No path or extension is given, so the shell resolves the name. If nothing is
                // found, Start throws a Win32Exception with ERROR_FILE_NOT_FOUND, which maps to
                // ExeNotFound below.
                psi.FileName = "OnlineManager_Freigabe_Verwaltung";
                psi.Arguments = arguements;
                psi.RedirectStandardOutput = false;
                // Shell execution is needed for the runas verb and does not allow output
                // redirection, which is why redirection is switched off above.
                psi.UseShellExecute = true;
                // Elevation is only requested when the current process is not already an
                // administrator; otherwise the helper runs with the caller's rights and no consent
                // prompt.
                if (!OSInfo.IsAdmin())
                    psi.Verb = "runas"; // admin-run the new process

                psi.WindowStyle = ProcessWindowStyle.Hidden;

                myProc = new Process();
                myProc.StartInfo = psi;
                started = myProc.Start();
                // Waits at most 10 seconds. If the helper is still running then, HasExited is
                // false below and the result stays Unknown_Failure.
                myProc.WaitForExit(10000);
            }
            catch (System.ComponentModel.Win32Exception winExp)
            {
                // ERROR_CANCELLED is raised when the user declines the elevation prompt.
                if (winExp.NativeErrorCode == (int)SystemErrorCodes.ERROR_CANCELLED)
                    ret = LocalShareHelper_ReturnValues.UserBreak;
                else if (winExp.NativeErrorCode == (int)SystemErrorCodes.ERROR_FILE_NOT_FOUND)
                    ret = LocalShareHelper_ReturnValues.ExeNotFound;
                else
                    ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            }
            catch (Exception)
            {
                ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            }

            // Applies to every result except UserBreak. A process that started and finished
            // overrides ret with its exit code. One that failed to start keeps the catch result. A
            // process object that was never created gives Unknown_Failure.
            if (ret != LocalShareHelper_ReturnValues.UserBreak || ret == LocalShareHelper_ReturnValues.Unknown_Failure)
            {
                if (myProc != null)//ResharperWarnung
                {
                    // The exit code is taken as an enum value as is, with no range check, so the
                    // helper's codes must follow the enum's numbering.
                    if (started && myProc.HasExited)
                        ret = (LocalShareHelper_ReturnValues)myProc.ExitCode;
                }
                else
                {
                    ret = LocalShareHelper_ReturnValues.Unknown_Failure;
                }
            }

            Debugout("CallAdminProcess: Args: " + arguements + ", RetValue: " + ret);
            return ret;
        }

        public static LocalShareHelper_ReturnValues DeletePRINT_QUEUEShare(string ShareName)
        {
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            // Unsafe or null names never reach the helper and return Invalid_Parameter. Printer
            // shares are not tracked in the user-created list, so nothing is removed here.
            if (IsSafeArgument(ShareName))
            {
                ret = CallAdminProcess("\"/DeletePRINTERShare\" " +
                                   "\"/ShareName:" + ShareName + "\"");
            }
            else
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }
            return ret;
        }

        public static LocalShareHelper_ReturnValues DeleteDISK_DRIVEShare(string Name)
        {
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            if (IsSafeArgument(Name))
            {
                ret = CallAdminProcess("\"/Delete_DISK_DRIVEShare\" " +
                                   "\"/ShareName:" + Name + "\"");

            }
            else
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }

            // Keeps the user-created list in step with CreateDISK_DRIVEShare, which adds the name
            // on success. A failed delete leaves the entry in place.
            if (ret == LocalShareHelper_ReturnValues.Success)
                RemoveUserCreatedLocalShare(Name);

            return ret;
        }

        public static LocalShareHelper_ReturnValues CreatePRINT_QUEUEShare(string Name, string ShareName)
        {
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            // Trimmed first, so outer spaces are dropped and a name of only spaces becomes empty
            // and is rejected.
            ShareName = ShareName.Trim();
            // Quote and backslash are in this list, so the share name cannot break its quoted
            // argument. For example, "Laser:1" returns Invalid_Parameter.
            if (ShareName.Contains("\"") ||
                ShareName.Contains("/") ||
                ShareName.Contains("\\") ||
                ShareName.Contains("[") ||
                ShareName.Contains("]") ||
                ShareName.Contains(":") ||
                ShareName.Contains("|") ||
                ShareName.Contains("<") ||
                ShareName.Contains(">") ||
                ShareName.Contains("+") ||
                ShareName.Contains("=") ||
                ShareName.Contains(";") ||
                ShareName.Contains(",") ||
                ShareName.Contains("?") ||
                ShareName.Contains("=") ||
                ShareName.Contains("*") ||
                ShareName.Equals(""))
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }
            else if (IsSafeArgument(Name) && ShareName != null)
            {
                // Name must pass IsSafeArgument. The printer share is not recorded in the
                // user-created list.
                ret = CallAdminProcess("\"/CreatePRINTERShare\"" +
                                 " \"/Name:" + Name +
                                 "\" \"/ShareName:" + ShareName + "\"");
            }
            else
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }

            return ret;
        }

        public static LocalShareHelper_ReturnValues ModifyRights_DISK_DRIVEShare(string Name, AccessControlEntryPermissions accessMask)
        {
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            if (IsSafeArgument(Name))
            {
                // The mask is sent as the text ToString produces for the enum value, so the helper
                // must parse that form.
                ret = CallAdminProcess("\"/ModifyRights_DISK_DRIVEShare\" " +
                                   "\"/Name:" + Name + "\"" +
                                   " \"/accessMask:" + accessMask.ToString() + "\"");
            }
            else
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }

            return ret;
        }

        /// <summary>
        /// Verzeichnis freigeben
        /// </summary>
        /// <param name="Path">Verzeichnis</param>
        /// <param name="Name">Netzwerkname</param>
        /// <returns></returns>
        public static LocalShareHelper_ReturnValues CreateDISK_DRIVEShare(string Path, string Name, string Description, ShareType ShareType, AccessControlEntryPermissions accessMask, int maxConnectionsNum, bool overwrite)
        {
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            // A name that is empty after trimming or contains any listed character returns
            // Invalid_Name before the path is examined.
            Name = Name.Trim();
            if (Name.Contains("\"") ||
                    Name.Contains("/") ||
                    Name.Contains("\\") ||
                    Name.Contains("[") ||
                    Name.Contains("]") ||
                    Name.Contains(":") ||
                    Name.Contains("|") ||
                    Name.Contains("<") ||
                    Name.Contains(">") ||
                    Name.Contains("+") ||
                    Name.Contains("=") ||
                    Name.Contains(";") ||
                    Name.Contains(",") ||
                    Name.Contains("?") ||
                    Name.Contains("=") ||
                    Name.Contains("*") ||
                    Name.Equals(""))
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Name;
            }
            else if (!Directory.Exists(Path))
            {
                // Directory.Exists is also false for null, empty or inaccessible paths, so all of
                // those end here.
                ret = LocalShareHelper_ReturnValues.Path_not_exists;
            }
            else
            {
                if (Path != null && Name != null)
                {
                    // Rejects paths whose first backslash comes before index 2. "C:" (-1) and
                    // "\\server\x" (0) fail; "C:\Data" (2) passes.
                    if (2 > Path.IndexOf("\\")) // bsp: C:
                    {
                        ret = LocalShareHelper_ReturnValues.Invalid_Path;
                        return ret;
                    }
                    else
                    {   // Pfad ggf kürzen
                        // Strips trailing backslashes. "C:\Data\" (last backslash at 7, length 8)
                        // becomes "C:\Data", and "C:\" becomes "C:", so the helper never gets a
                        // backslash just before the closing quote.
                        for (int index = Path.LastIndexOf("\\");
                             index >= Path.Length - 1;
                             Path = Path.Remove(index), index = Path.LastIndexOf("\\"))
                        {
                        }
                    }

                    if (Description != null)
                    {
                        // Quotes become apostrophes and trailing backslashes are cut, so the
                        // description cannot end its quoted argument early.
                        Description = Description.Replace("\"", "'").TrimEnd('\\');
                    }

                    if (Description == null || Description.Equals(""))
                    {
                        Description = " ";                  // Description darf nicht leer sein
                    }

                    // maxConnectionsNum is passed unchecked as a decimal string, and overwrite as
                    // True or False.
                    ret = CallAdminProcess("\"/Create_DISK_DRIVEShare\" " +
                                        "\"/Path:" + Path + "\"" +
                                       " \"/Name:" + Name + "\"" +
                                       " \"/Description:" + Description +
                                       "\" \"/shType:" + ShareType.ToString() +
                                       "\" \"/accessMask:" + accessMask.ToString() +
                                       "\" \"/MaxAllowed:" + maxConnectionsNum.ToString() +
                                       "\" \"/overwrite:" + overwrite +
                                       "\"");
                }
                else
                {
                    ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
                }
            }

            // Records the trimmed Name, the same text the helper received; only a Success exit
            // code records it.
            if (ret == LocalShareHelper_ReturnValues.Success)
                AddUserCreatedLocalShare(Name);

            return ret;
        }

        public static LocalShareHelper_ReturnValues GetUserAccessRights4Directory(List<UserAccessRights4Directory> AccessList, string Path)
        {
            // Appends to the caller's list without clearing it. An empty Path returns Success with
            // nothing added.
            LocalShareHelper_ReturnValues ret = LocalShareHelper_ReturnValues.Success;
            try
            {
                if (!Path.Equals(""))
                {
                    // Reads both explicit and inherited rules, with identities translated to
                    // account names instead of SIDs.
                    var rules = Directory.GetAccessControl(Path).GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
                    UserAccessRights4Directory right = null;
                    foreach (System.Security.AccessControl.FileSystemAccessRule acl in rules)
                    {
                        right = new UserAccessRights4Directory();
                        right._IdentityReference = acl.IdentityReference.Value;
                        right._Pathname = Path;
                        right._AccessControlType = acl.AccessControlType;
                        right._FileSystemRights = acl.FileSystemRights;
                        right._InheritanceFlags = acl.InheritanceFlags;
                        right._IsInherited = acl.IsInherited;
                        right._PropagationFlags = acl.PropagationFlags;

                        AccessList.Add(right);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                ret = LocalShareHelper_ReturnValues.Access_Denied;
            }
            catch (IOException)
            {
                // DirectoryNotFoundException derives from IOException, so a missing directory ends
                // here as Unknown_Failure.
                ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            }
            catch (ArgumentNullException)
            {
                ret = LocalShareHelper_ReturnValues.Invalid_Parameter;
            }
            catch (PlatformNotSupportedException)
            {
                ret = LocalShareHelper_ReturnValues.Unknown_Failure;
            }
            catch (SystemException)
            {
                // Catch order matters: this last branch takes system exceptions the earlier ones
                // miss and reports Unknown_Device_or_Directory. Examples are a null Path, which
                // fails in Equals with a NullReferenceException, or invalid path characters.
                ret = LocalShareHelper_ReturnValues.Unknown_Device_or_Directory;
            }

            return ret;
        }

        #region Freigegebene Ressourcen

        /// <summary>
        /// IsHiddenPrinterShare compares this prefix without regard to letter case.
        /// </summary>
        private const string _printShareFilterStr = "print$";

        /// <summary>
        /// Konvertiert eine uint Zahl einschl Ordnungswerte Bytes|KB|MB|GB|TB|PB|EB|ZB
        /// </summary>
        /// <param name="freespace"></param>
        /// <returns></returns>
        private static string Convert2DiskSpace(ulong freespace)
        {
            string diskspacestr = "";
            string str;

            // cc counts the unit: 1 for bytes, plus one for each division by 1024.
            int cc = 1;     //min Wert B (Byte-Kennung)

            // Integer division truncates. For example, 5,000,000 goes to 4882 (KB) and then 4
            // (MB), giving "4 MB". Values below 1024 stay in bytes, and 0 gives "0 B".
            while (freespace / 1024 > 0)
            {
                freespace /= 1024;          //1Kb = 1024B, 1Mb= 1024kb, 1Gb = 1024Mb ,....
                cc++;
            }
            diskspacestr = freespace.ToString();      //Ergebnis umwandeln

            switch (cc)
            {
                case 1:
                    {
                        str = "B"; //Bytes
                        break;
                    }
                case 2:
                    {
                        str = "KB"; // Kilobytes
                        break;
                    }
                case 3:
                    {
                        str = "MB"; // Megabytes
                        break;
                    }
                case 4:
                    {
                        str = "GB"; //Gigabytes
                        break;
                    }
                case 5:
                    {
                        str = "TB"; //Terrabytes
                        break;
                    }
                case 6:
                    {
                        str = "PB"; //Petrabytes
                        break;
                    }
                case 7:
                    {
                        str = "EB"; //Exabytes
                        break;
                    }
                case 8:
                    {
                        str = "ZB"; //Zeeta/Zettabytes
                        break;
                    }
                default:
                    {
                        str = "";
                        break;
                    }
            }
            return diskspacestr + " " + str;
        }

        /// <summary>
        /// Thin wrappers over LocalShareUserCreatedList. Add and remove are called only after a
        /// successful CreateDISK_DRIVEShare or DeleteDISK_DRIVEShare.
        /// </summary>
        private static bool AddUserCreatedLocalShare(string name)
        {
            return LocalShareUserCreatedList.AddShare(name);
        }

        private static bool RemoveUserCreatedLocalShare(string name)
        {
            return LocalShareUserCreatedList.RemoveShare(name);
        }

        public static bool IsUserCreatedLocalShare(string name)
        {
            return LocalShareUserCreatedList.IsUserShare(name);
        }

        #endregion

        /// <summary>
        /// True for any name starting with print$ in any letter case, for example "PRINT$" or
        /// "print$2".
        /// </summary>
        public static bool IsHiddenPrinterShare(string name)
        {
            //Freigabenamen CreatePRINT_QUEUEShare
            return name.StartsWith(_printShareFilterStr, StringComparison.OrdinalIgnoreCase);
        }


        #region Debug-Ausgabe

        /// <summary>
        /// Without the DEBUG_OUT symbol, calls to this method are removed at compile time,
        /// including the building of their argument string.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private static void Debugout(string str)
        {
            Trace.WriteLine("Share: " + str);
        }

        #endregion

        /// <summary>
        /// Holds the result of the parameterless GetSharingStateOtherXP. Each field is null when
        /// its state could not be read, and that method never fills the domain field.
        /// </summary>
        public class SharingStateOtherXP
        {
            public bool? SharingStatePublic;
            public bool? SharingStatePrivate;
            public bool? SharingStateDomain;
        }
    }

}
