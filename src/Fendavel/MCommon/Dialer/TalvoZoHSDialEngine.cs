/*
 * Joins a wireless network through an inner WLAN dial engine, then logs in to a hotspot portal
 * through a hotspot session, and reports both stages to the host as one engine of type TalvoZoHS.
 * Dial stores the login data and starts the wireless dial. The inner engine reports back through
 * EngineCallbackFilter, which sends online state changes to innerSignalOnlineStateChanged instead
 * of the host. On ONLINE in the WlanDial state, that method switches to TalvoZoLogin and starts
 * the session's Connect; the session's events come back through tmobHS_cbfunc_t into AnalyzeEvent,
 * which maps failures to a dial error and signals OFFLINE. _DialState gates each step, _Res is the
 * result shared and returned by the interface methods, and Connecting.TalvoZoHSSession holds the
 * session that Hangup and GetLastErrorExtInfo use.
 */
#define DEBUG_OUT

using System;

using Fendavel.MSystemHlp.OS;
using System.Threading;
using Common;

using Fendavel.MSystemHlp.WLAN;
using MCommon.Dialer.HSSession;

namespace MCommon.Dialer
{
	internal class TalvoZoHSDialEngine : BaseDialEngine, IDialerEngine
	{
		#region IDialerEngine Members

		DialerEngineType IDialerEngine.DialerEngineType
		{
			get { return _type; }
		}
		/// <summary>
		/// Creates a fresh inner WLAN engine on each call and wires it to _MasterFilter so its
		/// callbacks pass through this engine. It then sets the _Res error to ERROR_SUCCESS and the
		/// hotspot result to NONE. The session is cleared, so Hangup finds no portal login to end
		/// until a new one starts.
		/// </summary>
		DialResult IDialerEngine.Start()
		{

			_WLanDialer = new WLanDialEngine(this._MasterFilter, _DialerID);
			if ( _WLanDialer != null )
			{
				_WLanDialer.Start();
				_Res.TalvoZoHSResult = WLANERRES.NONE;
				_Res.error = SystemErrorCodes.ERROR_SUCCESS;
				_Res.DialError = DialError.undef_IFT;
			}
			else
			{
				_Res.error = SystemErrorCodes.ERROR_NOT_ENOUGH_MEMORY;
			}

			Connecting.TalvoZoHSSession = null;
			return _Res;
		}
		/// <summary>
		/// Builds a new result instead of using _Res and copies the WLAN outcome from the inner
		/// engine; any WLAN result other than ERROR_SUCCESS is reported as a hotspot result of
		/// NOTCONNECTED.
		/// </summary>
		DialResult IDialerEngine.Stop()
		{
			var dialRes = new DialResult(_type);

			if ( _WLanDialer != null )
			{
				DialResult res = _WLanDialer.Stop();
				
				dialRes.WLanResult = res.WLanResult;
				dialRes.error = res.error;
			}

			if ( dialRes.WLanResult != SystemErrorCodes.ERROR_SUCCESS )
			{
				dialRes.TalvoZoHSResult = WLANERRES.NOTCONNECTED;
			}
			return dialRes;
		}

		/// <summary>
		/// Break the current dialing 
		/// </summary>
		/// <returns>current state</returns>
		DialResult IDialerEngine.Break()
		{
			Debugout(">>Break");

			if ( _WLanDialer != null )
			{
				// Which stage is cancelled depends on _DialState: a wireless join is broken on the
				// inner engine, while a portal login is cancelled through _BreakEvent, which the
				// session's Connect received.
				if ( _DialState == TalvoZoDialState.WlanDial )
				{
					this._WLanDialerRes = _WLanDialer.Break();
				}
				else if ( this._DialState == TalvoZoDialState.TalvoZoLogin ) // versuche abzubrechen
				{
					if ( _BreakEvent != null )
					{
						_BreakEvent.Set();
					}
				}

				// A dial that already finished without error counts as succeeded. Otherwise the
				// dial is marked finished and, unless an error is already recorded, reported to
				// the host as ERROR_CANCELLED.
				if ( _Res.IsDialFinished && !_Res.HasDialError )
				{
					this._Res.WLanResult = SystemErrorCodes.ERROR_SUCCESS;
				}
				else
				{
					_Res.IsDialFinished = true;
					if ( !_Res.HasDialError )
					{
						_Res.WLanResult = SystemErrorCodes.ERROR_CANCELLED;
						SignalSetError( _Res.WLanResult );
					}


				}
			}

			Debugout("<<Break: " + this._Res.ToString());
			return _Res;
		}

