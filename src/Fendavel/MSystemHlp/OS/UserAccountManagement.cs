using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>Local user accounts: whether the built-in guest may reach this PC's shares.</summary>
    public static class UserAccountManagement
    {
        private const string SeDenyNetworkLogonRight = "SeDenyNetworkLogonRight";
        private const int POLICY_LOOKUP_NAMES = 0x00000800;
        private const int STATUS_OBJECT_NAME_NOT_FOUND = unchecked((int)0xC0000034);

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        [DllImport("advapi32.dll")]
        private static extern int LsaOpenPolicy(IntPtr systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern int LsaEnumerateAccountRights(IntPtr policyHandle, byte[] accountSid, out IntPtr userRights, out uint countOfRights);

        [DllImport("advapi32.dll")]
        private static extern int LsaFreeMemory(IntPtr buffer);

        [DllImport("advapi32.dll")]
        private static extern int LsaClose(IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(int status);

        /// <summary>
        /// enabled gets whether the local guest account is active and not denied logon from the
        /// network (SeDenyNetworkLogonRight). S_OK, ERROR_NOT_FOUND when there is no guest account,
        /// or the error of the query.
        /// </summary>
        public static SystemErrorCodes IsGuestAccountActiveAndHasLogonRights(out bool enabled)
        {
            enabled = false;
            string guestSid = null;
            bool disabled = true;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "SELECT SID, Disabled FROM Win32_UserAccount WHERE LocalAccount = True AND SID LIKE 'S-1-5-21-%-501'"))
                using (ManagementObjectCollection accounts = searcher.Get())
                {
                    foreach (ManagementBaseObject account in accounts)
                    {
                        guestSid = account["SID"] as string;
                        disabled = account["Disabled"] is bool && (bool)account["Disabled"];
                        break;
                    }
                }
            }
            catch (ManagementException ex)
            {
                OutputHelper.WriteLine("UserAccountManagement: " + ex.Message);
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
            if (guestSid == null)
                return SystemErrorCodes.ERROR_NOT_FOUND;
            if (disabled)
                return SystemErrorCodes.S_OK;

            SecurityIdentifier sid = new SecurityIdentifier(guestSid);
            byte[] sidBytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(sidBytes, 0);

            LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
            IntPtr policy;
            int status = LsaOpenPolicy(IntPtr.Zero, ref attributes, POLICY_LOOKUP_NAMES, out policy);
            if (status != 0)
                return (SystemErrorCodes)LsaNtStatusToWinError(status);
            try
            {
                IntPtr rights;
                uint count;
                status = LsaEnumerateAccountRights(policy, sidBytes, out rights, out count);
                if (status == STATUS_OBJECT_NAME_NOT_FOUND)
                {
                    // The account holds no rights at all, so none is denied.
                    enabled = true;
                    return SystemErrorCodes.S_OK;
                }
                if (status != 0)
                    return (SystemErrorCodes)LsaNtStatusToWinError(status);
                try
                {
                    bool denied = false;
                    int size = Marshal.SizeOf(typeof(LSA_UNICODE_STRING));
                    for (int i = 0; i < count; i++)
                    {
                        LSA_UNICODE_STRING right = (LSA_UNICODE_STRING)Marshal.PtrToStructure(new IntPtr(rights.ToInt64() + i * size), typeof(LSA_UNICODE_STRING));
                        if (Marshal.PtrToStringUni(right.Buffer, right.Length / 2) == SeDenyNetworkLogonRight)
                            denied = true;
                    }
                    enabled = !denied;
                    return SystemErrorCodes.S_OK;
                }
                finally
                {
                    LsaFreeMemory(rights);
                }
            }
            finally
            {
                LsaClose(policy);
            }
        }
    }
}
