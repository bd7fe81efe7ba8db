/*
 * Talks to a repeater over HTTP: it uploads a firmware image, reads the device info and checks the
 * serial number and firmware version. RepeaterCheckSerial wraps RepeaterGetData with a chosen wait
 * strategy. RepeaterGetData creates a fresh event, starts an asynchronous POST and blocks in that
 * wait while two request callbacks fill shared state. WebCBEventHandler stores the reply text in
 * _CheckedSerial, and ResultEventHandler stores the result args and signals the event. The reply
 * is then split into Title, FirmwareVersion and SerialNumber, which IsFWVersionOK reads later, so
 * a successful check must come first.
 */
#define DEBUGOUT

using System;
using System.Text;

using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.Web;
using Fendavel.MInfraIS2.Info;
using System.Threading;
using System.ComponentModel;

namespace WizFWUpdateNS.Shared.Model
{
    internal class SPW100RepeaterHelper
    {     
        /// <summary>
        /// Recreated by each RepeaterGetData call; ResultEventHandler sets it and the wait methods
        /// block on it.
        /// </summary>
        private AutoResetEvent m_mtxHttpRequestResult;
        /// <summary>
        /// Volatile because the request callbacks write it while the calling thread waits and then
        /// reads it.
        /// </summary>
        private volatile Fendavel.MSystemHlp.Web.HttpRequest.ResultEventArgs _asyncArgs;
        /// <summary>
        /// Holds the whole reply text with its lines joined by two spaces, not just a serial;
        /// RepeaterGetData splits it into fields.
        /// </summary>
        private volatile string _CheckedSerial;

        internal string Title;

        internal string FirmwareVersion;

        internal string SerialNumber;

        internal HTTPSpecialDetectType SpecialType;

        private string _IPAddress;

        internal SPW100RepeaterHelper(string ipAddess)
        {
            this._IPAddress=ipAddess;
        }


        /// <summary>
        /// True only when the last read set the repeater detect type and FirmwareVersion equals the
        /// argument exactly, using case-sensitive ordinal string comparison.
        /// </summary>
        internal bool IsFWVersionOK(string newFirmwareVersion)
        {
            bool ret = true;
            if (this.SpecialType != HTTPSpecialDetectType.Speedport_W_100_Repeater)
                ret = false;
            else if (this.FirmwareVersion != newFirmwareVersion)
                ret = false;
            return ret;
        }


        /// <summary>
        /// Posts the image file to the repeater's upload CGI. A null or empty reply maps to
        /// UploadFailed and a WebException to UploadTimeouted; any other exception reaches the
        /// caller.
        /// </summary>
        internal RepeaterUpgradeResult RepeaterUpdgrade(string upgradeFile)
        {
            RepeaterUpgradeResult res = RepeaterUpgradeResult.Success;
            try
            {
                HttpUploader hu = new HttpUploader();
                Uri repeaterServerUri = new Uri(string.Format("http://{0}/html/management/uploadimage", this._IPAddress));//not used

                string resultString;
                resultString = hu.UploadFile(upgradeFile, string.Format("http://{0}/html/management/uploadimage.cgi", this._IPAddress), null, "RequestFile=html/management/firmware.gz.html");
                if (String.IsNullOrEmpty(resultString))//error
                {
                    res = RepeaterUpgradeResult.UploadFailed;
                }
            }
            catch (System.Net.WebException webEx)
            {

                Debugout(string.Format("RepeaterUpdgrade UploadFile ex: {0}", webEx.ToString()));
                res = RepeaterUpgradeResult.UploadTimeouted;
            }


            return res;
        }