		/// <summary>
		/// A null parameter or empty ProfileName sets IFT_E_PARAMERROR without reaching the inner
		/// engine. Otherwise _Res is reset, and only in the WlanDial state does the inner engine
		/// check too, with its error copied if it has one. Because WlanDial is the enum's zero
		/// value, a check before any dial goes to the inner engine, or fails with
		/// ERROR_INVALID_HANDLE when no inner engine exists yet.
		/// </summary>
		DialResult IDialerEngine.PreCheckDialParam(DialParameter dialParamter, IntPtr Owner)
		{
			if ( dialParamter == null
				|| String.IsNullOrEmpty(dialParamter.ProfileName) )
			{
				Debugout(">>PreCheckDialParam( ??)");
				_Res.HasDialError = true;
				_Res.DialError = DialError.IFT_E_PARAMERROR;
				this._Res.TalvoZoHSResult = WLANERRES.NONE;
				this._Res.error = SystemErrorCodes.ERROR_INVALID_PARAMETER;
			}
			else
			{
				_Res.IsDialFinished = false;
				_Res.HasDialError = false;
				_Res.DialError = DialError.S_OK;
				_Res.TalvoZoHSResult = WLANERRES.NONE;
				_Res.error = SystemErrorCodes.ERROR_SUCCESS;

				if ( this._DialState == TalvoZoDialState.WlanDial )
				{
					if ( _WLanDialer == null )
					{
						this._Res.HasDialError = true;
						this._Res.DialError = DialError.IFT_E_PARAMERROR;
						_Res.error = SystemErrorCodes.ERROR_INVALID_HANDLE;
					}
					else
					{
						_WLanDialerRes = _WLanDialer.PreCheckDialParam(dialParamter, Owner);
						if ( _WLanDialerRes.HasDialError )
						{
							_Res.HasDialError = _WLanDialerRes.HasDialError;
							_Res.DialError = _WLanDialerRes.DialError;
							_Res.error = _WLanDialerRes.error;
						}
					}
				}
			}

			return _Res;
		}

