/*
 * Error codes returned through the ERROR_ methods of TOTR64Device32 and TOTR64Device64. The x86
 * and x64 namespaces hold identical values, and 0 means success.
 */
namespace Fendavel.RtrAgent.SSDPx86Api
{
    #region COMMON

    #region CONSTANTS
    class Constants
    {
        public static int ERROR_INVALID_INDEX = 1413;
        public static int ERROR_FILE_NOT_FOUND = 2;
        public static int ERROR_SUCCESS = 0;
    }
    #endregion
    #endregion COMMON
}

namespace Fendavel.RtrAgent.SSDPx64Api
{
    class Constants
    {
        public static int ERROR_INVALID_INDEX = 1413;
        public static int ERROR_FILE_NOT_FOUND = 2;
        public static int ERROR_SUCCESS = 0;
    }
}
