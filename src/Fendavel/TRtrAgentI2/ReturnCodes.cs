namespace TRtrAgentI2
{
    // some error codes for reference, similar to win32 codes, to make porting easier, if needed
    class ReturnCodes
    {
        /// <summary>
        /// Values follow the Win32 error codes; discovery code compares native results against them
        /// directly.
        /// </summary>
        internal static int ERROR_SUCCESS = 0;
        internal static int ERROR_INVALID_FUNCTION = 1;
        internal static int ERROR_NOT_ENOUGH_MEMORY = 8;
        /// <summary>
        /// The native library returns this value when a router index or data index is past the end,
        /// and it ends enumeration.
        /// </summary>
        internal static int ERROR_INVALID_INDEX = 1413;
    }
}
