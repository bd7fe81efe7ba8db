namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// A mobile network provider (MBN_PROVIDER).
    /// </summary>
    public class MbnProvider
    {
        public string ProviderID;
        public string ProviderName;
        public MbnProviderState ProviderState;
        public MbnDataClass DataClass;
    }
}
