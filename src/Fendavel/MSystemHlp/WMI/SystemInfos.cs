using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using Fendavel.MSystemHlp.OS;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>
    /// What the system diagnosis and the security page show about this PC, read through WMI
    /// (security products of the Security Center, processor, memory, disks, services) and the
    /// registry (automatic updates, Internet Explorer zones). A query that fails gives an empty
    /// result.
    /// </summary>
    public static class SystemInfos
    {
        private const string SecurityCenter = @"root\SecurityCenter";
        private const string SecurityCenter2 = @"root\SecurityCenter2";

        internal static List<ManagementBaseObject> Query(string scope, string query)
        {
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                using (ManagementObjectCollection objects = searcher.Get())
                {
                    foreach (ManagementBaseObject o in objects)
                        result.Add(o);
                }
            }
            catch (ManagementException ex)
            {
                OutputHelper.WriteLine("SystemInfos: " + scope + ": " + query + ": " + ex.Message);
            }
            catch (COMException ex)
            {
                OutputHelper.WriteLine("SystemInfos: " + scope + ": " + query + ": " + ex.Message);
            }
            catch (PlatformNotSupportedException ex)
            {
                OutputHelper.WriteLine("SystemInfos: " + ex.Message);
            }
            return result;
        }

        internal static bool AsBool(object value)
        {
            return value is bool && (bool)value;
        }

        private static string AsString(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static AntiVirusProduct[] GetAntivirusInfos()
        {
            List<AntiVirusProduct> list = new List<AntiVirusProduct>();
            foreach (ManagementBaseObject o in Query(SecurityCenter, "SELECT * FROM AntiVirusProduct"))
            {
                list.Add(new AntiVirusProduct
                {
                    displayName = AsString(o["displayName"]),
                    companyName = AsString(o["companyName"]),
                    versionNumber = AsString(o["versionNumber"]),
                    onAccessScanningEnabled = AsBool(o["onAccessScanningEnabled"]),
                    productUptoDate = AsBool(o["productUptoDate"]),
                });
            }
            return list.ToArray();
        }

        public static FirewallProduct[] GetFirewallInfos()
        {
            List<FirewallProduct> list = new List<FirewallProduct>();
            foreach (ManagementBaseObject o in Query(SecurityCenter, "SELECT * FROM FirewallProduct"))
            {
                list.Add(new FirewallProduct
                {
                    displayName = AsString(o["displayName"]),
                    companyName = AsString(o["companyName"]),
                    versionNumber = AsString(o["versionNumber"]),
                    enabled = AsBool(o["enabled"]),
                });
            }
            return list.ToArray();
        }

        public static AntiSpywareProduct[] GetAntiSpywareInfos()
        {
            List<AntiSpywareProduct> list = new List<AntiSpywareProduct>();
            foreach (ManagementBaseObject o in Query(SecurityCenter, "SELECT * FROM AntiSpywareProduct"))
            {
                list.Add(new AntiSpywareProduct
                {
                    displayName = AsString(o["displayName"]),
                    companyName = AsString(o["companyName"]),
                    versionNumber = AsString(o["versionNumber"]),
                    enabled = AsBool(o["productEnabled"]),
                });
            }
            return list.ToArray();
        }

        private static VistaSecurityProductInfos[] GetVista(string wmiClass)
        {
            List<VistaSecurityProductInfos> list = new List<VistaSecurityProductInfos>();
            foreach (ManagementBaseObject o in Query(SecurityCenter2, "SELECT * FROM " + wmiClass))
            {
                list.Add(new VistaSecurityProductInfos
                {
                    displayName = AsString(o["displayName"]),
                });
            }
            return list.ToArray();
        }

        public static VistaSecurityProductInfos[] GetAntivirusInfosVISTA()
        {
            return GetVista("AntiVirusProduct");
        }

        public static VistaSecurityProductInfos[] GetFirewallInfosVISTA()
        {
            return GetVista("FirewallProduct");
        }

        public static VistaSecurityProductInfos[] GetAntiSpywareVISTA()
        {
            return GetVista("AntiSpywareProduct");
        }

        /// <summary>AUOptions from the group policy, else from the user setting of Windows Update (0 when none is set).</summary>
        public static WinAutoUpdateSettings GetCurrentWindowsAutoUpdateSettings()
        {
            WinAutoUpdateSettings settings = new WinAutoUpdateSettings();
            foreach (string keyName in new[] { @"SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU", @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update" })
            {
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
                    {
                        object value = key?.GetValue("AUOptions");
                        if (value is int)
                        {
                            settings.AUOptions = (int)value;
                            break;
                        }
                    }
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            return settings;
        }

        /// <summary>
        /// The security level of the Internet Explorer zones 0-4 (local machine, intranet, trusted,
        /// internet, restricted): the zone's CurrentLevel, ZONE_M_ACTIVX for a medium zone that runs
        /// ActiveX controls without asking (action 1200 = 0), ZONE_D_DISABLED when it cannot be read.
        /// </summary>
        public static IESecurityLevel[] GetCurrentLevel4IEZones()
        {
            IESecurityLevel[] levels = new IESecurityLevel[5];
            for (int zone = 0; zone < levels.Length; zone++)
            {
                levels[zone] = IESecurityLevel.ZONE_D_DISABLED;
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\" + zone))
                    {
                        object level = key?.GetValue("CurrentLevel");
                        if (!(level is int))
                            continue;
                        levels[zone] = (IESecurityLevel)(int)level;
                        object activeX = key.GetValue("1200");
                        if (levels[zone] == IESecurityLevel.ZONE_M_MEDIUM && activeX is int && (int)activeX == 0)
                            levels[zone] = IESecurityLevel.ZONE_M_ACTIVX;
                    }
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            return levels;
        }

        /// <summary>The names of the processors.</summary>
        public static string[] GetProcessor()
        {
            List<string> names = new List<string>();
            foreach (ManagementBaseObject o in Query(@"root\cimv2", "SELECT Name FROM Win32_Processor"))
                names.Add((AsString(o["Name"]) ?? string.Empty).Trim());
            return names.ToArray();
        }

        /// <summary>The physical memory, e.g. "8192 MB"; empty when unknown.</summary>
        public static string GetRAM()
        {
            foreach (ManagementBaseObject o in Query(@"root\cimv2", "SELECT TotalPhysicalMemory FROM Win32_ComputerSystem"))
            {
                if (o["TotalPhysicalMemory"] != null)
                    return (Convert.ToUInt64(o["TotalPhysicalMemory"], CultureInfo.InvariantCulture) / (1024 * 1024)).ToString(CultureInfo.InvariantCulture) + " MB";
            }
            return string.Empty;
        }

        /// <summary>The disks with the drives on their partitions.</summary>
        public static DiskDriveInfo[] GetDiskInfos()
        {
            List<DiskDriveInfo> disks = new List<DiskDriveInfo>();
            foreach (ManagementBaseObject disk in Query(@"root\cimv2", "SELECT DeviceID, Caption FROM Win32_DiskDrive"))
            {
                DiskDriveInfo info = new DiskDriveInfo { _strCaption = AsString(disk["Caption"]) };
                string diskId = AsString(disk["DeviceID"]).Replace("\\", "\\\\");
                foreach (ManagementBaseObject partition in Query(@"root\cimv2", "ASSOCIATORS OF {Win32_DiskDrive.DeviceID='" + diskId + "'} WHERE AssocClass = Win32_DiskDriveToDiskPartition"))
                {
                    foreach (ManagementBaseObject logical in Query(@"root\cimv2", "ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + AsString(partition["DeviceID"]) + "'} WHERE AssocClass = Win32_LogicalDiskToPartition"))
                    {
                        info._logicalInfoList.Add(new LogicalDiskInfo
                        {
                            _sDeviceID = AsString(logical["DeviceID"]),
                            _sSize = AsString(logical["Size"]),
                            _sFreeSpace = AsString(logical["FreeSpace"]),
                        });
                    }
                }
                disks.Add(info);
            }
            return disks.ToArray();
        }

        /// <summary>The service with this name (an empty array when there is none).</summary>
        public static WMIWin32_Service[] GetServiceInfos(string serviceName)
        {
            List<WMIWin32_Service> services = new List<WMIWin32_Service>();
            if (string.IsNullOrEmpty(serviceName))
                return services.ToArray();
            foreach (ManagementBaseObject o in Query(@"root\cimv2", "SELECT * FROM Win32_Service WHERE Name = '" + serviceName.Replace("\\", "\\\\").Replace("'", "\\'") + "'"))
            {
                bool delayed = false;
                try
                {
                    delayed = AsBool(o["DelayedAutoStart"]);
                }
                catch (ManagementException)
                {
                }
                services.Add(new WMIWin32_Service
                {
                    Name = AsString(o["Name"]),
                    DisplayName = AsString(o["DisplayName"]),
                    StartMode = ToStartMode(AsString(o["StartMode"]), delayed),
                    State = ToState(AsString(o["State"])),
                });
            }
            return services.ToArray();
        }

        private static WMIWIN32_Service_StartMode ToStartMode(string mode, bool delayed)
        {
            switch (mode)
            {
                case "Boot": return WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_BOOT;
                case "System": return WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_SYSTEM;
                case "Auto": return delayed ? WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_AUTO_DELAYED : WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_AUTO;
                case "Manual": return WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_MANUAL;
                case "Disabled": return WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_DISABLED;
                default: return WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_UNKNOWN;
            }
        }

        private static WMIWIN32_Service_State ToState(string state)
        {
            switch (state)
            {
                case "Stopped": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_STOPPED;
                case "Start Pending": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_START_PENDING;
                case "Stop Pending": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_STOP_PENDING;
                case "Running": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_RUNNING;
                case "Continue Pending": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_CONTINUE_PENDING;
                case "Pause Pending": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_PAUSE_PENDING;
                case "Paused": return WMIWIN32_Service_State.WIN32_SERVICE_STATE_PAUSED;
                default: return WMIWIN32_Service_State.WIN32_SERVICE_STATE_UNKNOWN;
            }
        }
    }
}
