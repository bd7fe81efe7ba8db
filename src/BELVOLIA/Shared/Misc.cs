using System.Diagnostics;
using System.IO;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Facts about the running program that the settings need (the autostart link points at its file).
    /// </summary>
    internal static class Misc
    {
        /// <summary>
        /// File name of the running program without folder and extension.
        /// </summary>
        public static string ExecutingShortFileNameWoExt
        {
            get
            {
                using (Process process = Process.GetCurrentProcess())
                {
                    return Path.GetFileNameWithoutExtension(process.MainModule.FileName);
                }
            }
        }
    }
}