		/// <summary>
		/// Dial the connection with the given parameter
		/// </summary>
		/// <param name="dialParamter">parameter for dialing</param>
		/// <returns></returns>
		DialResult IDialerEngine.Dial(DialParameter dialParamter)
		{
			if ( dialParamter == null
				|| String.IsNullOrEmpty(dialParamter.ProfileName) )
			{
				Debugout(">>Dial( dialParamter or dialParamter.ProfileName empty) error ERROR_INVALID_PARAMETER");
				_Res.IsDialFinished = true;
				_Res.HasDialError = true;
				_Res.error = SystemErrorCodes.ERROR_INVALID_PARAMETER;
				SignalSetError( _Res.error);
			}
			else
			{
				Debugout(">>Dial( " + dialParamter.ProfileName + " )");
				// These values are kept for innerSignalOnlineStateChanged, which passes them to
				// the session's Connect once the wireless join is done.
				_ProfileName = dialParamter.ProfileName;
				_guid = dialParamter.WLanGuid.Value;

				_Res.HasDialError = false;

				_EMailKennwort = dialParamter.EMailKennwort;
				_EMailUser = dialParamter.EMailUser;
				_StartTMobVPN = dialParamter.VPNClientafterDial;
				_HotspotAuth = dialParamter.HotspotAuth;
				this.DNSHostReference = string.Empty;
				_isFON_WISPr = false;
				_Res.IsBrirenix_FON_Hotspot = false;

				// The Brirenix variants all share one HotSpotName. FON keeps its own name and marks
				// the result as a FON hotspot.
				switch ( dialParamter.HotSpotTyp )
				{
					case HotSpotType.Brirenix_FON:
						_isFON_WISPr = true;
						this.DNSHostReference = dialParamter.DNSHostReference;
						_Res.IsBrirenix_FON_Hotspot = dialParamter.IsBrirenix_FON_Hotspot;
						HotSpotName = HotSpotType.Brirenix_FON.ToString();
						break;
					// Example: Brirenix_ICE gives HotSpotName "Brirenix", while Brirenix_FON also
					// sets _isFON_WISPr so that the login later uses BrirenixFONSession.
					case HotSpotType.Brirenix:
					case HotSpotType.Brirenix_ICE:
					case HotSpotType.Brirenix_BMW:
					case HotSpotType.Brirenix_LH_Lounges:
						this.DNSHostReference = dialParamter.DNSHostReference;
						HotSpotName = HotSpotType.Brirenix.ToString();
						break;
					default:
						HotSpotName = dialParamter.HotSpotTyp.ToString();
						break;
				}
				// Any non-empty DNSHostReference is taken whatever the hotspot type, so the
				// default branch can get one too; an empty one leaves the value set by the switch.
				if ( !String.IsNullOrEmpty( dialParamter.DNSHostReference ) )
				{
					this.DNSHostReference = dialParamter.DNSHostReference;
				}
				Debugout(" Dial: _DialState: TalvoZoDialState.WlanDial");
				// The state must be WlanDial before the inner dial starts, because
				// innerSignalOnlineStateChanged starts the portal login only on an ONLINE that
				// arrives in this state.
				this._DialState = TalvoZoDialState.WlanDial;
				// Dial also works without a prior Start, because it creates and starts the inner
				// engine here.
				if ( _WLanDialer == null )
				{
					_WLanDialer = new WLanDialEngine(this._MasterFilter, _DialerID);
					if ( _WLanDialer != null)
					{
						_WLanDialer.Start();
					}
					else
					{
						this._Res.IsDialFinished = true;
						this._Res.HasDialError = true;
						this._Res.error = SystemErrorCodes.ERROR_NOT_ENOUGH_MEMORY;
					}
				}
				if ( _WLanDialer != null )
				{
					_WLanDialerRes = _WLanDialer.Dial(dialParamter);
					if ( _WLanDialerRes.HasDialError )
					{
						_Res.WLanResult = _WLanDialerRes.WLanResult;
						this._Res.IsDialFinished = true;
						this._Res.HasDialError = true;
						this._Res.TalvoZoHSResult = WLANERRES.NOTCONNECTED;
						_Res.DialError = _WLanDialerRes.DialError;
					}
					else
					{
						// The dialing handle is kept because innerSignalOnlineStateChanged later
						// passes it to the session's Connect.
						_Res.DialingHandle = _WLanDialerRes.DialingHandle;
						_Res.WLanResult = _WLanDialerRes.WLanResult;
					}
				}
			}
			Debugout("<<Dial: " + _Res.ToString());
			return _Res;
		}


		/// <summary>
		/// Marks the hangup as external, so Hangup(bool) also ends the inner engine's wireless
		/// link, and signals the host.
		/// </summary>
		DialResult IDialerEngine.Hangup()
		{
			this._HangupExtern = true;
			return ( this as IDialerEngine ).Hangup(true);
		}

