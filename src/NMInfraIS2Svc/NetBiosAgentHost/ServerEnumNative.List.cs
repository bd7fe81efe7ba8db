using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Fendavel.MInfraIS2.NetBios;

namespace NetBiosAgentHost
{
    internal static partial class ServerEnumNative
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
        /// The servers of the network neighbourhood (NetServerEnum, level 101); an empty list on error.
        /// </summary>
        internal static List<NetServerInfoResult> List(bool localOnly)
        {
            var result = new List<NetServerInfoResult>();
            IntPtr buffer;
            int read = 0, total = 0;
            NetServerInfoType type = localOnly ? NetServerInfoType.SV_TYPE_LOCAL_LIST_ONLY | NetServerInfoType.SV_TYPE_ALL : NetServerInfoType.SV_TYPE_ALL;
            if (NetServerEnum(null, 101, out buffer, -1, ref read, ref total, type, null, IntPtr.Zero) != 0)
            {
                return result;
            }
            try
            {
                int size = Marshal.SizeOf(typeof(SERVER_INFO_101));
                for (int i = 0; i < read; i++)
                {
                    var info = (SERVER_INFO_101)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(SERVER_INFO_101));
                    result.Add(new NetServerInfoResult
                    {
                        Name = info.sv101_name,
                        UNC = @"\\" + info.sv101_name,
                        Type = (NetServerInfoType)info.sv101_type,
                        PlatformID = (Fendavel.MInfraIS2.NetBios.PlatformID)info.sv101_platform_id,
                        Comment = info.sv101_comment,
                        MajorVersion = (int)(info.sv101_version_major & 0x0F),
                        MinorVersion = (int)info.sv101_version_minor,
                        Level = NetServerInfoLevel.ListLevel101,
                    });
                }
            }
            finally
            {
                NetApiBufferFree(buffer);
            }
            return result;
        }
    }
}
