using System;
using System.Runtime.InteropServices;
using Fendavel.MInfraIS2.NetBios;

namespace NetBiosAgentHost
{
    internal static partial class ServerInfoNative
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SERVER_INFO_101
        {
            internal uint sv101_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)] internal string sv101_name;
            internal uint sv101_version_major;
            internal uint sv101_version_minor;
            internal uint sv101_type;
            [MarshalAs(UnmanagedType.LPWStr)] internal string sv101_comment;
        }

        /// <summary>
        /// NetServerGetInfo of one server (level 100: platform and name; 101: also version, type and
        /// comment); the error code of the call, 0 when it worked.
        /// </summary>
        internal static int Get(string server, NetServerInfoLevel level, NetServerInfoResult result)
        {
            IntPtr buffer;
            int native = level == NetServerInfoLevel.Level100 ? 100 : 101;
            int error = NetServerGetInfo(server, native, out buffer);
            if (error != 0)
            {
                return error;
            }
            try
            {
                var info = (SERVER_INFO_101)Marshal.PtrToStructure(buffer, typeof(SERVER_INFO_101));
                result.PlatformID = (Fendavel.MInfraIS2.NetBios.PlatformID)info.sv101_platform_id;
                result.Name = info.sv101_name;
                if (native == 101)
                {
                    result.MajorVersion = (int)(info.sv101_version_major & 0x0F);
                    result.MinorVersion = (int)info.sv101_version_minor;
                    result.Type = (NetServerInfoType)info.sv101_type;
                    result.Comment = info.sv101_comment;
                }
            }
            finally
            {
                NetApiBufferFree(buffer);
            }
            return 0;
        }
    }
}
