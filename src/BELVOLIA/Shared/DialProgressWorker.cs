/*
 * Runs one dial attempt through a Ras, Mbn, WLanHS or TalvoZoHS dialer on behalf of a
 * BackgroundWorker, and receives that dialer's callbacks. A caller first runs a PreCheckDialParams
 * overload. It copies the engine's settings into the kept DialParameter, takes the dialer from the
 * matching Connecting slot, starts it and lets it check the parameters. Dial then starts the
 * connection with this object as callback and blocks on an AutoResetEvent until
 * OnOnlineStateChanged reports ONLINE or TIMEOUT, the worker is cancelled, or the time limit
 * passes. On failure it looks up error texts through the dialer, caches them in public fields,
 * hangs up and stops the dialer. Engine progress messages go to the worker as progress reports,
 * and every step is written to debug output tagged with the request referer.
 */
#define DEBUG_OUT

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;
using Fendavel.MSystemHlp.WLAN;
using MCommon;
using MCommon.Dialer;

#pragma warning disable 1591

namespace BELVOLIA.Shared
{
    /// <summary>
    /// The IDialerCallback members are implemented explicitly. Dial hands this instance to the
    /// dialer, which calls back into them to update _Result, release the wait in Dial and report
    /// progress.
    /// </summary>
    internal class DialProgressWorker : IDialerCallback
    {
        #region Private Methods

        #region Member Variablen

        /// <summary>
        /// One parameter object serves the whole life of the worker. The PreCheckDialParams
        /// overloads write single fields into it and never replace it, so a value set by an earlier
        /// call stays unless a later overload overwrites it.
        /// </summary>
        private readonly DialParameter _DialParams;
        /// <summary>
        /// Guards _worker, which Dial sets and clears while SetProgress and WaitForDialerEvents
        /// read it. Dial enters this lock again while already holding it, which works because
        /// Monitor locks are reentrant on the same thread.
        /// </summary>
        private object workerLock = new Object();
        /// <summary>
        /// These five fields cache error texts. ProcessPreCheckDialParams clears them, and Dial
        /// fills them from VerboseDialErrorEx after a failed attempt. Both VerboseDialError methods
        /// return the cache instead of asking the dialer once _TextDesc is non-empty and _RxxNumber
        /// is non-zero.
        /// </summary>
        public string _TextDesc;
        public string _TextHint;
        public long _RxxNumber;
        public ErrorType _eErrType;
        public ErrorActionFlags _eErrActionBitFlags;
        /// <summary>
        /// ProcessPreCheckDialParams sets this dialer. Dial, Hangup and the error-text methods use
        /// it, and Stop sets it back to null.
        /// </summary>
        private IDialer _iDialer;
        /// <summary>
        /// Holds the outcome of the current attempt. ProcessPreCheckDialParams, the dialer's
        /// PreCheckDialParam result and OnDialResult each replace it whole; Dial and
        /// OnOnlineStateChanged change single fields.
        /// </summary>
        private DialResult _Result;
        /// <summary>
        /// Non-null only while Dial runs, so progress reports and cancellation checks made outside
        /// that span are skipped.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Set to true at the start of each Dial and cleared when the dialer reports
        /// WLANAUTH_START; OnOnlineStateChanged copies it into the result for TalvoZoHS dials.
        /// </summary>
        private volatile bool _isOnlineWithoutWISPr;
        /// <summary>
        /// Dial creates a new event on each call. OnOnlineStateChanged sets it on ONLINE or
        /// TIMEOUT, and WaitForDialerEvents waits on it; being auto-reset, it returns to unsignaled
        /// after releasing one wait.
        /// </summary>
        private AutoResetEvent m_mtxDialerResult;
        /// <summary>
        /// Counts SetProgress calls for the debug line only; nothing resets it.
        /// </summary>
        private int iCount;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Builds an in-memory protocol document with the root element LorraVex and a UTF-8 XML
        /// declaration.
        /// </summary>
        internal DialProgressWorker()
        {
            _DialParams = new DialParameter();          Debugout("DialProgressWorker - Ctr - empty");

            /// Document is a member of parameter Class  _DialParams;
            _DialParams.Document = new XmlDocument();

            XmlDeclaration xmldecl = _DialParams.Document.CreateXmlDeclaration("1.0", Encoding.UTF8.BodyName, null);

            XmlNode root = _DialParams.Document.AppendChild(_DialParams.Document.CreateElement("LorraVex"));

            // The declaration is inserted before the root already added, so it becomes the first
            // node of the document as XML requires.
            XmlNode insertBefore = _DialParams.Document.InsertBefore(xmldecl, _DialParams.Document.DocumentElement);
        }

