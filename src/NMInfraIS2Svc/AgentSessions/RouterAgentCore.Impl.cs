using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.RtrAgent;
using Fendavel.RtrAgent.DS;

using MInfraIS2Agents;

namespace AgentSessions
{
	/// <summary>
	/// The implementation half of RouterAgentCore (the Impl_* members AgentRouterIF calls). Router
	/// scanning runs a DetectionMonitor over the session's TRtrAgent; each detected TR-064 router is
	/// kept under its address (_MDetect) and written to the object database as CMIOB_TR64Router,
	/// keyed by its serial number. The data requests (extended data, device info, host list,
	/// EasySupport state, transfer rates) ask TRtrAgent for each detected router, whose answers
	/// arrive as its events and are written to the same object.
	/// </summary>
	internal sealed partial class RouterAgentCore
	{
		private const int TransferRatePeriodMs = 2000;

		private bool m_TransferRateScanning;

		#region IAgentSession
		public string GetLabel()
		{
			return AgentTitle + m_ShortSessionID;
		}

		public int GetId()
		{
			return _SessionNbr;
		}

		public TRtrAgent GetAgent()
		{
			return Router;
		}

		public ScanPhase GetConfig()
		{
			lock (m_StateSyncHandle)
			{
				return _CurrentState;
			}
		}

		public ManualResetEvent GetStopSignal()
		{
			return StopEvent;
		}

		public AutoResetEvent GetWakeSignal()
		{
			return SignalEvent;
		}
		#endregion IAgentSession

		#region Impl
		internal AgentReturn Impl_Init()
		{
			_SessionNbr = (int)unchecked(++_SessionCounter);
			m_LogCMIOBWorker.StartManagMIOBs(GetLabel() + "DBC_MIOB");
			m_CCallingAgent.SetState(AgentState.Idle);
			return AgentReturn.OK;
		}

		internal AgentReturn Impl_Cleanup()
		{
			_Reset();
			m_LogCMIOBWorker.StopManagMIOBs();
			m_CCallingAgent.SetState(AgentState.NotInit);
			return AgentReturn.OK;
		}

		internal AgentReturn Impl_StartRouterScanning(AgentPrio prio, string user, string pass, Guid persistenceFileGuid)
		{
			if (Router == null)
			{
				return AgentReturn.NotPossible;
			}
			_Reset();
			hr_User = user;
			hr_Pass = pass;
			m_PersistenceFileGuid = persistenceFileGuid;
			Priority = prio;
			_StartScanning();
			m_CCallingAgent.SetState(AgentState.TaskRunning);
			return AgentReturn.OK;
		}

		internal AgentReturn Impl_Pause()
		{
			_Reset();
			m_CCallingAgent.SetState(AgentState.TaskPaused);
			return AgentReturn.OK;
		}

		internal AgentReturn Impl_Resume()
		{
			_StartScanning();
			m_CCallingAgent.SetState(AgentState.TaskRunning);
			return AgentReturn.OK;
		}

		internal AgentReturn Impl_Abort()
		{
			m_CCallingAgent.SetState(AgentState.Aborting);
			_Reset();
			m_CCallingAgent.SetState(AgentState.Idle);
			return AgentReturn.OK;
		}

		internal void Impl_ChangePrio(AgentPrio prio)
		{
			Priority = prio;
			m_CCallingAgent.SetPrioSuccess(prio);
		}

		internal Footprint Impl_GetFootprintTable(int label)
		{
			Footprint footprint = new Footprint() { Label = label };
			footprint.Table["State"] = m_CCallingAgent.GetState().actState.ToString();
			footprint.Table["Phase"] = GetConfig().ToString();
			footprint.Table["Prio"] = Priority == null ? "" : Priority.Prio.ToString();
			footprint.Table["Routers"] = _Detected().Count.ToString();
			footprint.Table["TransferRateScanning"] = m_TransferRateScanning.ToString();
			return footprint;
		}

