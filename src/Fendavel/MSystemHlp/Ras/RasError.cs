namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// Result of the RAS helpers: the Win32/RAS error of rasapi32 (raserror.h); names of the same result share one value.
    /// </summary>
    public enum RasError : uint
    {
        ERROR_SUCCESS = 0,
        NoError = ERROR_SUCCESS,
        SUCCESS = ERROR_SUCCESS,
        Success = ERROR_SUCCESS,
        ERROR_INVALID_HANDLE = 6,
        DestinationAlreadyExists = 183,
        ERROR_BUFFER_TOO_SMALL = 603,
        PENDING = 600,
        ERROR_DEVICE_DOES_NOT_EXIST = 605,
        ERROR_CANNOT_FIND_PHONEBOOK_ENTRY = 623,
        ERROR_NO_CONNECTION = 668,
        ERROR_CANCELLED = 1223,
        ERROR_NOT_SUPPORTED = 50
    }
}