        /// <summary>
        /// Only the protocol file name is set; Document keeps whatever DialParameter's own
        /// constructor gives it.
        /// </summary>
        internal DialProgressWorker(string DialProtocolFileName)
        {
            _DialParams = new DialParameter();          Debugout("DialProgressWorker - Ctr - " + DialProtocolFileName);

            _DialParams.DialProtocolFileName = DialProtocolFileName;
        }

        /// <summary>
        /// The document must be non-null, because its Name is read for the debug line.
        /// </summary>
        internal DialProgressWorker(XmlDocument document)
        {
            _DialParams = new DialParameter();          Debugout("DialProgressWorker - Ctr - " + document.Name);

            _DialParams.Document = document;

            // XmlDocument allows a single document element, so this AppendChild throws
            // InvalidOperationException if the passed document already has a root.
            _DialParams.Document.AppendChild(_DialParams.Document.CreateElement("LorraVex"));
        }

        #endregion

        /// <summary>
        /// Forwards a title and value to the active dialer's protocol. Returns true whenever a
        /// dialer is set, and false before a PreCheckDialParams call has chosen one or after Stop.
        /// </summary>
        public bool CreateProtocolElement(string Titel, string Value)
        {
            bool bReturn = false;

            if (null != _iDialer)
            {
                bool bresult = _iDialer.CreateProtocolElement(Titel, Value);
                bReturn = true;
            }

            return bReturn;
        }

        public DialParameter DialParameter { get { return _DialParams; } }

        public bool VerboseDialError(
            DialError DialError, DialParameter param, DialResult dialres,
            out string TextDesc, out string TextHint, out long RxxNumber)
        {
            bool bReturn = false;

            TextDesc = string.Empty;
            TextHint = string.Empty;
            RxxNumber = 0;

            // The cache is used only when both parts are present. For example, a cached
            // description with RxxNumber 0 still goes to the dialer. With no dialer, the outputs
            // stay empty and zero and false is returned.
            if (string.IsNullOrEmpty(_TextDesc) || 0 == _RxxNumber)
            {
                if (null != _iDialer)
                {
                    bReturn = _iDialer.VerboseDialError(DialError, param, dialres, out TextDesc, out TextHint, out RxxNumber);
                }
            }
            else
            {
                TextDesc = _TextDesc;
                TextHint = _TextHint;
                RxxNumber = _RxxNumber;

                bReturn = true;
            }

            return bReturn;

        }

        public bool VerboseDialErrorEx(
            DialError DialError, DialParameter param, DialResult dialres,
            out string TextDesc, out string TextHint, out long RxxNumber, out ErrorType eErrType, out ErrorActionFlags eErrActionBitFlags)
        {
            bool bReturn = false;

            TextDesc = string.Empty;
            TextHint = string.Empty;
            RxxNumber = 0;

            eErrType = 0;
            eErrActionBitFlags = 0;

            // Same cache rule as VerboseDialError; the error type and the action flags come from
            // the same source as the texts.
            if (string.IsNullOrEmpty(_TextDesc) || 0 == _RxxNumber)
            {
                if (null != _iDialer)
                {
                    bReturn = _iDialer.VerboseDialErrorEx(DialError, param, dialres, out TextDesc, out TextHint, out RxxNumber, out eErrType, out eErrActionBitFlags);
                }
            }
            else
            {
                TextDesc = _TextDesc;
                TextHint = _TextHint;
                RxxNumber = _RxxNumber;

                eErrType = _eErrType;
                eErrActionBitFlags = _eErrActionBitFlags;

                bReturn = true;
            }

            return bReturn;

        }

        public DialResult GetLastResult()
        {
            return _Result;
        }

