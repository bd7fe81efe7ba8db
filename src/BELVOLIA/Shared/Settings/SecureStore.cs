/*
 * Loads the per-user secure document lazily under a lock, after a possible user-name migration
 * repair, and keeps it cached for the process. Getters read a root attribute and fall back to an
 * empty string or false. Setters pass through SetUserConfigData, which changes the attribute and
 * persists only when the value differs, and discards any exception. Storage is keyed by the user
 * name normalized once from the OS user name. Reset overwrites the file and swaps the cache for
 * the default document.
 */
using MCommon;
using System;
using System.Linq;
using System.Xml;
using Fendavel.MSystemHlp;

namespace BELVOLIA.Shared.Settings
{
    /// <summary>
    /// Static store for per-user login, device and SIM values, kept as attributes on the root
    /// element of the user's secure store document (its ".data" file); every property reads and writes through
    /// UserConfig.
    /// </summary>
    static class SecureStore
    {
        const string SecureUser = "SecureStore";

        /// <summary>
        /// Held only while the cached document is loaded, replaced or cleared; attribute reads and
        /// changes happen after UserConfig has returned the document.
        /// </summary>
        private static object _ReadWriteLock = new object();



        /// <summary>
        /// Null means not yet loaded; the first UserConfig read fills it and later reads reuse it.
        /// </summary>
        private static XmlDocument _UserConfig = null;

        /// <summary>
        /// Null means not yet computed; after the first read of File4UserNameMigration it holds the
        /// answer for the rest of the process.
        /// </summary>
        static Boolean? _File4UserNameMigration = null; //  Flags, ob die Ini-Datei im Zusammenhang mit dem UserName Migration-Problemen 
         
        /// <summary>
        /// Computed once on first use and reused as the storage key for every load and write.
        /// </summary>
        static string _NormalizedUserName = null;



