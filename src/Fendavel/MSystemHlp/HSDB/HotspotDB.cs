using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;

namespace Fendavel.MSystemHlp.HSDB
{
    /// <summary>
    /// The hotspot database: the public WLAN hotspots (name, address, country, provider, SSID,
    /// coordinates) and the SSIDs of the providers whose login the program handles. It lives in
    /// the data folder (hsdb\hsdb.ini, hsdb\hotspots.xml) and is updated from the update server.
    /// Open loads the hotspots of the chosen countries; the searches run on that selection.
    /// </summary>
    public static class HotspotDB
    {
        public enum HSDBState
        {
            NotInitialized,
            /// <summary>Initialized, database closed.</summary>
            Ready,
            Open,
            /// <summary>Downloading the new database.</summary>
            Working,
            /// <summary>Asking the server for the version of its database.</summary>
            CheckForUpdate,
            /// <summary>Installing the new database.</summary>
            CheckHotSpotNews,
            /// <summary>No country is chosen, or the chosen ones hold no hotspot.</summary>
            INVALID_COUNTRY_SELECTION,
            /// <summary>There is no database in the data folder.</summary>
            NO_DATABASE,
            UPDATE_FAILED,
        }

        /// <summary>How the login of a provider's hotspots works.</summary>
        public enum HotspotAuthenticationProtocol
        {
            /// <summary>WISPr login by the program.</summary>
            Whispr,
            /// <summary>Login by the user on the provider's web page.</summary>
            Manual,
            /// <summary>The providers of level A (own network).</summary>
            LEVELA,
            /// <summary>The providers of level B (partner networks).</summary>
            LEVELB,
        }

        public class UpdateResultEventArgs : EventArgs
        {
            public UpdateResultEventArgs(SystemErrorCodes errorCode, bool updateAvailable, uint nextLoad)
            {
                ErrorCode = errorCode;
                UpdateAvailable = updateAvailable;
                NextLoad = nextLoad;
            }

            public SystemErrorCodes ErrorCode { get; private set; }

            /// <summary>A newer database was found and installed.</summary>
            public bool UpdateAvailable { get; private set; }

            /// <summary>Days until the next update check (as the server asks).</summary>
            public uint NextLoad { get; private set; }
        }

        public delegate void UpdateResultEventHandler(object sender, UpdateResultEventArgs e);

        public class AutocompletionSearchCompleteEventArgs : EventArgs
        {
            public AutocompletionSearchCompleteEventArgs(SystemErrorCodes errorCode, string searchMask, List<string> complList)
            {
                ErrorCode = errorCode;
                SearchMask = searchMask;
                ComplList = complList;
            }

            public SystemErrorCodes ErrorCode { get; private set; }
            public string SearchMask { get; private set; }
            public List<string> ComplList { get; private set; }
        }

        public delegate void AutocompletionSearchCompleteEventHandler(object sender, AutocompletionSearchCompleteEventArgs e);

        public static event UpdateResultEventHandler UpdateResult;

        public static event AutocompletionSearchCompleteEventHandler AutocompletionResult;

        internal const string IniFileName = "hsdb.ini";
        internal const string DataFileName = "hotspots.xml";
        internal const string TableName = "hotspot";
        private const string RegKey = @"SOFTWARE\Example Corp\Online Manager";
        private const string RegValueUpdateUrl = "ServerHSDBURL";
        private const string DefaultUpdateUrl = "http://www.updates.example/online_manager_2/hsdb/";

        private static readonly object _lock = new object();
        private static DataTable _selection;
        private static volatile HSDBState _state = HSDBState.NotInitialized;
        private static int _autocompletionRequest;

        /// <summary>The folder of the database (hsdb in the data folder).</summary>
        public static string DataFolder
        {
            get { return Path.Combine(Config.AppDataBaseFolder, "hsdb"); }
        }

        public static HSDBState CurrentState
        {
            get { return _state; }
        }

        public static bool IsInit
        {
            get { return _state != HSDBState.NotInitialized; }
        }

        public static bool IsOpen
        {
            get { return _selection != null; }
        }

        private static bool IsUpdating
        {
            get { return _state == HSDBState.Working || _state == HSDBState.CheckForUpdate || _state == HSDBState.CheckHotSpotNews; }
        }