        /// <summary>
        /// Stops the dialer, drops the reference and clears the Connecting slot that matches the
        /// engine type of the current result. Returns true even when no dialer was set.
        /// </summary>
        public bool Stop()
        {
            Debugout("DialProgressWorker - Stop - " + (null == _iDialer ? "" : _iDialer.ToString()));

            if (null != _iDialer)
            {
                DialResult dialRes = _iDialer.Stop();
                _iDialer = null;

                switch (_Result.Type)
                {
                    case DialerEngineType.Ras:
                        Connecting.RasDialer = null;
                        break;
                    case DialerEngineType.Mbn:
                        Connecting.MbnDialer = null;
                        break;
                    case DialerEngineType.TalvoZoHS:
                        Connecting.TalvoZoDialer = null;
                        break;
                    case DialerEngineType.WLanHS:
                        Connecting.WLanDialer = null;
                        break;
                }
            }

            return true;
        }

        #region Entrypoints für Statusabfragen und Dial- und Hangup-Methoden

        /// <summary>
        /// The profile name and the referer are always copied. Beyond that, only the fields the
        /// given engine uses are copied; the Ras case copies nothing more.
        /// </summary>
        public bool PreCheckDialParams(DialerEngineType type, DialParameter dialParams, uint dialRequestReferer, IntPtr owner)
        {
            Debugout("DialProgressWorker - PreCheckDialParams - " + type.ToString() + " - " + dialParams.ProfileName);

            _DialParams.ProfileName = dialParams.ProfileName;
            _DialParams.DialRequestReferer = dialRequestReferer;

            switch (type)
            {
                case DialerEngineType.Ras:
                    break;
                case DialerEngineType.TalvoZoHS:
                    {
                        _DialParams.WLanGuid = dialParams.WLanGuid;
                        _DialParams.DeviceName = dialParams.DeviceName;
                        _DialParams.EMailUser = dialParams.EMailUser;
                        _DialParams.EMailKennwort = dialParams.EMailKennwort;
                        _DialParams.VPNClientafterDial = dialParams.VPNClientafterDial;
                        _DialParams.HotspotAuth = dialParams.HotspotAuth;
                        _DialParams.HotSpotTyp = dialParams.HotSpotTyp;
                        _DialParams.IsBrirenix_FON_Hotspot = dialParams.IsBrirenix_FON_Hotspot;
                        _DialParams.DNSHostReference = dialParams.DNSHostReference;
                        _DialParams.HotSpotName = dialParams.HotSpotName;
                        _DialParams.HotSpotSSID = dialParams.HotSpotSSID;
                    }
                    break;

                case DialerEngineType.WLanHS:
                    {
                        _DialParams.WLanGuid = dialParams.WLanGuid;
                        _DialParams.DeviceName = dialParams.DeviceName;
                    }
                    break;

                case DialerEngineType.Mbn:
                    {
                        _DialParams.MbnInterfaceID = dialParams.MbnInterfaceID;
                        _DialParams.MbnReadyState = dialParams.MbnReadyState;
                    }
                    break;

                // For a type not listed above, the profile name, WLAN guid, device name and e-mail
                // credentials are cleared before the common check.
                default:
                    _DialParams.ProfileName = string.Empty;
                    _DialParams.WLanGuid = null;
                    _DialParams.DeviceName = string.Empty;
                    _DialParams.EMailUser = string.Empty;
                    _DialParams.EMailKennwort = string.Empty;
                    break;
            }

            return ProcessPreCheckDialParams(type, owner);
        }

        public bool PreCheckDialParams(string profileName, uint dialRequestReferer, IntPtr owner)
        {
            _DialParams.ProfileName = profileName;
            _DialParams.DialRequestReferer = dialRequestReferer;

            // Ras shorthand; unlike the WLAN overloads below, it passes an owner window handle on
            // to the dialer's check.
            return ProcessPreCheckDialParams(DialerEngineType.Ras, owner);
        }

        /// <summary>
        /// WLanHS shorthand; the check runs with IntPtr.Zero as owner.
        /// </summary>
        public bool PreCheckDialParams(string profileName, Guid? wLANguid, uint dialRequestReferer)
        {
            _DialParams.ProfileName = profileName;
            _DialParams.WLanGuid = wLANguid;
            _DialParams.DialRequestReferer = dialRequestReferer;

            return ProcessPreCheckDialParams(DialerEngineType.WLanHS, IntPtr.Zero);
        }

