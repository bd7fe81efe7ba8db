using System;
using Microsoft.Win32;

namespace BELVOLIA.Pages.PageSystemDiag
{
    /// <summary>
    /// The TCP/IP tuning values of one network adapter as the registry holds them (Tcpip\Parameters\Interfaces\{guid},
    /// Tcp1323Opts from Tcpip\Parameters); a value that is not set counts as the system default.
    /// </summary>
    internal static class DeviceTcpIpPropHelper
    {
        private const string TcpipParameters = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters";

        internal class TcpIpProperties
        {
            public bool IsDefaultMTU;
            public int MTU;
            public bool IsDefaultTcpRecvSegmentSize;
            public int TcpRecvSegmentSize;
            public bool IsDefaultTcpSendSegmentSize;
            public int TcpSendSegmentSize;
            public bool IsDefaultTcpWindowSize;
            public int TcpWindowSize;
            public int Tcp1323Opts;
        }

        /// <summary>
        /// Null when the adapter has no interface key.
        /// </summary>
        internal static TcpIpProperties QueryDeviceTcpIpProperties(string deviceGuid)
        {
            string guid = deviceGuid.StartsWith("{") ? deviceGuid : "{" + deviceGuid + "}";
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TcpipParameters + @"\Interfaces\" + guid))
            {
                if (key == null)
                    return null;
                TcpIpProperties props = new TcpIpProperties();
                props.IsDefaultMTU = !ReadValue(key, "MTU", out props.MTU);
                props.IsDefaultTcpRecvSegmentSize = !ReadValue(key, "TcpRecvSegmentSize", out props.TcpRecvSegmentSize);
                props.IsDefaultTcpSendSegmentSize = !ReadValue(key, "TcpSendSegmentSize", out props.TcpSendSegmentSize);
                props.IsDefaultTcpWindowSize = !ReadValue(key, "TcpWindowSize", out props.TcpWindowSize);
                using (RegistryKey parameters = Registry.LocalMachine.OpenSubKey(TcpipParameters))
                {
                    if (parameters != null)
                        ReadValue(parameters, "Tcp1323Opts", out props.Tcp1323Opts);
                }
                return props;
            }
        }

        private static bool ReadValue(RegistryKey key, string name, out int value)
        {
            object raw = key.GetValue(name);
            value = raw is int ? (int)raw : 0;
            return raw is int;
        }
    }
}
