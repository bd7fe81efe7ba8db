using System.Threading;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Web
{
    public static class FileDownload
    {
        /// <summary>
        /// Downloads url in the background and then replaces localFolder\localFileName with it (the
        /// old file stays until the new one is complete). With allowResume a broken earlier download
        /// is continued; with invokeOnUIThread the result comes on the caller's synchronization
        /// context (its UI thread). ERROR_SUCCESS when the download has started.
        /// </summary>
        public static SystemErrorCodes StartDownloadAndReplace(string url, string localFolder, string localFileName, bool allowResume, InternetProxySettings proxySettings, bool invokeOnUIThread, OutputHelper.DebugOut debugOut, FileRequest.DownloadResultEventHandler downloadResult)
        {
            FileRequest request = new FileRequest();
            request.AllowResume = allowResume;
            if (invokeOnUIThread)
                request.ResultContext = SynchronizationContext.Current;
            request.DownloadResult += (sender, e) =>
            {
                if (debugOut != null)
                    debugOut("FileDownload: " + url + " -> " + e.LocalFilename + ": " + (e.Success ? "done" : e.DownloadError.ToString()));
                if (downloadResult != null)
                    downloadResult(sender, e);
                request.Dispose();
            };
            SystemErrorCodes rc = request.StartDownloadFile(url, localFolder, localFileName, "FileDownload", null, 60, proxySettings, false);
            if (debugOut != null && rc != SystemErrorCodes.ERROR_SUCCESS)
                debugOut("FileDownload: start of " + url + " failed: " + rc);
            return rc;
        }
    }
}