        /// <summary>
        /// TalvoZoHS shorthand; it sets every hotspot field that the TalvoZoHS case of the first
        /// overload copies.
        /// </summary>
        public bool PreCheckDialParams(string profileName, Guid? wLANguid, uint dialRequestReferer,
            string eMailUser, string eMailKennwort, bool vPNClientafterDial, WlanHotspotAuthentication HotspotAuth, HotSpotType HotSpotTyp, bool IsBrirenix_FON_Hotspot, string DNSHostReference, string HotSpotName, string HotSpotSSID)
        {
            _DialParams.ProfileName = profileName;
            _DialParams.WLanGuid = wLANguid;
            _DialParams.DialRequestReferer = dialRequestReferer;
            _DialParams.EMailUser = eMailUser;
            _DialParams.EMailKennwort = eMailKennwort;
            _DialParams.VPNClientafterDial = vPNClientafterDial;
            _DialParams.HotspotAuth = HotspotAuth;
            _DialParams.HotSpotTyp = HotSpotTyp;
            _DialParams.IsBrirenix_FON_Hotspot = IsBrirenix_FON_Hotspot;
            _DialParams.DNSHostReference = DNSHostReference;
            _DialParams.HotSpotName = HotSpotName;
            _DialParams.HotSpotSSID = HotSpotSSID;

            return ProcessPreCheckDialParams(DialerEngineType.TalvoZoHS, IntPtr.Zero);
        }

        #endregion

