using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Fendavel.MInfraIS2.NetBios;

namespace NetBiosAgentHost
{
    internal static partial class ShareEnumNative
    {
        /// <summary>
        /// The shares of a server (NetShareEnum, level 1: name, type and remark; level 2: also path,
        /// uses and permissions); the error code of the call, 0 when it worked.
        /// </summary>
        internal static int Enum(string server, NetShareEnumLevel level, List<ShareInfo> shares)
        {
            IntPtr buffer = IntPtr.Zero;
            int read = 0, total = 0, resume = 0;
            int error = NetShareEnum(new StringBuilder(server), (int)level, ref buffer, MAX_PREFERRED_LENGTH, ref read, ref total, ref resume);
            if (error != NERR_Success)
            {
                return error;
            }
            try
            {
                Type type = level == NetShareEnumLevel.Level2 ? typeof(SHARE_INFO_2) : typeof(ShareEntry);
                int size = Marshal.SizeOf(type);
                for (int i = 0; i < read; i++)
                {
                    IntPtr item = new IntPtr(buffer.ToInt64() + i * size);
                    if (level == NetShareEnumLevel.Level2)
                    {
                        var s = (SHARE_INFO_2)Marshal.PtrToStructure(item, type);
                        shares.Add(new ShareInfo((NetShareEnumShareType)s.shi2_type, s.shi2_netname, s.shi2_path, s.shi2_remark,
                            s.shi2_current_uses, s.shi2_max_uses, s.shi2_passwd, s.shi2_permissions));
                    }
                    else
                    {
                        var s = (ShareEntry)Marshal.PtrToStructure(item, type);
                        shares.Add(new ShareInfo((NetShareEnumShareType)s.ShareType, s.ShareName, s.ShareRemark));
                    }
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
