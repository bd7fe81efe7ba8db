/*
 * Drives a hangup through the dialer held by Connecting and receives that dialer's callbacks as
 * IDialerCallback, folding them into one DialResult. A caller constructs it with an XML document
 * or a protocol file name, calls SetHangupParams to pick the dialer and create the result, then
 * calls Hangup from a BackgroundWorker thread. Hangup calls the dialer, then polls an
 * AutoResetEvent that OnOnlineStateChanged sets on an offline state, checking the worker's cancel
 * flag between waits, and then asks Connecting.WLanDialer to hang up as well. _worker is shared
 * with the callbacks under workerLock, and _Result is written by Hangup and by the callbacks.
 */
#define DEBUG_OUT

namespace BELVOLIA.Shared
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Xml;

    using Fendavel.MSystemHlp.OS;

    using MCommon.Dialer;

    using Fendavel.MSystemHlp;

    using ObmeRia.Model;
    using ObmeRia.MView.Helper;


    /// <summary>
    /// abstracts dial/hangup a reusable block
    /// </summary>
    internal class HangupProgressWorker
        :   IDialerCallback
        {
        /// <summary>
        /// Passed to every dialer Hangup call; filled partly by a constructor and partly by
        /// SetHangupParams.
        /// </summary>
        readonly DialParameter _HangupParams;
        /// <summary>
        /// Set only by SetHangupParams for WLanHS or LAN; Hangup needs it non-null, and Stop clears
        /// it.
        /// </summary>
        IDialer _iHanguper;
        /// <summary>
        /// Created by SetHangupParams with Type WLanHS and replaced wholesale by OnDialResult, so
        /// later writes go to whichever object is current.
        /// </summary>
        DialResult _Result;

        BackgroundWorker _worker;
        /// <summary>
        /// Created anew in each Hangup and set by OnOnlineStateChanged on an offline state; it
        /// resets itself after a wait returns true.
        /// </summary>
        AutoResetEvent m_mtxHanguperResult = null;

        int iCount = 0;

        /// <summary>
        /// Guards _worker, which callbacks on other threads read while Hangup sets and clears it.
        /// </summary>
        object workerLock = new object();
        

        internal HangupProgressWorker(XmlDocument document)
            {
            this._HangupParams = new DialParameter();
            this.Debugout("document: " + document.Name );
            _HangupParams.Document = document;
            // XmlDocument allows only one document element, so the document passed in must not
            // have a root yet.
            _HangupParams.Document.AppendChild(_HangupParams.Document.CreateElement(Constants.OPTLIST_EMPTY_TAG_NAME));
            }

        internal HangupProgressWorker(string DialProtocolFileName)
            {
            this._HangupParams = new DialParameter();
            this.Debugout("DialProtocolFileName: " + DialProtocolFileName);
            _HangupParams.DialProtocolFileName = DialProtocolFileName;
            }

        public bool Stop()
            {
            String whoami = "HangupProgressWorker.Stop() of ";
            if (this._iHanguper == null)
                {
                whoami = whoami + string.Empty;
                }
            else
                {
                whoami = whoami + this._iHanguper.ToString();
                }

            this.Debugout(whoami);
            if (_iHanguper != null )
                {

                this._iHanguper.Stop();
                _iHanguper = null;
  
                // For WLanHS the Connecting dialer is released too; SetHangupParams always stores
                // WLanHS as the type, so this also applies when LAN was requested.
                switch (_Result.Type)
                    {
                    case DialerEngineType.WLanHS:
                        Connecting.TalvoZoDialer = null;
                        break;

                    case DialerEngineType.IPSec:
                        break;

                    case DialerEngineType.LAN:
                        break;
                    } // switch ((_Result.Type
                } // if ( _iHanguper != null )

            return true;
            } // public bool Stopp()

        public bool SetHangupParams(
                    DialerEngineType type,
                    DialParameter dialParams,
                    uint dialRequestReferer                
                    ) 
            {
            // Returns true only for WLanHS and LAN, the cases that set up a hanguper and a fresh
            // result, both of which Hangup depends on.
            bool result = false;
            this.Debugout("HangupProgressWorker.SetHangupParams type:" + type + " profile:" + dialParams.ProfileName);
            _HangupParams.ProfileName = dialParams.ProfileName;

            _HangupParams.DialRequestReferer = dialRequestReferer;
            switch (type)
                {
                case DialerEngineType.WLanHS:
                case DialerEngineType.LAN:        // use same engine as for WLAN
                    _HangupParams.WLanGuid = dialParams.WLanGuid;
                    _HangupParams.DeviceName = dialParams.DeviceName;
                    result = true;

                    // we only need the last result
                    _Result = new DialResult(DialerEngineType.WLanHS);
                    Connecting.TalvoZoDialer = null;           // shutdown any running process
                    _iHanguper = Connecting.TalvoZoDialer;

                    break;

                case DialerEngineType.IPSec:
                case DialerEngineType.eMail:
                default:
                    // Any other engine type clears the profile, device and mail fields and returns
                    // false, leaving _iHanguper and _Result as they were.
                    _HangupParams.ProfileName = string.Empty;
                    _HangupParams.WLanGuid = null;
                    _HangupParams.DeviceName = string.Empty;
                    _HangupParams.EMailUser = string.Empty;
                    _HangupParams.EMailKennwort = string.Empty;
                    break;
                } // switch(	type)

            return result;
            } // public void PrepareHangup(...)

        public DialResult Hangup(BackgroundWorker worker)
            {
            this.Debugout("HangupProgressWorker.Hangup _HangupParams.ProfileName:" + _HangupParams.ProfileName);
            bool isBgwCancelled;
            lock (workerLock)
                {
                _worker = worker;
                }

            // A fresh event per call; the 30 ms wait only gives a very early signal a chance
            // before cancel is checked, and no dialer has been called yet.
            m_mtxHanguperResult = new AutoResetEvent(false);
            bool reset = m_mtxHanguperResult.Reset();
            bool isHanguperEventReceived = m_mtxHanguperResult.WaitOne(30);



            isBgwCancelled = false;
            lock (workerLock)
                {
                isBgwCancelled = _worker.CancellationPending;
                }

            if (isBgwCancelled)
                {
                // Cancelled before the hangup starts, so the dialer is never called and a
                // break-request result is returned.
                _Result.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
                _Result.WLanResult = SystemErrorCodes.ERROR_CANCELLED;
                _Result.HasDialError = true;

                lock (workerLock)
                    {
                    _worker = null;
                    }

                this.Debugout("HangupProgressWorker.Hangup Exit with " + _Result.DialError);
                return _Result;
                } //  if (isBgwCancelled)

            // Passing this routes the dialer's state, progress and result callbacks into this
            // object.
            DialResult hanguperResult = _iHanguper.Hangup(_HangupParams, this);

            if (hanguperResult.HasDialError)
                {
                // The dialer's error fields are copied into _Result, which keeps its own Type.
                _Result.HasDialError = true;
                _Result.DialError = hanguperResult.DialError;
                _Result.WLanResult = hanguperResult.WLanResult;
                _Result.RasResult = hanguperResult.RasResult;
                _Result.TalvoZoHSResult = hanguperResult.TalvoZoHSResult;
                _Result.error = hanguperResult.error;
                }
            else
                {
                // WaitForHanguperEvents(60000) makes 120 polls of 500 ms, up to a minute, ending
                // early on the offline signal or on cancel.
                this.Debugout("HangupProgressWorker.Hangup Calling WaitForHangerEvents()");

                // WLAN-Dialer is blocking
                WaitForHanguperEvents(60000);

                this.Debugout("HangupProgressWorker.Hangup returned from waiting for Hanguper Events");

                // Clears a signal that arrived after the first wait ended, so the following 2000
                // ms wait (4 polls) responds only to events from the WLAN hangup.
                reset = m_mtxHanguperResult.Reset();

                //
                // now try to safe disconnect from any WLAN network
                //
                DialResult wLanHangupResult = Connecting.WLanDialer.Hangup(_HangupParams, this);

                // 
                // but only wait for a possible event rom WLAN if there was no hanguper error before
                //
                WaitForHanguperEvents(2000);

                isBgwCancelled = false;
                lock (workerLock)
                    {
                    isBgwCancelled = _worker.CancellationPending;
                    }
                // A cancel during either wait marks the result as a break request but leaves
                // IsDialFinished unchanged.
                if (isBgwCancelled)
                    {
                    _Result.HasDialError = true;
                    _Result.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
                    _Result.WLanResult = SystemErrorCodes.ERROR_CANCELLED;

                    this.Debugout("HangupProgressWorker.Hangup Exit with " + _Result.DialError);
                    }
                }

            // Without cancel, a result that no OFFLINE callback with S_OK marked finished becomes
            // a break request with ERROR_CAN_NOT_COMPLETE; this also replaces the error fields
            // copied from a failed hanguper call.
            if (_worker.CancellationPending == false)
                {
                if (_Result.IsDialFinished == false)
                    {
                    _Result.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
                    _Result.WLanResult = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
                    _Result.HasDialError = true;
                    }
                }

            lock (workerLock)
                {
                // Cleared so later callbacks no longer report progress to a worker that has
                // returned.
                _worker = null;
                }

            return _Result;
            } // public void Hangup()

        /// <summary>
        /// Returns the current _Result, which OnDialResult may have replaced.
        /// </summary>
        public DialResult GetLastResult()
            {
            return _Result;
            }


        /// <summary>
        /// wait for event from hanguper only, but do also stop if BackgroundWorker has signaled an appeal cancel
        /// MaxwaitSec specifies maximum waittime in milliseconds 
        /// </summary>
        /// <param name="MaxwaitSec"></param>
        void WaitForHanguperEvents(int MaxwaitSec)
            {
            int iWaitTimeOutInMilliseconds = 500;
            // Integer division: 60000 gives 120 polls, 2000 gives 4, and anything below 500 gives
            // none, so the method returns at once.
            int iMaxLoopCnt = MaxwaitSec / iWaitTimeOutInMilliseconds;
            while (iMaxLoopCnt > 0)
                {
                //
                // wait for any event to come from hangupwerkers or wlan dialer
                //
                bool isHanguperEventReceived = m_mtxHanguperResult.WaitOne(iWaitTimeOutInMilliseconds, false);
                if (isHanguperEventReceived)
                    {
                    this.Debugout("HangupProgressWorker.WaitForHangerEvents Leave on Event of " + _HangupParams.ProfileName);
                    return;
                    }

                //
                // to allow early cancellation, check bgworker for also
                //
                lock (workerLock)
                    {
                    // _worker is null outside Hangup, so then only the event or the loop count
                    // ends the wait.
                    if (_worker != null)
                        {
                        if (_worker.CancellationPending)
                            {
                            this.Debugout("HangupProgressWorker.WaitForHangerEvents Leave on Cancel of " + _HangupParams.ProfileName);
                            return;
                            }
                        }
                    }

                --iMaxLoopCnt;
                } // while (loopCnt-- > 0 )
            } // void WaitForWanacOrTalvoZoDialerEvents()


        private void SetProgress(string str)
            {
            // iCount only numbers the debug lines.
            ++iCount;
            Debugout("\t" + iCount.ToString() + ":" + str);
            lock (workerLock)
                {
                // Progress reaches the dialog only while Hangup holds a worker; otherwise the
                // message is only logged.
                if (_worker != null)
                    _worker.ReportProgress(int.MinValue, str);
                }
            }

        private void SetHistoryString(string str)
            {
            Debugout(str);
            }


        ////
        //// interface IDialerCallback
        //// 
        void IDialerCallback.OnDialStateChanged(DialState eDialState)
            {
            SetHistoryString("HangupProgressWorker.OnDialStateChanged:" + eDialState.ToString());
            } // public void OnDialStateChanged(DialState eDialState)

        void IDialerCallback.OnOnlineStateChanged(
            OnlineState eOnlineState, DialError lDialError, DialResult DialResult)
            {
            string TalvoZoHSErrortext = string.Empty;

            // _Result must exist here because its Type decides the copy; only WLanHS copies the
            // hotspot result and the connected BSSID.
            switch (_Result.Type)  // existing in call context
                {
                case DialerEngineType.WLanHS:         // copy hotspot result for later analyzing
                    _Result.TalvoZoHSResult = DialResult.TalvoZoHSResult;
                    TalvoZoHSErrortext = _Result.TalvoZoHSResult.ToString();
                    _Result.ConnectedWLanBssid = DialResult.ConnectedWLanBssid;
                    break;

                case DialerEngineType.IPSec:
                    break;

                case DialerEngineType.LAN:
                    break;
                } // switch ((_Result.Type

            string szMessage = "HangupProgressWorker.OnOnlineStateChanged:" +  eOnlineState.ToString() 
                                                                     + " DialError:" + lDialError.ToString();
            SetHistoryString(szMessage);

            // Only offline states end the wait: S_OK marks the hangup finished, any other error is
            // recorded, and both wake Hangup through the event.
            if (eOnlineState == OnlineState.OFFLINE ||
                eOnlineState == OnlineState.OFFLINE_RETRY)
                {
                if (DialError.S_OK == lDialError)
                    {
                    // last Dial attempt was successful
                    this._Result.IsDialFinished = true;                         // final state reached
                    }
                else
                    {
                    _Result.HasDialError = true;
                    _Result.DialError = lDialError;
                    }

                bool isSet = m_mtxHanguperResult.Set();
                this.Debugout("HangupProgressWorker.OnOnlineStateChanged set Handler event");       

                } // if (eOnlineState is Offline or OfflineRetry

            } // void IDialerCallback.OnOnlineStateChanged(...)

        void IDialerCallback.OnSubentryStateChanged(SubEntryState eSubentryState)
            {
            SetHistoryString("HangupProgressWorker.OnSubentryStateChanged:" + eSubentryState.ToString());
            }

        void IDialerCallback.OnProgressMsg(String bStatusMsg, String bProgressMsg)
            {
            try
                {
                // Exceptions from reporting progress are caught so that a failed dialog update
                // does not propagate into the dialer.
                SetProgress(bProgressMsg);
                }
            catch (Exception e)
                {
                Debugout("at HangupProgressWorker.OnProgressMsg(...) exception:\n" + e.Message);
                }
            }

        void IDialerCallback.OnMessage(String message)
            {
            SetHistoryString(message);
            }

        void IDialerCallback.OnDialResult(DialResult dialResult)
            {
            SetHistoryString(dialResult.ToString());
            // Replaces the whole result, Type included, so fields set earlier by Hangup or
            // OnOnlineStateChanged are dropped unless the new result carries them.
            _Result = dialResult;
            }

        //// End of HangupProgressWorker : IDialerCallback

        [Conditional("DEBUG_OUT")]
        private void Debugout(string str)
            {
            // Each line is tagged with the DialRequestReferer that SetHangupParams recorded.
            OutputHelper.WriteLine("dialRequestReferer:" + _HangupParams.DialRequestReferer.ToString()
                                                                + " " + str);
            }

        }

    }
