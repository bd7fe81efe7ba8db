namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Result of the registry helpers: the Win32 result of the registry call, or what the helper found
    /// missing in the values it read.
    /// </summary>
    public enum RegistryError : uint
    {
        ERROR_SUCCESS = 0,
        NO_ERROR = ERROR_SUCCESS,
        NoError = ERROR_SUCCESS,
        ErrorSuccess = ERROR_SUCCESS,
        OK = ERROR_SUCCESS,
        /// <summary>The key or value does not exist (Win32 ERROR_FILE_NOT_FOUND).</summary>
        KEYVALUE_NOT_FOUND = 2,
        /// <summary>The registry could not be read (no access, or no such registry view).</summary>
        NotAvailable = 0x20000001,
        /// <summary>The Windows Media Player is not registered.</summary>
        WMP_NOT_INSTALLED = 0x20000002,
        /// <summary>The key exists, but its file entries (executable path) are empty or point nowhere.</summary>
        NoFileEntrys = 0x20000003,
    }
}
