using System;
using System.Runtime.InteropServices;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>Reads the proxy settings of the user's default (LAN) connection from WinINet.</summary>
    public static class IpRoutingHelper
    {
        private const int INTERNET_OPTION_PER_CONNECTION_OPTION = 75;
        private const int INTERNET_PER_CONN_FLAGS = 1;
        private const int INTERNET_PER_CONN_PROXY_SERVER = 2;
        private const int INTERNET_PER_CONN_PROXY_BYPASS = 3;
        private const int INTERNET_PER_CONN_AUTOCONFIG_URL = 4;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct INTERNET_PER_CONN_OPTION_LIST
        {
            public int dwSize;
            public IntPtr pszConnection;
            public int dwOptionCount;
            public int dwOptionError;
            public IntPtr pOptions;
        }

        /// <summary>
        /// INTERNET_PER_CONN_OPTION is a DWORD followed by a union of a DWORD, a string pointer and a
        /// FILETIME; the union starts at IntPtr.Size (4 on x86, 8 on x64).
        /// </summary>
        private static readonly int OptionSize = IntPtr.Size + 8;

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool InternetQueryOption(IntPtr hInternet, int dwOption, ref INTERNET_PER_CONN_OPTION_LIST lpBuffer, ref int lpdwBufferLength);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalFree(IntPtr hMem);

        public static SystemErrorCodes GetProxySettings(out InternetProxySettings settings)
        {
            settings = null;
            int[] ids = { INTERNET_PER_CONN_FLAGS, INTERNET_PER_CONN_PROXY_SERVER, INTERNET_PER_CONN_PROXY_BYPASS, INTERNET_PER_CONN_AUTOCONFIG_URL };
            int optionSize = OptionSize;
            IntPtr options = Marshal.AllocHGlobal(optionSize * ids.Length);
            try
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    IntPtr item = new IntPtr(options.ToInt64() + i * optionSize);
                    Marshal.WriteInt32(item, ids[i]);
                    Marshal.WriteInt64(item, IntPtr.Size, 0);
                }
                INTERNET_PER_CONN_OPTION_LIST list = new INTERNET_PER_CONN_OPTION_LIST();
                list.dwSize = Marshal.SizeOf(typeof(INTERNET_PER_CONN_OPTION_LIST));
                list.pszConnection = IntPtr.Zero;
                list.dwOptionCount = ids.Length;
                list.pOptions = options;
                int size = list.dwSize;
                if (!InternetQueryOption(IntPtr.Zero, INTERNET_OPTION_PER_CONNECTION_OPTION, ref list, ref size))
                    return (SystemErrorCodes)Marshal.GetLastWin32Error();

                InternetProxySettings result = new InternetProxySettings();
                for (int i = 0; i < ids.Length; i++)
                {
                    IntPtr item = new IntPtr(options.ToInt64() + i * optionSize);
                    if (ids[i] == INTERNET_PER_CONN_FLAGS)
                    {
                        result.Flags = Marshal.ReadInt32(item, IntPtr.Size);
                        continue;
                    }
                    IntPtr pszValue = Marshal.ReadIntPtr(item, IntPtr.Size);
                    string value = pszValue == IntPtr.Zero ? null : Marshal.PtrToStringUni(pszValue);
                    if (pszValue != IntPtr.Zero)
                        GlobalFree(pszValue);
                    if (ids[i] == INTERNET_PER_CONN_PROXY_SERVER)
                        result.ProxyServer = value;
                    else if (ids[i] == INTERNET_PER_CONN_PROXY_BYPASS)
                        result.ProxyBypass = value;
                    else
                        result.AutoConfigUrl = value;
                }
                settings = result;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (DllNotFoundException)
            {
                return SystemErrorCodes.ERROR_NOT_SUPPORTED;
            }
            finally
            {
                Marshal.FreeHGlobal(options);
            }
        }
    }
}