        /// <summary>
        /// Waits on the result event alone, for up to TimeoutMSek milliseconds.
        /// </summary>
        internal RepeaterUpgradeResult RepeaterCheckSerial(int TimeoutMSek, string serialToBe)
        {
            return RepeaterCheckSerial(delegate() {return WaitForHttpRequestEvents(TimeoutMSek);}, serialToBe);
        }
        /// <summary>
        /// Success only when the read succeeded, a reply was captured and the parsed SerialNumber
        /// equals serialToBe. A captured reply with another serial gives DeviceIsNotSPW100, and any
        /// failure from RepeaterGetData is passed through unchanged.
        /// </summary>
        internal RepeaterUpgradeResult RepeaterCheckSerial(WaitAction Action_Wait, string serialToBe)
        {
            RepeaterUpgradeResult res = RepeaterUpgradeResult.NetworkTimeout;
            res = RepeaterGetData(Action_Wait);
            if (res == RepeaterUpgradeResult.Success)
            {
                if (!String.IsNullOrEmpty(this._CheckedSerial))
                {
                    if (this.SerialNumber == serialToBe)
                    {
                        res = RepeaterUpgradeResult.Success;
                    }
                    else
                    {
                        res = RepeaterUpgradeResult.DeviceIsNotSPW100;
                        Debugout(string.Format("RepeaterCheckSerial wrong device: {0}", _CheckedSerial));
                    }
                }
                else
                {
                    res = RepeaterUpgradeResult.DeviceNotExist;
                    Debugout(string.Format("RepeaterCheckSerial no device: because _CheckedSerial Is empty"));
                }
            }
            else
            {
                Debugout(string.Format("RepeaterCheckSerial RepeaterGetData ret {0}", res));
            }

            return res;
        }

        /// <summary>
        /// Polls in 500 ms slices for at most 60 s and stops early once the worker has a
        /// cancellation pending.
        /// </summary>
        internal RepeaterUpgradeResult RepeaterCheckSerial(BackgroundWorker worker, string serialToBe)
        {

            return RepeaterCheckSerial(delegate () { return WaitForHttpRequestEvents(60000, worker); }, serialToBe);
        }

        /// <summary>
        /// Waits up to 60 s for either the result event or eventTerminateWaiting; a signal on the
        /// latter gives Canceled.
        /// </summary>
        internal RepeaterUpgradeResult RepeaterCheckSerial(WaitHandle eventTerminateWaiting, string serialToBe)
        {

            return RepeaterCheckSerial(delegate () { return WaitForHttpRequestEvents(60000, eventTerminateWaiting); }, serialToBe);
        }

