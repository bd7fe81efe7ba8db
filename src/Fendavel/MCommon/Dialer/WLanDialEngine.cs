/*
 * Drives a Windows WLAN connection for the dialer master. It opens the native WLAN client through
 * WlanApiHelper, connects one adapter (identified by GUID) to a named profile, and reports
 * progress, online/offline transitions and errors to _master. Dial only starts the connect. The
 * outcome arrives later: through IWLanNotifY callbacks decoded from the extended event on Vista
 * and later, through the plain notification handler on XP, and through network address changes.
 * State changes go through AnalyzeEvent, which stores the current WLANCONNSTATE in m_eLasteState,
 * maps state and error to a WLanEvent and then to a DialError, and signals the master; the
 * handlers read that shared state to decide whether a notification still concerns the running
 * dial. A successful run moves CONNECTDEVICE, DEVICECONNECTED, ALLDEVICESCONNECTED, AUTHENTICATED
 * and finally CONNECTED, once a background probe finds an IPv4 address and gateway on the adapter.
 */
using System;
using System.Text;
using Fendavel.MSystemHlp.WLAN;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using System.Threading;

namespace MCommon.Dialer
{
    /// <summary>
    /// Implements IDialerEngine on top of BaseDialEngine, which supplies the shared result _Res,
    /// _type, _master and the cdialer_ and Signal helpers used here. It also implements
    /// IWLanNotifY, so WLanNotificationDecoder can deliver decoded notifications to it.
    /// </summary>
    internal class WLanDialEngine
        : BaseDialEngine, IDialerEngine, Fendavel.MSystemHlp.WLAN.IWLanNotifY
    {
        /// <summary>
        /// Adapter GUID taken from the dial parameters. It keys every WLAN API call and is compared
        /// with notification interface GUIDs and with NetworkInterface ids.
        /// </summary>
        Guid _guid;
        /// <summary>
        /// These flags record whether DelayedStart attached the handlers, so Stop detaches only
        /// what was attached and Dial re-runs DelayedStart when the notification handler is
        /// missing.
        /// </summary>
        bool isNetworkAddressChangedRegistered = false;
        bool isWlanConnectionNotificationEventRegistered = false;

        /// <summary>
        /// Native WLAN wrapper. It is null until Start, Dial, PreCheckDialParam or
        /// Hangup(DialParameter) creates it, and Stop sets it back to null after closing. Creating
        /// it does not open it: WlanOpen happens in DelayedStart or PreCheckDialParam.
        /// </summary>
        WlanApiHelper _WlanApiHelper = null;
        /// <summary>
        /// True while a dial is being prepared or run. PreCheckDialParam and Dial set it; Start and
        /// Hangup(DialParameter) clear it. DelayedStart attaches notification handlers only while
        /// it is true, so a hangup that merely reopens the client does not subscribe.
        /// </summary>
        bool IsDialAction = false;
        /// <summary>
        /// Counts notifications of either kind. Dial resets it before each connect attempt.
        /// </summary>
        int WLanNotifyCount = 0;  
        /// <summary>
        /// Supports an XP skip rule: the first three INVALID_STATE notifications with an empty
        /// profile name after a connect are ignored. A successful query sets it to 10, so the skip
        /// cannot apply again during that attempt.
        /// </summary>
        int QueryFailCount = 0;
        /// <summary>
        /// Adapter name from PreCheckDialParam. Dial passes it with the profile name to the
        /// progress signal.
        /// </summary>
        string _strAdapterName = null;
        /// <summary>
        /// Last MSM Connected data seen for this adapter. On non-XP systems
        /// UpdateNetworkInformation takes the BSSID from its MAC field.
        /// </summary>
        WlanMsmNotificationData _WlanMsmNotificationData = null;

        /// <summary>
        /// The single tracked helper thread (probe starter or retry starter), guarded by
        /// ThreadGuard. While it is non-null, no other such thread is started.
        /// </summary>
        Thread _thread;
        /// <summary>
        /// Holds the one-shot retry timer so that a reference to it exists until it fires.
        /// </summary>
        Timer _RestartTimer;
        /// <summary>
        /// Failed address probes since the last reset. Retries stop at 50, which reports NOIPADDR.
        /// </summary>
        int iNetworkTestError;
        /// <summary>
        /// IPv4 unicast address and gateway found by a probe. ROUTEUP reports IP_ADDR_AVAIL only
        /// when both are set.
        /// </summary>
        IPAddress m_iPAddress;
        IPAddress m_SerIPAddress;
        /// <summary>
        /// Current position in the connect sequence. AnalyzeEvent, priv_CheckDialEvent and Hangup
        /// write it, and the notification handlers test it to decide whether an event belongs to
        /// the pending dial.
        /// </summary>
        WLANCONNSTATE m_eLasteState;
        /// <summary>
        /// Event and error recorded by AnalyzeEvent when it handles a non-NONE error, and by Dial
        /// when WlanConnect fails.
        /// </summary>
        WLanEvent m_eLastWLanEventError;
        WLANERRES m_lLastConnectionError;

        /// <summary>
        /// Serializes UpdateNetworkInformation, which can run at the same time from the probe
        /// thread, the timer callback and the address-change event.
        /// </summary>
        private Object _networkTestGuard = new Object();
        /// <summary>
        /// Guards reads and writes of _thread across the probe thread, the retry starter and the
        /// timer callback.
        /// </summary>
        private Object ThreadGuard = new Object();

        /// <summary>
        /// Coarse outcome derived from a WLANCONNSTATE and a WLANERRES by WLanConnState2WLANEvent.
        /// priv_CheckDialEvent turns it into dial-state signals, and priv_Event2GetIFTError turns
        /// it into a DialError.
        /// </summary>
        public enum WLanEvent
        {
            UNDEF,
            CONNECTED,
            ROUTEUP,
            DISCONN,
            AUTHFAILS,
            AUTHISINIT,
            AUTHOK,
            AUTHSERVER_NOTFOUND,
            WLANERROR,
        };

        /// <summary>
        /// The type is the one passed to the base constructor, WLanHS.
        /// </summary>
        DialerEngineType IDialerEngine.DialerEngineType { get { return this._type; } }

        /// <summary>
        /// Registers with the base as a WLanHS engine whose id is the dialer id prefixed with WLan;
        /// for example, id 3 becomes WLan3.
        /// </summary>
        internal WLanDialEngine(IEngineCallback master, string DialerID)
            : base(DialerEngineType.WLanHS, master, "WLan" + DialerID)
        {
        }

        /// <summary>
        /// Reports a system error code to the master, tagged with this engine's type.
        /// </summary>
        void SignalSetError(SystemErrorCodes error)
        {
            _master.SetError(_type, error);
        }

        /// <summary>
        /// Resets the shared result and the registration flags and creates a fresh, unopened
        /// helper. Opening is deferred to DelayedStart, so the returned result always carries the
        /// cleared WLanResult.
        /// </summary>
        DialResult IDialerEngine.Start()
        {
            IsDialAction = false;
            _WlanApiHelper = new WlanApiHelper();

            _Res.DialError = DialError.undef_IFT;
            _Res.WLanResult = 0;
            _Res.error = 0;
            // Only the flags are cleared here; detaching the handlers happens in Stop.
            isNetworkAddressChangedRegistered = false;
            isWlanConnectionNotificationEventRegistered = false;
            
            return _Res;
        }

        /// <summary>
        /// Detaches both handlers, closes the client and returns the close result in a new
        /// DialResult rather than in _Res. NetworkChange.NetworkAddressChanged is a static event,
        /// so the handler stays attached, and the engine stays reachable through it, until it is
        /// removed here.
        /// </summary>
        DialResult IDialerEngine.Stop()
        {
            DialResult Res = new DialResult(this._type);

            if (isNetworkAddressChangedRegistered)
            {
                NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
                isNetworkAddressChangedRegistered = false;
            }

            if (_WlanApiHelper != null)
            {
                // The WLAN handler is detached only while the client is open. Its flag is cleared
                // inside the same branch.
                if (_WlanApiHelper.IsWlanOpen)
                {
                    if (isWlanConnectionNotificationEventRegistered)
                    {
                        try
                        {
                            // The handler removed must be the one DelayedStart added for the same
                            // OS branch.
                            if(OSInfo.IsOSWinXP())
                            { 
                                _WlanApiHelper.WlanConnectionNotificationEvent -= new WlanApiHelper.WlanConnectionNotificationEventHandler(this._WlanApiHelper_WlanConnectionNotificationEvent);
                            }
                            else
                            { 
                                _WlanApiHelper.WlanConnectionNotificationVistaExEvent -= new WlanApiHelper.WlanConnectionNotificationVistaExEventHandler(this._WlanApiHelper_WlanConnectionNotificationVistaExEvent);
                            }
                        }
                        catch (System.ApplicationException)
                        {
                        }
                        isWlanConnectionNotificationEventRegistered = false;
                    }

                    // After closing, the helper is dropped so that the next Start, Dial or
                    // PreCheckDialParam builds a new one.
                    Res.WLanResult = _WlanApiHelper.WlanClose();
                    _WlanApiHelper = null;
                }
            }

            return Res;
        }

        DialResult IDialerEngine.Break()
        {
            // If the dial already finished without error, there is nothing to cancel and only
            // success is reported. Otherwise the dial is marked finished, the adapter is
            // disconnected, and the master is told OFFLINE with IFT_E_DIAL_BREAKREQUEST.
            if (_Res.IsDialFinished && !(_Res.HasDialError))
            {
                // Das ist eine sehr seltsame Situation, in der der DialEngine auf einem Free-Client 
                // GUT-Gläubig versucht eine Verbindung zu brechen obwohl es nichts zu brechen gibt.
                _Res.WLanResult = SystemErrorCodes.ERROR_SUCCESS;
            }
            else
            {
                _Res.IsDialFinished = true;
                if (_WlanApiHelper != null)
                {
                    if (_WlanApiHelper.IsWlanOpen == false)
                    {
                        // Reopens a closed client before disconnecting. DelayedStart also attaches
                        // the handlers if IsDialAction is still set.
                        DelayedStart();
                    }
                    _Res.WLanResult = _WlanApiHelper.WlanDisconnect(_guid);
                }
                _master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, DialError.IFT_E_DIAL_BREAKREQUEST, _Res);

                // A break that left no error behind is turned into ERROR_CANCELLED, so the caller
                // still sees that the dial did not complete.
                if (!_Res.HasDialError)
                {
                    _Res.WLanResult = SystemErrorCodes.ERROR_CANCELLED;
                    SignalSetError(_Res.WLanResult);
                }
            }
            return _Res;
        }

