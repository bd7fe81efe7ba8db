/*
 * Runs mobile broadband connections through MbnApiHelper for a master callback and reports into
 * one inherited result object, _Res, which every method reads and changes. Start resets _Res and
 * opens the API. PreCheckDialParam checks the parameters and turns the modem's ready state into
 * error codes. Dial subscribes this engine to connection events before connecting, and the outcome
 * arrives later in OnConnectComplete, which unsubscribes and signals the master ONLINE or OFFLINE.
 * Hangup subscribes again before disconnecting so that OnDisconnectComplete can signal
 * DISCONNECTING, Break reports a cancelled dial, and Stop closes the API.
 */
using System;
using Fendavel.MSystemHlp.Mbn;
using Fendavel.MSystemHlp.OS;

namespace MCommon.Dialer
{
	/// <summary>
	/// Dial-engine für Breitbandmodems, Brirenixmunikationsdaten-Karten
	/// </summary>
	internal class MbnDialEngine : BaseDialEngine, IDialerEngine, IConnectionEventSink
	{
		/// <summary>
		/// Set only by PreCheckDialParam; Dial and Hangup take the interface ID from their own
		/// parameter.
		/// </summary>
		private string MbnInterfaceID;

		DialerEngineType IDialerEngine.DialerEngineType
		{
			get { return _type; }
		}
		/// <summary>
		/// The engine type is fixed to Mbn and the name gets the prefix "Mbn", so a DialerID of "1"
		/// gives "Mbn1".
		/// </summary>
		internal MbnDialEngine(IEngineCallback master, string DialerID)
			: base(DialerEngineType.Mbn, master, "Mbn" + DialerID)
		{
		}
		/// <summary>
		/// IDialerEngine
		/// </summary>
		/// <returns></returns>
		DialResult IDialerEngine.Start()
		{
			// Resets the shared _Res at start, including HasDialError and IsDialFinished from an
			// earlier attempt.
			_Res.HasDialError = false;
			_Res.IsDialFinished = false;
			// undef_IFT marks the outcome as not yet decided until a later step records an error
			// or a result.
			_Res.DialError = DialError.undef_IFT;
			_Res.MbnHResult = 0;
            _Res.MbnErrorCode = 0;
			_Res.error = 0;
			// Modul offen? 
			if (!MbnApiHelper.IsOpen)
			{
				// Guarded by IsOpen, so calling Start again while the API is open does not open it
				// a second time.
				MbnApiHelper.Open();
			}
			return _Res;
		}
		DialResult IDialerEngine.Stop()
		{
			// Stop returns a new DialResult with only Type set, so none of the state in _Res is
			// passed back.
			DialResult _ret = new DialResult(_type);
			// dann schalten wir die Mobilnetz-Api ab, sonst hängt sie.
			MbnApiHelper.Close();
			return _ret;
		}
		/// <summary>
		/// Vorabprüfung Parameter
		/// </summary>
		/// <param name="dialParamter"></param>
		/// <param name="Owner"></param>
		/// <returns></returns>
		DialResult IDialerEngine.PreCheckDialParam(DialParameter dialParamter, IntPtr Owner)
		{
			MbnReadyState _ret;

			// ProfileName and MbnInterfaceID must both be non-empty; otherwise error 87 is
			// recorded and the modem is not queried.
			if (dialParamter == null || string.IsNullOrEmpty(dialParamter.ProfileName)
				|| string.IsNullOrEmpty(dialParamter.MbnInterfaceID))
			{
				_Res.HasDialError = true;
				_Res.DialError = DialError.IFT_E_PARAMERROR;
				_Res.MbnErrorCode = SystemErrorCodes.ERROR_INVALID_PARAMETER; //87 Parameter falsch.
				return _Res;
			}
			// hier machen wir eigentlich nichts ausser das Ki-Modem schonmal zu begrüssen
			// intern wird das Modul geöffnet, falls noch nicht geschehen
			MbnInterfaceID = dialParamter.MbnInterfaceID;
			// The HRESULT chooses the branch: on S_OK the ready state is mapped below, and any
			// other value is copied into MbnHResult as the error.
			HRESULT _result = MbnApiHelper.GetReadyState(dialParamter.MbnInterfaceID, out _ret);
			// im Zweifel entmutigen wir die weiteren Schritte bis auf HotSpots
			// MbnReadyState
			if (_result == HRESULT.S_OK)
			{
				// Every listed state except Off and Initialized sets HasDialError with
				// IFT_E_DIAL_MBNAPI_HRESULT and a fixed MBN HRESULT; for example, NoPack gives
				// MBN_E_ILLEGAL_REQUEST. A state that is not listed leaves _Res unchanged.
				switch (_ret)
				{
					// Off only stores ERROR_DEVICE_HARDWARE_ERROR in MbnErrorCode and leaves
					// HasDialError as it was.
					case MbnReadyState.Off:
						_Res.MbnErrorCode = SystemErrorCodes.ERROR_DEVICE_HARDWARE_ERROR;
						break;
					case MbnReadyState.Initialized:
						break;
					case MbnReadyState.LockedByService:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_SIM_NOT_INSERTED;
						break;
					case MbnReadyState.LockedByPin:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_SIM_NOT_INSERTED;
						break;
					case MbnReadyState.NoPack:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_ILLEGAL_REQUEST;
						break;
					case MbnReadyState.FailurePin:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_OPERATION_NOT_ALLOWED;
						break;
					case MbnReadyState.FailurePuk:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_MAX_ACTIVATED_CONTEXTS_REACHED;
						break;
					case MbnReadyState.PackNotInitialized:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_ILLEGAL_REQUEST;
						break;
					case MbnReadyState.ExtMemoryInit:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_ILLEGAL_REQUEST;
						break;
					case MbnReadyState.SimBlocked:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_SIM_NOT_INSERTED;
						break;
					case MbnReadyState.None:
						_Res.HasDialError = true;
						_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
						_Res.MbnHResult = HRESULT.MBN_E_ILLEGAL_REQUEST;
						break;
				}
			}
			else
			{
				_Res.HasDialError = true;
				_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
				_Res.MbnHResult = _result;
			}
			return _Res;
		}
		/// <summary>
		/// Aufruf der Verbindung MBN starten
		/// </summary>
		/// <param name="dialParamter"></param>
		/// <returns></returns>
		DialResult IDialerEngine.Dial(DialParameter dialParamter)
		{
			if (dialParamter == null || string.IsNullOrEmpty(dialParamter.MbnInterfaceID))
			{
				_Res.HasDialError = true;
				_Res.DialError = DialError.IFT_E_PARAMERROR;
				_Res.MbnErrorCode = SystemErrorCodes.ERROR_INVALID_PARAMETER; //87 Parameter falsch.
				return _Res;
			}
			// Subscribing before MbnConnect lets the connect completion reach OnConnectComplete,
			// which unsubscribes again.
			MbnApiHelper.SubscribeToConnectionEvents(dialParamter.MbnInterfaceID, this);
			// A value other than S_OK marks the request as failed at once; the final status is
			// delivered later to OnConnectComplete.
			_Res.MbnHResult = MbnApiHelper.MbnConnect(dialParamter.MbnInterfaceID);
			if (_Res.MbnHResult != HRESULT.S_OK)
			{
				_Res.HasDialError = true;
				_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
			}

			// Dial never sets MbnErrorCode, so this check reacts to a code left in _Res by an
			// earlier call; Start resets it to 0.
			if (_Res.MbnErrorCode == SystemErrorCodes.ERROR_INVALID_STATE)
			{
				// ungültiger Zustand
				_Res.HasDialError = true;
			}
			return _Res;
		}
		public void OnConnectComplete(string InterfaceId, uint requestID, HRESULT status)
		{
			// The status from the callback replaces the HRESULT that Dial stored, so _Res carries
			// the final outcome.
			if (status != _Res.MbnHResult)
			{
				_Res.MbnHResult = status;
			}
			MbnApiHelper.UnsubscribeToConnectionEvents(InterfaceId);
			// Status Abfrage
			if (status == HRESULT.S_OK)
			{
				_master.SignalOnlineStateChanged(_type, OnlineState.ONLINE, DialError.S_OK, _Res);
			}
			else
			{
				_Res.HasDialError = true;
				_Res.DialError = DialError.IFT_E_DIAL_MBNAPI_HRESULT;
				_master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, DialError.IFT_E_DIAL_MBNAPI_HRESULT, _Res);
			}
		}

