namespace Fendavel.MSystemHlp.OS
{
    /// <summary>Win32 error codes compared with the results of APIs that return plain numbers (RAS).</summary>
    public enum Win32ErrorCode
    {
        ERROR_SUCCESS = 0,
        ERROR_ALREADY_EXISTS = 183,
    }
}