        /// <summary>
        /// Opens the client if needed, then, for a dial, attaches the OS-specific connection
        /// handler and the address-change handler. The client version is XP SP2 on XP and the
        /// highest supported version elsewhere. An already open client counts as success and skips
        /// the open call.
        /// </summary>
        private DialResult DelayedStart()
        {
            if (_WlanApiHelper.IsWlanOpen == false)
            {
                _Res.WLanResult = _WlanApiHelper.WlanOpen(((OSInfo.IsOSWinXP())) ? (WlanClientVersionFlags.WLAN_CLIENT_VERSION_XP_SP2) : WlanClientVersionFlags.WLAN_CLIENT_VERSION_HIGHEST_SUPPORTED);
            }
            else
            { // Already open. No action.
                _Res.WLanResult = SystemErrorCodes.ERROR_SUCCESS;
            }


            if (_Res.WLanResult == SystemErrorCodes.ERROR_SUCCESS)
            {
                // Handlers are attached only for a dial. Hangup and Break also call this method
                // just to reopen the client.
                if (this.IsDialAction)
                {
                    try
                    {
                        // Vista and later use the extended event, which is decoded into the
                        // IWLanNotifY callbacks. XP uses the plain event handled by
                        // _WlanApiHelper_WlanConnectionNotificationEvent.
                        if (false == OSInfo.IsOSWinXP())
                        {
                            _WlanApiHelper.WlanConnectionNotificationVistaExEvent += new WlanApiHelper.WlanConnectionNotificationVistaExEventHandler(this._WlanApiHelper_WlanConnectionNotificationVistaExEvent);
                        }
                        else
                        {
                            _WlanApiHelper.WlanConnectionNotificationEvent += new WlanApiHelper.WlanConnectionNotificationEventHandler(this._WlanApiHelper_WlanConnectionNotificationEvent);
                        }
                        // Set only when the add did not throw ApplicationException. A failed add
                        // leaves the flag false, so the next Dial runs DelayedStart again.
                        isWlanConnectionNotificationEventRegistered = true;
                    }
                    catch (System.ApplicationException)
                    {                        
                    }

                    // The address-change handler drives the AUTHENTICATED step and the address
                    // probe once the WLAN link is up.
                    NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
                    isNetworkAddressChangedRegistered = true;
                }
            }
            else
            {
                // An open failure is reported twice: as a system error, and by
                // AnalyzeEvent(SERVICESTARTED, FAIL). The second maps through WLANERROR to
                // IFT_E_DIAL_WLANUNSPECERR and reports OFFLINE.
                _Res.HasDialError = true;
                SignalSetError(_Res.WLanResult);
                AnalyzeEvent(WLANCONNSTATE.SERVICESTARTED, WLANERRES.FAIL);
            }

            return this._Res;
        }