        private RepeaterUpgradeResult RepeaterGetData(WaitAction Action_Wait)
        {
            RepeaterUpgradeResult res = RepeaterUpgradeResult.UnknownError;


            // Cleared first so that reply text from an earlier call cannot pass the empty-reply
            // check below.
            _CheckedSerial = string.Empty;


            // A new unsignalled event for each call; calling Reset on an event that was just
            // created unsignalled changes nothing.
            m_mtxHttpRequestResult = new AutoResetEvent(false);
            m_mtxHttpRequestResult.Reset();

            using (HttpRequest httpRequest2 = new HttpRequest())
            {
                string userAgent = @"Mozilla/4.0 (compatible; Online Manager V2.101 Repeater)";

                httpRequest2.UserAgent = userAgent;
                httpRequest2.DontUseProxy = true;

                Uri BlackBoxUri = new Uri(string.Format("http://{0}/html/getstatus.cgi", this._IPAddress));
                httpRequest2.Method = HttpRequest.HTTP_VERB.HTTP_VERB_POST;
                // The same query goes into both PostData and PostDataRaw; it asks for software
                // version, serial number and model name.
                httpRequest2.PostData = "InternetGatewayDevice.DeviceInfo,SoftwareVersion|SerialNumber|ModelName";
                httpRequest2.UseSystemDefaultProxy = true;         // Use Default Proxy
                ASCIIEncoding encoding = new ASCIIEncoding();
                httpRequest2.PostDataRaw = encoding.GetBytes("InternetGatewayDevice.DeviceInfo,SoftwareVersion|SerialNumber|ModelName");

                bool started2 = httpRequest2.Start(WebCBEventHandler, ResultEventHandler, "Repeater", BlackBoxUri, null);
                if (started2)
                {

                    // The wait's own result (timeout or cancel) stands only while no result args
                    // exist. Any args override it: success gives Success; a web error gives
                    // DestinationHostNotReach on a connect failure and UploadTimeouted otherwise;
                    // an upload error gives DestinationHostNotReach.
                    res = Action_Wait();

                    if (_asyncArgs != null)
                    {
                        if (_asyncArgs.Success)
                        {
                            res = RepeaterUpgradeResult.Success;
                        }
                        else
                        {
                            if (_asyncArgs.Reason == HttpRequest.EndHttpRequestReason.WebError)
                            {
                                if (_asyncArgs.Status == System.Net.WebExceptionStatus.ConnectFailure)
                                {
                                    res = RepeaterUpgradeResult.DestinationHostNotReach;
                                }
                                else
                                {
                                    res = RepeaterUpgradeResult.UploadTimeouted;
                                }
                            }
                            else if (_asyncArgs.Reason == HttpRequest.EndHttpRequestReason.UploadError)
                            {
                                res = RepeaterUpgradeResult.DestinationHostNotReach;
                            }
                            else if (_asyncArgs.Reason == HttpRequest.EndHttpRequestReason.Success)
                            {
                                res = RepeaterUpgradeResult.Success;
                            }
                            else
                            {
                                res = RepeaterUpgradeResult.UnknownError;
                            }
                        }
                    }


                }
                else
                {
                    // When Start returns false, waits about 4.1 s for a result callback only to
                    // log its details. res stays UnknownError unless the args show an upload error
                    // or an unresolved host name, which both give DestinationHostNotReach.
                    if (m_mtxHttpRequestResult.WaitOne(4100, false))
                    {
                        if (_asyncArgs.Reason == HttpRequest.EndHttpRequestReason.WebError)
                        {
                            Debugout(string.Format("RepeaterGetData: MakeRequest ret false: result event-> Success:{0}, Status:{1}, WebExc_ptionStatusMessage:{2}, Reason:{3}, RequestCounter:{4}, DownloadError:{5} ",
                                           _asyncArgs.Success, _asyncArgs.Status, _asyncArgs.WebExceptionStatusMessage,
                                            _asyncArgs.Reason, _asyncArgs.RequestCounter, _asyncArgs.DownloadError));
                        }
                        else
                        {
                            Debugout(string.Format("RepeaterGetData: MakeRequest ret false: result event-> Success:{0}, Reason:{1}, RequestCounter:{2}, DownloadError:{3} ",
                                             _asyncArgs.Success, _asyncArgs.Reason, _asyncArgs.RequestCounter, _asyncArgs.DownloadError));
                        }
                        if (_asyncArgs.Reason != HttpRequest.EndHttpRequestReason.UploadError &&
                            _asyncArgs.DownloadError != HttpRequest.DownloadResultError.HostNameNotFound)
                        {
                        }
                        else
                        {
                            res = RepeaterUpgradeResult.DestinationHostNotReach;
                        }

                    }
                    else
                    {
                        Debugout(string.Format("RepeaterGetData: MakeRequest ret false: timeout  waiting 1,1 sec HostingThread -> ?? "));
                    }
                }

            }

            // A successful request is accepted only if a reply was captured and it parses.
            if (res == RepeaterUpgradeResult.Success)
            {
                if (String.IsNullOrEmpty(this._CheckedSerial))
                {
                    Debugout("RepeaterGetData: error no _CheckedSerial -> DeviceNotExist");
                    res = RepeaterUpgradeResult.DeviceNotExist;
                }
                else
                {
                    char[] delimiterChars = { ',', '|' };
                    string AnswerPart0MustContain = @"InternetGatewayDevice.DeviceInfo";

                    Debugout(string.Format("RepeaterGetData:  _CheckedSerial {0} ", this._CheckedSerial));
                    string[] words = this._CheckedSerial.Split(delimiterChars);
                    // The reply is split at every comma and bar and must give at least five
                    // fields. Field 0 must contain the device-info object name, and fields 1 and 2
                    // supply the version and the serial. Example: "a,b|c|d|e" splits into five
                    // fields.
                    if (words != null && words.Length >= 5)
                    {
                        if (!words[0].Contains(AnswerPart0MustContain))
                        {
                            Debugout(string.Format("RepeaterGetData: not found >AnswerPart0MustContain> {0} -> UnknownError", AnswerPart0MustContain));
                            res = RepeaterUpgradeResult.UnknownError;
                        }
                        else
                        {
                            // Only double quotes are trimmed, so any spaces, such as the two-space
                            // line separators, stay in the values.
                            this.Title = words[0].Trim(new char[] { '\"' });

                            // Setting the type here is what lets IsFWVersionOK return true later.
                            this.SpecialType = HTTPSpecialDetectType.Speedport_W_100_Repeater;

                            if (words.Length > 1)
                                this.FirmwareVersion = words[1].Trim(new char[] { '\"' });


                            if (words.Length > 2)
                                this.SerialNumber = words[2].Trim(new char[] { '\"' });

                            res = RepeaterUpgradeResult.Success;
                        }
                    }
                    else
                    {
                        Debugout(string.Format("RepeaterGetData:  decode error _CheckedSerial {0} -> DeviceNotExist", this._CheckedSerial));
                        res = RepeaterUpgradeResult.DeviceNotExist;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Returns Success whenever the event fires, even when the request failed; RepeaterGetData
        /// reads the result args to tell the outcomes apart. Example: with 30000 ms the log reports
        /// a 30 s timeout.
        /// </summary>
        private RepeaterUpgradeResult WaitForHttpRequestEvents(int MaxwaitMSec)
        {
            RepeaterUpgradeResult res = RepeaterUpgradeResult.Success;

            int waitRes = WaitHandle.WaitAny(new WaitHandle[] { m_mtxHttpRequestResult }, MaxwaitMSec, true);

            if (WaitHandle.WaitTimeout == waitRes)
            {
                Debugout(string.Format("WaitForHttpRequestEvents: alive timeout {0} sec HostingThread -> NetworkTimeout"
                    , (MaxwaitMSec / 1000)));
                res = RepeaterUpgradeResult.NetworkTimeout;
            }

            return res;
        }

        private RepeaterUpgradeResult WaitForHttpRequestEvents(int MaxwaitMSec, WaitHandle eventTerminateWaiting)
        {
            RepeaterUpgradeResult res = RepeaterUpgradeResult.Success;

            // The terminate handle is at index 0, so when both handles are signalled WaitAny
            // reports the lower index and the wait ends as Canceled.
            int waitRes = WaitHandle.WaitAny(new WaitHandle[] { eventTerminateWaiting, m_mtxHttpRequestResult }, MaxwaitMSec, true);

            if (WaitHandle.WaitTimeout == waitRes)
            {
                Debugout(string.Format("WaitForHttpRequestEvents: alive timeout {0} sec HostingThread -> NetworkTimeout"
                    , (MaxwaitMSec / 1000)));
                res = RepeaterUpgradeResult.NetworkTimeout;
            }
            else if (waitRes == 0)
            {
                Debugout(string.Format("WaitForHttpRequestEvents: eventTerminateWaiting HostingThread -> Canceled"));
                res = RepeaterUpgradeResult.Canceled;
            }

            return res;
        }

        /// <summary>
        /// Checks the event in 500 ms slices and checks the worker's cancellation between slices;
        /// 60000 ms gives at most 120 slices. Because of integer division, a MaxwaitMSec below 500
        /// gives zero slices and returns NetworkTimeout without waiting.
        /// </summary>
        private RepeaterUpgradeResult WaitForHttpRequestEvents(int MaxwaitMSec, BackgroundWorker worker)
        {
            RepeaterUpgradeResult res = RepeaterUpgradeResult.NetworkTimeout;

            int localWaitMSek = 500;
            int loopsCount = MaxwaitMSec / localWaitMSek;
            while (loopsCount > 0)
            {
                if (m_mtxHttpRequestResult.WaitOne(localWaitMSek, false))
                {
                    res = RepeaterUpgradeResult.Success;
                    break;
                }

                if (worker.CancellationPending)
                {
                    Debugout(string.Format("WaitForHttpRequestEvents: CancellationPending HostingThread -> Canceled"));
                    res = RepeaterUpgradeResult.Canceled;
                    break;
                }
                loopsCount--;
            }
            // Both the success and cancel paths break before the decrement, so the counter reaches
            // zero only when every slice timed out; only that case is logged here.
            if (loopsCount == 0)
            {
                Debugout(string.Format("WaitForHttpRequestEvents: in worker alive timeout {0} sec HostingThread -> NetworkTimeout"
                    , (MaxwaitMSec / 1000)));
            }

            return res;
        }

        /// <summary>
        /// Returns Continue while the response is still unread. Once data is available, it copies
        /// the reply into _CheckedSerial, joining its lines with two spaces, and returns Abort
        /// after the copy.
        /// </summary>
        HttpRequest.WebCBRet WebCBEventHandler(object sender, HttpRequest.WebCBEventArgs args)
        {
            HttpRequest.WebCBRet ret = HttpRequest.WebCBRet.Abort;

            if (args.IsResponseNotRead)
            {
                ret = HttpRequest.WebCBRet.Continue;
            }
            else
            {
                System.IO.StringReader sr = new System.IO.StringReader(args.RequestReadData.ToString());
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                while (sr.Peek() >= 0)
                {
                    string readLine = sr.ReadLine();
                    sb.Append(readLine);
                    sb.Append("  ");
                }
                this._CheckedSerial = sb.ToString();
                ret = HttpRequest.WebCBRet.Abort;
            }
            return ret;
        }

        /// <summary>
        /// Stores the args before setting the event, so the waiting thread finds them once it
        /// wakes; a null args value still signals the event.
        /// </summary>
        void ResultEventHandler(object sender, HttpRequest.ResultEventArgs args)
        {

            _asyncArgs = args;
            if (_asyncArgs != null)
            {
                if (_asyncArgs.Reason == HttpRequest.EndHttpRequestReason.WebError)
                {
                    Debugout(string.Format("ResultEventHandler: Success:{0}, Status:{1}, WebExc_ptionStatusMessage:{2}, Reason:{3}, RequestCounter:{4}, DownloadError:{5} ",
                                  _asyncArgs.Success, _asyncArgs.Status, _asyncArgs.WebExceptionStatusMessage,
                                   _asyncArgs.Reason, _asyncArgs.RequestCounter, _asyncArgs.DownloadError));
                }
                else
                {
                    Debugout(string.Format("ResultEventHandler: Success:{0}, Reason:{1}, RequestCounter:{2}, DownloadError:{3}",
                    _asyncArgs.Success, _asyncArgs.Reason, _asyncArgs.RequestCounter, _asyncArgs.DownloadError));
                }

            }

            m_mtxHttpRequestResult.Set();
        }

        /// <summary>
        /// Calls are compiled in only where DEBUGOUT is defined, as at the top of this file;
        /// without it, the call and its string.Format arguments are dropped.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT")]
        private void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("rHLP: " + str);
        }

        /// <summary>
        /// Lets RepeaterCheckSerial plug in a wait strategy; each strategy here blocks until the
        /// result event fires or a limit is hit, and returns Success, NetworkTimeout or Canceled.
        /// </summary>
        public delegate RepeaterUpgradeResult WaitAction();
    }
}
