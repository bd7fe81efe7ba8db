using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SELROLIA.Apollo;

namespace MobileVolumeSupport
{
    /// <summary>
    /// The request half of MobileVolumeScanner: reads the data volume of the mobile connection from
    /// the carrier's volume service (the scan key of the context: the override URL, else the
    /// built-in address) as JSON with the fields of ApolloData. The first request runs 5 s after the start
    /// or at the given next update time, whichever is later; after a result the next one runs an
    /// hour later, after a failure 15 minutes later; a forced refresh runs it at once. The scan
    /// ends with ERROR_SUCCESS when the context stops it.
    /// </summary>
    internal sealed partial class MobileVolumeScanner
    {
        private SystemErrorCodes RunScan(DateTime nextUpdate)
        {
            int wait = Math.Max(FiveSecondsMs, (int)Math.Min(int.MaxValue, Math.Max(0, (nextUpdate - DateTime.Now).TotalMilliseconds)));
            while (true)
            {
                ScannerMsg msg = WaitForMessage(wait, null);
                if (msg == ScannerMsg.Abort)
                {
                    return SystemErrorCodes.ERROR_SUCCESS;
                }

                DateTime start = DateTime.Now;
                Signal(ScanEventKind.Started, start);
                ApolloData data;
                SystemErrorCodes result = Request(out data);
                if (result == SystemErrorCodes.ERROR_SUCCESS && scannerSignals != null)
                {
                    scannerSignals.OnScanResult(new ScanResultEventArgs(data, start, DateTime.Now));
                }
                Signal(ScanEventKind.Finished, DateTime.Now);
                wait = result == SystemErrorCodes.ERROR_SUCCESS ? OneHourMs : FifteenMinutesMs;
            }
        }

        private void Signal(ScanEventKind kind, DateTime time)
        {
            if (scannerSignals != null)
            {
                scannerSignals.OnScanStatusChanged(new ScanStatusEventArgs(kind, time));
            }
        }

        /// <summary>
        /// One request to the volume service.
        /// </summary>
        internal SystemErrorCodes Request(out ApolloData data)
        {
            data = null;
            string url = CurrentUrl();
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                DebugOut("no valid address: " + url);
                return SystemErrorCodes.ERROR_INVALID_ADDRESS;
            }
            DebugOut("request " + uri);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "GET";
                request.Accept = "application/json";
                request.Timeout = 30000;
                request.KeepAlive = false;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    data = (ApolloData)new DataContractJsonSerializer(typeof(ApolloData)).ReadObject(stream);
                }
                return data == null ? SystemErrorCodes.ERROR_INVALID_DATA : SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (WebException ex)
            {
                DebugOut("request failed: " + ex.Message);
                return ex.Status == WebExceptionStatus.Timeout ? SystemErrorCodes.ERROR_TIMEOUT : SystemErrorCodes.ERROR_HTTP_INVALID_SERVER_RESPONSE;
            }
            catch (SerializationException ex)
            {
                DebugOut("invalid answer: " + ex.Message);
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
        }

        private string CurrentUrl()
        {
            string key = scannerSignals == null ? null : scannerSignals.GetScanKey();
            return string.IsNullOrEmpty(key) ? EmbeddedResources.ap(1521) : key;
        }

        private void DebugOut(string message)
        {
            OutputHelper.WriteLine("MobileVolumeScanner: " + message);
        }
    }
}