        /// <summary>
        /// Blocks the calling worker thread until the attempt ends. It relies on an earlier
        /// successful PreCheckDialParams for _iDialer and _Result, and on a non-null worker.
        /// </summary>
        public DialResult Dial(BackgroundWorker worker)
        {
            _isOnlineWithoutWISPr = true;

            Debugout("DialProgressWorker - Dial - " + _DialParams.ProfileName);

            lock (workerLock)
            {
                _worker = worker;
            }

            m_mtxDialerResult = new AutoResetEvent(false);

            #region Stoppe Dialer, wenn es noch läuft
            // Reset succeeds on the new event, so this gives a pause of up to 30 ms before the
            // cancellation check, ending early only if a callback sets the event in that time.
            if (m_mtxDialerResult.Reset()) { m_mtxDialerResult.WaitOne(30, false); }

            lock (workerLock)
            {
                // Cancellation before dialing returns a break-request error with ERROR_CANCELLED,
                // without calling the dialer or looking up error texts.
                if (_worker.CancellationPending)
                {
                    _Result.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
                    _Result.WLanResult = SystemErrorCodes.ERROR_CANCELLED;
                    _Result.HasDialError = true;

                    lock (workerLock)
                    {
                        _worker = null;
                    }

                    Debugout("DialProgressWorker - Dial ende mit CancellationPending - Result.DialError = " + _Result.DialError);

                    return _Result;
                }
            }

            #endregion

            // The returned result only shows whether the dial could be started. The final state
            // arrives later through OnOnlineStateChanged and OnDialResult while
            // WaitForDialerEvents is waiting.
            DialResult dialResult = _iDialer.Dial(_DialParams, this);

            if (!dialResult.HasDialError)
            {
                Debugout("DialProgressWorker - Dial - Wait For Events ...");

                // Hotspot logins flagged IsBrirenix_FON_Hotspot get 240 s, and all other attempts
                // get 120 s.
                if (_Result.Type == DialerEngineType.TalvoZoHS)
                {
                    if (_Result.IsBrirenix_FON_Hotspot) WaitForDialerEvents(240 * 1000);
                    else WaitForDialerEvents(120 * 1000);
                }
                else WaitForDialerEvents(120 * 1000);
                Debugout("DialProgressWorker - Dial - Wait For Events finished");

                // The wait may have ended through the event, cancellation or the time limit.
                // Cancellation turns the result into a break-request error even if ONLINE had
                // already marked the dial finished.
                lock (workerLock)
                {
                    if (_worker.CancellationPending)
                    {
                        _Result.HasDialError = true;
                        _Result.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
                        _Result.WLanResult = SystemErrorCodes.ERROR_CANCELLED;

                        Debugout("DialProgressWorker - Dial ende mit CancellationPending - Result.DialError = " + _Result.DialError);
                    }
                }
            }
            else
            {
                // The start failed. Only the error codes are copied into _Result; its other fields
                // keep the values from the check.
                _Result.HasDialError = true;
                _Result.DialError = dialResult.DialError;
                _Result.WLanResult = dialResult.WLanResult;
                _Result.RasResult = dialResult.RasResult;
                _Result.TalvoZoHSResult = dialResult.TalvoZoHSResult;
                _Result.error = dialResult.error;
            }

            // ProcessPreCheckDialParams cleared the cache, so _TextDesc is empty here and
            // VerboseDialErrorEx asks the dialer. It writes straight into the cache fields, and
            // later VerboseDialError calls are answered from them.
            if (_Result.HasDialError)
            {
                Debugout("DialProgressWorker - Dial - Has error - " + _Result.DialError + " - " + _Result);

                VerboseDialErrorEx(_Result.DialError, _DialParams, _Result, out _TextDesc, out _TextHint, out _RxxNumber, out _eErrType, out _eErrActionBitFlags);
                _Result.ErrorActionFlags = _eErrActionBitFlags;
                _Result.ErrorType = _eErrType;
                _Result.ErrorTextDesc = _TextDesc;
                _Result.ErrorTextHint = _TextHint;
                _Result.ErrorRxxNumber = _RxxNumber;

                SetHistoryString(_TextDesc);
                SetHistoryString(_TextHint);

                #region Hangup 

                // The Set made by the failing ONLINE or TIMEOUT callback would otherwise end the 5
                // s wait below at once. After the reset, the wait lasts until a new callback or 10
                // slices of 500 ms.
                bool b = m_mtxDialerResult.Reset();

                DialResult dialresultHangup = _iDialer.Hangup(false);   // False = Don't stop the dialerentry+subentry

                lock (workerLock)
                {
                    if (!_worker.CancellationPending)
                    {
                        #region Vordefinierte Zeiten für die einzelnen Dialerengines

                        // No wait is needed when the hangup result is already final: Ras with no
                        // connection or an invalid handle, WLanHS with success, or TalvoZoHS still
                        // connected. Any other outcome waits up to 5 s, and cancellation skips the
                        // wait entirely.
                        if (dialresultHangup.Type == DialerEngineType.Ras
                            && (dialresultHangup.RasResult == RasError.ERROR_NO_CONNECTION || dialresultHangup.RasResult == RasError.ERROR_INVALID_HANDLE)) { }
                        else if (dialresultHangup.Type == DialerEngineType.WLanHS
                                 && dialresultHangup.WLanResult == SystemErrorCodes.ERROR_SUCCESS) { }

                        else if (dialresultHangup.Type == DialerEngineType.TalvoZoHS
                                 && dialresultHangup.TalvoZoHSResult == WLANERRES.STILLCONNECTED) { }

                        else WaitForDialerEvents(5 * 1000);

                        #endregion

                    Debugout("DialProgressWorker - Dial - Has error - Have hung up - " + _Result.DialError + " - " + _Result);
                    }
                }

                #endregion

                // The dialer is stopped, but unlike Stop, _iDialer and the Connecting slot stay
                // set.
                MCommon.Dialer.DialResult dialresult = _iDialer.Stop();
            }
            else
            {
                #region Hier gab es keine Errors
                // Without an error, the attempt counts as successful only if a callback marked it
                // finished. For example, if 120 s pass with no ONLINE or TIMEOUT, the result
                // becomes WLANTIMEOUT with ERROR_CAN_NOT_COMPLETE. No error texts are looked up on
                // this path.
                if (!_worker.CancellationPending && !_Result.IsDialFinished)
                {
                    _Result.DialError = DialError.IFT_E_DIAL_WLANTIMEOUT;
                    _Result.WLanResult = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
                    _Result.HasDialError = true;
                }
                #endregion
            }

            lock (workerLock)
            {
                // Once the worker is cleared, callbacks arriving after Dial returns no longer
                // report progress or check cancellation.
                _worker = null;
            }

            return _Result;
        }