		/// <summary>
		/// The agent's state; a running scan whose monitor has ended goes back to Idle.
		/// </summary>
		internal StateChange Impl_GetAlive(bool withCallback)
		{
			if (withCallback && m_Callback != null)
			{
				m_Callback.IsAlive();
			}
			StateChange state = m_CCallingAgent.GetState();
			if (state.actState == AgentState.TaskRunning && GetConfig() != ScanPhase.Active)
			{
				m_CCallingAgent.SetState(AgentState.Idle);
				state = m_CCallingAgent.GetState();
			}
			return state;
		}

		internal AgentReturn Impl_GetExtData()
		{
			return _ForEachRouter(delegate(_MDetect d)
			{
				bool wlan = Router.GetWLANGetInfo(d.Mac, d.Address, GetId());
				bool voip = Router.GetExistingTelefonNumbers(d.Mac, d.Address, GetId());
				return wlan || voip;
			});
		}

		internal AgentReturn Impl_GetDeviceInfoData()
		{
			return _ForEachRouter(delegate(_MDetect d) { return Router.GetDeviceInfoGetInfo(d.Mac, d.Address, GetId()); });
		}

		internal AgentReturn Impl_GetHostList()
		{
			return _ForEachRouter(delegate(_MDetect d)
			{
				_WriteRouter(d.SerialNumber, delegate(ref CMIOB_TR64Router ob) { ob.ForceHostListInProgress = true; return true; });
				return Router.GetHostEntries(d.Mac, d.Address, GetId());
			});
		}

		internal AgentReturn Impl_GetEasySupportState()
		{
			return _ForEachRouter(delegate(_MDetect d) { return Router.GetEasySupportState(d.Mac, d.Address, GetId()); });
		}

		/// <summary>
		/// While on, the total bytes of each detected router are read every 2 s.
		/// </summary>
		internal AgentReturn Impl_TransferRateScanning(bool flag)
		{
			lock (m_syncobj)
			{
				m_TransferRateScanning = flag;
				if (m_Timer != null)
				{
					m_Timer.Enabled = flag;
				}
			}
			return AgentReturn.OK;
		}
		#endregion Impl

		#region scanning
		private void _StartScanning()
		{
			StopEvent = new ManualResetEvent(false);
			SignalEvent = new AutoResetEvent(false);
			m_HostnameKeys2Detect = new Dictionary<string, _MDetect>(StringComparer.OrdinalIgnoreCase);

			TRtrAgent agent = Router;
			agent.m_TRtrAgentCheckStateEventHandler += _OnCheckState;
			agent.m_TRtrAgentRtrAgentWLANGetInfoEventHandler += _OnWLANGetInfo;
			agent.m_TRtrAgenTGetExistingTelefonNumbersEventHandler += _OnTelefonNumbers;
			agent.m_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler += _OnDeviceInfo;
			agent.m_TRtrAgentGetHostEntriesCompletedEventHandler += _OnHostEntries;
			agent.m_TRtrAgentGetEasySupportStateEventHandler += _OnEasySupportState;
			agent.m_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler += _OnTotalBytes;

			m_Timer = new System.Timers.Timer(TransferRatePeriodMs);
			m_Timer.Elapsed += _OnTransferRateTimer;
			m_Timer.Enabled = m_TransferRateScanning;

			m_DetectionMonitor = new DetectionMonitor(this);
			m_DetectionMonitor.DetectionChanged += _OnDetectionChanged;
			lock (m_StateSyncHandle)
			{
				_CurrentState = ScanPhase.Active;
			}
			m_DetectionMonitor._StartMonitoring("");
		}