        /// <summary>
        /// Every string getter here follows this pattern: a missing attribute yields String.Empty,
        /// never null, and the first read of any property loads the document.
        /// </summary>
        public static string MedienCenterUser
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMMKDC_U"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMMKDC_U"].Value;
                return val;
            }
            set
            {
                // Assigning null leaves the attribute unchanged, because value.ToString() throws
                // inside SetUserConfigData and the exception is discarded there.
                SetUserConfigData(value, "TMMKDC_U");
            }
        }

        public static string MedienCenterPassword
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMMKDC_P"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMMKDC_P"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMMKDC_P");
            }
        }

        public static string MeineDiensteUser
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMSW_U"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMSW_U"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMSW_U");
            }
        }

        public static string MeineDienstePassword
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMSW_P"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMSW_P"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMSW_P");
            }
        }


        /// <summary>
        /// Each login is a pair of keys that share a prefix and differ in their _U and _P suffix.
        /// </summary>
        public static string BandbreitenAnalyseUser
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMBA_U"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMBA_U"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMBA_U");
            }
        }

        public static string BandbreitenAnalysePassword
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMBA_P"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMBA_P"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMBA_P");
            }
        }

		/// <summary>
		/// The "TMSMA_TU"/"TMSMA_TP" pair is kept apart from the "TMSMA_U"/"TMSMA_P" pair used by
		/// UsernameObleNor, so both logins can be stored at once.
		/// </summary>
		public static string UsernameTalvoZo   // Login 
		{
			get
			{
				string val = string.Empty;
				if (UserConfig.DocumentElement.Attributes["TMSMA_TU"] != null)
					val = UserConfig.DocumentElement.Attributes["TMSMA_TU"].Value;

				return val;
			}
			set
			{
                SetUserConfigData(value, "TMSMA_TU");
			}
		}

		public static string PasswordTalvoZo
		{
			get
			{
				string val = string.Empty;
				if (UserConfig.DocumentElement.Attributes["TMSMA_TP"] != null)
					val = UserConfig.DocumentElement.Attributes["TMSMA_TP"].Value;
				return val;
			}
			set
			{
                SetUserConfigData(value, "TMSMA_TP");
			}
		}


		/// <summary>
		/// Kept apart from the TalvoZo pair; setting one login leaves the other's attributes
		/// untouched.
		/// </summary>
		public static string UsernameObleNor   // Login 
        {
			get
			{
				string val = String.Empty;
				if (UserConfig.DocumentElement.Attributes["TMSMA_U"] != null)
					val = UserConfig.DocumentElement.Attributes["TMSMA_U"].Value;

				return val;
			}
			set
			{
                SetUserConfigData(value, "TMSMA_U");
            }
        } 

        public static string PasswordObleNor
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMSMA_P"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMSMA_P"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMSMA_P");
            }
        }

		public static string UsernameHotSpotPass   // Login 
		{
			get
			{
				string val = string.Empty;
				if (UserConfig.DocumentElement.Attributes["TMHP_U"] != null)
					val = UserConfig.DocumentElement.Attributes["TMHP_U"].Value;

				return val;
			}
			set
			{
                SetUserConfigData(value, "TMHP_U");
            }
        }

		public static string PasswordHotSpotPass
        {
            get
            {
				string val = string.Empty;
				if (UserConfig.DocumentElement.Attributes["TMHP_P"] != null)
					val = UserConfig.DocumentElement.Attributes["TMHP_P"].Value;

				return val;
            }
            set
            {
                SetUserConfigData(value, "TMHP_P");
            }
        }

        public static string EMailUser
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMEM_U"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMEM_U"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMEM_U");
            }
        }

        public static string EMailKennwort
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMEM_P"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMEM_P"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMEM_P");
            }
        }

        /// <summary>
        /// The device keys carry an entry number: _1_ for this entry, _2_ for the Fritzbox_Entry_1
        /// properties, which despite their name use the _2_ keys.
        /// </summary>
        public static string Speedport_Entry_1_Device_PWD
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMEDK_1_P"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMEDK_1_P"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMEDK_1_P");
            }
        }

        public static string Speedport_Entry_1_Device_MAC
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMEDK_1_M"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMEDK_1_M"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMEDK_1_M");
            }
        }
        public static string Fritzbox_Entry_1_Device_MAC
		{
			get
			{
				string val = string.Empty;
				if (UserConfig.DocumentElement.Attributes["TMEDK_2_M"] != null)
					val = UserConfig.DocumentElement.Attributes["TMEDK_2_M"].Value;
				return val;
			}
			set
			{
                SetUserConfigData(value, "TMEDK_2_M");
			}
		}


		public static string Fritzbox_Entry_1_Device_PWD
		{
			get
			{
				string val = String.Empty;
				if (UserConfig.DocumentElement.Attributes["TMEDK_2_P"] != null)
					val = UserConfig.DocumentElement.Attributes["TMEDK_2_P"].Value;
				return val;
			}
			set
			{
                SetUserConfigData(value, "TMEDK_2_P");
			}
		}


		public static string Fritzbox_Entry_1_Device_Username
		{
			get
			{
				string val = String.Empty;
				if (UserConfig.DocumentElement.Attributes["TMEDK_2_U"] != null)
					val = UserConfig.DocumentElement.Attributes["TMEDK_2_U"].Value;
				return val;
			}
			set
			{
                SetUserConfigData(value, "TMEDK_2_U");
			}
		}


		/// <summary>
		/// The WLAN name and password share the _1 entry prefix with the device password and MAC
		/// above.
		/// </summary>
		public static string MeinSpeedport_WLANSSID
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMEDK_1_SSID"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMEDK_1_SSID"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMEDK_1_SSID");
            }
        }

        public static string MeinSpeedport_WLANPassword
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMEDK_1_WLANP"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMEDK_1_WLANP"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMEDK_1_WLANP");
            }
        }


        public static string Mbn_saved_PIN
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMMO_PIN"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMMO_PIN"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMMO_PIN");
            }
        }

        /// <summary>
        /// Read and written like the other strings; no format check is made on the stored value.
        /// </summary>
        public static string Mbn_saved_SimIccID
        {
            get
            {
                string val = String.Empty;
                if (UserConfig.DocumentElement.Attributes["TMMO_ICCID"] != null)
                    val = UserConfig.DocumentElement.Attributes["TMMO_ICCID"].Value;
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMMO_ICCID");
            }
        }

        public static bool StartTMobVPN
        {
            get
            {
                bool val = false;
				// Convert.ChangeType parses case-insensitive "True" or "False"; any other text
				// throws a FormatException that this getter does not catch. The setter stores
				// bool.ToString(), which yields "True" or "False" and so parses back.
				if (UserConfig.DocumentElement.Attributes["TMSMA_S"] != null)
					val = (bool)Convert.ChangeType(UserConfig.DocumentElement.Attributes["TMSMA_S"].Value, typeof(bool));
                return val;
            }
            set
            {
                SetUserConfigData(value, "TMSMA_S");
            }
        }

		/// <summary>
		/// Takes any value and stores its ToString() text under the given attribute name. It writes
		/// to storage only when the attribute was missing or its text differs, so assigning the
		/// same password twice persists it once. Any exception, including one from a null value, is
		/// discarded, so setters never throw.
		/// </summary>
		private static void SetUserConfigData(Object value, string name)
        {
			try
			{
                Boolean m = false;
                // SelectSingleNode on the document matches the root element when that root is
                // named data.
                XmlElement xmlUserData = UserConfig.SelectSingleNode("data") as XmlElement;
                if (xmlUserData == null)
                {
                    // The root is "data" (the embedded secure.config), so this branch is only reached
                    // for a document of another root; the element made here is not appended to it.
                    xmlUserData = UserConfig.CreateElement("data");
                    xmlUserData.SetAttribute(name, value.ToString());

                    m = true; 
                }
                else
                {
                    // The comparison reads DocumentElement while the change goes to xmlUserData;
                    // the two are the same element when the root is data.
                    if (UserConfig.DocumentElement.Attributes[name] != null)
                    {
                        if (!UserConfig.DocumentElement.Attributes[name].Value.Equals(value.ToString()))
                        {
                            xmlUserData.SetAttribute(name, value.ToString());

                            m = true;
                        }
                    }
                    else
                    {
                        xmlUserData.SetAttribute(name, value.ToString());

                        m = true;
                    }
                }
                if (m)
                {                    
                    // Called only when something changed; the file is written for the normalized
                    // user name.
                    ELBEREN.CoreStorage.ELBERENCoreStorage.WriteUser2Datas(NormalizedUserName, "secure");
                }
            }
			catch(Exception)
            {
            }
        }

        /// <summary>
        /// Overwrites the user's settings file with a null document and returns true only when that
        /// write did not throw. The cached document is replaced by the default one, so values read or
        /// saved afterwards no longer carry the old ones.
        /// </summary>
        public static bool Reset() 
        {
            Boolean bOK = false;
            try
            {
                // The null document is written before the lock is taken. If that write throws, the
                // cache keeps its old content and the method returns false.
                string fn = ELBEREN.CoreStorage.ELBERENCoreStorage.GetDataFilename(NormalizedUserName);
                ELBEREN.CoreStorage.ELBERENCoreStorage.WriteDocument(ELBEREN.CoreStorage.ELBERENStorageLocation.ProgramData, fn, null);
                lock (_ReadWriteLock)
                {
                    // The cache is replaced and the default document written while holding the
                    // lock, so a concurrent UserConfig read sees either the old document or the
                    // new one.
                    _UserConfig = ELBEREN.CoreStorage.ELBERENCoreStorage.GetDefaultConfiguration("secure");
                    ELBEREN.CoreStorage.ELBERENCoreStorage.WriteUser2Datas(NormalizedUserName, _UserConfig, "secure");
                }
                bOK = true;
            }
            catch(Exception)
            {
            }

            return bOK;
        }

        public static XmlDocument UserConfig
        {
            get
            {
                lock (_ReadWriteLock)
                {
                    // Once cached, the document is returned without touching storage again.
                    if (_UserConfig != null)
                        return _UserConfig;

                    // Repair runs before each load from storage, that is, on the first read and on
                    // the first read after the cache was cleared.
                    RepairFile();
                    _UserConfig = ELBEREN.CoreStorage.ELBERENCoreStorage.GetUser2Datas(NormalizedUserName, "secure");
                    return _UserConfig;
                }
            }
            set
            {
                lock (_ReadWriteLock)
                {
                    // Assigning null writes the user's data before clearing the cache, so the next
                    // read reloads from storage. Assigning a document only replaces the cache and
                    // writes nothing.
                    if (value == null)
                        ELBEREN.CoreStorage.ELBERENCoreStorage.WriteUser2Datas(NormalizedUserName, "secure");
                    _UserConfig = value;
                }
            }
        }

         

        ////////////////////////
        //
        //  Workarround fuer Probleme bei der UserName Migration

         

        static Boolean File4UserNameMigration
        {
            get
            {
                if (_File4UserNameMigration.HasValue == false)
                    _File4UserNameMigration = System.Environment.UserName.Contains("TMid") ? true : false;

                return _File4UserNameMigration.Value;
            }
            set
            {
                _File4UserNameMigration = value;
            }
        }


        static string NormalizedUserName
        {
            get
            {
                // Example: a user name of " A.B " becomes "a_b" after lowering, replacing the dot
                // and trimming. ToLower uses the current culture.
                if (_NormalizedUserName == null)
                {
                    _NormalizedUserName = System.Environment.UserName.ToLower();
                    _NormalizedUserName = _NormalizedUserName.Replace('.', '_');
                    _NormalizedUserName = _NormalizedUserName.Trim();
                }
                return _NormalizedUserName;
            }
        }


        static void RepairFile() 
        {
            string User = NormalizedUserName;

            if (File4UserNameMigration)
            {
                string filename = ELBEREN.CoreStorage.ELBERENCoreStorage.GetDataFilename(User);

                // The callback supplies the file name for the user name only lowered, without the
                // dot replacement and trimming that NormalizedUserName applies. For a user A.B
                // that is the name for a.b, while the target file uses a_b.
                Boolean bBroken = ConfigUser.RepairFile(ELBEREN.CoreStorage.ELBERENStorageLocation.ProgramData, filename, () =>
                {
                    return ELBEREN.CoreStorage.ELBERENCoreStorage.GetDataFilename(System.Environment.UserName.ToLower());
                });

                if (!bBroken)
                    File4UserNameMigration = true;
            }
        }

        /// <summary>
        /// Calls are compiled out unless DEBUG_OUT is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        static private void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("SecureStore " + str);
        }
    }
}
