using System;
using System.Security;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Reads the value valueName of HKEY_LOCAL_MACHINE\keyName as text (64-bit view on a 64-bit
        /// OS, then the 32-bit view). value gets defaultValue when the key or value is missing
        /// (KEYVALUE_NOT_FOUND) or cannot be read (NotAvailable).
        /// </summary>
        public static RegistryError GetValueHKLM(string keyName, string valueName, string defaultValue, ref string value)
        {
            value = defaultValue;
            RegistryView[] views = Environment.Is64BitOperatingSystem
                ? new[] { RegistryView.Registry64, RegistryView.Registry32 }
                : new[] { RegistryView.Default };
            try
            {
                foreach (RegistryView view in views)
                {
                    using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    using (RegistryKey key = hklm.OpenSubKey(keyName))
                    {
                        object data = key?.GetValue(valueName);
                        if (data != null)
                        {
                            value = data.ToString();
                            return RegistryError.NoError;
                        }
                    }
                }
                return RegistryError.KEYVALUE_NOT_FOUND;
            }
            catch (SecurityException)
            {
                return RegistryError.NotAvailable;
            }
            catch (UnauthorizedAccessException)
            {
                return RegistryError.NotAvailable;
            }
            catch (System.IO.IOException)
            {
                return RegistryError.NotAvailable;
            }
        }
    }
}