        /// <summary>
        /// Hangs up and stops the dialer without waiting for a callback, then returns the last
        /// result; unlike Stop, _iDialer and the Connecting slot stay set.
        /// </summary>
        public DialResult Hangup()
        {
            Debugout("DialProgressWorker - Hangup - " + _DialParams.ProfileName);

            if (null != _iDialer)
            {
                _iDialer.Hangup();
                DialResult dialresult = _iDialer.Stop();
            }

            Debugout("DialProgressWorker - Hangup - Hangup gestartet");

            return _Result;
        }

        private bool ProcessPreCheckDialParams(DialerEngineType dialertype, IntPtr owner)
        {
            Debugout("DialProgressWorker - ProcessPreCheckDialParams - " + dialertype.ToString() + " - " + _DialParams.ProfileName);

            bool bReturn = false;

            // Clearing the cache makes the next error look up fresh texts instead of returning
            // those of an earlier attempt.
            _TextDesc = string.Empty;
            _TextHint = string.Empty;
            _RxxNumber = 0;
            _eErrType = 0;
            _eErrActionBitFlags = 0;

            _Result = new DialResult(dialertype);

            #region Erzeuge einen neuen Dialer ggf.

            // Each case assigns null to the shared Connecting slot and then reads the slot back
            // into _iDialer. The dialer used is whatever that property returns after the
            // assignment; a null dialer makes the method return false.
            switch (dialertype)
            {
                case DialerEngineType.Ras:
                    Connecting.RasDialer = null;
                    _iDialer = Connecting.RasDialer;
                    break;
                case DialerEngineType.TalvoZoHS:
                    Connecting.TalvoZoDialer = null;
                    _iDialer = Connecting.TalvoZoDialer;
                    break;
                case DialerEngineType.WLanHS:
                    Connecting.WLanDialer = null;
                    _iDialer = Connecting.WLanDialer;
                    break;
                case DialerEngineType.Mbn:
                    Connecting.MbnDialer = null;
                    _iDialer = Connecting.MbnDialer;
                    break;
            }

            #endregion

            if (null != _iDialer)
            {
                // The dialer is started before its parameter check, and _Result is replaced by the
                // check's result. True is returned only when that result has no dial error.
                DialResult dialresult = _iDialer.Start();

                _Result = _iDialer.PreCheckDialParam(_DialParams, owner);

                if (!_Result.HasDialError)
                {
                    bReturn = true;
                }
            }

            return bReturn;
        }

        /// <summary>wartet entweder auf das Signal Set bzw. bis MaxWaitSec, ggf. wird auch der Thread abgebrochen</summary>
        private void WaitForDialerEvents(int MaxwaitSec)
        {
            // The argument is in milliseconds, since the slices go to WaitOne. For example, 120000
            // / 500 gives 240 slices, and 5000 gives 10. A value below 500 gives no slices, so the
            // method returns at once. Cancellation is noticed within one slice.
            int waitpart = 500;
            int counter = MaxwaitSec / waitpart;
            while (counter > 0)
            {
                if (m_mtxDialerResult.WaitOne(waitpart, false))
                {
                    Debugout("DialProgressWorker - WaitForDialerEvents - Dialer SetEvent aus wartere weil:" + _DialParams.ProfileName);

                    return;
                }
                else
                {
                    lock (workerLock)
                    {
                        if (_worker != null && _worker.CancellationPending)
                        {
                            Debugout("DialProgressWorker - WaitForDialerEvents - Dialer SetEvent auf cancelled gesetzt" + _DialParams.ProfileName);

                            return;
                        }
                    }
                }
                counter--;
            }
        }

        private void SetProgress(string str)
        {
            iCount++;
            Debugout("DialProgressWorker - SetProgress - " + iCount.ToString() + " - " + str);
            lock (workerLock)
            {
                if (_worker != null)
                {
                    // The percentage argument is int.MinValue, and the message travels as the user
                    // state. The call is skipped when no worker is set.
                    _worker.ReportProgress(-2147483648, str);
                }
            }
        }

        /// <summary>
        /// History entries only go to the debug output.
        /// </summary>
        private void SetHistoryString(string str)
        {
            Debugout(str);
        }

        #endregion

        #region IDialerCallback Members