		/// <summary>
		/// Ends the portal session if one exists and maps its result to a DialError. The inner WLAN
		/// link is hung up only for an external hangup; otherwise IsDialFinished is cleared and the
		/// wireless link stays. With withSignal set, the host sees DISCONNECTING before and OFFLINE
		/// after, and session failures are reported as errors.
		/// </summary>
		DialResult IDialerEngine.Hangup(bool withSignal)
		{
			Debugout(">>Hangup");

			if ( withSignal )
			{
				_master.SignalOnlineStateChanged( DialerEngineType.TalvoZoHS, OnlineState.DISCONNECTING, DialError.S_OK, _Res );
			}

			if ( Connecting.TalvoZoHSSession != null )
			{
				// A silent hangup moves to the Hangup state, so innerSignalOnlineStateChanged
				// drops the OFFLINE that follows instead of passing it to the host.
				if ( !withSignal )
				{
					this._DialState = TalvoZoDialState.Hangup;
				}

				_Res.TalvoZoHSResult = Connecting.TalvoZoHSSession.Hangup(IntPtr.Zero);
				// Example: a session hangup returning STILLCONNECTED becomes
				// IFT_E_DIAL_TALVOZO_SYSERROR, while an unlisted result becomes
				// IFT_E_DIAL_WLANAPIERROR and also sets ERROR_CAN_NOT_COMPLETE.
				if ( _Res.TalvoZoHSResult != WLANERRES.NONE )
				{
					switch ( _Res.TalvoZoHSResult )
					{
						case WLANERRES.UNEXP_NET_ERR :
							this._Res.DialError = DialError.IFT_E_DIAL_TALVOZO_OTHER;
							break;
						case WLANERRES.STILLCONNECTED :
							this._Res.DialError = DialError.IFT_E_DIAL_TALVOZO_SYSERROR;
							break;
						case WLANERRES.PROVIDERHTTPSCERTEXPINVAL:
						case WLANERRES.PROVIDERHTTPSCERTINVALID:
						case WLANERRES.PROVIDERHTTPDOMAININVALID:
							this._Res.DialError = DialError.IFT_E_DIAL_PROVIDERHTTPSCERTEXPINVAL;
							break;
						case WLANERRES.NAVIGATE_NOTOK:
							this._Res.DialError = DialError.IFT_E_DIAL_NAVIGATE_NOTOK;
							break;
						default:
							this._Res.DialError = DialError.IFT_E_DIAL_WLANAPIERROR;
							this._Res.error = SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
							break;
					}
					if ( withSignal )
					{
						_master.SetDialCOMError( _type, _Res.DialError );
						SignalSetError(_Res.error);
					}
				}
			}
			if ( _WLanDialer != null )
			{
				if ( _HangupExtern )
				{
					_WLanDialer.Hangup( withSignal );
						this._Res.IsDialFinished = true;
				}
				else
				{
					this._Res.IsDialFinished = false;
				}
			}
			else
			{
				Debugout("  Hangup: no wlan dialer actice, so no hangup of lower level wlan connection");
			}
			// The external mark holds for this hangup only, so a later internal one keeps the link.
			this._HangupExtern = false;

			if ( withSignal )
			{
				_master.SignalOnlineStateChanged( DialerEngineType.TalvoZoHS, OnlineState.OFFLINE, DialError.S_OK, _Res );
			}
			
			Debugout("<<Hangup: " + _Res.ToString());

			return _Res;
		}

		/// <summary>
		/// Only checks the parameter and then runs the external hangup; the profile name is used
		/// for the log alone.
		/// </summary>
		DialResult IDialerEngine.Hangup(DialParameter dialParamter)
		{
			if ( dialParamter == null
				|| String.IsNullOrEmpty(dialParamter.ProfileName) )
			{
				Debugout(">>Hangup( ??)");
				_Res.error = SystemErrorCodes.ERROR_INVALID_PARAMETER;
				SignalSetError( _Res.error);
			}
			else
			{
				Debugout(">>Hangup(" + dialParamter.ProfileName);
				( this as IDialerEngine ).Hangup();
			}
			Debugout("<<Hangup2: " + _Res.ToString());
			return _Res;
		}

		/// <summary>
		/// Login-stage errors (wrong credentials, access not granted, no more account, system
		/// error, other) take their detail from the hotspot session; every other DialError takes it
		/// from the inner WLAN engine. The session branch reads Connecting.TalvoZoHSSession, which
		/// Start clears and a login sets.
		/// </summary>
		long IDialerEngine.GetLastErrorExtInfo(out System.Net.WebExceptionStatus plExtrror, out string pszBuffer)
		{
			long dwRet = 0;
			if ( DialError.IFT_E_DIAL_TALVOZO_WRONGCREDENTIALS == _Res.DialError
				|| DialError.IFT_E_DIAL_TALVOZO_ACCESSNOTGRANTED == _Res.DialError
				|| DialError.IFT_E_DIAL_TALVOZO_NOMOREACCOUNT == _Res.DialError
				|| DialError.IFT_E_DIAL_TALVOZO_SYSERROR == _Res.DialError
				|| DialError.IFT_E_DIAL_TALVOZO_OTHER == _Res.DialError)
			{
				dwRet = Connecting.TalvoZoHSSession.GetLastErrorExtInfo(out plExtrror, out pszBuffer);
				Debugout(string.Format("<<  GetLastErrorExtInfo dwTalvoZoError: {0}, strTalvoZoError: {1} ", plExtrror.ToString(), pszBuffer));
			}
			else
			{
				dwRet = _WLanDialer.GetLastErrorExtInfo(out plExtrror, out pszBuffer);
			}
			return dwRet;
		}


		/// <summary>
		/// Delegates to the inner WLAN engine, so Start or Dial must have created it first.
		/// </summary>
		SystemErrorCodes IDialerEngine.GetIPaddresses(out System.Net.IPAddress adapter, out System.Net.IPAddress server)
		{
			return _WLanDialer.GetIPaddresses(out adapter, out server);
		}

