using System;
using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>The state of the Windows Security Center (wscapi.dll) and of the Windows Firewall (HNetCfg.FwPolicy2).</summary>
    public static class SecuritySettings
    {
        /// <summary>WSC_SECURITY_PROVIDER of wscapi.h.</summary>
        [Flags]
        public enum WSC_SECURITY_PROVIDER
        {
            WSC_SECURITY_PROVIDER_FIREWALL = 0x1,
            WSC_SECURITY_PROVIDER_AUTOUPDATE_SETTINGS = 0x2,
            WSC_SECURITY_PROVIDER_ANTIVIRUS = 0x4,
            WSC_SECURITY_PROVIDER_ANTISPYWARE = 0x8,
            WSC_SECURITY_PROVIDER_INTERNET_SETTINGS = 0x10,
            WSC_SECURITY_PROVIDER_USER_ACCOUNT_CONTROL = 0x20,
            WSC_SECURITY_PROVIDER_SERVICE = 0x40,
            /// <summary>Windows Update: the automatic update settings.</summary>
            WSC_SECURITY_PROVIDER_WINDOWS_UPDATE = WSC_SECURITY_PROVIDER_AUTOUPDATE_SETTINGS,
        }

        /// <summary>WSC_SECURITY_PROVIDER_HEALTH of wscapi.h.</summary>
        public enum WSC_SECURITY_PROVIDER_HEALTH
        {
            WSC_SECURITY_PROVIDER_HEALTH_GOOD = 0,
            WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED = 1,
            WSC_SECURITY_PROVIDER_HEALTH_POOR = 2,
            WSC_SECURITY_PROVIDER_HEALTH_SNOOZE = 3,
        }

        private const int NET_FW_PROFILE2_ALL = 0x7FFFFFFF;

        [DllImport("wscapi.dll")]
        private static extern int WscGetSecurityProviderHealth(int providers, out int health);

        /// <summary>The health of the provider as the Security Center sees it; false when it cannot be asked (before Vista, or an error).</summary>
        public static bool GetSecurityProviderHealth(WSC_SECURITY_PROVIDER provider, out WSC_SECURITY_PROVIDER_HEALTH health)
        {
            health = WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED;
            try
            {
                int value;
                if (WscGetSecurityProviderHealth((int)provider, out value) != 0)
                    return false;
                health = (WSC_SECURITY_PROVIDER_HEALTH)value;
                return true;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        /// <summary>True when the Windows Firewall is on for each network profile that is active now.</summary>
        public static bool IsWindowsFirewallEnabled()
        {
            Type policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2", false);
            if (policyType == null)
                return false;
            object policy = null;
            try
            {
                policy = Activator.CreateInstance(policyType);
                dynamic fw = policy;
                int profiles = (int)fw.CurrentProfileTypes;
                bool enabled = profiles != 0;
                for (int bit = 1; bit != 0 && bit <= NET_FW_PROFILE2_ALL && bit <= profiles; bit <<= 1)
                {
                    if ((profiles & bit) != 0 && !(bool)fw.FirewallEnabled[bit])
                        enabled = false;
                }
                return enabled;
            }
            catch (COMException ex)
            {
                OutputHelper.WriteLine("SecuritySettings.IsWindowsFirewallEnabled: " + ex.Message);
                return false;
            }
            finally
            {
                if (policy != null && Marshal.IsComObject(policy))
                    Marshal.ReleaseComObject(policy);
            }
        }
    }
}
