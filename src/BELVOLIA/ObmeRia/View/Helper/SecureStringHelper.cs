using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Keeps the router WLAN name and key that a wizard returns in SecureStrings until the settings store them.
    /// </summary>
    public static class SecureStringHelper
    {
        public static SecureString ToSecureString(string value)
        {
            SecureString ret = new SecureString();
            if (value != null)
            {
                foreach (char c in value)
                {
                    ret.AppendChar(c);
                }
            }
            ret.MakeReadOnly();
            return ret;
        }

        public static string ConvertToUnsecureString(SecureString value)
        {
            if (value == null)
            {
                return null;
            }
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
