namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// COM results of the Mobile Broadband API (mbnapi.h) as the program names them.
    /// </summary>
    public enum HRESULT : uint
    {
        S_OK = 0,
        /// <summary>E_ILLEGAL_METHOD_CALL: the device is not ready for the request.</summary>
        MBN_E_ILLEGAL_REQUEST = 0x8000000E,
        /// <summary>E_ACCESSDENIED: PIN or PUK entry failed, the operation is not allowed.</summary>
        MBN_E_OPERATION_NOT_ALLOWED = 0x80070005,
        /// <summary>E_MBN_MAX_ACTIVATED_CONTEXTS.</summary>
        MBN_E_MAX_ACTIVATED_CONTEXTS_REACHED = 0x80548205,
        /// <summary>E_MBN_SIM_NOT_INSERTED.</summary>
        MBN_E_SIM_NOT_INSERTED = 0x8054820A,
    }
}
