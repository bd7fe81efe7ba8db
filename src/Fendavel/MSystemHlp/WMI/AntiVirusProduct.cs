namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>An antivirus product as the Security Center of Windows XP lists it (root\SecurityCenter AntiVirusProduct).</summary>
    public class AntiVirusProduct
    {
        public string displayName;
        public string companyName;
        public string versionNumber;
        public bool onAccessScanningEnabled;
        public bool productUptoDate;
    }
}
