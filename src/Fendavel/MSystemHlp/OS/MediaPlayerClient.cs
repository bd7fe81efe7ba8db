using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>The Windows Media Player: found through its App Paths entry, started, or added as a Windows feature.</summary>
    public static class MediaPlayerClient
    {
        private const string AppPathKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\wmplayer.exe";

        /// <summary>
        /// Starts the media player with arguments (none when null): OK, WMP_NOT_INSTALLED when it is
        /// not registered, NoFileEntrys when its registered file is missing, NotAvailable when the
        /// registry cannot be read or the start fails.
        /// </summary>
        public static RegistryError StartWmp(string arguments)
        {
            string exe;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppPathKey))
                {
                    if (key == null)
                        return RegistryError.WMP_NOT_INSTALLED;
                    exe = key.GetValue(null) as string;
                }
            }
            catch (System.Security.SecurityException)
            {
                return RegistryError.NotAvailable;
            }
            if (string.IsNullOrEmpty(exe))
                return RegistryError.NoFileEntrys;
            exe = Environment.ExpandEnvironmentVariables(exe.Trim('"'));
            if (!File.Exists(exe))
                return RegistryError.NoFileEntrys;
            try
            {
                Process.Start(new ProcessStartInfo(exe, arguments ?? string.Empty) { UseShellExecute = false });
                return RegistryError.OK;
            }
            catch (Win32Exception ex)
            {
                OutputHelper.WriteLine("MediaPlayerClient.StartWmp: " + ex.Message);
                return RegistryError.NotAvailable;
            }
        }

        /// <summary>
        /// Opens the Windows Features dialog (OptionalFeatures.exe) where the media player is added;
        /// with waitForExit it returns when the dialog is closed.
        /// </summary>
        public static bool LaunchOptionalFeaturesDialogForWMP(bool waitForExit)
        {
            try
            {
                string exe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "OptionalFeatures.exe");
                using (Process process = Process.Start(new ProcessStartInfo(exe) { UseShellExecute = true }))
                {
                    if (waitForExit && process != null)
                        process.WaitForExit();
                }
                return true;
            }
            catch (Win32Exception ex)
            {
                OutputHelper.WriteLine("MediaPlayerClient.LaunchOptionalFeaturesDialogForWMP: " + ex.Message);
                return false;
            }
        }
    }
}