        /// <summary>Makes the database usable: ERROR_SUCCESS, or ERROR_FILE_NOT_FOUND when it has not been downloaded yet.</summary>
        public static SystemErrorCodes Init()
        {
            lock (_lock)
            {
                if (IsUpdating)
                    return SystemErrorCodes.HSDB_OTHER_PROCESS_ACTIVE;
                if (!File.Exists(Path.Combine(DataFolder, DataFileName)))
                {
                    _state = HSDBState.NO_DATABASE;
                    return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
                }
                if (_state == HSDBState.NotInitialized || _state == HSDBState.NO_DATABASE)
                    _state = HSDBState.Ready;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
        }

        /// <summary>
        /// Loads the hotspots of the countries (ISO 3166 alpha-2 codes), with the roaming partners'
        /// hotspots when roaming. HSDB_NO_HOTSPOTS / ERROR_INVALID_PARAMETER as ValidateCountrySelection.
        /// </summary>
        public static SystemErrorCodes Open(string[] countries, bool roaming)
        {
            lock (_lock)
            {
                if (IsUpdating)
                    return SystemErrorCodes.HSDB_OTHER_PROCESS_ACTIVE;
                if (_state == HSDBState.NotInitialized || _state == HSDBState.NO_DATABASE)
                    return SystemErrorCodes.ERROR_INVALID_STATE;
                DataTable selection;
                SystemErrorCodes rc = Select(countries, roaming, out selection);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    if (rc == SystemErrorCodes.HSDB_NO_HOTSPOTS || rc == SystemErrorCodes.ERROR_INVALID_PARAMETER)
                        _state = HSDBState.INVALID_COUNTRY_SELECTION;
                    return rc;
                }
                _selection = selection;
                _state = HSDBState.Open;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
        }

        public static SystemErrorCodes Close()
        {
            lock (_lock)
            {
                _selection = null;
                if (_state == HSDBState.Open || _state == HSDBState.INVALID_COUNTRY_SELECTION)
                    _state = HSDBState.Ready;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
        }

        /// <summary>
        /// Whether the countries hold any hotspot: ERROR_SUCCESS, HSDB_NO_HOTSPOTS, or
        /// ERROR_INVALID_PARAMETER when no country is given.
        /// </summary>
        public static SystemErrorCodes ValidateCountrySelection(string[] countries, bool roaming)
        {
            DataTable selection;
            SystemErrorCodes rc = Select(countries, roaming, out selection);
            lock (_lock)
            {
                if (rc == SystemErrorCodes.HSDB_NO_HOTSPOTS || rc == SystemErrorCodes.ERROR_INVALID_PARAMETER)
                    _state = HSDBState.INVALID_COUNTRY_SELECTION;
                else if (rc == SystemErrorCodes.ERROR_SUCCESS && _state == HSDBState.INVALID_COUNTRY_SELECTION)
                    _state = _selection != null ? HSDBState.Open : HSDBState.Ready;
            }
            return rc;
        }

        private static SystemErrorCodes Select(string[] countries, bool roaming, out DataTable selection)
        {
            selection = null;
            if (countries == null || countries.Length == 0)
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            DataTable all;
            SystemErrorCodes rc = LoadTable(Path.Combine(DataFolder, DataFileName), out all);
            if (rc != SystemErrorCodes.ERROR_SUCCESS)
                return rc;
            HashSet<string> wanted = new HashSet<string>(countries.Where(c => !string.IsNullOrEmpty(c)), StringComparer.OrdinalIgnoreCase);
            selection = all.Clone();
            foreach (DataRow row in all.Rows)
            {
                bool isRoaming = row["hotspot_Roaming"] is bool && (bool)row["hotspot_Roaming"];
                if (wanted.Contains(row["hotspot_Country"] as string ?? string.Empty) && (roaming || !isRoaming))
                    selection.ImportRow(row);
            }
            return selection.Rows.Count == 0 ? SystemErrorCodes.HSDB_NO_HOTSPOTS : SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>Reads the hotspot table of a database file (a DataSet XML with its schema).</summary>
        internal static SystemErrorCodes LoadTable(string path, out DataTable table)
        {
            table = null;
            if (!File.Exists(path))
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            try
            {
                DataSet set = new DataSet();
                set.ReadXml(path, XmlReadMode.ReadSchema);
                if (!set.Tables.Contains(TableName))
                    return SystemErrorCodes.ERROR_INVALID_DATA;
                table = set.Tables[TableName];
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (System.Xml.XmlException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
        }

        /// <summary>The open hotspots whose name, street, postal code or city contain text (ignoring case).</summary>
        public static SystemErrorCodes SearchHotspot(string text, out DataTable result)
        {
            result = null;
            DataTable selection = _selection;
            if (selection == null)
                return SystemErrorCodes.ERROR_INVALID_STATE;
            string needle = (text ?? string.Empty).Trim();
            result = selection.Clone();
            foreach (DataRow row in selection.Rows)
            {
                foreach (string column in new[] { "hotspot_Name", "hotspot_Street", "hotspot_Zip", "hotspot_City" })
                {
                    string value = row[column] as string;
                    if (value != null && value.IndexOf(needle, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        result.ImportRow(row);
                        break;
                    }
                }
            }
            return result.Rows.Count == 0 ? SystemErrorCodes.HSDB_NO_HOTSPOTS : SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// The open hotspots within distanceKm of the place, nearest first, with their distance in
        /// the column hotspot_Distance (km).
        /// </summary>
        public static SystemErrorCodes SearchHotspot(LocationCoord place, double distanceKm, out DataTable result)
        {
            result = null;
            DataTable selection = _selection;
            if (selection == null)
                return SystemErrorCodes.ERROR_INVALID_STATE;
            if (place == null || !place.ContainsValidCoords())
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            result = selection.Clone();
            result.Columns.Add("hotspot_Distance", typeof(double));
            foreach (DataRow row in selection.Rows)
            {
                LocationCoord coord = CoordOf(row);
                if (coord == null || !coord.ContainsValidCoords())
                    continue;
                double distance = place.DistanceKm(coord);
                if (distance > distanceKm)
                    continue;
                DataRow copy = result.NewRow();
                foreach (DataColumn column in selection.Columns)
                    copy[column.ColumnName] = row[column];
                copy["hotspot_Distance"] = Math.Round(distance, 2);
                result.Rows.Add(copy);
            }
            result.DefaultView.Sort = "hotspot_Distance ASC";
            result = result.DefaultView.ToTable();
            return result.Rows.Count == 0 ? SystemErrorCodes.HSDB_NO_HOTSPOTS : SystemErrorCodes.ERROR_SUCCESS;
        }

        private static LocationCoord CoordOf(DataRow row)
        {
            try
            {
                return new LocationCoord(
                    Convert.ToInt32(row["hotspot_Latitude_deg"]), Convert.ToInt32(row["hotspot_Latitude_min"]), Convert.ToInt32(row["hotspot_Latitude_sec"]),
                    Convert.ToInt32(row["hotspot_Longitude_deg"]), Convert.ToInt32(row["hotspot_Longitude_min"]), Convert.ToInt32(row["hotspot_Longitude_sec"]));
            }
            catch (InvalidCastException)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks in the background for city and hotspot names of the open selection that start
        /// with searchMask (at most limit, sorted); AutocompletionResult brings them. A search
        /// started later makes an earlier one stop.
        /// </summary>
        public static void StartAutocompletionSearch(string searchMask, int limit)
        {
            int request = Interlocked.Increment(ref _autocompletionRequest);
            DataTable selection = _selection;
            ThreadPool.QueueUserWorkItem(state =>
            {
                SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;
                List<string> found = new List<string>();
                if (selection == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_STATE;
                }
                else if (!string.IsNullOrEmpty(searchMask))
                {
                    SortedSet<string> names = new SortedSet<string>(StringComparer.CurrentCultureIgnoreCase);
                    foreach (DataRow row in selection.Rows)
                    {
                        if (request != _autocompletionRequest)
                            return;
                        foreach (string column in new[] { "hotspot_City", "hotspot_Name" })
                        {
                            string value = row[column] as string;
                            if (value != null && value.StartsWith(searchMask, StringComparison.CurrentCultureIgnoreCase))
                                names.Add(value);
                        }
                    }
                    found.AddRange(names.Take(limit > 0 ? limit : int.MaxValue));
                }
                if (request != _autocompletionRequest)
                    return;
                AutocompletionSearchCompleteEventHandler handler = AutocompletionResult;
                if (handler != null)
                    handler(null, new AutocompletionSearchCompleteEventArgs(rc, searchMask, found));
            });
        }

        /// <summary>
        /// Asks the update server (registry value ServerHSDBURL, else the default address) for its
        /// database in the background: hsdb.ini first, and when its Version is newer than ours,
        /// hotspots.xml; both then replace the local files. UpdateResult tells the outcome.
        /// HSDB_OTHER_PROCESS_ACTIVE while the database is open or an update runs.
        /// </summary>
        public static SystemErrorCodes StartUpdate()
        {
            lock (_lock)
            {
                if (IsUpdating || _selection != null)
                    return SystemErrorCodes.HSDB_OTHER_PROCESS_ACTIVE;
                _state = HSDBState.CheckForUpdate;
            }
            string baseUrl = null;
            if (RegistryHelper.GetValueHKLM(RegKey, RegValueUpdateUrl, DefaultUpdateUrl, ref baseUrl) != RegistryError.NoError || string.IsNullOrEmpty(baseUrl))
                baseUrl = DefaultUpdateUrl;
            if (!baseUrl.EndsWith("/", StringComparison.Ordinal))
                baseUrl += "/";
            Thread worker = new Thread(() => RunUpdate(baseUrl));
            worker.IsBackground = true;
            worker.Name = "HotspotDB update";
            worker.Start();
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        private static void RunUpdate(string baseUrl)
        {
            SystemErrorCodes rc;
            bool updated = false;
            uint nextLoad = 0;
            string temp = Path.Combine(DataFolder, "update");
            try
            {
                using (FileRequest request = new FileRequest())
                {
                    rc = request.SyncDownloadFile(baseUrl + IniFileName, temp, IniFileName, "HotspotDB", null, 30, null, false);
                }
                if (rc == SystemErrorCodes.ERROR_SUCCESS)
                {
                    string newIni = Path.Combine(temp, IniFileName);
                    string oldIni = Path.Combine(DataFolder, IniFileName);
                    nextLoad = ReadUInt(newIni, "NextLoad");
                    bool haveData = File.Exists(Path.Combine(DataFolder, DataFileName));
                    if (!haveData || ReadUInt(newIni, "Version") > ReadUInt(oldIni, "Version"))
                    {
                        _state = HSDBState.Working;
                        using (FileRequest request = new FileRequest())
                        {
                            rc = request.SyncDownloadFile(baseUrl + DataFileName, temp, DataFileName, "HotspotDB", null, 60, null, false);
                        }
                        DataTable check;
                        if (rc == SystemErrorCodes.ERROR_SUCCESS)
                            rc = LoadTable(Path.Combine(temp, DataFileName), out check);
                        if (rc == SystemErrorCodes.ERROR_SUCCESS)
                        {
                            _state = HSDBState.CheckHotSpotNews;
                            File.Copy(Path.Combine(temp, DataFileName), Path.Combine(DataFolder, DataFileName), true);
                            File.Copy(newIni, oldIni, true);
                            updated = true;
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                OutputHelper.WriteLine("HotspotDB update: " + ex.Message);
                rc = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
            catch (UnauthorizedAccessException)
            {
                rc = SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            finally
            {
                FileHelper.DeleteDirectory(temp);
            }
            lock (_lock)
            {
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    _state = HSDBState.UPDATE_FAILED;
                else
                    _state = File.Exists(Path.Combine(DataFolder, DataFileName)) ? HSDBState.Ready : HSDBState.NO_DATABASE;
            }
            UpdateResultEventHandler handler = UpdateResult;
            if (handler != null)
                handler(null, new UpdateResultEventArgs(rc, updated, nextLoad));
        }

        private static uint ReadUInt(string iniFile, string key)
        {
            uint value;
            return uint.TryParse(IniFileHandler.FindValueInAnySection(key, iniFile), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>The SSIDs of the hotspot providers, by login protocol ([SSID_&lt;protocol&gt;] of hsdb.ini: provider=ssid1,ssid2).</summary>
        public static class SSIDList
        {
            /// <summary>ssids gets provider -> its SSIDs; ERROR_NOT_FOUND when the database names none for the protocol.</summary>
            public static SystemErrorCodes Search(HotspotAuthenticationProtocol protocol, out Dictionary<string, List<string>> ssids)
            {
                ssids = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                string ini = Path.Combine(DataFolder, IniFileName);
                if (!File.Exists(ini))
                    return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
                foreach (KeyValuePair<string, string> entry in IniFileHandler.GetSection("SSID_" + protocol, ini))
                {
                    List<string> list = entry.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                    ssids[entry.Key] = list;
                }
                return ssids.Count == 0 ? SystemErrorCodes.ERROR_NOT_FOUND : SystemErrorCodes.ERROR_SUCCESS;
            }
        }

        /// <summary>The hsdb.ini of the database.</summary>
        public static class HsdbIni
        {
            /// <summary>ISO code -> country name of the countries the database covers ([Countries]).</summary>
            public static Dictionary<string, string> GetCompleteCountryCodeList()
            {
                Dictionary<string, string> countries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, string> entry in IniFileHandler.GetSection("Countries", Path.Combine(DataFolder, IniFileName)))
                    countries[entry.Key] = entry.Value;
                return countries;
            }
        }

        /// <summary>Countries by continent, with their German names.</summary>
        public static class CountryCodeMapping
        {
            private static readonly Dictionary<Continents, string> ContinentNames = new Dictionary<Continents, string>
            {
                { Continents.Europe, "Europa" },
                { Continents.Asia, "Asien" },
                { Continents.Africa, "Afrika" },
                { Continents.NorthAmerica, "Nordamerika" },
                { Continents.SouthAmerica, "Südamerika" },
                { Continents.Oceania, "Ozeanien" },
            };

            private static readonly string[,] Countries =
            {
                { "AT", "Österreich", "Europe" }, { "BE", "Belgien", "Europe" }, { "BG", "Bulgarien", "Europe" },
                { "CH", "Schweiz", "Europe" }, { "CY", "Zypern", "Europe" }, { "CZ", "Tschechien", "Europe" },
                { "DE", "Deutschland", "Europe" }, { "DK", "Dänemark", "Europe" }, { "EE", "Estland", "Europe" },
                { "ES", "Spanien", "Europe" }, { "FI", "Finnland", "Europe" }, { "FR", "Frankreich", "Europe" },
                { "GB", "Großbritannien", "Europe" }, { "GR", "Griechenland", "Europe" }, { "HR", "Kroatien", "Europe" },
                { "HU", "Ungarn", "Europe" }, { "IE", "Irland", "Europe" }, { "IS", "Island", "Europe" },
                { "IT", "Italien", "Europe" }, { "LI", "Liechtenstein", "Europe" }, { "LT", "Litauen", "Europe" },
                { "LU", "Luxemburg", "Europe" }, { "LV", "Lettland", "Europe" }, { "MT", "Malta", "Europe" },
                { "NL", "Niederlande", "Europe" }, { "NO", "Norwegen", "Europe" }, { "PL", "Polen", "Europe" },
                { "PT", "Portugal", "Europe" }, { "RO", "Rumänien", "Europe" }, { "RU", "Russland", "Europe" },
                { "SE", "Schweden", "Europe" }, { "SI", "Slowenien", "Europe" }, { "SK", "Slowakei", "Europe" },
                { "TR", "Türkei", "Europe" },
                { "CN", "China", "Asia" }, { "HK", "Hongkong", "Asia" }, { "IN", "Indien", "Asia" },
                { "JP", "Japan", "Asia" }, { "KR", "Südkorea", "Asia" }, { "SG", "Singapur", "Asia" },
                { "TH", "Thailand", "Asia" }, { "AE", "Vereinigte Arabische Emirate", "Asia" },
                { "EG", "Ägypten", "Africa" }, { "MA", "Marokko", "Africa" }, { "ZA", "Südafrika", "Africa" },
                { "CA", "Kanada", "NorthAmerica" }, { "MX", "Mexiko", "NorthAmerica" }, { "US", "Vereinigte Staaten", "NorthAmerica" },
                { "AR", "Argentinien", "SouthAmerica" }, { "BR", "Brasilien", "SouthAmerica" }, { "CL", "Chile", "SouthAmerica" },
                { "AU", "Australien", "Oceania" }, { "NZ", "Neuseeland", "Oceania" },
            };

            public static IEnumerable<Continents> GetAllConts()
            {
                return (Continents[])Enum.GetValues(typeof(Continents));
            }

            public static string GetContNameForContDe(Continents continent)
            {
                string name;
                return ContinentNames.TryGetValue(continent, out name) ? name : continent.ToString();
            }

            public static string[] GetAllCountryCodesForCont(Continents continent)
            {
                List<string> codes = new List<string>();
                for (int i = 0; i < Countries.GetLength(0); i++)
                {
                    if (Countries[i, 2] == continent.ToString())
                        codes.Add(Countries[i, 0]);
                }
                return codes.ToArray();
            }

            /// <summary>The German name of the country; the code itself when it is not in the table.</summary>
            public static string GetCountryNameForCountryCodeDe(string countryCode)
            {
                for (int i = 0; i < Countries.GetLength(0); i++)
                {
                    if (string.Equals(Countries[i, 0], countryCode, StringComparison.OrdinalIgnoreCase))
                        return Countries[i, 1];
                }
                return countryCode;
            }
        }
    }
}
