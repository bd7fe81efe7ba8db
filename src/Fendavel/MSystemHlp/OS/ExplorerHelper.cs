using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>Opens folders (also network folders such as \\host\share) in the Windows Explorer.</summary>
    public static class ExplorerHelper
    {
        /// <summary>
        /// Looks whether the folder can be reached (this may block for long on a network path):
        /// ERROR_SUCCESS, ERROR_FILE_NOT_FOUND, or ERROR_INVALID_PARAMETER for an empty path.
        /// </summary>
        public static SystemErrorCodes ExploreFindFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            try
            {
                return Directory.Exists(path) ? SystemErrorCodes.ERROR_SUCCESS : SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
        }

        /// <summary>Opens the folder in a new Explorer window.</summary>
        public static SystemErrorCodes ExploreOpenFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            try
            {
                Process.Start(new ProcessStartInfo("explorer.exe", "\"" + path + "\"") { UseShellExecute = false });
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (Win32Exception ex)
            {
                return (SystemErrorCodes)ex.NativeErrorCode;
            }
        }
    }
}
