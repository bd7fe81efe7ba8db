namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>An antispyware product as the Security Center lists it (root\SecurityCenter AntiSpywareProduct).</summary>
    public class AntiSpywareProduct
    {
        public string displayName;
        public string companyName;
        public string versionNumber;
        public bool enabled;
    }
}
