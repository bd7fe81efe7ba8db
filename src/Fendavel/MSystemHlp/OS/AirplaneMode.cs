using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>The airplane mode of Windows 8 and later (radio management state).</summary>
    public static class AirplaneMode
    {
        private const string RadioManagementKey = @"SYSTEM\CurrentControlSet\Control\RadioManagement\SystemRadioState";

        /// <summary>True when airplane mode is on (SystemRadioState default value 1).</summary>
        public static bool IsEnabled()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RadioManagementKey))
                {
                    object value = key?.GetValue(null);
                    return value is int && (int)value == 1;
                }
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
        }
    }
}