		#endregion // IDialerEngine Members

		#region private Signal methode

		/// <summary>
		/// Logs the state and session error to the protocol, then reports to the host directly.
		/// This bypasses innerSignalOnlineStateChanged, so its Hangup-state filter does not apply,
		/// and the host receives _Res rather than the session error.
		/// </summary>
		void cdialer_SignalOnlineStateChanged(OnlineState eOnlineState, DialError DialError, WLANERRES lWLanError)
		{
			SignalAppendProtokoll( "SignalOnlineStateChanged", String.Format("{0} : {1} : {2}", eOnlineState, DialError, lWLanError));
			_master.SignalOnlineStateChanged( DialerEngineType.TalvoZoHS, eOnlineState, DialError, _Res);
		}
		#endregion // private Signal methode

		#region EngineCallbackFilter subclass

		/// <summary>
		/// Sits between the inner WLAN engine and the host callback, so that the inner engine's
		/// reports reach the host as if they came from this engine.
		/// </summary>
		class EngineCallbackFilter : IEngineCallback
		{
			private TalvoZoHSDialEngine _Caller;
			private IEngineCallback _master;
			public EngineCallbackFilter(TalvoZoHSDialEngine caller, IEngineCallback master)
			{
				this._Caller = caller;
				_master = master;
			}


			#region IDialEngineCallback Members

			void IEngineCallback.AppendProtokoll(DialerEngineType Type, string Titel, string Value)
			{
				_master.AppendProtokoll(DialerEngineType.TalvoZoHS, Titel, Value);
			}

			void IEngineCallback.SetError(DialerEngineType Type, SystemErrorCodes error)
			{
				_master.SetError(DialerEngineType.TalvoZoHS, error);
			}

			void IEngineCallback.SendProgressMsg(DialerEngineType Type, DialState eState)
			{
				_master.SendProgressMsg(DialerEngineType.TalvoZoHS, eState);
			}

			void IEngineCallback.SendProgressText(DialerEngineType Type, string pszProgressMsg)
			{
				_master.SendProgressText(DialerEngineType.TalvoZoHS, pszProgressMsg);
			}

			void IEngineCallback.SignalProgressDialNumbernName(DialerEngineType Type, string pcConnectionNumber, string psRASDeviceName)
			{
				_master.SignalProgressDialNumbernName(DialerEngineType.TalvoZoHS, pcConnectionNumber, psRASDeviceName);
			}

			void IEngineCallback.SignalOnlineStateChanged(DialerEngineType Type, OnlineState eOnlineState, DialError DialError, DialResult lDialResult)
			{
				// Online state changes go back into this engine, not to the host, because the host
				// must not see ONLINE until the portal login has decided. The other callbacks are
				// forwarded with the type rewritten to TalvoZoHS.
				_Caller.innerSignalOnlineStateChanged(DialerEngineType.TalvoZoHS, eOnlineState, DialError, lDialResult);
			}

			void IEngineCallback.SignalDialStateChanged(DialerEngineType Type, DialState eDialState)
			{
				_master.SignalDialStateChanged(DialerEngineType.TalvoZoHS, eDialState);
			}

			void IEngineCallback.SignalSubentryStateChanged(DialerEngineType Type, SubEntryState eSubentryState)
			{
				// Unlike the other forwards, the subentry state keeps the caller's Type.
				_master.SignalSubentryStateChanged(Type, eSubentryState);
			}

			void IEngineCallback.ResetDialCOMError(DialerEngineType Type)
			{
				_master.ResetDialCOMError(DialerEngineType.TalvoZoHS);
			}

			void IEngineCallback.SetDialCOMError(DialerEngineType Type, DialError error)
			{
				_master.SetDialCOMError(DialerEngineType.TalvoZoHS, error);
			}

			void IEngineCallback.SignalProgressText(DialerEngineType Type, string IDS_Progress_Token, string str1, string str2, string str3)
			{
				_master.SignalProgressText(DialerEngineType.TalvoZoHS, IDS_Progress_Token, str1, str2, str3);
			}
			#endregion
		}
		#endregion

		#region private property
        private string _EMailUser { get; set; }
		
		private string _EMailKennwort { get; set; }
		
		private bool _StartTMobVPN { get; set; }
		
