using System.Threading;

namespace Fendavel.RtrAgent
{
	/// <summary>
	/// The calls TRtrAgent makes on its device layer: each starts the matching RtrManagment request.
	/// </summary>
	partial class RtrManagment
	{
		/// <summary>
		/// Set by TRtrAgent while a detection, password check, termination, connection or reboot runs.
		/// </summary>
		public bool m_blProtectedParallelAccess;

		public void TRtrAgentInit(ManualResetEvent breakEvent)
		{
			this.Set_BreakEvent(breakEvent);
		}

		/// <summary>
		/// True for a router that detection has found.
		/// </summary>
		public bool TRtrAgentIsValidMac(MacAddress mac)
		{
			lock (this.m_lockProxyOperators)
			{
				return null != mac && null != this.m_listProxyOperators && this.m_listProxyOperators.ContainsKey(mac);
			}
		}

		public void TRtrAgentProtectedAccessCS(MacAddress mac)
		{
			Monitor.Enter(this.GetOrCreateProxyOperator(mac));
		}

		public void TRtrAgentReleaseProtectedAccessCS(MacAddress mac)
		{
			Monitor.Exit(this.GetOrCreateProxyOperator(mac));
		}

		public bool TRtrAgentModelDetect(string strGatewayIP, bool bOnlyTR064Detect, int Refer, int duration)
		{
			return this.Detect(strGatewayIP, bOnlyTR064Detect, Refer, duration);
		}

		public bool TRtrAgentModelDetect(string strGatewayIP, string strAdapterIP, bool bOnlyTR064Detect, int Refer, int duration)
		{
			return this.DetectEx(strGatewayIP, strAdapterIP, bOnlyTR064Detect, Refer, duration);
		}

		public bool TRtrAgentModelState(MacAddress mac, int Refer)
		{
			return this.GetRtrState(mac, Refer);
		}

		public bool TRtrAgentDo_WLANGetInfo(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetWLANGetInfo(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_WLANConfigSet(MacAddress mac, string strGatewayIP, int Refer, TWLANTransferConfigData pWLANConfigSet)
		{
			return this.DoWLANSetConfig(mac, strGatewayIP, Refer, pWLANConfigSet);
		}

		public bool TRtrAgentWLANGet(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetWLANConfigData(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_VoIPWANGetData(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetVoIPData(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_ExistingTelefonNumbersGet(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetExistingTelefonNumbers(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_WLANSetChannel(MacAddress mac, string strGatewayIP, int Refer, TSetWLANChannelData pWLANSetWLANChannel)
		{
			return this.DoSetWLANChannel(mac, strGatewayIP, Refer, pWLANSetWLANChannel);
		}

		public bool TRtrAgentDo_DeviceInfoGetInfo(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetDeviceInfoGetInfo(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentCheckPassword(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.DoCheckRouterPWD(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_ForceTermination(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.DoForceTermiation(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_RequestConnection(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.DoRequestConnection(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_RequestReboot(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.DoRequestReboot(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_WLANGetChannelInfo(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetWLANChannelInfo(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_WANCommonTotalBytes(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetWANCommonGetTotalBytes(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_EasySupportStateGet(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetEnableEasySupportState(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_HostEntriesGet(MacAddress mac, string strGatewayIP, int Refer)
		{
			return this.GetHostEntries(mac, strGatewayIP, Refer);
		}

		public bool TRtrAgentDo_EasySupportStateSet(MacAddress mac, string strGatewayIP, int Refer, TSetEasySupportState pSetEasySupportState)
		{
			return this.DoSetEasySupportState(mac, strGatewayIP, Refer, pSetEasySupportState);
		}

		/// <summary>
		/// Called by TRtrAgent.Break: stops the work of every agent and of the web UI.
		/// </summary>
		public bool TRtrAgentRequest_Reboot()
		{
			return this.Break();
		}

		/// <summary>
		/// After an SSDP hit: runs the TR-064 detection on each router found, keeps its model data on its operator
		/// and signals one detection result per router.
		/// </summary>
		protected bool StartDetectionSub(ThreadingParams threadingParams, int refer)
		{
			bool bRetVal = false;
			ProxyOperator[] pOpsList;
			lock (this.m_lockProxyOperators)
			{
				pOpsList = new ProxyOperator[this.m_listProxyOperators.Count];
				this.m_listProxyOperators.Values.CopyTo(pOpsList, 0);
			}
			foreach (ProxyOperator pOps in pOpsList)
			{
				if (null == pOps._TRtAgentTr64 || pOps.notusable)
				{
					continue;
				}
				TDetectResult pResult = pOps._TRtAgentTr64.DoTR64Detect(pOps._RouterMac, refer);
				if (null == pResult)
				{
					pResult = new TDetectResult(E_ACTIONRESULT.CLIENTERROR);
				}
				else
				{
					pOps.hasDetectProcessed = true;
					pOps.m_eRouterType = pResult.m_eRouterType;
					pOps.m_strFirmware = pResult.m_strFirmware;
					pOps.m_strModelName = pResult.m_strModelName;
					pOps.m_strSerialNumber = pResult.m_strSerialNumber;
					pOps.m_strProvisioningCode = pResult.m_strProvisioningCode;
					pOps.m_strWANAccessMode = pResult.m_strWANAccessMode;
					this.m_bLastActionWasTR064 = true;
					bRetVal = true;
				}
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentDetectionEventHandler(this, new TRtrAgentDetectionEventArgs(pResult, refer));
				}
			}
			return bRetVal;
		}
	}
}
