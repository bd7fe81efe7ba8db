namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A security product as the Security Center of Windows Vista and later lists it (root\SecurityCenter2).</summary>
    public class VistaSecurityProductInfos
    {
        public string displayName;
        /// <summary>productState: product kind, whether it is on (bit 12) and whether its signatures are out of date (bit 4).</summary>
        public uint productState;
        public string pathToSignedProductExe;

        public bool IsEnabled
        {
            get { return (productState & 0x1000) != 0; }
        }

        public bool IsUpToDate
        {
            get { return (productState & 0x10) == 0; }
        }
    }
}