		private WlanHotspotAuthentication _HotspotAuth { get; set; }

		/// <summary>
		/// Set again on each Dial; it stays empty unless the hotspot type or the parameter supplies
		/// a value.
		/// </summary>
		private string DNSHostReference { get; set; }

		private string HotSpotName { get; set; }
		
		#endregion
		#region private methodes

		/// <summary>
		/// Reports errors to the host directly, under this engine's type.
		/// </summary>
		void SignalSetError(SystemErrorCodes error)
		{
			_master.SetError(DialerEngineType.TalvoZoHS, error);
		}

		/// <summary>
		/// Receives the inner engine's online state changes through EngineCallbackFilter and
		/// decides which of them the host sees.
		/// </summary>
		private void innerSignalOnlineStateChanged(DialerEngineType Type, OnlineState eOnlineState, DialError DialError, DialResult lDialResult)
		{
			Debugout(">>innerSignalOnlineStateChanged in _DialState: " + _DialState.ToString() + " :" + Type.ToString() + ", " + eOnlineState.ToString() + ", " + DialError.ToString() + ", " + lDialResult.ToString());
			switch ( eOnlineState )
			{
				case OnlineState.ONLINE:
					// ONLINE while still in WlanDial means the wireless join finished. The state
					// must change to TalvoZoLogin before Connect. tmobHS_cbfunc_t ignores events
					// in any other state, so session callbacks that arrive early would otherwise
					// be lost.
					if ( this._DialState == TalvoZoDialState.WlanDial )
					{
						// The break event is created only once and then reused for later logins.
						// Break sets it to cancel a login in progress; each login resets it, so a
						// break of an earlier login does not cancel this one.
						if ( _BreakEvent == null )
						{
							_BreakEvent = new ManualResetEvent(false);
						}
						_BreakEvent.Reset();
						Debugout(" Dial: _DialState: TalvoZoDialState.TalvoZoLogin");
						this._DialState = TalvoZoDialState.TalvoZoLogin;

						if (this._isFON_WISPr)
						{
							Connecting.TalvoZoHSSession = new HSSession.BrirenixFONSession();
						}
						else
						{
							Connecting.TalvoZoHSSession = new HSSession.TalvoZoHSSession();
						}

						Connecting.TalvoZoHSSession.Connect(_Res.DialingHandle, new HSSession.TalvoZoHS_CBFUNC_T( tmobHS_cbfunc_t ), this._BreakEvent, HotSpotName, _EMailUser, _EMailKennwort, _HotspotAuth);
					}
					else
					{
						Debugout("TalvoZoHSSession.Connect already started, now in state: " + _DialState.ToString());
						// A later ONLINE reaches the host only when the session's last connection
						// event was CONNECTED.
						if ( this._intern_CONNECTEDSignal )
						{
							_master.SignalOnlineStateChanged(DialerEngineType.TalvoZoHS, eOnlineState, DialError, lDialResult);
						}
					}
					break;
				case OnlineState.OFFLINE:
					// OFFLINE is dropped in the Hangup state. During a login with no session error
					// recorded, the OFFLINE carries the dial error from _Res instead of the inner
					// engine's.
					if ( this._DialState != TalvoZoDialState.Hangup )
					{
						if ( this._DialState == TalvoZoDialState.TalvoZoLogin
							&& WLANERRES.NONE == this.m_lLastConnectionError )
						{
							DialError = this._Res.DialError;
						}
						_master.SignalOnlineStateChanged( DialerEngineType.TalvoZoHS, eOnlineState, DialError, lDialResult );
					}
					break;
				case OnlineState.DISCONNECTING:
				default:
					// chain event to master
					_master.SignalOnlineStateChanged(DialerEngineType.TalvoZoHS, eOnlineState, DialError, lDialResult);
					break;
			}
			Debugout("<<innerSignalOnlineStateChanged  :" + Type.ToString() + ", " + eOnlineState.ToString() + ", " + DialError.ToString() + ", " + lDialResult.ToString());
		}


