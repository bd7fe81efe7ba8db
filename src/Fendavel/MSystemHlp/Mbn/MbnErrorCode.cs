using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Error codes of a mobile broadband dial beside its HRESULT, in the SystemErrorCodes that
    /// DialResult.MbnErrorCode carries.
    /// </summary>
    public static class MbnErrorCode
    {
        public const SystemErrorCodes None = SystemErrorCodes.ERROR_SUCCESS;
    }
}
