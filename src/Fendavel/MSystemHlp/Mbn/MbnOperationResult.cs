namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Whether the Mobile Broadband API can be used (MbnApiHelper.MbnIsApiAvailable).
    /// </summary>
    public enum MbnOperationResult
    {
        MBN_SUCCESS = 0,
        MBN_API_NOT_AVAILABLE = 1
    }
}
