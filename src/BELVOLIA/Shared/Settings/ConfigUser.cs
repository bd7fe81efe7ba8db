/*
 * Keeps per-user application settings, storing small values as attributes of a cached XML document
 * and larger objects as binary-serialized files. Scalar properties go through
 * GetUserConfigAttributes and SetUserConfigAttributes. These read attributes of the document
 * element, convert them to the requested type with a fallback default, and save the whole document
 * through ELBERENCoreStorage only when a value is new or differs from the stored text. Window
 * placements and visual states are serialized with BinaryFormatter into separate .dat files, named
 * from the setting name plus the normalized user name. The XML document is loaded lazily on first
 * access and then kept in a static field shared by every caller. Before any load, a file still
 * saved under the raw user-name spelling is moved to the normalized name.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using Fendavel.MSystemHlp;
using LORRAVEX.Model;
using BELVOLIA.Pages.PageConnCnfNetw2;
using BELVOLIA.Pages.PageShares;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using ELBEREN.CoreStorage;
using System.Diagnostics;

namespace BELVOLIA.Shared.Settings
{
    // can not extend base class, since all properties must be static in this case
    internal static class ConfigUser
    {
        #region User application settings  

        /// <summary>
        /// Attribute name shared by the getter and setter of HSDBUpdateNextLoadInterval, so both
        /// always address the same attribute.
        /// </summary>
        const string labelHSDBUpdateNextLoadInterval = "HSDBUpdateNextLoadInterval";
        /// <summary>
        /// Configuration name passed to every storage call that reads, writes or resets the XML
        /// document, so they all address the same configuration.
        /// </summary>
        private const string ConfigName = "ConfigUser";

        /// <summary>
        /// Page IDs are kept as String children of a LastActivePageIDAppStack element, and the
        /// order of the children is the order of the returned array.
        /// </summary>
        public static PageIDApp[] LastActivePageIDAppStack
        {
            get
            {
                try
                {
                    PageIDApp[] lastActivePageIDApp = null;

                    // The descendant XPath collects every String element below any
                    // LastActivePageIDAppStack node anywhere in the document, so all matches are
                    // merged into one array.
                    XmlNodeList listOfNodes = UserConfig.DocumentElement.SelectNodes("//LastActivePageIDAppStack//String");
                    if (listOfNodes != null)
                    {
                        var stack = new System.Collections.Generic.List<PageIDApp>();

                        foreach (XmlNode node in listOfNodes)
                        {
                            // string value equals enum string --> convert it
                            PageIDApp pageIDApp = (PageIDApp)Enum.Parse(typeof(PageIDApp), node.InnerText.ToLower(), true);
                            stack.Add(pageIDApp);
                        }

                        lastActivePageIDApp = stack.ToArray();
                    }
                    return lastActivePageIDApp;
                }
                catch (ArgumentException)
                {
                    // Enum.Parse throws ArgumentException for a name that is not a PageIDApp
                    // member, so one unknown entry makes the whole stack read as null rather than
                    // as a partial list.
                    return null;
                }
            }
            set
            {
                // Records whether anything changed, so the file is saved only when at least one
                // item was appended or the LastUsedPages element was not found.
                bool wasWritten = false;

                // A null stack leaves both the cached document and the file untouched.
                if (value != null)
                {
                    XmlElement lastUsedPagesPath = UserConfig.SelectSingleNode("LastUsedPages") as XmlElement;
                    if (lastUsedPagesPath == null)
                    {
                        lastUsedPagesPath = UserConfig.CreateElement("LastUsedPages");
                        wasWritten = true;
                    }

                    string stackPath = "//LastActivePageIDAppStack";
                    XmlNode stackNode = UserConfig.SelectSingleNode(stackPath);
                    XmlElement stackElement = UserConfig.SelectSingleNode(stackPath) as XmlElement;
                    // If no stack element exists, one is created under the document element, and
                    // stackNode is switched to the appended node so the items below go into the
                    // live document.
                    if (stackElement == null)
                    {
                        stackElement = UserConfig.CreateElement("LastActivePageIDAppStack");
                        stackNode = UserConfig.DocumentElement.AppendChild(stackElement);
                    }

                    // RemoveAll clears the old children and also any attributes of the stack
                    // element, so the stored stack is replaced rather than extended.
                    stackNode.RemoveAll();
                    foreach (var pageIDApp in value)
                    {
                        wasWritten = true;

                        XmlElement stackItem = UserConfig.CreateElement("String");
                        // The member name is stored as text, and the getter reads it back with a
                        // case-insensitive parse.
                        stackItem.InnerText = pageIDApp.ToString();
                        XmlNode neededStackItem = stackNode.AppendChild(stackItem);
                    }
                }

                if (wasWritten)
                {
                    // write the configuration data                
                    ELBERENCoreStorage.WriteUser2Configuration(NormalizedUserName, ConfigName);
                }
            }
        }

        /// <summary>
        /// DateTime settings default to DateTime.MinValue when never stored. The value is written
        /// with culture-dependent ToString and read back by Convert.ChangeType under the current
        /// culture.
        /// </summary>
        public static DateTime WhenWasSELROLIAServicesShownToUser
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "WhenWasSELROLIAServicesShownToUser"); }
            set { SetUserConfigAttributes(value, "WhenWasSELROLIAServicesShownToUser"); }
        }

        /// <summary>
        /// Defaults to 0. Text that is not a valid unsigned number makes the getter throw to the
        /// caller, because GetUserConfigAttributes catches nothing.
        /// </summary>
        public static uint NumberOfOnlineManagerStarts
        {
            get { return GetUserConfigAttributes<uint>(0, "NumberOfOnlineManagerStarts"); }
            set { SetUserConfigAttributes(value, "NumberOfOnlineManagerStarts"); }
        }

        /// <summary>
        /// Boolean settings are stored as True or False by ToString and parsed back by
        /// Convert.ChangeType. The value in the getter is used only when the attribute is absent.
        /// </summary>
        public static bool MiniNMVisibility
        {
            get { return GetUserConfigAttributes<bool>(true, "MiniNMVisibility"); }
            set { SetUserConfigAttributes(value, "MiniNMVisibility"); }
        }

        /// <summary>
        /// Stored outside the XML as a binary file. A missing file, a failed deserialization or an
        /// object of another type all yield null through the as cast.
        /// </summary>
        public static WINDOWPLACEMENTWrapper MiniNMWndPlacement
        {
            get
            {
                byte[] settings = GetUserConfigData("MiniNMWndPlacement");
                if (settings != null)
                {
                    return ByteArrayToObject(settings) as WINDOWPLACEMENTWrapper;
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    SetUserConfigData(ObjectToByteArray(value), "MiniNMWndPlacement");
                }
                else
                {
                    // Null is handed to storage as the data for this setting instead of being
                    // serialized.
                    SetUserConfigData(null, "MiniNMWndPlacement");
                }
            }
        }

        public static bool MiniNMSettingsTaskbarRepresentation
        {
            get { return GetUserConfigAttributes<bool>(true, "MiniNMSettingsTaskbarRepresentation"); }
            set { SetUserConfigAttributes(value, "MiniNMSettingsTaskbarRepresentation"); }
        }

        public static bool MiniNMSettingsTopmost
        {
            get { return GetUserConfigAttributes<bool>(true, "MiniNMSettingsTopmost"); }
            set { SetUserConfigAttributes(value, "MiniNMSettingsTopmost"); }
        }

        /// <summary>
        /// Enum settings fall back to Invalid_not_verified_yet when the attribute is absent or
        /// holds a name the enum does not define.
        /// </summary>
        public static SELROLIAServicesLoginVerificationStatus MedienCenterLoginStatus
        {
            get { return GetUserConfigAttributes(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet, "MedienCenterLoginStatus"); }
            set { SetUserConfigAttributes(value, "MedienCenterLoginStatus"); }
        }

        public static SELROLIAServicesLoginVerificationStatus MeineDiensteLoginStatus
        {
            get { return GetUserConfigAttributes(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet, "MeineDiensteLoginStatus"); }
            set { SetUserConfigAttributes(value, "MeineDiensteLoginStatus"); }
        }

        public static SELROLIAServicesLoginVerificationStatus BandbreitenAnalyseLoginStatus
        {
            get { return GetUserConfigAttributes(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet, "BandbreitenAnalyseLoginStatus"); }
            set { SetUserConfigAttributes(value, "BandbreitenAnalyseLoginStatus"); }
        }

        public static DateTime LastBandbreitenAnalyse
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "LastBandbreitenAnalyse"); }
            set { SetUserConfigAttributes(value, "LastBandbreitenAnalyse"); }
        }

        /// <summary>
        /// String has no parameterless constructor and fails the new() constraint of
        /// GetUserConfigAttributes, so the attribute is read directly and a missing one yields an
        /// empty string.
        /// </summary>
        public static string LastAccessType
        {
            get
            {
                string ret = string.Empty;
                var attr = UserConfig.DocumentElement.Attributes["LastAccessType"];
                if (attr != null)
                {
                    ret = attr.Value;
                }
                return ret;
            }
            // Saving goes through the shared attribute writer, which skips the file write when the
            // text is unchanged.
            set { SetUserConfigAttributes(value, "LastAccessType"); }
        }

        public static bool LastFastPathEnabled
        {
            get { return GetUserConfigAttributes<bool>(false, "LastFastPathEnabled"); }
            set { SetUserConfigAttributes(value, "LastFastPathEnabled"); }
        }

        public static long LastUpstream
        {
            get { return GetUserConfigAttributes<long>(0, "LastUpstream"); }
            set { SetUserConfigAttributes(value, "LastUpstream"); }
        }

        public static long LastDownstream
        {
            get { return GetUserConfigAttributes<long>(0, "LastDownstream"); }
            set { SetUserConfigAttributes(value, "LastDownstream"); }
        }

        public static bool StartOnWindowsStart
        {
            get { return GetUserConfigAttributes<bool>(false, "StartOnWindowsStart"); }
            set { SetUserConfigAttributes(value, "StartOnWindowsStart"); }
        }

        public static bool UsageDataReportingEnabled
        {
            get { return GetUserConfigAttributes<bool>(false, "UsageDataReportingEnabled"); }
            set { SetUserConfigAttributes(value, "UsageDataReportingEnabled"); }
        }

        public static bool ShowDeskbandOnStart
        {
            get { return GetUserConfigAttributes<bool>(false, "ShowDeskbandOnStart"); }
            set { SetUserConfigAttributes(value, "ShowDeskbandOnStart"); }
        }

        public static bool ShowProgramUpdateInfo
        {
            get { return GetUserConfigAttributes<bool>(true, "ShowProgramUpdateInfo"); }
            set { SetUserConfigAttributes(value, "ShowProgramUpdateInfo"); }
        }

        public static bool ShowFAQUpdateInfo
        {
            get { return GetUserConfigAttributes<bool>(false, "ShowFAQUpdateInfo"); }
            set { SetUserConfigAttributes(value, "ShowFAQUpdateInfo"); }
        }

        public static bool MinimizeAfterStart
        {
            get { return GetUserConfigAttributes<bool>(false, "MinimizeAfterStart"); }
            set { SetUserConfigAttributes(value, "MinimizeAfterStart"); }
        }

        public static bool ShowWarnings
        {
            get { return GetUserConfigAttributes<bool>(false, "ShowWarnings"); }
            set { SetUserConfigAttributes(value, "ShowWarnings"); }
        }

        public static bool MinimizeOnClose
        {
            get { return GetUserConfigAttributes<bool>(true, "MinimizeOnClose"); }
            set { SetUserConfigAttributes(value, "MinimizeOnClose"); }
        }

        public static bool OpenDefaultBrowserAfterStart
        {
            get { return GetUserConfigAttributes<bool>(true, "OpenDefaultBrowserAfterStart"); }
            set { SetUserConfigAttributes(value, "OpenDefaultBrowserAfterStart"); }
        }

        public static bool OpenDefaultWebsiteAfterStart
        {
            get { return GetUserConfigAttributes<bool>(true, "OpenDefaultWebsiteAfterStart"); }
            set { SetUserConfigAttributes(value, "OpenDefaultWebsiteAfterStart"); }
        }

        public static bool OpenMailProgramAfterStart
        {
            get { return GetUserConfigAttributes<bool>(false, "OpenMailProgramAfterStart"); }
            set { SetUserConfigAttributes(value, "OpenMailProgramAfterStart"); }
        }

        public static bool OpenCustomProgramAfterStart
        {
            get { return GetUserConfigAttributes<bool>(false, "OpenCustomProgramAfterStart"); }
            set { SetUserConfigAttributes(value, "OpenCustomProgramAfterStart"); }
        }

        /// <summary>
        /// Read directly for the same reason as LastAccessType, returning an empty string when no
        /// path was stored.
        /// </summary>
        public static string CustomProgramExecutionPath
        {
            get
            {
                string ret = string.Empty;
                var attr = UserConfig.DocumentElement.Attributes["CustomProgramExecutionPath"];
                if (attr != null)
                {
                    ret = attr.Value;
                }
                return ret;
            }
            set { SetUserConfigAttributes(value, "CustomProgramExecutionPath"); }
        }

        public static bool IsFirstApplicationStart
        {
            get { return GetUserConfigAttributes<bool>(false, "IsFirstApplicationStart"); }
            set { SetUserConfigAttributes(value, "IsFirstApplicationStart"); }
        }

        public static bool ShowConnectInfoHint
        {
            get { return GetUserConfigAttributes<bool>(false, "ShowConnectInfoHint"); }
            set { SetUserConfigAttributes(value, "ShowConnectInfoHint"); }
        }

        public static bool ShowPushNotifications
        {
            get { return GetUserConfigAttributes<bool>(true, "ShowPushNotifications"); }
            set { SetUserConfigAttributes(value, "ShowPushNotifications"); }
        }

        public static bool ShowInactiveNetworkDevices
        {
            get { return GetUserConfigAttributes<bool>(false, "ShowInactiveNetworkDevices"); }
            set { SetUserConfigAttributes(value, "ShowInactiveNetworkDevices"); }
        }

        public static bool ShowHotSpotAvailableNotification
        {
            get { return GetUserConfigAttributes<bool>(true, "ShowHotSpotAvailableNotification"); }
            set { SetUserConfigAttributes(value, "ShowHotSpotAvailableNotification"); }
        }

        /// <summary>
        /// Defaults to 7 when no attribute is stored. The number is returned as stored, with no
        /// range check.
        /// </summary>
        public static uint UpdateNextLoadInterval
        {
            get { return GetUserConfigAttributes<uint>(7, "UpdateNextLoadInterval"); }
            set { SetUserConfigAttributes(value, "UpdateNextLoadInterval"); }
        }

        /// <summary>
        /// Same binary-file scheme as MiniNMWndPlacement, using GuiWndPlacement as the setting name
        /// in the file name.
        /// </summary>
        public static WINDOWPLACEMENTWrapper GuiWndPlacement
        {
            get
            {
                byte[] settings = GetUserConfigData("GuiWndPlacement");
                if (settings != null)
                    return ByteArrayToObject(settings) as WINDOWPLACEMENTWrapper;

                return null;
            }
            set
            {
                if (value != null)
                    SetUserConfigData(ObjectToByteArray(value), "GuiWndPlacement");
                else
                    SetUserConfigData(null, "GuiWndPlacement");
            }
        }

        public static DateTime LasobleNorUpdateCheck
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "LasobleNorUpdateCheck"); }
            set { SetUserConfigAttributes(value, "LasobleNorUpdateCheck"); }
        }

        /// <summary>
        /// An unknown or differently cased member name in the attribute falls back to MainView,
        /// because Enum.IsDefined checks the exact name first.
        /// </summary>
        public static StartAppMode StartAppMode
        {
            get { return GetUserConfigAttributes(StartAppMode.MainView, "StartAppMode"); }
            set { SetUserConfigAttributes(value, "StartAppMode"); }
        }
        public static StartAppState StartAppState
        {
            get { return GetUserConfigAttributes(StartAppState.MainView, "StartAppState"); }
            set { SetUserConfigAttributes(value, "StartAppState"); }
        }
        public static bool StartAppMenu
        {
            get { return GetUserConfigAttributes(true, "StartAppMenu"); }
            set { SetUserConfigAttributes(value, "StartAppMenu"); }
        }

        public static ScanMode ServiceScanMode
        {
            get { return GetUserConfigAttributes(ScanMode.medium, "ServiceScanMode"); }
            set { SetUserConfigAttributes(value, "ServiceScanMode"); }
        }

        public static StatusViewMode StatusViewMode
        {
            get { return GetUserConfigAttributes(StatusViewMode.Main, "StatusViewMode"); }
            set { SetUserConfigAttributes(value, "StatusViewMode"); }
        }

        public static DateTime LastProgramUsedDorroLor
        {
            get { return GetUserConfigAttributes(DateTime.MinValue, "LastProgramUsedDorroLor"); }
            set { SetUserConfigAttributes(value, "LastProgramUsedDorroLor"); }
        }

        public static DateTime LastalvoZoOnline
        {
            get { return GetUserConfigAttributes(DateTime.MinValue, "LastalvoZoOnline"); }
            set { SetUserConfigAttributes(value, "LastalvoZoOnline"); }
        }

        public static bool AutoLoginTalvoZo
        {
            get { return GetUserConfigAttributes<bool>(false, "AutoLoginTalvoZo"); }
            set { SetUserConfigAttributes(value, "AutoLoginTalvoZo"); }
        }

        public static bool AutoLoginObleNor
        {
            get { return GetUserConfigAttributes<bool>(false, "AutoLoginObleNor"); }
            set { SetUserConfigAttributes(value, "AutoLoginObleNor"); }
        }

        public static bool AutoLoginHotSpotPass
        {
            get { return GetUserConfigAttributes<bool>(false, "AutoLoginHotSpotPass"); }
            set { SetUserConfigAttributes(value, "AutoLoginHotSpotPass"); }
        }

        public static StandardHotSpots StandardHotSpot
        {
            get { return GetUserConfigAttributes(StandardHotSpots.HotSpotPass, "StandardHotSpot"); }
            set { SetUserConfigAttributes(value, "StandardHotSpot"); }
        }

        public static bool HS_Using_Enabled
        {
            get { return GetUserConfigAttributes<bool>(false, "HS_Using_Enabled"); }
            set { SetUserConfigAttributes(value, "HS_Using_Enabled"); }
        }

        public static bool HS_Auto_Connect_Enabled
        {
            get { return GetUserConfigAttributes<bool>(false, "HS_Auto_Connect_Enabled"); }
            set { SetUserConfigAttributes(value, "HS_Auto_Connect_Enabled"); }
        }

        public static bool HS_AGB_accepted
        {
            get { return GetUserConfigAttributes<bool>(false, "HS_AGB_accepted"); }
            set { SetUserConfigAttributes(value, "HS_AGB_accepted"); }
        }

        public static bool Notif_StartupOnline
        {
            get { return GetUserConfigAttributes<bool>(true, "Notif_StartupOnline"); }
            set { SetUserConfigAttributes(value, "Notif_StartupOnline"); }
        }

        public static DateTime Notif_HotSpotWithCredBlockedUntil
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "Notif_HotSpotWithCredBlockedUntil"); }
            set { SetUserConfigAttributes(value, "Notif_HotSpotWithCredBlockedUntil"); }
        }

        public static DateTime Notif_HotSpotWithoutCredBlockedUntil
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "Notif_HotSpotWithoutCredBlockedUntil"); }
            set { SetUserConfigAttributes(value, "Notif_HotSpotWithoutCredBlockedUntil"); }
        }

        public static DateTime Notif_HotSpotAutologinBlockedUntil
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "Notif_HotSpotAutologinBlockedUntil"); }
            set { SetUserConfigAttributes(value, "Notif_HotSpotAutologinBlockedUntil"); }
        }

        public static DateTime Notif_UpdateAvailableBlockedUntil
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "Notif_UpdateAvailableBlockedUntil"); }
            set { SetUserConfigAttributes(value, "Notif_UpdateAvailableBlockedUntil"); }
        }

        public static DateTime Notif_BrirenixFreeBlockedUntil
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "Notif_BrirenixFreeBlockedUntil"); }
            set { SetUserConfigAttributes(value, "Notif_BrirenixFreeBlockedUntil"); }
        }

        public static bool HotSpotDataChanged
        {
            get { return GetUserConfigAttributes<bool>(false, "HotSpotDataChanged"); }
            set { SetUserConfigAttributes(value, "HotSpotDataChanged"); }
        }

        public static bool Mbn_Auto_Connect_Enabled
        {
            get { return GetUserConfigAttributes<bool>(false, "Mbn_Auto_Connect_Enabled"); }
            set { SetUserConfigAttributes(value, "Mbn_Auto_Connect_Enabled"); }
        }

        public static bool HotSpotSettingsAutoUpdate
        {
            get { return GetUserConfigAttributes<bool>(true, "HotSpotSettingsAutoUpdate"); }
            set { SetUserConfigAttributes(value, "HotSpotSettingsAutoUpdate"); }
        }

        public static bool HotSpotSettingsWantRoamingpartners
        {
            get { return GetUserConfigAttributes<bool>(false, "HotSpotSettingsWantRoamingpartners"); }
            set { SetUserConfigAttributes(value, "HotSpotSettingsWantRoamingpartners"); }
        }

        /// <summary>
        /// Country codes are kept in a single comma-separated attribute instead of child elements.
        /// </summary>
        public static string[] HotSpotSettingsCountrySelection
        {
            get
            {
                string values = null;

                var attr = UserConfig.DocumentElement.Attributes["HotSpotSettingsCountrySelection"];
                if (attr != null)
                {
                    values = attr.Value;
                }

                // A missing attribute and an empty one both read as null, never as an empty array.
                if (String.IsNullOrEmpty(values))
                    return null;
                else
                    return values.Split(',');
            }
            set
            {
                // Null and empty arrays are both stored as an empty string, which the getter turns
                // back into null.
                if (value == null || value.Length == 0)
                {
                    SetUserConfigAttributes(string.Empty, "HotSpotSettingsCountrySelection");
                    return;
                }

                // Entries are joined with commas, e.g. {"DE","AT"} is stored as DE,AT and split
                // back into two entries. An entry that itself contains a comma comes back as
                // several entries.
                SetUserConfigAttributes(String.Join(",", value), "HotSpotSettingsCountrySelection");
            }
        }

        public static DateTime HotSpotSettingsLastUpdateCheck
        {
            get { return GetUserConfigAttributes<DateTime>(DateTime.MinValue, "HotSpotSettingsLastUpdateCheck"); }
            set { SetUserConfigAttributes(value, "HotSpotSettingsLastUpdateCheck"); }
        }

        /// <summary>
        /// Defaults to 30 when absent, and goes through the label constant rather than a repeated
        /// literal.
        /// </summary>
        public static uint HSDBUpdateNextLoadInterval
        {
            get { return GetUserConfigAttributes<uint>(30, labelHSDBUpdateNextLoadInterval); }
            set { SetUserConfigAttributes(value, labelHSDBUpdateNextLoadInterval); }
        }

        #endregion

        #region VisualStates

        /// <summary>
        /// Serialized visual state for the connection page, stored as its own .dat file. A null
        /// assignment resets it in storage.
        /// </summary>
        public static VisualStateConnCnfNetw2 VisualStateConnCnfNetw2
        {
            get
            {
                byte[] config = GetUserConfigData("VisualStateConnCnfNetw2");
                if (config != null)
                    return ByteArrayToObject(config) as VisualStateConnCnfNetw2;

                return null;
            }
            set
            {
                if (value != null)
                    SetUserConfigData(ObjectToByteArray(value), "VisualStateConnCnfNetw2");
                else
                    SetUserConfigData(null, "VisualStateConnCnfNetw2"); // reset
            }
        }
        /// <summary>
        /// The cast targets an interface, so any deserialized object implementing
        /// IVisualStateNetworkOverview is returned.
        /// </summary>
        public static IVisualStateNetworkOverview VisualStateNetworkOverview
        {
            get
            {
                byte[] config = GetUserConfigData("VisualStateNetworkOverview");
                if (config != null)
                    return ByteArrayToObject(config) as IVisualStateNetworkOverview;

                return null;
            }
            set
            {
                if (value != null)
                    SetUserConfigData(ObjectToByteArray(value), "VisualStateNetworkOverview");
                else
                    SetUserConfigData(null, "VisualStateNetworkOverview"); // reset
            }
        }

        /// <summary>
        /// Follows the same scheme as the other visual states: absent, unreadable or mistyped data
        /// reads as null.
        /// </summary>
        public static VisualStateShares VisualStateShares
        {
            get
            {
                byte[] settings = GetUserConfigData("VisualStateShares");
                if (settings != null)
                {
                    return ByteArrayToObject(settings) as VisualStateShares;
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    SetUserConfigData(ObjectToByteArray(value), "VisualStateShares");
                }
                else
                {
                    SetUserConfigData(null, "VisualStateShares");
                }
            }
        }

        #endregion


        #region Private Helpers
        /// <summary>
        /// Returns defaultValue unless the document element holds an attribute with this name. Enum
        /// types are parsed by member name, and all other types are converted with
        /// Convert.ChangeType, whose exceptions reach the caller.
        /// </summary>
        private static T GetUserConfigAttributes<T>(T defaultValue, string name)
            where T : IConvertible, new()
        {
            T retval = defaultValue;

            var attr = UserConfig.DocumentElement.Attributes[name];
            if (attr != null)
            {
                if (typeof(T).IsEnum)
                {
                    // Enum.IsDefined compares the stored name exactly, so a name of different case
                    // or an unknown name keeps the default even though the parse below would
                    // ignore case.
                    if (Enum.IsDefined(typeof(T), attr.Value))
                    {
                        retval = (T)Enum.Parse(typeof(T), attr.Value, true);
                    }
                }
                else 
                    retval = (T)Convert.ChangeType(attr.Value, typeof(T));
            }
            return retval;
        }

        /// <summary>
        /// Writes value.ToString() as an attribute and saves the document only when something
        /// changed. Every exception is swallowed, including one from a null value, so the caller
        /// never learns of a failed write.
        /// </summary>
        private static void SetUserConfigAttributes(object value, string name)
        {
            try
            {
                bool wasWritten = false;
                // On an XmlDocument, a bare name matches only the root element, so this finds the
                // document element when it is named LastUsedPages.
                XmlElement lastUsedPagesPath = UserConfig.SelectSingleNode("LastUsedPages") as XmlElement;
                if (lastUsedPagesPath != null)
                {
                    var attr = UserConfig.DocumentElement.Attributes[name];
                    if (attr != null)
                    {
                        // Comparing the stored text with the new text avoids rewriting the file.
                        // For example, setting MinimizeOnClose to true when the attribute already
                        // reads True saves nothing.
                        if (!attr.Value.Equals(value.ToString()))
                        {
                            lastUsedPagesPath.SetAttribute(name, value.ToString());
                            wasWritten = true;
                        }
                    }
                    else
                    {
                        lastUsedPagesPath.SetAttribute(name, value.ToString());
                        wasWritten = true;
                    }
                }
                else
                {
                    // Without a LastUsedPages root, the attribute goes onto whatever document
                    // element exists. A new LastUsedPages root is created only when the document
                    // has no root at all.
                    lastUsedPagesPath = UserConfig.DocumentElement ?? (XmlElement)UserConfig.AppendChild(UserConfig.CreateElement("LastUsedPages"));
                    lastUsedPagesPath.SetAttribute(name, value.ToString());
                    wasWritten = true;
                }

                // The whole XML document is written at once, so every attribute changed so far is
                // saved together.
                if (wasWritten)
                    // write the configuration data                
                    ELBERENCoreStorage.WriteUser2Configuration(NormalizedUserName, ConfigName);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Store binary data into a separat user file
        /// </summary>
        /// <param name="binaryData">a data stream (i.e. by using serialization)</param>
        /// <param name="name">name of this setting</param>
        public static void SetUserConfigData(byte[] binaryData, string name)
        {
            try
            {
                // The file name joins setting name and normalized user name, e.g. GuiWndPlacement
                // for user Ab.Cd becomes GuiWndPlacementuser_ab_cd.dat in ProgramData.
                ELBERENCoreStorage.WriteData(ELBERENStorageLocation.ProgramData, name + NormalizedUserName + ".dat", binaryData);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Read binary data into a separat user file
        /// </summary>
        /// <param name="name">name of this setting</param>
        public static byte[] GetUserConfigData(string name)
        {
            try
            {
                // Must match the name built in SetUserConfigData, or data written there is not
                // found here.
                string fileName = name + NormalizedUserName + ".dat";

                // Before reading, a file saved under the raw user-name spelling is moved to the
                // normalized name, but only for user names that contain a dot.
                if (File4UserNameMigration)
                {
                    // The old name keeps the raw user name, e.g. GuiWndPlacementuser_Ab.Cd.dat,
                    // and is computed only if the new file is missing.
                    GetOldName GetOldFilename = () => name + "user_" + System.Environment.UserName + ".dat";
                    RepairFile(ELBERENStorageLocation.ProgramData, fileName, GetOldFilename);
                }

                return ELBERENCoreStorage.ReadData(ELBERENStorageLocation.ProgramData, fileName);
            }
            catch (Exception) { }

            // Any exception during migration or reading yields null, which every caller treats
            // like an absent setting.
            return null;
        }

        /// <summary>
        /// Returns true after the user file is cleared and replaced by defaults. Any storage
        /// exception makes it return false, and the cache may then still hold the old document.
        /// </summary>
        public static bool Reset()
        {
            try
            {
                // Storage builds the user's configuration file name from the normalized user name.
                string userFilename = ELBERENCoreStorage.GetConfigFilename(NormalizedUserName);
                // Writes a null document over the user file.
                ELBERENCoreStorage.WriteDocument(ELBERENStorageLocation.ProgramData, userFilename, null);
                // the cached documents go back to the defaults, so no old setting is read or saved again
                _UserConfig = ELBERENCoreStorage.GetDefaultConfiguration(ConfigName);
                // The defaults are saved as the user's configuration right away, so file and cache
                // agree.
                ELBERENCoreStorage.WriteUser2Configuration(NormalizedUserName, _UserConfig, ConfigName);
                return true;
            }
            catch (Exception) { }

            return false;
        }

        #endregion

        #region Configuration interface

        /// <summary>
        /// Cached document. It is null until the first read of UserConfig, after Reset loads
        /// defaults, or after null is assigned.
        /// </summary>
        static private XmlDocument _UserConfig;

        /// <summary>
        /// Every scalar setting and the page stack read and modify this one instance, so their
        /// changes accumulate in memory until a save writes the whole document.
        /// </summary>
        public static XmlDocument UserConfig
        {
            get
            {
                if (_UserConfig != null)
                {
                    return _UserConfig;
                }

                // Migration runs before loading so a file under the old name is picked up.
                // Exceptions from the move are not caught here and reach the first caller of
                // UserConfig.
                RepairFile();
                _UserConfig = ELBERENCoreStorage.GetUser2Configuration(NormalizedUserName, ConfigName);
                return _UserConfig;
            }
            // Assigning null first saves the configuration through storage and then clears the
            // cache, so the next read reloads it from the file. A non-null document only replaces
            // the cache and is not saved here.
            set
            {
                // in case of null as parameter try reset...
                if (value == null)
                    // write the configuration data                
                    ELBERENCoreStorage.WriteUser2Configuration(NormalizedUserName, ConfigName);

                _UserConfig = value;
            }
        }
        #endregion

        /// <summary>
        /// Calls to this method are removed at compile time unless the DEBUG_OUT symbol is defined
        /// where they are made.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private static void Debugout(string str)
        {
            OutputHelper.WriteLine("ConfigUser: " + str);
        }

        #region Serialization
        /// <summary>
        /// Serializes any object marked serializable into a byte array. Any failure returns null,
        /// and the setters pass that null on to storage.
        /// </summary>
        public static byte[] ObjectToByteArray(object _Object)
        {
            try
            {
                MemoryStream _MemoryStream = new MemoryStream();
                BinaryFormatter _BinaryFormatter = new BinaryFormatter();
                _BinaryFormatter.Serialize(_MemoryStream, _Object);
                return _MemoryStream.ToArray();
            }
            catch (Exception)
            { }

            return null;
        }

        /// <summary>
        /// Inverse of ObjectToByteArray. Null input, corrupt bytes or a type that can no longer be
        /// loaded all yield null instead of an exception.
        /// </summary>
        public static object ByteArrayToObject(byte[] value)
        {
            if (value == null)
                return null;

            try
            {
                MemoryStream _MemoryStream = new MemoryStream(value);
                BinaryFormatter _BinaryFormatter = new BinaryFormatter();
                // Rewinds the stream explicitly so deserialization starts at the first byte.
                _MemoryStream.Position = 0;
                return _BinaryFormatter.Deserialize(_MemoryStream);
            }
            catch (Exception)
            { }

            return null;
        }
        #endregion

        #region User Migration

        /// <summary>
        /// Null means not yet computed, so the user-name check runs once and later reads use the
        /// cached answer.
        /// </summary>
        private static bool? _File4UserNameMigration;
        private static bool File4UserNameMigration
        {
            get
            {
                // Only user names containing a dot are checked, since their old and normalized
                // file names differ by the dot replacement.
                if (_File4UserNameMigration == null)
                    _File4UserNameMigration = System.Environment.UserName.Contains(".");

                return (bool)_File4UserNameMigration;
            }
            set
            {
                _File4UserNameMigration = value;
            }
        }
        private static string _NormalizedUserName;
        /// <summary>
        /// Computed once per process, e.g. user Ab.Cd gives user_ab_cd: lowercased, dots turned
        /// into underscores, trimmed. Every file name and configuration lookup in the class depends
        /// on it.
        /// </summary>
        private static string NormalizedUserName
        {
            get
            {
                if (_NormalizedUserName == null)
                {
                    _NormalizedUserName = "user_" + System.Environment.UserName.ToLower();
                    _NormalizedUserName = _NormalizedUserName.Replace('.', '_');
                    _NormalizedUserName = _NormalizedUserName.Trim();
                }

                return _NormalizedUserName;
            }
        }

        /// <summary>
        /// Lets callers supply the old file name lazily, so it is built only when migration
        /// actually needs it.
        /// </summary>
        internal delegate string GetOldName();

        /// <summary>
        /// Migrates the main XML configuration file, whose old name is derived from user_ plus the
        /// raw user name by the same storage naming rule.
        /// </summary>
        public static void RepairFile()
        {
            if (File4UserNameMigration)
            {
                string fileName = ELBERENCoreStorage.GetConfigFilename(NormalizedUserName);
                GetOldName GetOldFilename = () => ELBERENCoreStorage.GetConfigFilename("user_" + System.Environment.UserName);
                RepairFile(ELBERENStorageLocation.ProgramData, fileName, GetOldFilename);
            }
        }

        /// <summary>
        /// Check if the a required file exist, if not check for an expired file name and migrate it
        /// </summary>
        /// <param name="location">The location type of the file (e.g. ApplicationData, LocalApplicationData)</param>
        /// <param name="fileName">the name of the file</param>
        /// <param name="GetOldFilename">a delegate of methode (e.g lambda methode) to get the old filename if we need it</param>
        /// <returns>true if file was converted/migrated</returns>
        internal static bool RepairFile(ELBERENStorageLocation location, string fileName, GetOldName GetOldFilename)
        {
            // Stays false unless a file is actually moved.
            bool result = false;

            string fullFileName = ELBERENCoreStorage.MapLocationToPath(location, fileName);
            // Migration runs only when the target file is missing, so an existing file under the
            // new name is never overwritten.
            if (!File.Exists(fullFileName))
            {
                // The delegate is invoked only here, after the new file was found missing.
                string oldFileName = ELBERENCoreStorage.MapLocationToPath(location, GetOldFilename());

                if (File.Exists(oldFileName))
                {
                    // File.Move renames the old file in place. Any exception it throws, e.g. for a
                    // locked file, propagates to the caller.
                    File.Move(oldFileName, fullFileName);
                    result = true;
                }
            }

            // True tells the caller that the file now at fileName was migrated from the old name.
            return result;
        }
        #endregion

    }
}