		/// <summary>
		/// Stops the monitor and the timer and lets go of the router agent's events.
		/// </summary>
		private void _Reset()
		{
			lock (m_StateSyncHandle)
			{
				if (_CurrentState == ScanPhase.Active)
				{
					_CurrentState = ScanPhase.Stopped;
				}
			}
			if (m_DetectionMonitor != null)
			{
				m_DetectionMonitor.DetectionChanged -= _OnDetectionChanged;
				m_DetectionMonitor.Dispose();
				m_DetectionMonitor = null;
			}
			if (m_Timer != null)
			{
				m_Timer.Enabled = false;
				m_Timer.Elapsed -= _OnTransferRateTimer;
				m_Timer.Dispose();
				m_Timer = null;
			}
			TRtrAgent agent = Router;
			if (agent != null)
			{
				agent.m_TRtrAgentCheckStateEventHandler -= _OnCheckState;
				agent.m_TRtrAgentRtrAgentWLANGetInfoEventHandler -= _OnWLANGetInfo;
				agent.m_TRtrAgenTGetExistingTelefonNumbersEventHandler -= _OnTelefonNumbers;
				agent.m_TRtrAgentRtrAgentDeviceInfoGetInfoEventHandler -= _OnDeviceInfo;
				agent.m_TRtrAgentGetHostEntriesCompletedEventHandler -= _OnHostEntries;
				agent.m_TRtrAgentGetEasySupportStateEventHandler -= _OnEasySupportState;
				agent.m_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler -= _OnTotalBytes;
			}
			if (StopEvent != null)
			{
				StopEvent.Close();
				StopEvent = null;
			}
			if (SignalEvent != null)
			{
				SignalEvent.Close();
				SignalEvent = null;
			}
		}

		/// <summary>
		/// Ends the session's use of the router agent.
		/// </summary>
		private void _StopApplicationInterfaceToWindows_GUI()
		{
			TRtrAgent agent = Router;
			Router = null;
			if (agent != null)
			{
				agent.Break();
				agent.Dispose();
			}
		}

		private List<_MDetect> _Detected()
		{
			lock (m_DetectedHosts_Mutex)
			{
				return m_HostnameKeys2Detect == null ? new List<_MDetect>() : new List<_MDetect>(m_HostnameKeys2Detect.Values);
			}
		}

		private AgentReturn _ForEachRouter(Func<_MDetect, bool> request)
		{
			List<_MDetect> routers = _Detected();
			if (routers.Count == 0 || Router == null)
			{
				return AgentReturn.NotPossible;
			}
			bool any = false;
			foreach (_MDetect d in routers)
			{
				any |= request(d);
			}
			return any ? AgentReturn.OK : AgentReturn.NotPossible;
		}

		private string _SerialOf(MacAddress mac)
		{
			if (mac == null)
			{
				return null;
			}
			lock (m_DetectedHosts_Mutex)
			{
				if (_DetectedSerialNumber_Keys2Mac != null)
				{
					foreach (KeyValuePair<string, MacAddress> pair in _DetectedSerialNumber_Keys2Mac)
					{
						if (mac.Equals(pair.Value))
						{
							return pair.Key;
						}
					}
				}
			}
			return null;
		}

		private void _WriteRouter(string serial, DBCMIOBWorker.RefCMIOBChanged<CMIOB_TR64Router> change)
		{
			if (m_AlreadyDisposed || string.IsNullOrEmpty(serial))
			{
				return;
			}
			m_LogCMIOBWorker.TA_TR64RouterCreateWriteData(serial, GetLabel(), delegate(ref CMIOB_TR64Router ob)
			{
				change(ref ob);
				ob.isSignaled = true;
				ob.LastModifiedDateTime = DateTime.Now;
				return true;
			});
		}
		#endregion scanning

