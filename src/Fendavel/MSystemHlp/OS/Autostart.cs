using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// The program's shortcut in the user's Startup folder (a .lnk file written and read through
    /// the shell's WScript.Shell object).
    /// </summary>
    public static class Autostart
    {
        private static string LinkPath(string linkName)
        {
            string startup = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            return Path.Combine(startup, linkName.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) ? linkName : linkName + ".lnk");
        }

        /// <summary>The executable the link should start: folder (default: this program's folder) + file name + ".exe".</summary>
        private static string TargetPath(string folder, string fileNameWoExt)
        {
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? Assembly.GetExecutingAssembly().Location);
            return Path.Combine(folder, fileNameWoExt + ".exe");
        }

        public static bool LinkExists(string linkName)
        {
            return !string.IsNullOrEmpty(linkName) && File.Exists(LinkPath(linkName));
        }

        /// <summary>
        /// True when the link exists and starts folder\fileNameWoExt.exe (with the given arguments
        /// and working folder where these are not null).
        /// </summary>
        public static bool IsValidLink(string linkName, string folder, string fileNameWoExt, string arguments, string workingDirectory)
        {
            if (!LinkExists(linkName) || string.IsNullOrEmpty(fileNameWoExt))
                return false;
            bool valid = false;
            WithShortcut(LinkPath(linkName), link =>
            {
                string target = (string)link.TargetPath;
                valid = string.Equals(Path.GetFullPath(target), Path.GetFullPath(TargetPath(folder, fileNameWoExt)), StringComparison.OrdinalIgnoreCase)
                    && (arguments == null || string.Equals((string)link.Arguments, arguments, StringComparison.Ordinal))
                    && (workingDirectory == null || string.Equals((string)link.WorkingDirectory, workingDirectory, StringComparison.OrdinalIgnoreCase));
            });
            return valid;
        }

        /// <summary>
        /// Writes the link to folder\fileNameWoExt.exe; an existing link is replaced only with
        /// overwrite (else ERROR_ALREADY_EXISTS).
        /// </summary>
        public static SystemErrorCodes CreateLink(string linkName, string folder, string fileNameWoExt, string arguments, string workingDirectory, bool overwrite)
        {
            if (string.IsNullOrEmpty(linkName) || string.IsNullOrEmpty(fileNameWoExt))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            string path = LinkPath(linkName);
            if (File.Exists(path) && !overwrite)
                return SystemErrorCodes.ERROR_ALREADY_EXISTS;
            string target = TargetPath(folder, fileNameWoExt);
            return WithShortcut(path, link =>
            {
                link.TargetPath = target;
                link.Arguments = arguments ?? string.Empty;
                link.WorkingDirectory = workingDirectory ?? Path.GetDirectoryName(target);
                link.Save();
            });
        }

        public static SystemErrorCodes DeleteLink(string linkName)
        {
            if (string.IsNullOrEmpty(linkName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            try
            {
                File.Delete(LinkPath(linkName));
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
        }

        private static SystemErrorCodes WithShortcut(string path, Action<dynamic> action)
        {
            Type shellType = Type.GetTypeFromProgID("WScript.Shell", false);
            if (shellType == null)
                return SystemErrorCodes.ERROR_NOT_SUPPORTED;
            object shell = null;
            object link = null;
            try
            {
                shell = Activator.CreateInstance(shellType);
                link = ((dynamic)shell).CreateShortcut(path);
                action(link);
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (COMException ex)
            {
                OutputHelper.WriteLine("Autostart: " + path + ": " + ex.Message);
                return (SystemErrorCodes)(uint)ex.ErrorCode;
            }
            finally
            {
                if (link != null && Marshal.IsComObject(link))
                    Marshal.ReleaseComObject(link);
                if (shell != null && Marshal.IsComObject(shell))
                    Marshal.ReleaseComObject(shell);
            }
        }
    }
}