        /// <summary>
        /// Validates the parameters and checks, without connecting, whether the adapter is already
        /// on the requested profile. A missing name or GUID gives IFT_E_PARAMERROR, and an unknown
        /// profile gives IFT_E_DIAL_WLANPROFILENOTFOUND. An active connection on the same profile
        /// returns a finished, successful result; anything else returns an unfinished result for
        /// Dial to act on.
        /// </summary>
        DialResult IDialerEngine.PreCheckDialParam(DialParameter dialParamter, System.IntPtr Owner)
        {
            // Set first so that any later DelayedStart attaches the notification handlers.
            this.IsDialAction = true;

            SystemErrorCodes iRet = 0;
            if (dialParamter == null || String.IsNullOrEmpty(dialParamter.ProfileName))
            {
                _Res.HasDialError = true;
                _Res.DialError = DialError.IFT_E_PARAMERROR;
                _Res.WLanResult = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            else
            {
                if (dialParamter.WLanGuid.HasValue == false)
                {
                    _Res.HasDialError = true;
                    _Res.DialError = DialError.IFT_E_PARAMERROR;
                    _Res.WLanResult = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                }
                else
                {
                    _guid = dialParamter.WLanGuid.Value;
                    _strAdapterName = dialParamter.DeviceName;
                    // Stop drops the helper and an engine not yet started has none, so the check makes one.
                    if (_WlanApiHelper == null)
                    {
                        _WlanApiHelper = new WlanApiHelper();
                    }
                    // Opens the client with the OS-specific version if it is not open yet. This
                    // path attaches no handlers; Dial notices the cleared flag and runs
                    // DelayedStart.
                    if ((_WlanApiHelper != null) && (!_WlanApiHelper.IsWlanOpen))
                    {
                        _Res.WLanResult = _WlanApiHelper.WlanOpen(((OSInfo.IsOSWinXP())) ? (WlanClientVersionFlags.WLAN_CLIENT_VERSION_XP_SP2) : WlanClientVersionFlags.WLAN_CLIENT_VERSION_HIGHEST_SUPPORTED);
                    }
                    WLanProfile profile = null;
                    iRet = _WlanApiHelper.WlanGetProfile(_guid, dialParamter.ProfileName, out profile);

                    if (iRet != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        // Any lookup failure is reported as ERROR_BAD_PROFILE, whatever code the
                        // lookup itself returned.
                        _Res.HasDialError = true;
                        _Res.WLanResult = SystemErrorCodes.ERROR_BAD_PROFILE;
                        _Res.DialError = DialError.IFT_E_DIAL_WLANPROFILENOTFOUND;
                        SignalSetError(_Res.error);
                    }
                    else
                    {
                        string ConnectedProfileNmae = string.Empty;
                        // _GetCurrentConnection4 also returns ERROR_SUCCESS with an empty name for
                        // an idle adapter, so the name comparison decides. For example, profile
                        // Home while the adapter is associating with Home counts as connected.
                        iRet = _GetCurrentConnection4(_guid, out ConnectedProfileNmae);

                        if (iRet == SystemErrorCodes.ERROR_SUCCESS && dialParamter.ProfileName.Equals(ConnectedProfileNmae))
                        {
                            // The BSSID is only filled in when the adapter is fully connected,
                            // because GetBSSID2ConnectedProfile requires the connected state while
                            // _GetCurrentConnection4 also accepts authenticating, associating and
                            // discovering.
                            this._Res.ConnectedWLanBssid = GetBSSID2ConnectedProfile(_guid, profile);
                            this._Res.IsDialFinished = true;
                            this._Res.HasDialError = false;
                            this._Res.DialError = DialError.S_OK;
                            this._Res.error = SystemErrorCodes.ERROR_SUCCESS;
                            this._Res.WLanResult = SystemErrorCodes.ERROR_SUCCESS;
                        }
                        else
                        {
                            // Before a new WLAN dial starts, an alive session held by Connecting
                            // is hung up.
                            if (Connecting.IsTalvoZoHSSessionAlive)
                            {
                                Connecting.TalvoZoHSSession.Hangup(System.IntPtr.Zero);
                            }

                            this._Res.IsDialFinished = false;
                            this._Res.HasDialError = false;
                            this._Res.error = SystemErrorCodes.ERROR_SUCCESS;
                        }
                    }
                }
            }
            return this._Res;
        }

        /// <summary>
        /// Starts an asynchronous connect of the given adapter to the named profile. The client is
        /// opened and the handlers are attached first, the state is reset to CONNECTDEVICE, and the
        /// profile must exist. If the adapter is already on that profile, the result finishes at
        /// once and the probe starts; otherwise WlanConnect is issued, and the notification
        /// handlers or the probe report the outcome later.
        /// </summary>
        DialResult IDialerEngine.Dial(DialParameter dialParamter)
        {
            // Must come before DelayedStart so that it attaches the notification handlers.
            this.IsDialAction = true;

            SystemErrorCodes iRet = 0;

            if (dialParamter == null || String.IsNullOrEmpty(dialParamter.ProfileName))
            {
                _Res.HasDialError = true;
                _Res.error = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                SignalSetError(_Res.error);  
            }
            else
            {

                // Stop drops the helper and an engine not yet started has none, so the dial makes one.
                if (_WlanApiHelper == null)
                {
                    _WlanApiHelper = new WlanApiHelper();
                }

                // DelayedStart also runs when the client is open but unsubscribed, for example
                // after PreCheckDialParam opened it.
                if (_WlanApiHelper.IsWlanOpen == false ||
                    this.isWlanConnectionNotificationEventRegistered == false)
                {
                    DelayedStart();
                }

                // Kept for the XP handler and the probe, which look up the BSSID through this
                // profile name.
                this._ProfileName = dialParamter.ProfileName;

                _Res.HasDialError = false;

                if (dialParamter.WLanGuid.HasValue)
                {
                    this._guid = dialParamter.WLanGuid.Value;
                }
                else
                {
                    _Res.HasDialError = true;
                    _Res.WLanResult = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                    SignalSetError(_Res.WLanResult);
                }

                if (!_Res.HasDialError)
                {
                    if (_WlanApiHelper == null)
                    {
                        _Res = ((IDialerEngine)this).Start();
                        if (_Res.WLanResult != SystemErrorCodes.ERROR_SUCCESS)
                        {
                            _Res.HasDialError = true;
                            SignalSetError(_Res.WLanResult);
                        }
                    }

                    if (!_Res.HasDialError)
                    {
                        // Clears the previous attempt's error and state.
                        // AnalyzeEvent(CONNECTDEVICE, NONE) then sets the state the notification
                        // handlers wait for, and it sends no signal because CONNECTDEVICE maps to
                        // UNDEF.
                        this.m_lLastConnectionError = WLANERRES.NONE;
                        m_eLastWLanEventError = WLanEvent.UNDEF;
                        this.m_eLasteState = WLANCONNSTATE.undef;
                   
                        this.AnalyzeEvent(WLANCONNSTATE.CONNECTDEVICE, WLANERRES.NONE);

                        // Check if we have the right profile:
                        WLanProfile profile = null;
                        iRet = _WlanApiHelper.WlanGetProfile(_guid, dialParamter.ProfileName, out profile);
                        if (iRet != SystemErrorCodes.ERROR_SUCCESS)
                        {
                            _Res.HasDialError = true;
                            _Res.WLanResult = SystemErrorCodes.ERROR_BAD_PROFILE;
                            _Res.DialError = DialError.IFT_E_DIAL_WLANPROFILENOTFOUND;
                            SignalSetError(_Res.error);
                        }
                        else
                        {

                            string ConnectedProfileNmae = string.Empty;
                            iRet = _GetCurrentConnection4(_guid, out ConnectedProfileNmae);

                            if (iRet == SystemErrorCodes.ERROR_SUCCESS && dialParamter.ProfileName.Equals(ConnectedProfileNmae))
                            { // Wir sind bereits verbunden !
                                this._Res.IsDialFinished = true;
                                this._Res.HasDialError = false;
                                this._Res.DialError = DialError.S_OK;
                                this._Res.error = SystemErrorCodes.ERROR_SUCCESS;
                                this._Res.WLanResult = SystemErrorCodes.ERROR_SUCCESS;

                                // ALLDEVICESCONNECTED maps to CONNECTED and signals PPP_START. The
                                // probe thread then looks for an address and moves the state on to
                                // CONNECTED, which reports ONLINE.
                                this.AnalyzeEvent(WLANCONNSTATE.ALLDEVICESCONNECTED, WLANERRES.NONE);
                                this.UpdateNetworkInformationEx(true);
                            }
                            else
                            { // We have no WLAN connection. 
                                // Connect to wlan.

                                WLanNotifyCount = 0;
                                // Counters restart for this attempt, so the XP empty-notification
                                // skip applies again.
                                QueryFailCount = 0;

                                iRet = _WlanApiHelper.WlanConnect(_guid, dialParamter.ProfileName);

                                if (iRet != SystemErrorCodes.ERROR_SUCCESS)
                                {
                                    // Connect to lan did not work 

                                    WLanEvent eRet = priv_CheckDialEvent(WLANCONNSTATE.undef, WLANERRES.WLANAPIERROR);

                                    this.m_eLastWLanEventError = eRet;
                                    this.m_lLastConnectionError = WLANERRES.WLANAPIERROR;
                                    this.m_eLasteState = WLANCONNSTATE.undef;

                                    DialError IFTError = priv_Event2GetIFTError(eRet, WLANERRES.WLANAPIERROR);

                                    _Res.DialError = IFTError;
                                    _Res.WLanResult = iRet;
                                    _Res.IsDialFinished = true;
                                    _Res.HasDialError = true;
                                    SignalSetError(_Res.WLanResult);

                                    // AnalyzeEvent then records DEVICECONNECTED with WLANAPIERROR.
                                    // That maps to the same DialError and reports OFFLINE to the
                                    // master.
                                    this.AnalyzeEvent(WLANCONNSTATE.DEVICECONNECTED, WLANERRES.WLANAPIERROR);
                                }
                                else
                                {
                                    // Send message about RAS application
                                    cdialer_SignalProgressDialNumbernName(dialParamter.ProfileName, _strAdapterName);


                                    // Finished
                                    _Res.WLanResult = iRet;
                                    // WLAN dialling has no handle. The result stays unfinished,
                                    // and completion is signalled later by the handlers.
                                    this._Res.DialingHandle = IntPtr.Zero;
                                }
                            }
                        }
                    } // if (!_Res.HasDialError)
                } // if (!_Res.HasDialError)
            } // if (dialParamter == null || String.IsNullOrEmpty(dialParamter.ProfileName))
           
            return _Res;
        }

        /// <summary>
        /// Hangup wlan connection
        /// </summary>
        DialResult IDialerEngine.Hangup()
        {
            // Die letzte Verbindung beenden.
            return ((IDialerEngine)this).Hangup(true);
        }

        /// <summary>
        /// With a signal, the shared _Res is used, and the master sees DISCONNECTING before the
        /// disconnect and OFFLINE after it. Without a signal, a new result is returned and nothing
        /// is reported.
        /// </summary>
        DialResult IDialerEngine.Hangup(bool withSignal)
        {
            DialResult Res;
            if (withSignal)
            {
                Res = _Res;
                _master.SignalOnlineStateChanged(this._type, OnlineState.DISCONNECTING, DialError.S_OK, Res);
            }
            else
            {
                Res = new DialResult(_type);
            }

            if (_WlanApiHelper != null)
            {
                if (_WlanApiHelper.IsWlanOpen == false)
                {
                    DelayedStart();
                }
                // Setting DISCONNECTING before the disconnect keeps the resulting notifications
                // from being treated as a failed dial. The ACM handlers require DEVICECONNECTED,
                // and the XP handler skips its NOTCONNECTED analysis in this state.
                m_eLasteState = WLANCONNSTATE.DISCONNECTING;
                Res.WLanResult = _WlanApiHelper.WlanDisconnect(_guid);
                if (withSignal)
                {
                    SignalSetError(Res.WLanResult);
                }
            }

            if (withSignal)
            {
                _master.SignalOnlineStateChanged(this._type, OnlineState.OFFLINE, DialError.S_OK, Res);
            }
            return Res;
        }

        /// <summary>
        /// Returns the name of the profile the adapter is on or moving to (connected,
        /// authenticating, associating or discovering). A successful query in any other state still
        /// returns ERROR_SUCCESS with an empty name, so callers compare the name. Without a helper
        /// the result is ERROR_CONNECTION_INVALID; a failed query returns its own code.
        /// </summary>
        private SystemErrorCodes _GetCurrentConnection4(Guid AdapterGuid, out string ConnectedProfileNmae)
        {
            SystemErrorCodes iRet = SystemErrorCodes.ERROR_CONNECTION_INVALID;

            ConnectedProfileNmae = string.Empty;

            if (_WlanApiHelper != null)
            {
                WlanConnectionAttributes? newConnAttributes;
                iRet = _WlanApiHelper.WlanQueryCurrentConnection(AdapterGuid, out newConnAttributes);

                if (iRet == SystemErrorCodes.ERROR_SUCCESS && newConnAttributes.HasValue)
                {
                    if (newConnAttributes.Value.isState == WlanInterfaceState.wlan_interface_state_connected ||
                        newConnAttributes.Value.isState == WlanInterfaceState.wlan_interface_state_authenticating ||
                        newConnAttributes.Value.isState == WlanInterfaceState.wlan_interface_state_associating ||
                        newConnAttributes.Value.isState == WlanInterfaceState.wlan_interface_state_discovering)
                    {
                        ConnectedProfileNmae = newConnAttributes.Value.strProfileName;
                        iRet = SystemErrorCodes.ERROR_SUCCESS;
                   }
                }
            }
            return iRet;
        }

        /// <summary>
        /// BSSID of the access point the adapter is connected to, when that connection belongs to the
        /// profile (same profile name or SSID); null otherwise or when the query fails.
        /// </summary>
        private MACAddress GetBSSID2ConnectedProfile(Guid AdapterGuid, WLanProfile profile)
        {
            if (_WlanApiHelper == null || profile == null)
            {
                return null;
            }
            WlanConnectionAttributes? attributes;
            if (_WlanApiHelper.WlanQueryCurrentConnection(AdapterGuid, out attributes) != SystemErrorCodes.ERROR_SUCCESS
                || !attributes.HasValue
                || attributes.Value.isState != WlanInterfaceState.wlan_interface_state_connected
                || attributes.Value.dot11Bssid == null)
            {
                return null;
            }
            // The connection belongs to the profile if either the profile name or the SSID
            // matches. The BSSID is withheld only when both differ.
            if (!string.Equals(attributes.Value.strProfileName, profile.Name) && !string.Equals(attributes.Value.dot11Ssid, profile.SSID))
            {
                return null;
            }
            return new MACAddress(attributes.Value.dot11Bssid);
        }

        /// <summary>
        /// Disconnects the adapter only if _GetCurrentConnection4 reports a non-empty profile name;
        /// an idle adapter gives ERROR_INVALID_NAME. Both branches pass the current _Res.WLanResult
        /// to SignalSetError. Without a helper it does nothing and returns zero.
        /// </summary>
        private SystemErrorCodes explicit_Hangup(Guid AdapterGuid, string ConnectedSsid)
        {
            SystemErrorCodes iRet = 0;

            if (_WlanApiHelper != null)
            {
                // Get current profile connected.

                string ConnectedProfileNmae = string.Empty;

                iRet = _GetCurrentConnection4(AdapterGuid, out ConnectedProfileNmae);

                if (iRet == SystemErrorCodes.ERROR_SUCCESS && String.IsNullOrEmpty(ConnectedProfileNmae) == false)
                {
                    iRet = _WlanApiHelper.WlanDisconnect(AdapterGuid);
                    SignalSetError(_Res.WLanResult);
                }
                else
                {
                    iRet = SystemErrorCodes.ERROR_INVALID_NAME;
                    SignalSetError(_Res.WLanResult);
                }
            }
            return iRet;
        }

        /// <summary>
        /// Ends the connection on the adapter named in the parameters, or on the stored adapter.
        /// Dial mode is cleared first, so DelayedStart does not subscribe. If no helper existed,
        /// one is created for this call and closed again by Stop afterwards.
        /// </summary>
        DialResult IDialerEngine.Hangup(DialParameter dialParamter)
        {
            IsDialAction = false;
            if (dialParamter == null || String.IsNullOrEmpty(dialParamter.ProfileName))
            {
                _Res.error = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                SignalSetError(_Res.error);  
            }
            else
            {
                // Den Connection zu diesem Profile beenden
                DialResult Res = new DialResult(_type);
                bool bClose = false;

                if (_WlanApiHelper == null)
                {
                    Res = ((IDialerEngine)this).Start();
                    bClose = true;
                }
                // The helper from Start is unopened, so this call opens it as well.
                if (_WlanApiHelper.IsWlanOpen == false)
                {
                    Res = DelayedStart();
                }
                if (!Res.HasDialError)
                {
                    Guid guidTheConnectingAdapter;
                    // When the helper was created for this call only and the parameters carry no
                    // GUID, Guid.Empty is used rather than the stored _guid.
                    if (dialParamter.WLanGuid.HasValue)
                    {
                        guidTheConnectingAdapter = dialParamter.WLanGuid.Value;
                    }
                    else
                    {
                        guidTheConnectingAdapter = Guid.Empty;
                        if (!bClose)
                        {
                            guidTheConnectingAdapter = this._guid;
                        }
                    }

                    // The disconnect outcome is stored in _Res.WLanResult, and _Res is what this
                    // method returns.
                    _Res.WLanResult = this.explicit_Hangup(guidTheConnectingAdapter, dialParamter.ProfileName);
                    if (bClose)
                    {
                        ((IDialerEngine)this).Stop();
                    }
                }
                else
                {
                    // When we cant dismiss the connector connect. We dissconnect with Ssid and wlan-guid
                    // from the launcher.
                    Guid guidTheConnectingAdapter;
                    // On a start error the disconnect is still attempted with the given or stored
                    // adapter GUID, and the helper is left as it is.
                    if (dialParamter.WLanGuid.HasValue)
                    {
                        guidTheConnectingAdapter = dialParamter.WLanGuid.Value;
                    }
                    else
                    {
                        guidTheConnectingAdapter = this._guid;
                    }
                    _Res.WLanResult = this.explicit_Hangup(guidTheConnectingAdapter, dialParamter.ProfileName);
                }
            }
            return this._Res;
        }

        /// <summary>
        /// Describes the last WLAN reason code recorded by the notification handlers. The text
        /// comes from the helper when its lookup succeeds, and otherwise reads Reason Code followed
        /// by the number. The code itself is returned through a uint cast, and the web status is
        /// always Success.
        /// </summary>
        long IDialerEngine.GetLastErrorExtInfo(out WebExceptionStatus plExtrror, out string pszBuffer)
        {
            plExtrror = WebExceptionStatus.Success;
            string outbuf;
            if (_WlanApiHelper.WlanReasonCodeToString(m_lastWlanReasonCode, out outbuf) == SystemErrorCodes.ERROR_SUCCESS)
                pszBuffer = outbuf;
            else
                pszBuffer = string.Format("Reason Code {0}", m_lastWlanReasonCode);
            return (uint)m_lastWlanReasonCode;
        }

        /// <summary>
        /// Forwards to the inherited GetIPaddresses. The probe fills the inherited
        /// _adapterIPAddress and _serverIPAddress fields.
        /// </summary>
        SystemErrorCodes IDialerEngine.GetIPaddresses(out System.Net.IPAddress adapter, out System.Net.IPAddress server)
        {
            return GetIPaddresses(out adapter, out server);
        }

        /// <summary>
        /// Logs the transition, folds the WLAN error and the DialError into the shared _Res, marks
        /// the dial finished, and forwards to the master. WLANAPIERROR also copies the last reason
        /// code into WLanDialReason. Any non-NONE error or non-S_OK DialError sets HasDialError.
        /// </summary>
        private void cdialer_SignalOnlineStateChanged(OnlineState eOnlineState, DialError DialError, WLANERRES lWLanError)
        {
            SignalAppendProtokoll("SignalOnlineStateChanged", string.Concat(eOnlineState.ToString()," : ", DialError.ToString(), " : ", lWLanError.ToString()));
                                     
            if ((OnlineState.ONLINE == eOnlineState) && (DialError.S_OK == DialError))
            {
                // Reached from the ROUTEUP case, after the probe has stored both addresses.
                SignalAppendProtokoll("IPv4Address", string.Concat(m_iPAddress.ToString(), " : ", m_SerIPAddress.ToString()));
            }

            if (lWLanError == WLANERRES.WLANAPIERROR)
            {
                _Res.WLanDialReason = m_lastWlanReasonCode;
                _Res.HasDialError = true;
            }
            else if (lWLanError != WLANERRES.NONE)
            {
                _Res.HasDialError = true;
            }

            if (DialError.S_OK != DialError)
            {
                _Res.HasDialError = true;
                _Res.DialError = DialError;
                
                // A failed DialError with WLanResult still at success is given
                // ERROR_CAN_NOT_COMPLETE, so the forwarded result does not pair a failure with a
                // success code.
                if (_Res.WLanResult == SystemErrorCodes.ERROR_SUCCESS)
                {
                    _Res.WLanResult = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
                }
            }

            _Res.IsDialFinished = true;
            _master.SignalOnlineStateChanged(_type, eOnlineState, DialError, _Res);
        }

        private SystemErrorCodes QueryConnectionState(Guid guid, out WlanConnectionAttributes? connAttributes)
        {
            return _WlanApiHelper.WlanQueryCurrentConnection(guid, out connAttributes);
        }

        /// <summary>
        /// Counts the notification and passes it, with this engine as the IWLanNotifY receiver, to
        /// WLanNotificationDecoder.DecodeEventArgs.
        /// </summary>
        private void _WlanApiHelper_WlanConnectionNotificationVistaExEvent(object sender, WlanConnectionNotificationVistaExEventArgs e)
        {
            this.WLanNotifyCount++;

            WLanNotificationDecoder.DecodeEventArgs(e, this);
            return;
        }

        void IWLanNotifY.SignalACM_ConnectionStart(System.Guid InterfaceGuid, WlanConnectionNotificationData notify)
        {
            // First step after WlanConnect: CONNECTDEVICE becomes DEVICECONNECTED. In any other
            // state the notification is ignored.
            if (this.m_eLasteState == WLANCONNSTATE.CONNECTDEVICE)
            {
                this.AnalyzeEvent(WLANCONNSTATE.DEVICECONNECTED, WLANERRES.NONE);
            }
        }

        /// <summary>
        /// Last reason code taken from ACM and MSM notifications. GetLastErrorExtInfo reports it,
        /// and it is copied into _Res.WLanDialReason on WLANAPIERROR.
        /// </summary>
        WlanReasonCode m_lastWlanReasonCode;

        void IWLanNotifY.SignalACM_ConnectionComplete(System.Guid InterfaceGuid, WlanConnectionNotificationData? notify)
        {
            // Missing data counts as UNKNOWN, and UNKNOWN returns below without storing a code or
            // changing state.
            WlanReasonCode WRC = (notify.HasValue ? notify.Value.wlanReasonCode : WlanReasonCode.WLAN_REASON_CODE_UNKNOWN);
            if (WRC == WlanReasonCode.WLAN_REASON_CODE_SUCCESS)
            {
                m_lastWlanReasonCode = WlanReasonCode.WLAN_REASON_CODE_SUCCESS;
            }
            else
            {
                if (WlanReasonCode.WLAN_REASON_CODE_UNKNOWN == WRC)
                {
                    return;
                }
                else
                {
                    m_lastWlanReasonCode = WRC;
                }
            }

            // Only in DEVICECONNECTED does completion move the state. Success goes to
            // ALLDEVICESCONNECTED (PPP_START), resets the probe count and starts the probe. A
            // failure reason records ALLDEVICESCONNECTED with WLANAPIERROR, which maps to
            // IFT_E_DIAL_WLANAPIERROR and reports OFFLINE.
            if (this.m_eLasteState == WLANCONNSTATE.DEVICECONNECTED)
            {
                if (WRC == WlanReasonCode.WLAN_REASON_CODE_SUCCESS)
                {
                    // Intern bekannter status und M_E ordnungsgemäß krönen.
                    this.AnalyzeEvent(WLANCONNSTATE.ALLDEVICESCONNECTED, WLANERRES.NONE);

                    this.iNetworkTestError = 0;
                    this.UpdateNetworkInformationEx(true);
                }
                else
                {
                    this.m_lastWlanReasonCode = WRC;
                    this.AnalyzeEvent(WLANCONNSTATE.ALLDEVICESCONNECTED, WLANERRES.WLANAPIERROR);
                }
            }
        }

        void IWLanNotifY.SignalACM_ConnectionAttemptFail(System.Guid InterfaceGuid, WlanConnectionNotificationData notify)
        {
            // A non-success reason is kept even when the state below does not match.
            if (notify.wlanReasonCode != WlanReasonCode.WLAN_REASON_CODE_SUCCESS)
            {
                m_lastWlanReasonCode = notify.wlanReasonCode;
            }

            // In DEVICECONNECTED the failure is analysed as DISCONNECTED. If the last reason is
            // not success, the error is WLANAPIERROR and the reason goes into the result;
            // otherwise it is WLANAPI_CONNECTIONATTEMPTFAIL, which converts to
            // IFT_E_WLANAPI_CONNECTIONATTEMPTFAIL. Either way OFFLINE is reported, and the result
            // ends with ERROR_ACCESS_DENIED.
            if (this.m_eLasteState == WLANCONNSTATE.DEVICECONNECTED)
            {
                WLANERRES WlanErrorFromStruct;
                WlanErrorFromStruct = WLANERRES.NONE;
                WlanErrorFromStruct = WLANERRES.WLANAPI_CONNECTIONATTEMPTFAIL;

                if (this.m_lastWlanReasonCode != WlanReasonCode.WLAN_REASON_CODE_SUCCESS)
                {
                    WlanErrorFromStruct = WLANERRES.WLANAPIERROR;
                    _Res.WLanDialReason = m_lastWlanReasonCode;
                }

                this.AnalyzeEvent(WLANCONNSTATE.DISCONNECTED, WlanErrorFromStruct);
                _Res.IsDialFinished = true;
                _Res.HasDialError = true;
                _Res.WLanResult = SystemErrorCodes.ERROR_ACCESS_DENIED;
                SignalSetError(_Res.WLanResult);
            }
        }

        void IWLanNotifY.SignalACM_Disconnecting(System.Guid InterfaceGuid, WlanConnectionNotificationData notify)
        {
            // A disconnect while still in DEVICECONNECTED fails the dial. An open profile gives
            // NOTCONNECTED, which the converter does not list and so becomes
            // IFT_E_DIAL_WLANUNSPECERR. Any other profile gives WPAX_AUTHTIMEOUT, which becomes
            // IFT_E_DIAL_WPAX_AUTHTIMEOUT; an empty or unreadable profile name also lands there,
            // because IsOpenProfile returns false.
            if (this.m_eLasteState == WLANCONNSTATE.DEVICECONNECTED)
            {
                WLANERRES WlanErrorFromStruct;
                WlanErrorFromStruct = WLANERRES.NONE;
                WlanErrorFromStruct = (IsOpenProfile(InterfaceGuid, notify.strProfileName, _WlanApiHelper)) ? (WLANERRES.NOTCONNECTED) : (WLANERRES.WPAX_AUTHTIMEOUT); 

                this.AnalyzeEvent(WLANCONNSTATE.DISCONNECTED, WlanErrorFromStruct);
                _Res.IsDialFinished = true;
                _Res.HasDialError = true;
                _Res.WLanResult = SystemErrorCodes.ERROR_ACCESS_DENIED;
                SignalSetError(_Res.WLanResult);
            }
        }

        void IWLanNotifY.SignalACM_Disconnected(System.Guid InterfaceGuid, WlanConnectionNotificationData? notify)
        {
            // Handled like Disconnecting, except that missing notification data counts as an open
            // profile and so gives NOTCONNECTED.
            if (this.m_eLasteState == WLANCONNSTATE.DEVICECONNECTED)
            {
                WLANERRES WlanErrorFromStruct;
                WlanErrorFromStruct = WLANERRES.NONE;

                bool open = true;
                if (notify.HasValue)
                {
                    open = IsOpenProfile(InterfaceGuid, notify.Value.strProfileName, _WlanApiHelper);
                }

                WlanErrorFromStruct = !open ? (WLANERRES.WPAX_AUTHTIMEOUT) : (WLANERRES.NOTCONNECTED); 

                this.AnalyzeEvent(WLANCONNSTATE.DISCONNECTED, WlanErrorFromStruct);
                _Res.IsDialFinished = true;
                _Res.HasDialError = true;
                _Res.WLanResult = SystemErrorCodes.ERROR_ACCESS_DENIED;
                SignalSetError(_Res.WLanResult);
            }
        }

        /// <summary>
        /// Notifications that play no part in the dial sequence are accepted and ignored.
        /// </summary>
        void IWLanNotifY.SignalACM_BssTypeChange(System.Guid InterfaceGuid, WlanAcmBssTypeNotificationData notify) { }
        void IWLanNotifY.SignalACM_PowerSettingChange(System.Guid InterfaceGuid, WlanAcmPowerSettingNotificationData notify) { }
        void IWLanNotifY.SignalACM_ScanFail(System.Guid InterfaceGuid, WlanAcmScanFailNotificationData notify) { }
        void IWLanNotifY.SignalACM_ProfileNameChange(System.Guid InterfaceGuid, WlanAcmProfileNameNotificationData notify) { }
        void IWLanNotifY.SignalACM_AdhocNetworkStateChange(System.Guid InterfaceGuid, WlanAcmAdhocNetworkStateNotificationData notify) { }
        void IWLanNotifY.SignalACM_AutoconfEnabled(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_AutoconfDisabled(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_BackgroundScanEnabled(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_BackgroundScanDisabled(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_ScanComplete(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_FilterListChange(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_InterfaceArrival(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_InterfaceRemoval(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_ProfileChange(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_ProfilesExhausted(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_NetworkNotAvailable(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_NetworkAvailable(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalMSM_Start(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_Associating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_Associated(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_Authenticating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }

        void IWLanNotifY.SignalMSM_Connected(Guid interfaceGuid, WlanMsmNotificationData notifyData)
        {
            // Only this adapter's data is kept. UpdateNetworkInformation later reads its MAC field
            // as the BSSID on non-XP systems.
            if (interfaceGuid == this._guid)
            {
                StringBuilder s = new StringBuilder("notifyData: ");
                s.AppendFormat("{0} : {1}", "what", notifyData.wlanConnectionMode.ToString());
                s.AppendFormat(" : {0} : {1}", notifyData.strProfileName.ToString(), notifyData.dot11Ssid.ToString());
                s.AppendFormat(" : {0} : {1}", notifyData.dot11BssType.ToString(), notifyData.bSecurityEnabled.ToString());
                this._WlanMsmNotificationData = notifyData;
            }
        }

        void IWLanNotifY.SignalMSM_Roaming_start(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_Roaming_end(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_Disassociating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }

        void IWLanNotifY.SignalMSM_Disconnected(Guid interfaceGuid, WlanMsmNotificationData notifyData)
        {
            // Once the connection was established, the MSM disconnect reason is stored for
            // GetLastErrorExtInfo. The state itself is left to the ACM and XP handlers.
            if (m_eLasteState == WLANCONNSTATE.CONNECTED ||
                m_eLasteState == WLANCONNSTATE.ALLDEVICESCONNECTED)
            {
                this.m_lastWlanReasonCode = notifyData.wlanReasonCode;
            }
        }

        void IWLanNotifY.SignalMSM_PeerJoin(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_PeerLeave(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_AdapterRemoval(Guid interfaceGuid, WlanMsmNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_RadioStateChange(Guid interfaceGuid, WlanPhyRadioState notifyData) { }
        void IWLanNotifY.SignalMSM_SignalQualityChange(Guid interfaceGuid, WlanMsmSignalQualityNotificationData notifyData) { }
        void IWLanNotifY.SignalMSM_AdapterOperationModeChange(Guid interfaceGuid, WlanMsmAdapterOperationModeNotificationData notifyData) { }
        


        /// <summary>
        /// True only when the name is non-empty, the client is open, the profile can be read, and
        /// its encryption is Dot11CipherAlgorithm.None. Every failed check gives false.
        /// </summary>
        private bool IsOpenProfile(Guid InterfaceGuid, string strProfileName, WlanApiHelper wlanApiHelper)
        {
            bool bRet = false;
            WLanProfile profile;

            if (!string.IsNullOrEmpty(strProfileName) &&
                null != wlanApiHelper &&
                wlanApiHelper.IsWlanOpen &&
                SystemErrorCodes.ERROR_SUCCESS ==
                wlanApiHelper.WlanGetProfile(InterfaceGuid, strProfileName, out profile))
            {
                bRet = Dot11CipherAlgorithm.None == profile.Encryption;
            }
            return bRet;
        }

        void IWLanNotifY.SignalACM_ProfileUnblocked(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_ScreenPowerChange(System.Guid InterfaceGuid, WlanAcmScreenPowerNotificationData notify) { }
        void IWLanNotifY.SignalACM_ProfileBlocked(System.Guid InterfaceGuid) { }
        void IWLanNotifY.SignalACM_ScanListRefresh(System.Guid InterfaceGuid) { }

        /// <summary>
        /// XP path. Instead of decoding the event, it queries the adapter's connection and advances
        /// the sequence by at most one step per successful query: CONNECTDEVICE to DEVICECONNECTED,
        /// or DEVICECONNECTED to ALLDEVICESCONNECTED. Any exception marks the dial failed with
        /// ERROR_INVALID_DATA.
        /// </summary>
        private void _WlanApiHelper_WlanConnectionNotificationEvent(object sender, WlanConnectionNotificationEventArgs e)
        {
            this.WLanNotifyCount++;

            WlanConnectionNotificationData connNotifyData;
            if (e.connNotifyData.HasValue)
            {
                connNotifyData = e.connNotifyData.Value;
            }
            else
            {
                // A missing payload is replaced by default data. Its null profile name counts as
                // empty in the XP skip test below.
                connNotifyData = default(WlanConnectionNotificationData);
            }

            try
            {
                bool bNotChecked = true;

                // Once the link is up, a later notification only restarts the probe and marks the
                // result finished. Clearing bNotChecked blocks the state steps further down.
                if (m_eLasteState == WLANCONNSTATE.ALLDEVICESCONNECTED || m_eLasteState == WLANCONNSTATE.CONNECTED)
                {
                    this.UpdateNetworkInformationEx(true);
                    // Kommentar 3.5.2010
                    // Wenn diese Nachricht nach unserer Verbindung abgesetzt wird lassen 
                    // wir uns nicht mehr verunsichern. Vorsichtshalber schauen wir mal wie es 
                    // unserer Netzwerkkarte geht.
                    bNotChecked = false;
                    _Res.IsDialFinished = true;
                }

                SystemErrorCodes iRet;
                WlanConnectionAttributes? newConnAttributes;

                iRet = QueryConnectionState(e.guid, out newConnAttributes);

                // On XP, INVALID_STATE with an empty profile name is skipped for the first three
                // notifications, since counts 1, 2 and 3 are all below 4. The fourth falls through
                // and is handled as a lost connection.
                if ((uint)SystemErrorCodes.ERROR_INVALID_STATE == (uint)iRet && OSInfo.IsOSWinXP() && String.IsNullOrEmpty(connNotifyData.strProfileName))
                {
                    // WLAN service sends it with empty values. We down want them.
                    QueryFailCount ++;
                    if (QueryFailCount < 4)
                    {
                        return;
                    }
                }

                // Unless a hangup set DISCONNECTING, INVALID_STATE becomes DISCONNECTED with
                // NOTCONNECTED, which maps to IFT_E_DIAL_WLANUNSPECERR and reports OFFLINE. The
                // result is marked failed in either case.
                if ((uint)SystemErrorCodes.ERROR_INVALID_STATE == (uint)iRet)
                {
                    WLANERRES WlanErrorFromStruct;
                    WlanErrorFromStruct = WLANERRES.NONE;

                    if (this.m_eLasteState != WLANCONNSTATE.DISCONNECTING)
                    {
                        WlanErrorFromStruct = WLANERRES.NOTCONNECTED;
                        AnalyzeEvent(WLANCONNSTATE.DISCONNECTED, WlanErrorFromStruct);
                    }
                    _Res.IsDialFinished = true;
                    _Res.HasDialError = true;
                    _Res.WLanResult = iRet;
                    SignalSetError(_Res.WLanResult);
                }
                else if (SystemErrorCodes.ERROR_SUCCESS != iRet)
                {
                    // Set Error
                    AnalyzeEvent(WLANCONNSTATE.CONNECTED, WLANERRES.WLANAPIERROR);
                }
                else if (SystemErrorCodes.ERROR_SUCCESS == iRet && 
                    newConnAttributes.HasValue && newConnAttributes.HasValue)
                {
                    WlanConnectionAttributes connAttributes = newConnAttributes.Value;

                    // Kommentar 3.5.2010: Die hier ab und zu auftretenden FR_3 problem
                    // lassen sich mit MSM_CONNECTED / MSM CONNECTING event verfolgen.
                    // Die Events kommen auch bei Vista, sind vorhanden und haben den
                    // SSID Diensten in _WlanApiHelper_WlanConnectionNotificationVistaExEvent
                    // Vorsichtshalber schnappen wir die Info auch hier.
                    if (null == this._Res.ConnectedWLanBssid || 
                        this._Res.ConnectedWLanBssid.IsNull())
                    {
                        // The BSSID is filled in once, and only when the connected profile is the
                        // one being dialled.
                        if (_ProfileName.Equals(connAttributes.strProfileName))
                        {
                            WLanProfile profile;
                            _WlanApiHelper.WlanGetProfile(_guid, connAttributes.strProfileName, out profile);
                            this._Res.ConnectedWLanBssid = GetBSSID2ConnectedProfile(_guid, profile);
                        }
                    }

                    if (bNotChecked)
                    {
                        this.iNetworkTestError = 0; // Manuelle Anlage lässt es wieder so ernst sein.

                        // The second step reports PPP_START through ALLDEVICESCONNECTED. The probe
                        // then starts from a later notification or from an address change.
                        if(m_eLasteState == WLANCONNSTATE.CONNECTDEVICE)
                        {
                            this.AnalyzeEvent(WLANCONNSTATE.DEVICECONNECTED, WLANERRES.NONE);
                        }
                        else if (WLANCONNSTATE.DEVICECONNECTED == m_eLasteState)
                        {
                            this.AnalyzeEvent(WLANCONNSTATE.ALLDEVICESCONNECTED, WLANERRES.NONE);
                        }
                    }
                    QueryFailCount = 10; // Have success, never revert to a query fail.
                }
                else
                {
                    AnalyzeEvent(WLANCONNSTATE.CONNECTED, WLANERRES.WLANAPIERROR);
                }

                // Reached after every branch except the early XP skip, which returns before this
                // line.
                _Res.IsDialFinished = true;
            }
            catch (System.Exception)
            {
                _Res.WLanResult = SystemErrorCodes.ERROR_INVALID_DATA;
                _Res.HasDialError = true;
                SignalSetError(_Res.WLanResult);
            }

            return;
        }

        /// <summary>
        /// Ist der Inet ok ? ==> CONNECTED wird von hier ausgelöst.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            try
            {
                // Acts only after WLAN association is complete. From ALLDEVICESCONNECTED it first
                // reports AUTHENTICATED (AUTHOK, WLANAUTH_OK) and then probes on this event's
                // thread. In CONNECTED the probe returns at once, because UpdateNetworkInformation
                // skips that state.
                if (WLANCONNSTATE.ALLDEVICESCONNECTED == m_eLasteState || m_eLasteState == WLANCONNSTATE.CONNECTED)
                {
                    if (m_eLasteState != WLANCONNSTATE.CONNECTED)
                    {
                        AnalyzeEvent(WLANCONNSTATE.AUTHENTICATED, WLANERRES.NONE);
                    }
                    this.iNetworkTestError = 0; // Manuelle Anlage lässt es wieder so ernst sein.

                    this.UpdateNetworkInformation();
                }
            }
            catch (System.Exception)
            {
            }

            return;
        }

        /// <summary>
        /// Runs UpdateNetworkInformation on a background thread named UpdNetwInfo, unless a tracked
        /// thread already exists. The thread clears _thread before probing, so a retry starter can
        /// be created while the probe is still running; the probes themselves are serialized by
        /// _networkTestGuard.
        /// </summary>
        private void UpdateNetworkInformationEx(bool firstThread)
        {
            ThreadStart NextWLAN_Start = delegate()
            {
                try
                {
                    lock (ThreadGuard)
                    {
                        _thread = null;
                    }
                    this.UpdateNetworkInformation();
                }
                catch (System.Exception) { }
                return;
            };

            lock (ThreadGuard)
            {
                if (this._thread == null)
                {
                    this._thread = new Thread(NextWLAN_Start);
                    this._thread.IsBackground = true;
                    this._thread.Name = "UpdNetwInfo";
                    this._thread.Start();
                }
            }
        }

        /// <summary>
        /// Checks whether the adapter has usable IPv4 settings and moves the state to CONNECTED
        /// when it does. It finds the NetworkInterface whose Id equals _guid and takes the first
        /// IPv4 unicast address and the first IPv4 gateway that are not Any, Loopback, None or
        /// link-local. Each one found decrements a counter that starts at 2, so zero means both
        /// were found.
        /// </summary>
        private void UpdateNetworkInformation()
        {
            lock (_networkTestGuard)
            {
                // Nothing is done once CONNECTED, so repeated events do not report ONLINE again.
                if (WLANCONNSTATE.CONNECTED != m_eLasteState)
                {
                    int iNetworkTestCounter = 2; //  0 == true
                    NetworkInterface oNetInf = null;
                    try
                    {
                        foreach (NetworkInterface eNetInfOne in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            // An Id that is not a GUID throws. Because the catch sits outside the
                            // loop, that ends the search with no adapter found.
                            Guid eGuid = new Guid(eNetInfOne.Id);
                            if (eGuid.CompareTo(this._guid) == 0)
                            {
                                oNetInf = eNetInfOne;
                                break;
                            }
                        }
                    }
                    catch (System.Exception) { }


                    // No matching adapter means no state change and no retry.
                    if (null != oNetInf)
                    {
                        IPInterfaceProperties oIPInfoprop = null;
                        try
                        {
                            iNetworkTestCounter = 2;

                            // A down adapter leaves the counter at 2 and takes the retry path.
                            if (oNetInf.OperationalStatus == OperationalStatus.Up)
                            {
                                oIPInfoprop = oNetInf.GetIPProperties();
                                foreach (UnicastIPAddressInformation uni in oIPInfoprop.UnicastAddresses)
                                {
                                    // 169.254 is the IPv4 link-local range, which an adapter gets
                                    // without a DHCP lease, so such an address does not count.
                                    if (uni.Address.AddressFamily == AddressFamily.InterNetwork &&
                                        uni.Address != IPAddress.Any &&
                                        uni.Address != IPAddress.Loopback &&
                                        uni.Address != IPAddress.None &&
                                        !uni.Address.ToString().StartsWith("169.254", StringComparison.OrdinalIgnoreCase))
                                    {
                                        this.m_iPAddress = uni.Address;
                                        // The same address goes into the inherited field read by
                                        // GetIPaddresses.
                                        this._adapterIPAddress = uni.Address;
                                        iNetworkTestCounter--;
                                        break;
                                    }
                                }
                                foreach (GatewayIPAddressInformation gw in oIPInfoprop.GatewayAddresses)
                                {
                                    if (gw.Address.AddressFamily == AddressFamily.InterNetwork &&
                                        gw.Address != IPAddress.Any &&
                                        gw.Address != IPAddress.Loopback &&
                                        gw.Address != IPAddress.None &&
                                        !gw.Address.ToString().StartsWith("169.254", StringComparison.OrdinalIgnoreCase))
                                    {
                                        this.m_SerIPAddress = gw.Address;
                                        this._serverIPAddress = gw.Address;
                                        iNetworkTestCounter--;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (System.Exception) { }

                        try
                        {
                            if (0 == iNetworkTestCounter)
                            {
                                if (null == this._Res.ConnectedWLanBssid || 
                                    this._Res.ConnectedWLanBssid.IsNull())
                                {
                                    // Vista and later read the BSSID from the stored MSM Connected
                                    // data when present. Otherwise it is looked up through the profile.
                                    if (false == OSInfo.IsOSWinXP() && null != _WlanMsmNotificationData)
                                    { 
                                        this._Res.ConnectedWLanBssid = new MACAddress(_WlanMsmNotificationData.dot11MacAddr);
                                    }
                                    else
                                    {
                                        WLanProfile profile;
                                        _WlanApiHelper.WlanGetProfile(_guid, _ProfileName, out profile);
                                        this._Res.ConnectedWLanBssid = GetBSSID2ConnectedProfile(_guid, profile);
                                    }
                                }
                                // CONNECTED maps to ROUTEUP, which reports IP_ADDR_AVAIL, ONLINE
                                // and a reset of the COM error.
                                AnalyzeEvent(WLANCONNSTATE.CONNECTED, WLANERRES.NONE);
                            }
                            else
                            {
                                // Failures 1 to 49 schedule another try; the 50th reports
                                // DISCONNECTED with NOIPADDR, which maps to IFT_E_DIAL_NOIPADDR.
                                // At one try per second, that is roughly 49 seconds of waiting
                                // after the first failure.
                                ++iNetworkTestError;


                                if (iNetworkTestError < 50)
                                {
                                    // This short-lived thread only creates a one-shot 1000 ms
                                    // timer (period -1 means no repeat) and exits. _thread stays
                                    // set until timerCb clears it, so at most one retry is
                                    // pending.
                                    ThreadStart NextWLAN_Start = delegate()
                                    {
                                        try
                                        {
                                            Timer RestartTimer = new Timer(timerCb);
                                            this._RestartTimer = RestartTimer;
                                            RestartTimer.Change(1000, -1);
                                        }
                                        catch (System.Exception) { }
                                        return;
                                    };

                                    lock (ThreadGuard)
                                    {
                                        // If a thread is already tracked (a probe starter or a
                                        // pending retry), no retry is added.
                                        if (this._thread == null)
                                        {
                                            this._thread = new Thread(NextWLAN_Start);
                                            this._thread.IsBackground = true;
                                            this._thread.Name = "NetworkInfo TimerRestest";
                                            this._thread.Start();
                                        }
                                    }
                                }
                                else
                                {
                                    AnalyzeEvent(WLANCONNSTATE.DISCONNECTED, WLANERRES.NOIPADDR);
                                }
                            }
                        }
                        catch (System.Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the retry slot, then probes again only while the state is ALLDEVICESCONNECTED,
        /// CONNECTED or AUTHENTICATED. After a disconnect or a hangup, the retry chain ends here.
        /// </summary>
        private void timerCb(object state)
        {
            try
            {
                lock (ThreadGuard)
                {
                    _thread = null;
                }

                if (m_eLasteState == WLANCONNSTATE.ALLDEVICESCONNECTED ||
                    m_eLasteState == WLANCONNSTATE.CONNECTED ||
                    m_eLasteState == WLANCONNSTATE.AUTHENTICATED)
                {
                    this.UpdateNetworkInformation();
                }
            }
            catch (System.Exception) { }

            return;
        }
        
        /// <summary>
        /// Central state step. An undef state leaves m_eLasteState as it is and the event UNDEF;
        /// any other state is stored, and priv_CheckDialEvent maps and signals it. A non-NONE error
        /// is recorded and converted to a DialError. The return value is always true.
        /// </summary>
        private bool AnalyzeEvent(WLANCONNSTATE eState, WLANERRES lWLanError)
        {
            WLanEvent eRet = WLanEvent.UNDEF;
            DialError iftError = DialError.S_OK;

            if (WLANCONNSTATE.undef != eState)
            {
                // Check valid status and handle it.
                this.m_eLasteState = eState;
                eRet = priv_CheckDialEvent(eState, lWLanError);
            }

            // Handle wlan error
            if (lWLanError != WLANERRES.NONE)
            {
                this.m_eLastWLanEventError = eRet;
                this.m_lLastConnectionError = lWLanError;
                iftError = priv_Event2GetIFTError(eRet, lWLanError);
            }

            // A failed DialError or a DISCONN event reports OFFLINE. For example, (DISCONNECTED,
            // NOTCONNECTED) gives WLANERROR and then IFT_E_DIAL_WLANUNSPECERR, so the COM error is
            // set and OFFLINE is sent with that code. For (DISCONNECTED, NONE),
            // priv_CheckDialEvent has already sent OFFLINE with IFT_E_DIAL_OFFLINE, and this sends
            // OFFLINE again with S_OK.
            if ((DialError.S_OK != iftError) || (WLanEvent.DISCONN == eRet))
            {
                if (DialError.S_OK != iftError)
                {
                    cdialer_SetDialCOMError(iftError);
                }
                cdialer_SignalOnlineStateChanged(OnlineState.OFFLINE, iftError, this.m_lLastConnectionError);
            }
            return true;
        }

        /// <summary>
        /// Stores the state and error, maps them to a WLanEvent, and sends the matching signals.
        /// UNDEF and WLANERROR send nothing here; their failure is reported by AnalyzeEvent. When
        /// called directly, it stores even the undef state, which AnalyzeEvent never passes to it.
        /// </summary>
        internal WLanEvent priv_CheckDialEvent(WLANCONNSTATE eState, WLANERRES lError)
        {
            WLanEvent eRet = WLanConnState2WLANEvent(eState, lError);

            this.m_eLasteState = eState;
            this.m_lLastConnectionError = lError;


            switch (eRet)
            {
                case WLanEvent.CONNECTED:
                    cdialer_SignalDialStateChanged(DialState.PPP_START);
                    break;

                case WLanEvent.DISCONN:
                    // DISCONN reports OFFLINE with IFT_E_DIAL_OFFLINE and sets the same code as
                    // the COM error.
                    cdialer_SignalOnlineStateChanged(OnlineState.OFFLINE, DialError.IFT_E_DIAL_OFFLINE, this.m_lLastConnectionError);
                    cdialer_SetDialCOMError(DialError.IFT_E_DIAL_OFFLINE);
                    break;

                case WLanEvent.ROUTEUP:
                    // Kommentar 9.7.2010
                    // Leicht gefährlich... ROUTEUP kann auch schon kommen, wenn die erste, noch 
                    // fehlerhafte Verbindung aufgebaut ist. hier wird auch auf Online signalisiert.
                    if (this.priv_InquireIPAddress())
                    {
                        cdialer_SignalDialStateChanged(DialState.IP_ADDR_AVAIL);
                    }

                    cdialer_SendProgressMsg(DialState.ONLINE);
                    cdialer_SignalOnlineStateChanged(OnlineState.ONLINE, DialError.S_OK, WLANERRES.NONE);
                    cdialer_ResetDialCOMError();
                    break;

                // An unreachable authentication server signals WLANAUTH_NAVIGATE, and a refused
                // authentication signals WLANAUTH_AUTHNAK.
                case WLanEvent.AUTHFAILS:
                case WLanEvent.AUTHSERVER_NOTFOUND:
                    if (WLanEvent.AUTHSERVER_NOTFOUND == eRet)
                    {
                        cdialer_SignalDialStateChanged(DialState.WLANAUTH_NAVIGATE);
                    }
                    else
                    {
                        cdialer_SignalDialStateChanged(DialState.WLANAUTH_AUTHNAK);
                    }
                    break;

                case WLanEvent.AUTHISINIT:
                    cdialer_SendProgressMsg(DialState.WLANAUTH_START);
                    break;

                case WLanEvent.AUTHOK:
                    cdialer_SignalDialStateChanged(DialState.WLANAUTH_OK);
                    break;

                case WLanEvent.UNDEF:
                    break;

                case WLanEvent.WLANERROR:
                    break;
            }

            return eRet;
        }

        private bool priv_InquireIPAddress()
        {
            bool bRet = false;

            // True once a probe has stored both an adapter address and a gateway.
            if (null != m_iPAddress && null != m_SerIPAddress)
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// Pure mapping. With the zero error value, ALLDEVICESCONNECTED gives CONNECTED,
        /// AUTHENTICATE gives AUTHISINIT, AUTHENTICATED gives AUTHOK, CONNECTED gives ROUTEUP and
        /// DISCONNECTED gives DISCONN; the earlier progress states and any unlisted state give
        /// UNDEF. With an error, the state matters only for UNEXP_NET_ERR, which gives
        /// AUTHSERVER_NOTFOUND while authenticating and AUTHFAILS otherwise; every other error
        /// gives WLANERROR.
        /// </summary>
        private WLanEvent WLanConnState2WLANEvent(WLANCONNSTATE eConnState, WLANERRES lError)
        {
            WLanEvent eEvent = WLanEvent.UNDEF;

            if (0 == lError)
            {
                switch (eConnState)
                {
                    case WLANCONNSTATE.STARTSERVICE:
                    case WLANCONNSTATE.SERVICESTARTED:
                    case WLANCONNSTATE.CONNECTDEVICE:
                    case WLANCONNSTATE.DEVICECONNECTED:
                        break;
                    case WLANCONNSTATE.ALLDEVICESCONNECTED:
                        eEvent = WLanEvent.CONNECTED;
                        break;

                    case WLANCONNSTATE.AUTHENTICATE:
                        eEvent = WLanEvent.AUTHISINIT;
                        break;

                    case WLANCONNSTATE.AUTHENTICATED:
                        eEvent = WLanEvent.AUTHOK;
                        break;

                    case WLANCONNSTATE.CONNECTED:
                        eEvent = WLanEvent.ROUTEUP;
                        break;

                    case WLANCONNSTATE.DISCONNECTED:
                        eEvent = WLanEvent.DISCONN;
                        break;
                }
            }
            else
            {
                if (lError == WLANERRES.UNEXP_NET_ERR)
                {
                    if (WLANCONNSTATE.AUTHENTICATE == eConnState)
                    {
                        eEvent = WLanEvent.AUTHSERVER_NOTFOUND;
                    }
                    else
                    {
                        eEvent = WLanEvent.AUTHFAILS;
                    }
                }
                else
                {
                    eEvent = WLanEvent.WLANERROR;
                }
            }
            return eEvent;
        }

        /// <summary>
        /// WLANERROR defers to ConvertWLanError2ToDialerIFTError, and the two authentication
        /// failures have fixed codes. The progress events give undef_IFT, and UNDEF falls to the
        /// default IFT_E_PARAMERROR, so AnalyzeEvent with an undef state and an error yields
        /// IFT_E_PARAMERROR.
        /// </summary>
        internal DialError priv_Event2GetIFTError(WLanEvent eRet, WLANERRES lError)
        {
            DialError iftRet = DialError.undef_IFT;
            switch (eRet)
            {
                case WLanEvent.WLANERROR:
                    iftRet = ConvertWLanError2ToDialerIFTError(lError);
                    break;
                case WLanEvent.AUTHSERVER_NOTFOUND:
                    iftRet = DialError.IFT_E_DIAL_WLANPROVIDERNAVIGATE;
                    break;
                case WLanEvent.AUTHFAILS:
                    iftRet = DialError.IFT_E_DIAL_WLANAUTHFAILS;
                    break;

                case WLanEvent.CONNECTED:
                    break;
                case WLanEvent.ROUTEUP:
                    break;
                case WLanEvent.DISCONN:
                    break;
                case WLanEvent.AUTHISINIT:
                    break;
                case WLanEvent.AUTHOK:
                    break;
                default:
                    iftRet = DialError.IFT_E_PARAMERROR;
                    break;
            }

            return iftRet;
        }
        /// <summary>
        /// Table from WLANERRES to DialError. NONE gives S_OK, and any value not listed, such as
        /// NOTCONNECTED, keeps the preset IFT_E_DIAL_WLANUNSPECERR.
        /// </summary>
        internal DialError ConvertWLanError2ToDialerIFTError(WLANERRES wleVal)
        {
            DialError iftRet = DialError.undef_IFT;

            iftRet = DialError.IFT_E_DIAL_WLANUNSPECERR;
            switch (wleVal)
            {
                case WLANERRES.NONE: iftRet = DialError.S_OK; break;
                case WLANERRES.USERBREAK: iftRet = DialError.IFT_E_DIAL_WLANUSERBREAK; break;
                case WLANERRES.FAIL: iftRet = DialError.IFT_E_DIAL_WLANUNSPECERR; break;
                case WLANERRES.TIMEOUT: iftRet = DialError.IFT_E_DIAL_WLANTIMEOUT; break;
                case WLANERRES.NOMEM: iftRet = DialError.IFT_E_DIAL_WLANMEMERROR; break;
                case WLANERRES.NOIPADDR: iftRet = DialError.IFT_E_DIAL_NOIPADDR; break;
                case WLANERRES.WPAX_INCOMPATIBLE_SETTINGS: iftRet = DialError.IFT_E_DIAL_WPAX_INCOMPATIBLE_SETTINGS; break;
                case WLANERRES.WPAX_AUTHTIMEOUT: iftRet = DialError.IFT_E_DIAL_WPAX_AUTHTIMEOUT; break;
                case WLANERRES.PARSING: iftRet = DialError.IFT_E_DIAL_PARSING; break;
                case WLANERRES.NAVIGATE_NOTOK: iftRet = DialError.IFT_E_DIAL_NAVIGATE_NOTOK; break;
                case WLANERRES.EXPECTEDREDIRECTIONMISSES: iftRet = DialError.IFT_E_DIAL_EXPECTEDREDIRECTIONMISSES; break;
                case WLANERRES.PROVSESSHANDLERIDNOTSUPP: iftRet = DialError.IFT_E_DIAL_PROVSESSHANDLERIDNOTSUPP; break;
                // These three certificate and domain errors share one DialError.
                case WLANERRES.PROVIDERHTTPSCERTEXPINVAL:
                case WLANERRES.PROVIDERHTTPSCERTINVALID:
                case WLANERRES.PROVIDERHTTPDOMAININVALID: iftRet = DialError.IFT_E_DIAL_PROVIDERHTTPSCERTEXPINVAL; break;

                case WLANERRES.WLANAPIERROR: iftRet = DialError.IFT_E_DIAL_WLANAPIERROR; break;
                case WLANERRES.WLANAPI_CONNECTIONATTEMPTFAIL: iftRet = DialError.IFT_E_WLANAPI_CONNECTIONATTEMPTFAIL; break;
                case WLANERRES.LOGINDATAMISSING: iftRet = DialError.IFT_E_DIAL_LOGINDATAMISSING; break;

                case WLANERRES.TALVOZO_WRONGCREDENTIALS: iftRet = DialError.IFT_E_DIAL_TALVOZO_WRONGCREDENTIALS; break;
                case WLANERRES.TALVOZO_ACCESSNOTGRANTED: iftRet = DialError.IFT_E_DIAL_TALVOZO_ACCESSNOTGRANTED; break;
                case WLANERRES.TALVOZO_NOMOREACCOUNT: iftRet = DialError.IFT_E_DIAL_TALVOZO_NOMOREACCOUNT; break;
                case WLANERRES.TALVOZO_SYSERROR: iftRet = DialError.IFT_E_DIAL_TALVOZO_SYSERROR; break;
                case WLANERRES.TALVOZO_OTHER: iftRet = DialError.IFT_E_DIAL_TALVOZO_OTHER; break;

                case WLANERRES.SELROLIA_FON_LOGINFAILED_900_NOT_AUTHORIZED: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_900_NOT_AUTHORIZED; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_901_NOT_ENOUGH_CREDIT: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_901_NOT_ENOUGH_CREDIT; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_902_USER_NOT_FOUND: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_902_USER_NOT_FOUND; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_903_USER_IN_THE_BLACKLIST: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_903_USER_IN_THE_BLACKLIST; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_904_NO_SUCH_USER: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_904_NO_SUCH_USER; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_90x: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_90x; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_906_REQUEST_DENIED: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_906_REQUEST_DENIED; break;
                case WLANERRES.SELROLIA_FON_LOGINFAILED_907_REQUEST_DENIED: iftRet = DialError.IFT_E_DIAL_FON_LOGINFAILED_907_REQUEST_DENIED; break;
            }

            return iftRet;
        }

        /// <summary>
        /// Conditional attribute: calls to both overloads are compiled only when DEBUG_OUT is
        /// defined, and their bodies are empty either way.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        void Debugout(string str, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("DEBUG_OUT")]
        void Debugout(string str)
        {
        }
    }
}