		/// <summary>
		/// Whatever the status is, it is only kept in MbnHResult; the master always gets
		/// DISCONNECTING with S_OK.
		/// </summary>
		public void OnDisconnectComplete(string InterfaceId, uint requestID, HRESULT status)
		{
			if (status != _Res.MbnHResult)
			{
				_Res.MbnHResult = status;
			}
			MbnApiHelper.UnsubscribeToConnectionEvents(InterfaceId);
			// Status Abfrage
			_master.SignalOnlineStateChanged(_type, OnlineState.DISCONNECTING, DialError.S_OK, _Res);
		}

		public void OnVoiceCallStateChange(string InterfaceId)
		{
		}

		public void OnConnectStateChange(string InterfaceId)
		{
		}

		/// <summary>
		/// Anfrage Auflegen durch Button oder Timer
		/// </summary>
		/// <returns></returns>
		DialResult IDialerEngine.Break()
		{
			// A dial that finished without error is left unchanged and nothing is signalled; in
			// every other case the attempt is marked finished as a break request and the master is
			// told OFFLINE.
			if (_Res.IsDialFinished && !_Res.HasDialError)
			{
				_Res.MbnErrorCode = SystemErrorCodes.NO_ERROR;
			}
			else
			{
				_Res.IsDialFinished = true;
				_Res.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
				// An error code that is already there is kept and not overwritten by
				// ERROR_CANCELLED (1223).
				if (!_Res.HasDialError)
				{
					_Res.MbnErrorCode = SystemErrorCodes.ERROR_CANCELLED; //1223 Vorgang abgebrochen.
				}
				_master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, DialError.IFT_E_DIAL_BREAKREQUEST, _Res);
			}
			return _Res;
		}

		/// <summary>
		/// Beendet die Verbindung MBN halten
		/// </summary>
		/// <returns></returns>
		DialResult IDialerEngine.Hangup(DialParameter param)
		{
			{
				// Subscribing again is needed for OnDisconnectComplete to receive the disconnect
				// result, because OnConnectComplete unsubscribed.
				MbnApiHelper.SubscribeToConnectionEvents(param.MbnInterfaceID, this);
				MbnApiHelper.MbnDisconnect(param.MbnInterfaceID);
			}
			// The bool overload only returns _Res, so Hangup reports the current result without
			// waiting for the disconnect to complete.
			return ((IDialerEngine)this).Hangup(true);
		}
		DialResult IDialerEngine.Hangup(bool withSignal)
		{
			return _Res;
		}

		/// <summary>
		/// Getter IP-Adressdaten
		/// </summary>
		/// <param name="adapter">Local Interface</param>
		/// <param name="server">remote Server</param>
		/// <returns>SystemErrorCodes</returns>
		SystemErrorCodes IDialerEngine.GetIPaddresses(out System.Net.IPAddress adapter, out System.Net.IPAddress server)
		{
			// Delegates to the inherited GetIPaddresses.
			return GetIPaddresses(out adapter, out server);
		}
	}
}