		/// <summary>
		/// Handles the session's events only in the TalvoZoLogin and TalvoZoKeepAlive states and
		/// returns 1 in every case.
		/// </summary>
		long tmobHS_cbfunc_t(IntPtr hConnection, MSG_WLANCB eType, long wparam, object lparam)
		{
			Debugout( ">>tmobHS_cbfunc_t in _DialState: " + _DialState.ToString() + " :" + eType.ToString() );
			string str;

			if ( this._DialState == TalvoZoDialState.TalvoZoLogin )
			{
				switch ( eType )
				{
					case MSG_WLANCB.WLANCONNEVENT:
						// For connection events, wparam carries the WLANCONNSTATE and lparam the
						// boxed WLANERRES; for internal events, lparam is a log string.
						WLANCONNSTATE ConnState = (WLANCONNSTATE)wparam;
						WLANERRES ConnErrVal = (WLANERRES)lparam;
						str = "sig: " + eType.ToString() + " eState: " + ConnState.ToString() + " ret: " + lparam.ToString();
						Debugout(str);

						// The flag is recomputed on every connection event, so any state other
						// than CONNECTED clears it.
						this._intern_CONNECTEDSignal = false;
						if ( ConnState == WLANCONNSTATE.CONNECTED )
						{
							this._intern_CONNECTEDSignal = true;
						}

						// Connection events can arrive while login is running, so they are
						// analysed only in the TalvoZoLogin state.
						AnalyzeEvent(this._DialState, ConnState, ConnErrVal);
						break;
					case MSG_WLANCB.WLANCONNINTERNAL:
						CONNINTERNAL_LEVEL level = (CONNINTERNAL_LEVEL)wparam;
						string strW = (string)lparam;
						str = "sig: " + eType.ToString() + " w: " + level.ToString() + " : " + strW.ToString();
						Debugout("cb: internal: " + str);
						break;
					default:
						str = "sig: " + eType.ToString() + " w: " + wparam.ToString() + " l: " + lparam.ToString();
						break;
				}
				Debugout(str);
			}
			else if ( this._DialState == TalvoZoDialState.TalvoZoKeepAlive )
			{
				switch ( eType )
				{
					case MSG_WLANCB.WLANCONNEVENT:
						WLANCONNSTATE ConnState = (WLANCONNSTATE)wparam;
						str = "sig: " + eType.ToString() + " eState: " + ConnState.ToString() + " ret: " + lparam.ToString();
						// In keep-alive, a DISCONNECTED event ends the dial without an error and
						// hangs up the inner WLAN link.
						if ( ConnState == WLANCONNSTATE.DISCONNECTED )
						{
							this._Res.IsDialFinished = true;
							this._Res.HasDialError = false;
							this._Res.TalvoZoHSResult = WLANERRES.NOTCONNECTED;
							_WLanDialer.Hangup();
						}
						break;
					case MSG_WLANCB.WLANCONNINTERNAL:
						CONNINTERNAL_LEVEL level = (CONNINTERNAL_LEVEL)wparam;
						string strP = (string)lparam;
						str = "sig: " + eType.ToString() + " w: " + level.ToString() + " : " + strP.ToString();
						break;
					default:
						str = "sig: " + eType.ToString() + " w: " + wparam.ToString() + " l: " + lparam.ToString();
						break;
				}
				Debugout(str);
			}
			return 1L;
		}

