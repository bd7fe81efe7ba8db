/*
 * Reads installation data from an INI file named AppBaseData.ini in the executable's directory and
 * exposes it in two ways: a static class and an instance wrapper that forwards each interface
 * member to it. Every static property first calls Init, which loads AppBaseIniData only while it
 * reports itself as not initialised. The raw INI text is then returned as is, except in three
 * cases. Version is checked and replaced by "1.1" when unusable. Silent and Upgrade become
 * nullable booleans. The assembly-based version strings come from the executing assembly instead
 * of the INI.
 */
namespace BELVOLIA.Shared.Model
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using Fendavel.MSystemHlp;
    using BELVOLIA.Shared.Settings;
    using System.IO;
    using Fendavel.CommonUtils;


    //Modell der Daten des zur Laufzeit veränderbaren AppBaseData-Blocks der INI
    //benötigt bei der Ermittlung, ob die Daten der Installation noch bekannt (gesetzt) sind

    internal class AppBaseDataWrapper : ObmeRia.Model.IAppBaseData
    {
        public AppBaseDataWrapper()
        {
        }

        #region IAppBaseData Members

        /// <summary>
        /// Each call returns a new instance, but the wrapper holds no state of its own, so every
        /// instance reads the same static data.
        /// </summary>
        public static AppBaseDataWrapper Create()
        {
            return new AppBaseDataWrapper();
        }

        /// <summary>
        /// Goes through version validation, so an unusable INI entry shows up here as "1.1" rather
        /// than as the stored text.
        /// </summary>
        public String Version
        {
            get
            { return AppBaseData.Version; }
        }

        public String Title
        {
            get
            { return AppBaseData.Title; }
        }

        public String Company
        {
            get
            { return AppBaseData.Company; }
        }

        public String Date
        {
            get
            { return AppBaseData.Date; }
        }

        public String Time
        {
            get
            { return AppBaseData.Time; }
        }

        public String SupportDir
        {
            get
            { return AppBaseData.SupportDir; }
        }

        public String UnInstallLink
        {
            get
            { return AppBaseData.UnInstallLink; }
        }

        public String CmdLine
        {
            get
            { return AppBaseData.CmdLine; }
        }

        public String ProductCode
        {
            get
            { return AppBaseData.ProductCode; }
        }

        public String RevisionCode
        {
            get
            { return AppBaseData.RevisionCode; }
        }

        public String Language
        {
            get
            { return AppBaseData.Language; }
        }

        public String EngineCache
        {
            get
            { return AppBaseData.EngineCache; }
        }

        public Boolean? Silent
        {
            get
            { return AppBaseData.Silent; }
        }

        public Boolean? Upgrade
        {
            get
            { return AppBaseData.Upgrade; }
        }

        /// <summary>
        /// Comes from the executing assembly, not from the INI, as two-digit major and minor, e.g.
        /// "03.07".
        /// </summary>
        public String AssemblyVersion
        {
            get
            { return AppBaseData.GetAssemblyVersionString(); }
        }

        #endregion

        /// <summary>
        /// Sits outside the interface region. It returns the INI version, or the assembly version
        /// when the INI version is empty.
        /// </summary>
        public String InstallVersion
        {
            get
            { return AppBaseData.GetInstallVersionString(); }
        }
    }


    internal static class AppBaseData
    {
        /// <summary>
        /// Path of the INI file, built on the first Init that finds it empty and reused by later
        /// loads.
        /// </summary>
        private static String _Filename;

        static AppBaseData()
        {
        }

        private static String ValidateVersionString(String data)
        {
            if (!String.IsNullOrEmpty(data) && data.Length <= 6)
            {
                if (data.Contains("."))
                {
                    Version testversion;
                    if (System.Version.TryParse(data, out testversion))
                    {
                        //does the expected format exist?
                        if (testversion.Major != 0 || testversion.Minor != 0)
                            //is the given value (from its actual or desired) lays above 0.0 ?
                            return data;
                    }
                }
            }
            // Fallback for every rejected input, so Version never returns null or empty.
            return "1.1";
        }

        public static String Version
        {
            get
            {
                // Init runs before each read so the INI is loaded on first use, whichever property
                // is read first.
                Init();
                return ValidateVersionString(AppBaseIniData.Version);
            }
        }

        public static String Title
        {
            get
            {
                Init();
                return AppBaseIniData.Title;
            }
        }

        public static String Company
        {
            get
            {
                Init();
                return AppBaseIniData.Company;
            }
        }

        public static String Date
        {
            get
            {
                Init();
                return AppBaseIniData.Date;
            }
        }

        public static String Time
        {
            get
            {
                Init();
                return AppBaseIniData.Time;
            }
        }

        public static String SupportDir
        {
            get
            {
                Init();
                return AppBaseIniData.SupportDir;
            }
        }

        public static String UnInstallLink
        {
            get
            {
                Init();
                return AppBaseIniData.UnInstallLink;
            }
        }

        public static String CmdLine
        {
            get
            {
                Init();
                return AppBaseIniData.CmdLine;
            }
        }

        public static String ProductCode
        {
            get
            {
                Init();
                return AppBaseIniData.ProductCode;
            }
        }

        public static String RevisionCode
        {
            get
            {
                Init();
                return AppBaseIniData.RevisionCode;
            }
        }

        public static String Language
        {
            get
            {
                Init();
                return AppBaseIniData.Language;
            }
        }

        public static String EngineCache
        {
            get
            {
                Init();
                return AppBaseIniData.EngineCache;
            }
        }

        public static Boolean? Silent
        {
            get
            {
                Init();
                // Null here lets callers tell a missing entry apart from an explicit non-"yes"
                // value.
                if (String.IsNullOrEmpty(AppBaseIniData.Silent))
                {
                    return null;
                }
                // "yes" in any case gives true, any other non-empty value gives false. A
                // missing or empty entry gives null.
                return String.Equals(AppBaseIniData.Silent, "yes", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static Boolean? Upgrade
        {
            get
            {
                Init();
                if (String.IsNullOrEmpty(AppBaseIniData.Upgrade))
                {
                    return null;
                }
                // Same as Silent: "yes" gives true, missing or empty gives null.
                return String.Equals(AppBaseIniData.Upgrade, "yes", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Does nothing once AppBaseIniData reports IsInit. Until then, every property read
        /// attempts a load.
        /// </summary>
        private static void Init()
        {
            if (!AppBaseIniData.IsInit)
            {
                if (String.IsNullOrEmpty(_Filename))
                {
                    // Uses the executable's directory, not the working directory, so the file is
                    // found wherever the process was started from.
                    _Filename = Path.Combine(BELVOLIA.Shared.Settings.Environment.ExePath, "AppBaseData.ini");
                }
                AppBaseIniData.Load(_Filename);
            }
        }

        private static Version GetAssemblyVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static String GetAssemblyVersionString()
        {
            Version _version = GetAssemblyVersion();
            // Format "00" pads to at least two digits without cutting longer ones: major 3, minor
            // 7 gives "03.07"; major 123 gives "123.07".
            return _version.Major.ToString("00") + "." + _version.Minor.ToString("00");
        }

        public static String GetAssemblyVersionStringEx()
        {
            Version _version = GetAssemblyVersion();
            // Also appends the build number padded to three digits: 3.7.45 gives "03.07.045".
            return _version.Major.ToString("00") + "." + _version.Minor.ToString("00") + "." + _version.Build.ToString("000");
        }

        public static String GetInstallVersionString()
        {
            // Reading Version runs Init and the validation on each access, here and again on
            // return.
            if (String.IsNullOrEmpty(AppBaseData.Version))
            {
                return GetAssemblyVersionString();
            }
            return AppBaseData.Version;
        }

        /// <summary>
        /// Cuts the version string to its first two components before parsing it as a decimal.
        /// </summary>
        public static Decimal GetInstallVersionDecimal()
        {
            String _version = AppBaseData.GetInstallVersionString();
            // Finds the second dot by searching from just past the first one. For "10.0.1" the
            // first dot is at index 2 and the second at index 4, giving "10.0". For "2.5" the
            // search finds nothing (-1) and the string stays whole. With no dot at all, the search
            // starts at 0 and also finds nothing.
            int _second = _version.IndexOf('.', _version.IndexOf('.') + 1);
            if (_second >= 0)
                _version = _version.Substring(0, _second);
            // Invariant format info makes the dot the decimal separator whatever the current
            // culture. For example "03.07" parses to 3.07.
            return Decimal.Parse(_version, System.Globalization.NumberFormatInfo.InvariantInfo);
        }
    }
}