		#region router agent events
		private void _OnDetectionChanged(TRtrAgentDetectionEventArgs e)
		{
			if (e.m_TDetectResult == null)
			{
				return;
			}
			foreach (TDetectResult r in e.m_TDetectResult)
			{
				if (r == null || !r.m_bLastDetectSuccessfull || !r.m_bIsTR064 || string.IsNullOrEmpty(r.m_strSerialNumber))
				{
					continue;
				}
				MacAddress mac = string.IsNullOrEmpty(r.m_strRouterMAcAddresse) ? null : new MacAddress(r.m_strRouterMAcAddresse);
				lock (m_DetectedHosts_Mutex)
				{
					if (m_HostnameKeys2Detect != null)
					{
						m_HostnameKeys2Detect[r.m_strRouterAddress] = new _MDetect(r, mac);
					}
					if (_DetectedSerialNumber_Keys2Mac != null)
					{
						_DetectedSerialNumber_Keys2Mac[r.m_strSerialNumber] = mac;
					}
					if (_DetectedUSN_Keys2Mac != null && !string.IsNullOrEmpty(r.m_strUSN))
					{
						_DetectedUSN_Keys2Mac[r.m_strUSN] = mac;
					}
				}
				TDetectResult result = r;
				_WriteRouter(r.m_strSerialNumber, delegate(ref CMIOB_TR64Router ob)
				{
					ob.Modelname = result.m_strModelName;
					ob.Firmwareversion = result.m_strFirmware;
					ob.ProvisioningCode = result.m_strProvisioningCode;
					ob.LocalIPAddr = result.m_strRouterAddress;
					ob.RequiresCredentials = !string.IsNullOrEmpty(hr_Pass);
					if (!string.IsNullOrEmpty(result.m_strRouterMAcAddresse))
					{
						try
						{
							ob.MacAddressRtr = Fendavel.MSystemHlp.Container.MACAddress.Parse(result.m_strRouterMAcAddresse, ':');
						}
						catch (ArgumentException)
						{
						}
					}
					ob.UpTime = result.m_UpTime;
					ob.WANUpTime = result.m_WANUpTime;
					ob.IsWANConnected = result.m_bIsWANConnected;
					ob.WANIpAddr = result.m_strWANIpAddr;
					ob.WANAccessMode = result.m_strWANAccessMode;
					ob.UpstreamBitRate = (uint)Math.Max(0, result.m_lUpstreamBitRate);
					ob.DownstreamBitRate = (uint)Math.Max(0, result.m_lDownstreamBitRate);
					ob.LastConnectionError = result.m_strLastConnectionError;
					ob.LastAuthErrorInfo = result.m_strLastAthErrorInfo;
					ob.TotalBytesSent = result.m_uiNewTotalBytesSent;
					ob.TotalBytesReceived = result.m_uiNewTotalBytesReceived;
					return true;
				});
				if (mac != null)
				{
					Router.StartRtrState(mac, GetId());
				}
			}
		}

		private void _OnCheckState(object sender, TRtrAgentCheckStateEventArgs e)
		{
			TStatusResult s = e.m_TStatusResult;
			if (e.m_referer != GetId() || s == null)
			{
				return;
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				ob.IsWANConnected = s.m_bIsWANConnected;
				ob.WANUpTime = s.m_WANUpTime;
				ob.LastConnectionError = s.m_strLastConnectionError;
				return true;
			});
		}

