using System;
using Native;

namespace MInfraIS2Agents.Helper
{
    /// <summary>
    /// The powerline driver library through the binding of the process's bitness
    /// (SoftPlugNative64 in a 64-bit process, else SoftPlugNative32). A session is a handle
    /// (OpenHandle) bound to the Ethernet adapter by its MAC address (OpenNamedDevice, which
    /// gives the number of powerline devices found behind it); GetHandleInfo walks that list, one
    /// device MAC (48 bits) per call; OpenChannel reaches one device and answers its LEAPlcStatus;
    /// Release ends the session. A status other than 0 is a failure whose code GetLastError gives.
    /// Where the library is missing each call throws DllNotFoundException (IsMissing).
    /// </summary>
    internal static class SoftPlugDriver
    {
        private static bool Is64
        {
            get { return IntPtr.Size == 8; }
        }

        /// <summary>True for what a call throws when the library or its export is not there.</summary>
        internal static bool IsMissing(Exception ex)
        {
            return ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is BadImageFormatException;
        }

        internal static int GetDriverVersion()
        {
            return Is64 ? SoftPlugNative64.GetDriverVersion() : SoftPlugNative32.GetDriverVersion();
        }

        internal static int GetLastError()
        {
            return Is64 ? SoftPlugNative64.GetLastError() : SoftPlugNative32.GetLastError();
        }

        internal static int Release()
        {
            return Is64 ? SoftPlugNative64.Release() : SoftPlugNative32.Release();
        }

        internal static int OpenHandle(ref IntPtr session)
        {
            return Is64 ? SoftPlugNative64.OpenHandle(ref session) : SoftPlugNative32.OpenHandle(ref session);
        }

        internal static int OpenNamedDevice(string adapterMac, ref IntPtr session, ref ulong deviceCount)
        {
            return Is64 ? SoftPlugNative64.OpenNamedDevice(adapterMac, true, ref session, ref deviceCount) : SoftPlugNative32.OpenNamedDevice(adapterMac, true, ref session, ref deviceCount);
        }

        internal static int NextDevice(ref IntPtr cursor, ref ulong deviceMac)
        {
            return Is64 ? SoftPlugNative64.GetHandleInfo(ref cursor, ref deviceMac) : SoftPlugNative32.GetHandleInfo(ref cursor, ref deviceMac);
        }

        internal static int OpenChannel(string adapterMac, string deviceMac, ref IntPtr channel)
        {
            return Is64 ? SoftPlugNative64.OpenChannel(adapterMac, deviceMac, ref channel) : SoftPlugNative32.OpenChannel(adapterMac, deviceMac, ref channel);
        }

        internal static int UpgradeFirmware(string adapterMac, string deviceMac, string firmwareFile, string parameterFile, ref UpgradeResult result)
        {
            return Is64 ? SoftPlugNative64.UpgradeFirmware(adapterMac, deviceMac, firmwareFile, parameterFile, ref result) : SoftPlugNative32.UpgradeFirmware(adapterMac, deviceMac, firmwareFile, parameterFile, ref result);
        }
    }
}
