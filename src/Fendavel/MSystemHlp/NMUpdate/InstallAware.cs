using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;

namespace Fendavel.MSystemHlp.NMUpdate
{
    /// <summary>
    /// The program's update: checks the published updates.ini against the running version, and
    /// starts the update client the setup registered (HKLM\SOFTWARE\Example Corp\Online Manager,
    /// value UpdateClient).
    /// </summary>
    public static class InstallAware
    {
        public enum InstallAwareTask
        {
            /// <summary>Download and install the available updates with the default settings.</summary>
            InstallUpdatesDefault,
        }

        public class UpdateCheckResultEventArgs : EventArgs
        {
            public UpdateCheckResultEventArgs(SystemErrorCodes errorCode, UpdatesIni iniContainer)
            {
                ErrorCode = errorCode;
                IniContainer = iniContainer;
            }

            public SystemErrorCodes ErrorCode { get; private set; }

            /// <summary>The downloaded update information (null when there is none).</summary>
            public UpdatesIni IniContainer { get; private set; }
        }

        public delegate void UpdateCheckResultEventHandler(object sender, UpdateCheckResultEventArgs e);

        public static event UpdateCheckResultEventHandler UpdateCheckResult;

        private const string RegKey = @"SOFTWARE\Example Corp\Online Manager";
        private const string RegValueUpdateClient = "UpdateClient";

        /// <summary>
        /// Downloads updates.ini from updateIniUri (into the data folder) in the background, then
        /// raises UpdateCheckResult with it and UpdateAvailable set against currentVersion. The error
        /// code is ONLINE_MANAGER_UPDATE_INI_MISSING_AFTER_BACKEND_REQUEST when the server gave no
        /// usable file. Returns ERROR_SUCCESS when the check has started.
        /// </summary>
        public static SystemErrorCodes StartUpdateCheck(string currentVersion, string updateIniUri)
        {
            if (string.IsNullOrEmpty(updateIniUri))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            string folder = Config.AppDataBaseFolder;
            FileRequest request = new FileRequest();
            request.DownloadResult += (sender, e) =>
            {
                request.Dispose();
                SystemErrorCodes rc;
                UpdatesIni ini = null;
                if (!e.Success)
                {
                    rc = e.DownloadError == HttpRequest.DownloadResultError.ServerError
                        ? SystemErrorCodes.ONLINE_MANAGER_UPDATE_INI_MISSING_AFTER_BACKEND_REQUEST
                        : e.ErrorCode;
                }
                else
                {
                    ini = new UpdatesIni();
                    rc = ini.Load(e.LocalFilename);
                    if (rc == SystemErrorCodes.ERROR_SUCCESS)
                        ini.UpdateAvailable = ini.IsNewerThan(currentVersion);
                    else
                        rc = SystemErrorCodes.ONLINE_MANAGER_UPDATE_INI_MISSING_AFTER_BACKEND_REQUEST;
                }
                UpdateCheckResultEventHandler handler = UpdateCheckResult;
                if (handler != null)
                    handler(null, new UpdateCheckResultEventArgs(rc, ini));
            };
            return request.StartDownloadFile(updateIniUri, folder, UpdatesIni.FileName, "UpdateCheck", null, 30, null, false);
        }

        /// <summary>
        /// Starts the registered update client for the task (and waits for it with wait).
        /// KEYVALUE_NOT_FOUND when setup registered none, NoFileEntrys when its file is missing.
        /// </summary>
        public static RegistryError StartUpdateClient(InstallAwareTask task, bool wait)
        {
            string client = null;
            RegistryError rc = RegistryHelper.GetValueHKLM(RegKey, RegValueUpdateClient, null, ref client);
            if (rc != RegistryError.NoError)
                return rc;
            if (string.IsNullOrEmpty(client))
                return RegistryError.KEYVALUE_NOT_FOUND;
            client = Environment.ExpandEnvironmentVariables(client.Trim('"'));
            if (!File.Exists(client))
                return RegistryError.NoFileEntrys;
            string arguments = task == InstallAwareTask.InstallUpdatesDefault ? "/installupdates" : string.Empty;
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(client, arguments) { UseShellExecute = true }))
                {
                    if (wait && process != null)
                        process.WaitForExit();
                }
                return RegistryError.NoError;
            }
            catch (Win32Exception ex)
            {
                OutputHelper.WriteLine("InstallAware.StartUpdateClient: " + ex.Message);
                return RegistryError.NotAvailable;
            }
        }
    }
}
