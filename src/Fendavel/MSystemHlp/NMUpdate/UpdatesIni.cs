using System;
using System.Globalization;
using System.IO;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.NMUpdate
{
    /// <summary>
    /// The update information the update server publishes as updates.ini: the current program
    /// version with its description and release date, when to ask again (NextLoad, seconds), the
    /// hotline numbers, the triggers of the push notification downloads and two encrypted values
    /// (Data1_107, Data2_107). Each key is read from whichever section holds it. The last file
    /// downloaded is kept in the program's data folder.
    /// </summary>
    public class UpdatesIni
    {
        public const string FileName = "updates.ini";

        public UpdatesIni()
        {
        }

        /// <summary>The updates.ini last downloaded (in the data folder).</summary>
        public static string DefaultPath
        {
            get { return Path.Combine(Config.AppDataBaseFolder, FileName); }
        }

        public string OnlineManagerUpdateVersion { get; set; }
        public string Description { get; set; }
        public string ReleaseDate { get; set; }
        /// <summary>Seconds until the next update check.</summary>
        public uint NextLoad { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string PushNotificationTrigger { get; set; }
        public string PushNotificationIconsZIPTrigger { get; set; }
        public string Data1_107 { get; set; }
        public string Data2_107 { get; set; }

        /// <summary>Set by the update check: the published version is newer than the running one.</summary>
        public bool UpdateAvailable { get; set; }

        /// <summary>Reads the file (null: DefaultPath). ERROR_FILE_NOT_FOUND when it is missing, ERROR_INVALID_DATA when it holds no version.</summary>
        public SystemErrorCodes Load(string fileName)
        {
            string path = fileName ?? DefaultPath;
            if (!File.Exists(path))
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            OnlineManagerUpdateVersion = IniFileHandler.FindValueInAnySection("OnlineManagerUpdateVersion", path);
            Description = IniFileHandler.FindValueInAnySection("Description", path);
            ReleaseDate = IniFileHandler.FindValueInAnySection("ReleaseDate", path);
            Phone1 = IniFileHandler.FindValueInAnySection("Phone1", path);
            Phone2 = IniFileHandler.FindValueInAnySection("Phone2", path);
            PushNotificationTrigger = IniFileHandler.FindValueInAnySection("PushNotificationTrigger", path);
            PushNotificationIconsZIPTrigger = IniFileHandler.FindValueInAnySection("PushNotificationIconsZIPTrigger", path);
            Data1_107 = IniFileHandler.FindValueInAnySection("Data1_107", path);
            Data2_107 = IniFileHandler.FindValueInAnySection("Data2_107", path);
            uint nextLoad;
            NextLoad = uint.TryParse(IniFileHandler.FindValueInAnySection("NextLoad", path), NumberStyles.Integer, CultureInfo.InvariantCulture, out nextLoad) ? nextLoad : 0;
            return string.IsNullOrEmpty(OnlineManagerUpdateVersion) ? SystemErrorCodes.ERROR_INVALID_DATA : SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>True when OnlineManagerUpdateVersion is a higher version than currentVersion (both "a.b[.c[.d]]").</summary>
        public bool IsNewerThan(string currentVersion)
        {
            Version published;
            Version current;
            if (!Version.TryParse(OnlineManagerUpdateVersion ?? string.Empty, out published))
                return false;
            if (!Version.TryParse(currentVersion ?? string.Empty, out current))
                return true;
            return published > current;
        }
    }
}
