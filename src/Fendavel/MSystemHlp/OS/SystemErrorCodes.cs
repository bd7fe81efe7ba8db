namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Result of the system helper functions. Names of Win32 errors carry their Win32 value (so that
    /// GetLastError and the API results cast straight to it); names that mean the same share one value.
    /// The product's own codes lie in the application range (bit 29 set) where Win32 defines none.
    /// </summary>
    public enum SystemErrorCodes : uint
    {
        ERROR_SUCCESS = 0,
        NO_ERROR = ERROR_SUCCESS,
        NoError = ERROR_SUCCESS,
        SUCCESS = ERROR_SUCCESS,
        Success = ERROR_SUCCESS,
        ErrorSuccess = ERROR_SUCCESS,
        SysErrorCode_Success = ERROR_SUCCESS,
        S_OK = ERROR_SUCCESS,
        NERR_Success = ERROR_SUCCESS,
        CERR_OK = ERROR_SUCCESS,
        SYNE_OK = ERROR_SUCCESS,
        WlanApiSuccess = ERROR_SUCCESS,
        NO_ERROR_SYSTEM = ERROR_SUCCESS,

        ERROR_INVALID_FUNCTION = 1,
        ERROR_FILE_NOT_FOUND = 2,
        SYNE_FILE_NOT_FOUND = ERROR_FILE_NOT_FOUND,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INVALID_HANDLE = 6,
        ERROR_NOT_ENOUGH_MEMORY = 8,
        ERROR_NOT_ENOUGH_MEMORY_SYSTEM = ERROR_NOT_ENOUGH_MEMORY,
        ERROR_INVALID_DATA = 13,
        ERROR_NOT_SUPPORTED = 50,
        ERROR_INVALID_PARAMETER = 87,
        ErrorInvalidParameter = ERROR_INVALID_PARAMETER,
        ERROR_INSUFFICIENT_BUFFER = 122,
        ERROR_INVALID_NAME = 123,
        ERROR_BUSY = 170,
        ERROR_BUSY_SYSTEM = ERROR_BUSY,
        ERROR_ALREADY_EXISTS = 183,
        ERROR_MORE_DATA = 234,
        ERROR_DEVICE_HARDWARE_ERROR = 483,
        ERROR_INVALID_ADDRESS = 487,
        ERROR_INVALID_ADDRESS_SYSTEM = ERROR_INVALID_ADDRESS,
        ERROR_CAN_NOT_COMPLETE = 1003,
        ERROR_NOT_FOUND = 1168,
        ERROR_NO_MATCH = 1169,
        ERROR_BAD_PROFILE = 1206,
        ERROR_EXTENDED_ERROR = 1208,
        ERROR_EXTENDED_ERROR_SYSTEM = ERROR_EXTENDED_ERROR,
        ERROR_NO_NETWORK = 1222,
        ERROR_NO_NETWORK_SYSTEM = ERROR_NO_NETWORK,
        ERROR_CANCELLED = 1223,
        ERROR_CANCELLED_SYSTEM = ERROR_CANCELLED,
        ERROR_CONNECTION_INVALID = 1229,
        ERROR_TIMEOUT = 1460,
        ERROR_NOT_CONNECTED = 2250,
        ERROR_NOT_CONNECTED_SYSTEM = ERROR_NOT_CONNECTED,
        ERROR_OPEN_FILES = 2401,
        ERROR_INVALID_STATE = 5023,
        /// <summary>WinINet: the server response could not be parsed.</summary>
        ERROR_HTTP_INVALID_SERVER_RESPONSE = 12152,

        // Product codes (application range).
        GeneralError = 0x20000001,
        FAILED = 0x20000002,
        CALL_FAILED = 0x20000003,
        /// <summary>The server refused the request (HTTP 401/403).</summary>
        ERROR_ACCESS_FORBIDDEN = 0x20000004,
        HSDB_NO_HOTSPOTS = 0x20000101,
        HSDB_OTHER_PROCESS_ACTIVE = 0x20000102,
        ONLINE_MANAGER_UPDATE_INI_MISSING_AFTER_BACKEND_REQUEST = 0x20000201,
        ONLINE_MANAGER_INSTALLAWARE_REGISTRY_DATA_MISSING = 0x20000202,
        OM2_NOTICAL_NOTIFH_INIT_FAILED_WRONG_PARAMS = 0x20000301,
    }
}
