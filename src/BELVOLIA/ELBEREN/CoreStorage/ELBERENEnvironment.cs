/*
 * Lazily works out Windows folder paths for the application and caches them. Each static getter
 * builds its path once, from a system special folder or from the entry assembly's location. It
 * then lowercases the path, turns forward slashes into backslashes, stores it in a static field
 * and returns that cached copy on every later call. Most getters also create the directory on
 * first use. ConfigurationPath reuses ExePath and UserPath reuses DataPath, so those resolve first
 * and share their casing and trailing backslash. The cache fields are plain statics with no
 * locking.
 */
using System;
using System.IO;
using System.Reflection;

namespace ELBEREN.CoreStorage
{
    public static class ELBERENEnvironment
    {
        /// <summary>
        /// The suffixes start with a backslash because Environment.GetFolderPath returns folders
        /// without a trailing separator. They end with one so callers can append file names
        /// directly.
        /// </summary>
        private const string ROOTPATH_EXT = @"\Example Vendor\Online Manager\";
        private const string DATAPATH_EXT = @"\Example Vendor\Online Manager\";
		private const string TEMPDATAPATH_EXT = @"\Example Vendor\Online Manager\tmp\";
        private const string CONFIGURATIONPATH_EXT = @"Configuration\";
        private const string USERPATH_EXT = @"";

        public static string ExePath
        {
            get
            {
                if (exepath != null)
                {
                    return exepath;
                }
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // With no entry assembly (for example when the code is hosted from unmanaged
                // code), an empty string is returned without caching it, so the lookup is tried
                // again on the next call.
                if (entryAssembly == null)
                {
                    return "";
                }
                // Path.GetDirectoryName drops the trailing separator, so one is appended below; an
                // executable at C:\App\Tool.exe yields "c:\app\".
                exepath = Path.GetDirectoryName(entryAssembly.Location).ToLower().Replace('/', '\\');
                if (!exepath.EndsWith("\\"))
                {
                    exepath += "\\";
                }
                return exepath;
            }
        }
        public static string RootPath
        {
            get
            {
                if (rootpath != null)
                {
                    return rootpath;
                }
                // The field is assigned before the directory is created. If CreateDirectory
                // throws, the exception propagates, but the path stays cached and later calls
                // return it without trying to create it again.
                rootpath = (Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + ROOTPATH_EXT).ToLower().Replace('/', '\\');
                if (!Directory.Exists(rootpath))
                {
                    Directory.CreateDirectory(rootpath);
                }
                return rootpath;
            }
        }
        public static string ProgramDataPath
        {
            get
            {
                if (Programdatapath != null)
                {
                    return Programdatapath;
                }
                Programdatapath = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DATAPATH_EXT).ToLower().Replace('/', '\\');
                if (!Directory.Exists(Programdatapath))
                {
                    Directory.CreateDirectory(Programdatapath);
                }
                return Programdatapath;
            }
        }
        public static string DataPath
        {
            get
            {
                if (datapath != null)
                {
                    return datapath;
                }
                datapath = (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + DATAPATH_EXT).ToLower().Replace('/', '\\');
                if (!Directory.Exists(datapath))
                {
                    Directory.CreateDirectory(datapath);
                }
                return datapath;
            }
        }
        public static string TempDataPath
        {
            get
            {
                if (tempdatapath != null)
                {
                    return tempdatapath;
                }
                // Unlike the other data paths, this getter never creates its directory, so the tmp
                // folder must exist before anything is written there.
                tempdatapath = (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TEMPDATAPATH_EXT).ToLower().Replace('/', '\\');
                return tempdatapath;
            }
        }
        public static string DocumentPath
        {
            get
            {
                if (docpath != null)
                {
                    return docpath;
                }
                // Only this getter and ExePath append a trailing backslash themselves; the other
                // paths get theirs from the suffix constants.
                docpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToLower().Replace('/', '\\');
                if (!docpath.EndsWith("\\"))
                {
                    docpath += "\\";
                }
                return docpath;
            }
        }
        public static string ConfigurationPath
        {
            get
            {
                if (configurationpath != null)
                {
                    return configurationpath;
                }
                // The configuration folder is the executable's own folder; no configuration suffix
                // is added.
                configurationpath = ExePath;
                if (!Directory.Exists(configurationpath))
                {
                    Directory.CreateDirectory(configurationpath);
                }
                return configurationpath;
            }
        }
        public static string UserPath
        {
            get
            {
                if (userpath != null)
                {
                    return userpath;
                }
                // Built on DataPath, whose getter creates the per-user local application data
                // folder first.
                userpath = DataPath + USERPATH_EXT;
                if (!Directory.Exists(userpath))
                {
                    Directory.CreateDirectory(userpath);
                }
                return userpath;
            }
        }

        /// <summary>
        /// Null means the path has not been computed yet; each getter fills its own field on first
        /// access.
        /// </summary>
        static string exepath;
        static string rootpath;
        static string Programdatapath;
        static string datapath;
		static string tempdatapath;
        static string docpath;
        static string configurationpath;
        static string userpath;
	}
}
