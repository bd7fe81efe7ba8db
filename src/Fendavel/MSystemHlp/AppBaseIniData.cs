using System;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// The setup data of the installed program from AppBaseData.ini beside the executable (written by
    /// the installer): version, title, company, build date and time, support folder, uninstall link,
    /// command line, product and revision code, language, engine cache, silent/upgrade flags, and the
    /// test switch EnableApolloTest. Each key is read from whichever section holds it.
    /// </summary>
    public static class AppBaseIniData
    {
        public static bool IsInit { get; private set; }

        public static string Version { get; private set; }
        public static string Title { get; private set; }
        public static string Company { get; private set; }
        public static string Date { get; private set; }
        public static string Time { get; private set; }
        public static string SupportDir { get; private set; }
        public static string UnInstallLink { get; private set; }
        public static string CmdLine { get; private set; }
        public static string ProductCode { get; private set; }
        public static string RevisionCode { get; private set; }
        public static string Language { get; private set; }
        public static string EngineCache { get; private set; }
        /// <summary>"yes" when the setup ran silently.</summary>
        public static string Silent { get; private set; }
        /// <summary>"yes" when the setup was an upgrade.</summary>
        public static string Upgrade { get; private set; }
        /// <summary>True when the key is 1, true or yes.</summary>
        public static bool EnableApolloTest { get; private set; }

        /// <summary>Reads the file; keys it lacks stay null (EnableApolloTest false).</summary>
        public static void Load(string fileName)
        {
            Version = Read("Version", fileName);
            Title = Read("Title", fileName);
            Company = Read("Company", fileName);
            Date = Read("Date", fileName);
            Time = Read("Time", fileName);
            SupportDir = Read("SupportDir", fileName);
            UnInstallLink = Read("UnInstallLink", fileName);
            CmdLine = Read("CmdLine", fileName);
            ProductCode = Read("ProductCode", fileName);
            RevisionCode = Read("RevisionCode", fileName);
            Language = Read("Language", fileName);
            EngineCache = Read("EngineCache", fileName);
            Silent = Read("Silent", fileName);
            Upgrade = Read("Upgrade", fileName);
            string apollo = Read("EnableApolloTest", fileName);
            EnableApolloTest = apollo != null
                && (apollo == "1" || string.Equals(apollo, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(apollo, "yes", StringComparison.OrdinalIgnoreCase));
            IsInit = true;
        }

        private static string Read(string key, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            return IniFileHandler.FindValueInAnySection(key, fileName);
        }
    }
}
