using System;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// The program's state file (LORRAVEX.ini in the data folder), section [AppState]. Its key
    /// InitialSignal is set by setup and reset by the program once it has acted on it.
    /// </summary>
    public static class AppStateIniData
    {
        private const string Section = "AppState";
        private const string KeyInitialSignal = "InitialSignal";

        public static bool IsInit { get; private set; }

        public static string InitialSignal { get; private set; }

        /// <summary>The folder of the state file: the program's data folder.</summary>
        public static string strIniFileFolder
        {
            get { return Config.AppDataBaseFolder; }
        }

        public static void Load(string fileName)
        {
            string value = null;
            if (!string.IsNullOrEmpty(fileName))
                IniFileHandler.GetPrivateProfileString(Section, KeyInitialSignal, null, fileName, ref value);
            InitialSignal = value;
            IsInit = true;
        }

        /// <summary>
        /// Empties InitialSignal in the file: SYNE_OK, or SYNE_FILE_NOT_FOUND when there is no file
        /// (then there is no signal to reset), or the error of writing it.
        /// </summary>
        public static SystemErrorCodes ResetInitialSignal(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            if (!System.IO.File.Exists(fileName))
                return SystemErrorCodes.SYNE_FILE_NOT_FOUND;
            SystemErrorCodes rc = IniFileHandler.WritePrivateProfileString(Section, KeyInitialSignal, string.Empty, fileName);
            if (rc == SystemErrorCodes.SYNE_OK)
                InitialSignal = string.Empty;
            return rc;
        }
    }
}