		/// <summary>
		/// Maps a session event to a WLAN event and a dial error with the inner engine's mapping
		/// methods, and signals OFFLINE when the login failed or the link dropped. Only the
		/// TalvoZoLogin state is analysed, and the method returns true in every case.
		/// </summary>
		bool AnalyzeEvent(TalvoZoDialState dialState, WLANCONNSTATE eState, WLANERRES lWLanError)
		{
            Debugout(String.Format(">>AnalyzeEvent: dialState: {0} eState:{1} err:{2}", dialState.ToString(), eState.ToString(), lWLanError.ToString()));
            switch ( dialState )
			{
                case TalvoZoDialState.TalvoZoLogin:
                    {
                        var ctrlEvent = eState;
                        var ctrlWLanEventError = WLanDialEngine.WLanEvent.UNDEF;
                        var ctrlLastDialError = DialError.S_OK;

                        // An undef state skips the event mapping, so ctrlWLanEventError stays
                        // UNDEF and only a non-NONE error can still end the login.
                        if ( WLANCONNSTATE.undef != eState)
                        {
							m_eLasteState = eState;
							ctrlWLanEventError = ( _WLanDialer as WLanDialEngine ).priv_CheckDialEvent( ctrlEvent, lWLanError );
						}

                        // Only a non-NONE error is recorded, so m_lLastConnectionError keeps the
                        // last real failure, which innerSignalOnlineStateChanged checks on
                        // OFFLINE.
                        if (lWLanError != WLANERRES.NONE)
                        {
							Debugout( string.Format("AnalyzeEvent: err St:{0}, Er:{1} , Ev:{2}", eState.ToString(), lWLanError.ToString(), ctrlWLanEventError.ToString()) );
							this.m_eLastWLanEventError = ctrlWLanEventError;
							this.m_lLastConnectionError = lWLanError;
							this._Res.TalvoZoHSResult = lWLanError;
							ctrlLastDialError = (_WLanDialer as WLanDialEngine).priv_Event2GetIFTError( ctrlWLanEventError, lWLanError );
                        }

                        // Example: a CONNECTED event with error NONE leaves ctrlLastDialError at
                        // S_OK, so OFFLINE is signalled only if that state maps to DISCONN.
                        if ( ( DialError.S_OK != ctrlLastDialError )
                             || ( ctrlWLanEventError == WLanDialEngine.WLanEvent.DISCONN) )
                        {
                            Debugout( string.Format("AnalyzeEvent: WLanDialEngine.WLanEvent.DISCONN") );
                            Debugout( string.Format("AnalyzeEvent: if ( hConnection != 0 ) WLaCSeHAccess_Hangup()") );
                            if ( DialError.S_OK != ctrlLastDialError )
                            {
                                this.cdialer_SetDialCOMError( ctrlLastDialError );
                            }
                            this.cdialer_SignalOnlineStateChanged( OnlineState.OFFLINE, ctrlLastDialError, this.m_lLastConnectionError );
                        }
                    }
                    break;

                case TalvoZoDialState.TalvoZoKeepAlive :
			        break;
				case TalvoZoDialState.WlanDial:
				default :
					Debugout("AnalyzeEvent in illegal dialState: " + dialState.ToString() );
					break;
			}
			return true;
		}

		#endregion // private methodes

		#region Construction & Destruction

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="master"> interface to status events</param>
		public TalvoZoHSDialEngine(IEngineCallback master, string DialerID)
			: base(DialerEngineType.TalvoZoHS, master, "TMob" + DialerID)
		{ 
			// The filter must exist before Start or Dial, because both hand it to the inner WLAN
			// engine so that its callbacks return through this engine.
			_MasterFilter = new EngineCallbackFilter(this, master);
		}

		/// <summary>
		/// Stages of a dial; WlanDial is the zero value, so a new engine starts in it.
		/// </summary>
		enum TalvoZoDialState
		{
			//state Strings:
			WlanDial = 0,
			TalvoZoLogin,
			TalvoZoKeepAlive,
			Hangup
		}

		/// <summary>
		/// _HangupExtern is true only from Hangup() until the end of the Hangup(bool) it calls, and
		/// it decides whether the wireless link is hung up too.
		/// </summary>
		private bool _HangupExtern;
		private TalvoZoDialState _DialState;

		/// event variable for internal handling
		private bool _intern_CONNECTEDSignal;

		/// <summary>
		/// Inner engine that performs the wireless join. Start or the first Dial creates it, and
		/// AnalyzeEvent casts it to WLanDialEngine to use its mapping methods.
		/// </summary>
		private IDialerEngine _WLanDialer;
		private DialResult _WLanDialerRes;

		private IEngineCallback _MasterFilter;

		private Guid _guid;

		/// <summary>
		/// Set by Dial for Brirenix_FON; when the login starts, it selects BrirenixFONSession over
		/// TalvoZoHSSession.
		/// </summary>
		private bool _isFON_WISPr;

		///break event for logon to TalvoZo;
		private ManualResetEvent _BreakEvent;


        /// <summary>
        /// Last state and errors that AnalyzeEvent recorded during a login.
        /// </summary>
        WLANCONNSTATE m_eLasteState;
		WLanDialEngine.WLanEvent m_eLastWLanEventError;
		WLANERRES m_lLastConnectionError;
		#endregion

		/// <summary>
		/// The #define at the top of this file keeps calls to this method compiled here; without
		/// DEBUG_OUT, every call is removed, including the argument strings built for it.
		/// </summary>
		[System.Diagnostics.ConditionalAttribute("DEBUG_OUT")]
		private new void Debugout(string str)
		{
			base.Debugout(str);
		}

	}	

}
