using System;
using System.Collections.Generic;
using System.IO;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;

namespace MCommon.Helper
{
    /// <summary>
    /// WLAN rules shared by the model and the views: the names shown for a hidden network and for a
    /// connection made by another program, whether a hotspot entry is offered, and the list of WLAN
    /// profiles this program created (kept in a file in the program's data folder, one
    /// "adapter guid TAB profile name" per line), so that only those are treated as its own.
    /// </summary>
    public static class WlanHelper
    {
        /// <summary>
        /// The encryption of a network or profile, reduced to what the user is shown.
        /// </summary>
        public enum WLanBssidFlatEncType
        {
            Undefined,
            Unknown,
            UnknownHS,
            Open,
            WEP,
            WEP64,
            WPA,
            WPA_PSK,
            WPA2,
            WPA2_PSK
        }

        /// <summary>
        /// Shown in place of the empty name of a network that hides its SSID.
        /// </summary>
        public static string HiddenSsidSubst
        {
            get { return "<Verborgenes WLAN>"; }
        }

        /// <summary>
        /// Shown in place of the name of a WLAN connection that another program manages.
        /// </summary>
        public static string ThirdPartyWlanSubst
        {
            get { return "<WLAN eines anderen Programms>"; }
        }

        private const string UserCreatedProfilesFile = "UserCreatedWlanProfiles.txt";
        private static readonly object _lock = new object();

        /// <summary>
        /// The file of the user created profiles; a test or a run may point it elsewhere.
        /// </summary>
        internal static string UserCreatedProfilesPath = Path.Combine(Config.AppDataBaseFolder, UserCreatedProfilesFile);

        private static string Key(Guid interfaceGuid, string profileName)
        {
            return interfaceGuid.ToString("D") + "\t" + profileName;
        }

        private static List<string> ReadUserCreatedProfiles()
        {
            var list = new List<string>();
            if (File.Exists(UserCreatedProfilesPath))
            {
                foreach (string line in File.ReadAllLines(UserCreatedProfilesPath))
                {
                    if (line.Length > 0 && !list.Contains(line))
                    {
                        list.Add(line);
                    }
                }
            }
            return list;
        }

        private static bool WriteUserCreatedProfiles(List<string> list)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(UserCreatedProfilesPath));
                File.WriteAllLines(UserCreatedProfilesPath, list.ToArray());
                return true;
            }
            catch (Exception e)
            {
                OutputHelper.WriteLine("WlanHelper: user created profiles not saved: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// True when this program created the profile on that adapter; profile names are compared
        /// exactly, as WLAN profile names are.
        /// </summary>
        public static bool IsUserCreatedProfile(Guid interfaceGuid, string profileName)
        {
            if (string.IsNullOrEmpty(profileName))
            {
                return false;
            }
            lock (_lock)
            {
                try
                {
                    return ReadUserCreatedProfiles().Contains(Key(interfaceGuid, profileName));
                }
                catch (Exception e)
                {
                    OutputHelper.WriteLine("WlanHelper: user created profiles not read: " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Notes a profile this program created; true when it is noted (also when it already was).
        /// </summary>
        public static bool AddUserCreatedProfile(Guid interfaceGuid, string profileName)
        {
            if (string.IsNullOrEmpty(profileName))
            {
                return false;
            }
            lock (_lock)
            {
                try
                {
                    var list = ReadUserCreatedProfiles();
                    string key = Key(interfaceGuid, profileName);
                    if (list.Contains(key))
                    {
                        return true;
                    }
                    list.Add(key);
                    return WriteUserCreatedProfiles(list);
                }
                catch (Exception e)
                {
                    OutputHelper.WriteLine("WlanHelper: user created profiles not read: " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Forgets a profile this program created; false when it was not noted or the list cannot be
        /// saved.
        /// </summary>
        public static bool RemoveUserCreatedProfile(Guid interfaceGuid, string profileName)
        {
            if (string.IsNullOrEmpty(profileName))
            {
                return false;
            }
            lock (_lock)
            {
                try
                {
                    var list = ReadUserCreatedProfiles();
                    if (!list.Remove(Key(interfaceGuid, profileName)))
                    {
                        return false;
                    }
                    return WriteUserCreatedProfiles(list);
                }
                catch (Exception e)
                {
                    OutputHelper.WriteLine("WlanHelper: user created profiles not read: " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// The hotspot entry is offered while a hotspot network is in range. With withProfile, only
        /// when there also is a hotspot profile on the adapter that sees it, as the entry is then
        /// dialled with that profile.
        /// </summary>
        public static bool IsHotSpotFakeEntryVisible(CMIOB_WLanBssid[] bssids, CMIOB_WLanProfile[] profiles, bool withProfile)
        {
            if (bssids == null)
            {
                return false;
            }
            foreach (CMIOB_WLanBssid bssid in bssids)
            {
                if (bssid == null || !bssid.isSignaled || !bssid.IsHotspot)
                {
                    continue;
                }
                if (!withProfile)
                {
                    return true;
                }
                if (profiles == null)
                {
                    continue;
                }
                foreach (CMIOB_WLanProfile profile in profiles)
                {
                    if (profile != null && profile.isSignaled && profile.IsHotspot
                        && profile.DeviceGUID == bssid.AdapterGuid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