		private void _OnWLANGetInfo(object sender, TRtrAgentWLANGetInfoEventArgs e)
		{
			TWLANGetInfoResult w = e.m_TWLANGetInfoResult;
			if (e.m_referer != GetId() || w == null)
			{
				return;
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				TR64StatusExtData ext = ob.StatusExtData ?? new TR64StatusExtData();
				ext.WLANEnabled = w.m_NewEnable;
				ext.WLANSSID = w.m_NewSSID;
				ext.WLANBSSID = w.m_NewBSSID;
				ext.WLANBeacon = w.m_NewBeaconType;
				ob.StatusExtData = ext;
				return true;
			});
		}

		private void _OnTelefonNumbers(object sender, TRtrAgenTExistingTelefonNumbersEventArgs e)
		{
			TGetExistingNumbers n = e.m_retTExistingTelefonNumbersResult;
			if (e.m_referer != GetId() || n == null)
			{
				return;
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				TR64StatusExtData ext = ob.StatusExtData ?? new TR64StatusExtData();
				ext.VoIPEntries = n.m_VoIPEntries;
				ext.NotVoIPEntries = n.m_NotVoIPEntries;
				ob.StatusExtData = ext;
				return true;
			});
		}

		private void _OnDeviceInfo(object sender, TRtrAgentDeviceInfoGetInfoEventArgs e)
		{
			TDeviceInfoGetInfoResult d = e.m_TDeviceInfoGetInfoResult;
			if (e.m_referer != GetId() || d == null)
			{
				return;
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				ob.DeviceInfo = new DeviceInfo_GetInfo
				{
					ManufacturerName = d.m_ManufacturerName,
					ManufacturerOUI = d.m_ManufacturerOUI,
					Modelname = d.m_ModelName,
					Description = d.m_Description,
					Serialnumber = d.m_SerialNumber,
					Firmwareversion = d.m_Firmware,
					HardwareVersion = d.m_HardwareVersion,
					SpecVersion = d.m_SpecVersion,
					ProvisioningCode = d.m_ProvisioningCode,
					UpTime = d.m_UpTime,
					LastDataRead = DateTime.Now,
				};
				return true;
			});
		}

		private void _OnHostEntries(object sender, TRtrAgentGetHostEntriesCompletedEventArgs e)
		{
			TGetHostEntryList list = e.m_TGetHostEntriesCompletedResult;
			if (e.m_referer != GetId() || list == null)
			{
				return;
			}
			var hosts = new List<Fendavel.MInfraIS2.Info.HostEntry>();
			foreach (Fendavel.RtrAgent.HostEntry h in list.m_HostEntryList ?? new List<Fendavel.RtrAgent.HostEntry>())
			{
				hosts.Add(new Fendavel.MInfraIS2.Info.HostEntry
				{
					Active = h.Active,
					AddressSource = (HostsAddressSource)(int)h.AddressSource,
					HostName = h.HostName,
					InterfaceType = (HostsInterfaceTyp)(int)h.InterfaceType,
					IPAddress = h.IPAddress,
					LeaseTimeRemaining = h.LeaseTimeRemaining,
					MACAddress = h.MACAddress,
				});
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				ob.HostEntryList = hosts.ToArray();
				ob.ForceHostListInProgress = false;
				return true;
			});
		}

		private void _OnEasySupportState(object sender, TRtrAgentGetEasySupportStateEventArgs e)
		{
			TGetEnableEasySupportStateResult s = e.m_TGetEnableEasySupportStateResult;
			if (e.m_referer != GetId() || s == null)
			{
				return;
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				ob.EasySupportState = s.m_bEasySupportState ? EasySupportStates.ENABLED : EasySupportStates.DISABLED;
				return true;
			});
		}

		private void _OnTotalBytes(object sender, TRtrAgentWANCommonGetTotalBytesEventArgs e)
		{
			TWANCommonGetTotalBytes t = e.m_TWANCommonGetTotalBytesResult;
			if (e.m_referer != GetId() || t == null)
			{
				return;
			}
			_WriteRouter(_SerialOf(e.Mac), delegate(ref CMIOB_TR64Router ob)
			{
				ob.TotalBytesSent = t.m_uiNewTotalBytesSent;
				ob.TotalBytesReceived = t.m_uiNewTotalBytesReceived;
				return true;
			});
		}

		private void _OnTransferRateTimer(object sender, System.Timers.ElapsedEventArgs e)
		{
			TRtrAgent agent = Router;
			if (agent == null || m_AlreadyDisposed)
			{
				return;
			}
			foreach (_MDetect d in _Detected())
			{
				if (d.Mac != null)
				{
					agent.GetWANCommonTotalBytes(d.Mac, d.Address, GetId());
				}
			}
		}
		#endregion router agent events
	}
}
