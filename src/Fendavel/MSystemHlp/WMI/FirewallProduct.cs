namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A firewall product as the Security Center of Windows XP lists it (root\SecurityCenter FirewallProduct).</summary>
    public class FirewallProduct
    {
        public string displayName;
        public string companyName;
        public string versionNumber;
        public bool enabled;
    }
}
