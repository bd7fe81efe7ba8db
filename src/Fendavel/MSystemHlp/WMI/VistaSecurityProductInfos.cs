namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A security product as the Security Center of Windows Vista and later lists it (root\SecurityCenter2).</summary>
    public class VistaSecurityProductInfos
    {
        public string displayName;
    }
}
