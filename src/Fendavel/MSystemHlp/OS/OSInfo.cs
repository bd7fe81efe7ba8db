using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Which Windows runs: version (from ntdll RtlGetVersion, which is not capped by the manifest as
    /// Environment.OSVersion is), service pack, name, processor architecture and admin rights. On a
    /// system that is not Windows NT every version test answers false.
    /// </summary>
    public static class OSInfo
    {
        /// <summary>Processor architecture of the OS (PROCESSOR_ARCHITECTURE_* of SYSTEM_INFO).</summary>
        public enum OSArchitecture : ushort
        {
            X86 = 0,
            x86 = X86,
            IA64 = 6,
            AMD64 = 9,
            x64 = AMD64,
            ARM64 = 12,
            Unknown = 0xFFFF,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RTL_OSVERSIONINFOEXW
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEM_INFO
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        }

        [DllImport("ntdll.dll")]
        private static extern int RtlGetVersion(ref RTL_OSVERSIONINFOEXW versionInfo);

        [DllImport("kernel32.dll")]
        private static extern void GetNativeSystemInfo(out SYSTEM_INFO systemInfo);

        private static bool IsWindowsNT
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        private static RTL_OSVERSIONINFOEXW GetVersionInfo()
        {
            RTL_OSVERSIONINFOEXW info = new RTL_OSVERSIONINFOEXW();
            info.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(RTL_OSVERSIONINFOEXW));
            if (RtlGetVersion(ref info) != 0)
            {
                Version v = Environment.OSVersion.Version;
                info.dwMajorVersion = (uint)v.Major;
                info.dwMinorVersion = (uint)v.Minor;
                info.dwBuildNumber = (uint)v.Build;
            }
            return info;
        }

        private static bool IsVersion(uint major, uint minorFrom, uint minorTo)
        {
            if (!IsWindowsNT)
                return false;
            RTL_OSVERSIONINFOEXW info = GetVersionInfo();
            return info.dwMajorVersion == major && info.dwMinorVersion >= minorFrom && info.dwMinorVersion <= minorTo;
        }

        /// <summary>Windows XP (5.1, and 5.2 = XP x64 / Server 2003).</summary>
        public static bool IsOSWinXP()
        {
            return IsVersion(5, 1, 2);
        }

        /// <summary>32-bit Windows XP (5.1).</summary>
        public static bool IsOsWinXP32()
        {
            return IsVersion(5, 1, 1);
        }

        /// <summary>Windows Vista (6.0).</summary>
        public static bool IsOSWinVista()
        {
            return IsVersion(6, 0, 0);
        }

        /// <summary>Windows 7 (6.1).</summary>
        public static bool IsOsWin7()
        {
            return IsVersion(6, 1, 1);
        }

        /// <summary>Windows 8 and 8.1 (6.2, 6.3).</summary>
        public static bool IsOsWin8()
        {
            return IsVersion(6, 2, 3);
        }

        /// <summary>Windows 10 and later (10.x).</summary>
        public static bool IsOsWin10()
        {
            if (!IsWindowsNT)
                return false;
            return GetVersionInfo().dwMajorVersion >= 10;
        }

        public static int GetServicePackMajor()
        {
            if (!IsWindowsNT)
                return 0;
            return GetVersionInfo().wServicePackMajor;
        }

        /// <summary>The product name from the registry, e.g. "Windows 10 Pro"; else the OS version text.</summary>
        public static string GetOSName()
        {
            if (IsWindowsNT)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    string name = key?.GetValue("ProductName") as string;
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
            }
            return Environment.OSVersion.VersionString;
        }

        /// <summary>Architecture of the OS (not of this process).</summary>
        public static OSArchitecture GetOSArchitecture()
        {
            if (!IsWindowsNT)
                return Environment.Is64BitOperatingSystem ? OSArchitecture.AMD64 : OSArchitecture.X86;
            SYSTEM_INFO info;
            GetNativeSystemInfo(out info);
            switch (info.wProcessorArchitecture)
            {
                case (ushort)OSArchitecture.X86:
                case (ushort)OSArchitecture.IA64:
                case (ushort)OSArchitecture.AMD64:
                case (ushort)OSArchitecture.ARM64:
                    return (OSArchitecture)info.wProcessorArchitecture;
                default:
                    return OSArchitecture.Unknown;
            }
        }

        public static bool IsOSArchitectureX64()
        {
            return GetOSArchitecture() == OSArchitecture.AMD64;
        }

        /// <summary>True when the current user runs with the rights of the Administrators group.</summary>
        public static bool IsAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