        void IDialerCallback.OnDialStateChanged(DialState eDialState)
        {
            // Entering WLAN authentication means the connection was not online without it; the
            // flag reaches the result in OnOnlineStateChanged for TalvoZoHS.
            if (DialState.WLANAUTH_START == eDialState) { this._isOnlineWithoutWISPr = false; }

            SetHistoryString("DialProgressWorker - IDialerCallback.OnDialStateChanged - " + eDialState.ToString());
        }

        void IDialerCallback.OnOnlineStateChanged(OnlineState eOnlineState, DialError lDialError, DialResult DialResult)
        {
            string addinfostr = string.Empty;

            // Only the result fields of the engine named by the current result are copied from the
            // callback's result.
            switch (_Result.Type)
            {
                case DialerEngineType.Ras:
                    _Result.RasResult = DialResult.RasResult;
                    var a = DialResult.RasResult.ToString();
                    break;
                case DialerEngineType.WLanHS:
                    _Result.WLanResult = DialResult.WLanResult;
                    addinfostr = _Result.WLanResult.ToString();
                    _Result.ConnectedWLanBssid = DialResult.ConnectedWLanBssid;
                    break;
                case DialerEngineType.TalvoZoHS:
                    _Result.IsOnlineWithoutWISPr = _isOnlineWithoutWISPr;
                    _Result.TalvoZoHSResult = DialResult.TalvoZoHSResult;
                    var b = DialResult.TalvoZoHSResult.ToString();

                    Debugout(string.Format("DialProgressWorker - IDialerCallback.OnOnlineStateChanged - DialResult.ConnectedWLanBssid = {0}", DialResult.ConnectedWLanBssid != null ? DialResult.ConnectedWLanBssid.ToString() : "null"));

                    _Result.ConnectedWLanBssid = DialResult.ConnectedWLanBssid;
                    break;
                case DialerEngineType.Mbn:
                    _Result.MbnErrorCode = DialResult.MbnErrorCode;
                    _Result.MbnHResult = DialResult.MbnHResult;
                    addinfostr = _Result.MbnHResult.ToString() + " - " + _Result.MbnErrorCode.ToString();
                    break;
            }

            string str = "DialProgressWorker - IDialerCallback.OnOnlineStateChanged - " + eOnlineState.ToString() + " - " + lDialError.ToString();
            SetHistoryString(str);

            // Only ONLINE and TIMEOUT end the wait in Dial. The error code decides the outcome,
            // not the state: TIMEOUT with S_OK marks the dial finished, and ONLINE with an error
            // marks it failed.
            if (eOnlineState == OnlineState.ONLINE || eOnlineState == OnlineState.TIMEOUT)
            {
                if (DialError.S_OK != lDialError)
                {
                    _Result.HasDialError = true;
                    _Result.DialError = lDialError;
                }
                else _Result.IsDialFinished = true;

                bool bset = m_mtxDialerResult.Set();
                Debugout("DialProgressWorker - IDialerCallback.OnOnlineStateChanged - releasing Events ....");
            }
        }

        void IDialerCallback.OnSubentryStateChanged(SubEntryState eSubentryState)
        {
            SetHistoryString("DialProgressWorker - IDialerCallback.OnSubentryStateChanged - " + eSubentryState.ToString());
        }

        void IDialerCallback.OnProgressMsg(string bStatusMsg, string bProgressMsg)
        {
            try
            {
                // ReportProgress can throw, for example InvalidOperationException when the worker
                // does not report progress. The exception is caught here so it does not reach the
                // dialer.
                SetProgress(bProgressMsg);
            }
            catch (Exception ex)
            {
                Debugout("DialProgressWorker - IDialerCallback.OnProgressMsg - Unhandled Exception - " + ex.Message);
            }
        }

        void IDialerCallback.OnMessage(string message)
        {
            SetHistoryString(message);
        }

        void IDialerCallback.OnDialResult(DialResult dialResult)
        {
            SetHistoryString(dialResult.ToString());
            // Replaces the whole result, so the checks and changes Dial makes afterwards apply to
            // the dialer's result, including its Type.
            _Result = dialResult;
        }

        /// <summary>
        /// Calls are compiled only when DEBUG_OUT is defined, which the #define at the top of this
        /// file does. Removed calls do not evaluate their argument strings.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            OutputHelper.WriteLine("#DialReqRef:" + _DialParams.DialRequestReferer.ToString() + " - " + str);
        }
        #endregion
    }
}
