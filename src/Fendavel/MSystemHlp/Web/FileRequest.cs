using System;
using System.IO;
using System.Net;
using System.Threading;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>
    /// Downloads a file over HTTP into a folder, synchronously or on its own thread with progress
    /// events. The data goes into "name.part" first and replaces the file only when complete; a
    /// "name.part" left from a broken download is continued (HTTP Range) when resuming is allowed.
    /// </summary>
    public class FileRequest : IDisposable
    {
        public class DownloadResultEventArgs : EventArgs
        {
            public bool Success { get; internal set; }
            public HttpRequest.DownloadResultError DownloadError { get; internal set; }
            public string LocalFilename { get; internal set; }
            /// <summary>The result as system error code (ERROR_SUCCESS on success).</summary>
            public SystemErrorCodes ErrorCode { get; internal set; }
        }

        public class WriteToFileEventArgs : EventArgs
        {
            internal WriteToFileEventArgs(long expected, long processed)
            {
                BytesExpected = expected;
                BytesProcessed = processed;
            }

            /// <summary>Size of the file (-1 when the server does not tell).</summary>
            public long BytesExpected { get; private set; }

            public long BytesProcessed { get; private set; }
        }

        public delegate void DownloadResultEventHandler(object sender, DownloadResultEventArgs e);

        public delegate void WriteSreamToFileEventHandler(object sender, WriteToFileEventArgs e);

        public event DownloadResultEventHandler DownloadResult;

        public event WriteSreamToFileEventHandler WriteStreamToFile;

        private readonly object _lock = new object();
        private Thread _thread;
        private HttpWebRequest _current;
        private volatile bool _stopped;

        /// <summary>Continue a broken download from its ".part" file.</summary>
        internal bool AllowResume { get; set; }

        /// <summary>Where DownloadResult is raised (null: on the download thread).</summary>
        internal SynchronizationContext ResultContext { get; set; }

        /// <summary>
        /// Downloads url to localFolder\localFileName and returns when done: ERROR_SUCCESS,
        /// ERROR_FILE_NOT_FOUND (HTTP 404), ERROR_ACCESS_FORBIDDEN (401/403), ERROR_TIMEOUT,
        /// ERROR_NO_NETWORK (no connection), ERROR_CANCELLED, or the error of writing the file.
        /// readTimeout is in seconds.
        /// </summary>
        public SystemErrorCodes SyncDownloadFile(string url, string localFolder, string localFileName, string logTag, string userAgent, int readTimeout, InternetProxySettings proxySettings, bool dontUseProxy)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(localFolder) || string.IsNullOrEmpty(localFileName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            _stopped = false;
            return Download(url, localFolder, localFileName, logTag, userAgent, readTimeout, proxySettings, dontUseProxy).ErrorCode;
        }

        /// <summary>
        /// Starts the download on its own thread (see SyncDownloadFile); WriteStreamToFile reports
        /// the progress, DownloadResult the end. ERROR_BUSY while a download runs.
        /// </summary>
        public SystemErrorCodes StartDownloadFile(string url, string localFolder, string localFileName, string logTag, string userAgent, int readTimeout, InternetProxySettings proxySettings, bool dontUseProxy)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(localFolder) || string.IsNullOrEmpty(localFileName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            lock (_lock)
            {
                if (_thread != null && _thread.IsAlive)
                    return SystemErrorCodes.ERROR_BUSY;
                _stopped = false;
                _thread = new Thread(() =>
                {
                    DownloadResultEventArgs result = Download(url, localFolder, localFileName, logTag, userAgent, readTimeout, proxySettings, dontUseProxy);
                    RaiseResult(result);
                });
                _thread.IsBackground = true;
                _thread.Name = "FileRequest " + logTag;
                _thread.Start();
            }
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>Cancels the running download; it ends with FileDownloadCancelled.</summary>
        public void StopDownloadFile()
        {
            _stopped = true;
            HttpWebRequest request;
            lock (_lock)
            {
                request = _current;
            }
            if (request != null)
                request.Abort();
        }

        public void Dispose()
        {
            StopDownloadFile();
        }

        private void RaiseResult(DownloadResultEventArgs result)
        {
            DownloadResultEventHandler handler = DownloadResult;
            if (handler == null)
                return;
            SynchronizationContext context = ResultContext;
            if (context != null)
                context.Post(state => handler(this, result), null);
            else
                handler(this, result);
        }

        private DownloadResultEventArgs Download(string url, string localFolder, string localFileName, string logTag, string userAgent, int readTimeout, InternetProxySettings proxySettings, bool dontUseProxy)
        {
            string target = Path.Combine(localFolder, localFileName);
            string part = target + ".part";
            DownloadResultEventArgs result = new DownloadResultEventArgs { LocalFilename = target };
            try
            {
                Directory.CreateDirectory(localFolder);
                long offset = AllowResume && File.Exists(part) ? new FileInfo(part).Length : 0;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.UserAgent = userAgent;
                request.Timeout = readTimeout > 0 ? readTimeout * 1000 : Timeout.Infinite;
                request.ReadWriteTimeout = request.Timeout;
                if (dontUseProxy)
                    request.Proxy = null;
                else if (proxySettings != null)
                    request.Proxy = proxySettings.CreateWebProxy();
                if (offset > 0)
                    request.AddRange(offset);
                lock (_lock)
                {
                    _current = request;
                }
                if (_stopped)
                    return Cancelled(result);
                OutputHelper.WriteLine("FileRequest[{0}]: {1} -> {2}", logTag, url, target);

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    bool append = offset > 0 && response.StatusCode == HttpStatusCode.PartialContent;
                    long processed = append ? offset : 0;
                    long expected = response.ContentLength >= 0 ? response.ContentLength + processed : -1;
                    using (Stream input = response.GetResponseStream())
                    using (FileStream output = new FileStream(part, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[64 * 1024];
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (_stopped)
                                return Cancelled(result);
                            output.Write(buffer, 0, read);
                            processed += read;
                            WriteSreamToFileEventHandler progress = WriteStreamToFile;
                            if (progress != null)
                                progress(this, new WriteToFileEventArgs(expected, processed));
                        }
                    }
                    if (expected >= 0 && processed < expected)
                    {
                        result.DownloadError = HttpRequest.DownloadResultError.ConnectionError;
                        result.ErrorCode = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
                        return result;
                    }
                }
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(part, target);
                result.Success = true;
                result.ErrorCode = SystemErrorCodes.ERROR_SUCCESS;
                result.DownloadError = HttpRequest.DownloadResultError.NoError;
            }
            catch (WebException ex)
            {
                if (_stopped || ex.Status == WebExceptionStatus.RequestCanceled)
                    return Cancelled(result);
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    result.DownloadError = HttpRequest.DownloadResultError.ServerError;
                    if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.Gone)
                        result.ErrorCode = SystemErrorCodes.ERROR_FILE_NOT_FOUND;
                    else if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                        result.ErrorCode = SystemErrorCodes.ERROR_ACCESS_FORBIDDEN;
                    else
                        result.ErrorCode = SystemErrorCodes.ERROR_HTTP_INVALID_SERVER_RESPONSE;
                    response.Close();
                }
                else if (ex.Status == WebExceptionStatus.Timeout)
                {
                    result.DownloadError = HttpRequest.DownloadResultError.ConnectionError;
                    result.ErrorCode = SystemErrorCodes.ERROR_TIMEOUT;
                }
                else
                {
                    result.DownloadError = ex.Status == WebExceptionStatus.NameResolutionFailure
                        ? HttpRequest.DownloadResultError.HostNameNotFound
                        : HttpRequest.DownloadResultError.ConnectionError;
                    result.ErrorCode = SystemErrorCodes.ERROR_NO_NETWORK;
                }
                OutputHelper.WriteLine("FileRequest[{0}]: {1}: {2}", logTag, url, ex.Message);
            }
            catch (UnauthorizedAccessException)
            {
                result.DownloadError = HttpRequest.DownloadResultError.FileError;
                result.ErrorCode = SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (IOException ex)
            {
                if (_stopped)
                    return Cancelled(result);
                result.DownloadError = HttpRequest.DownloadResultError.FileError;
                result.ErrorCode = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
                OutputHelper.WriteLine("FileRequest[{0}]: {1}: {2}", logTag, url, ex.Message);
            }
            catch (UriFormatException)
            {
                result.DownloadError = HttpRequest.DownloadResultError.ConnectionError;
                result.ErrorCode = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            catch (NotSupportedException)
            {
                result.DownloadError = HttpRequest.DownloadResultError.ConnectionError;
                result.ErrorCode = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            finally
            {
                lock (_lock)
                {
                    _current = null;
                }
            }
            return result;
        }

        private static DownloadResultEventArgs Cancelled(DownloadResultEventArgs result)
        {
            result.Success = false;
            result.DownloadError = HttpRequest.DownloadResultError.FileDownloadCancelled;
            result.ErrorCode = SystemErrorCodes.ERROR_CANCELLED;
            return result;
        }
    }
}
