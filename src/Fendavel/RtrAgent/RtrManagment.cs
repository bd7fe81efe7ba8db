/*
 * Manages access to routers on a network. Each public request method starts a background thread
 * that asks one router and reports the outcome to the owning TRtrAgent through a matching
 * Signal... handler. Routers are found by SSDP search, which maps each responding MAC address to a
 * ProxyOperator holding a TR-064 agent; a web UI object is the fallback for detection and status.
 * A ProxyOperator doubles as the parameter object of its worker thread, so a new request for a MAC
 * stops the pending thread for that MAC, while detection runs with the manager itself as parameter
 * object. Every worker first waits 10 ms on its own terminate event and the shared break event,
 * then either runs its action or sends an empty failure result. Exceptions are logged and answered
 * with an empty result as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using FENLENOR;

// ******************************************************************
//						T_Router Agent.
// Target: Implementation of the proxy for accessing 
// routers in an admin network.
//
// History:		see file TRtrAgent.cs
// ******************************************************************
namespace Fendavel.RtrAgent
{
	partial class RtrManagment : ThreadingParams, IDisposable
	{
		/// <summary>
		/// Static and initially signaled, so the first SSDP search of any instance in the process
		/// proceeds at once. ListSSDP and ListSSDPEx hold it for the length of one search, which
		/// serializes searches across all managers. A search that cannot take it within 10 seconds
		/// is skipped and yields null.
		/// </summary>
		protected static AutoResetEvent m_AutoResetEvFindSSDP = new AutoResetEvent(true);

		/// <summary>
		/// Receives every result: each Signal... handler below forwards to it, and a result is
		/// dropped while it is null.
		/// </summary>
		public TRtrAgent m_TRtrAgent;
		protected SSDPDiscover m_sSSDPDiscover;
		/// <summary>
		/// Holds one ProxyOperator per router MAC. The operator is also the parameter object of
		/// that router's worker thread, and it carries the TR-064 agent once SSDP has found the
		/// router. ae sets the dictionary to null, and GetOrCreateProxyOperator rebuilds it.
		/// </summary>
		protected Dictionary<MacAddress, ProxyOperator> m_listProxyOperators;
		// Guards m_listProxyOperators: request threads for different routers, the detection thread
		// and callers use it at the same time. Never held while a router is asked.
		private readonly object m_lockProxyOperators = new object();
        /// <summary>
        /// Fallback used by detection when no SSDP answer comes, and by the status request when
        /// TR-064 gives no result.
        /// </summary>
        protected RTRAgentWebUi m_TRtAgentWebUi;
        /// <summary>
        /// Copied from Detect or DetectEx and read by the detection thread. When true, a failed
        /// SSDP search is reported as no router instead of trying web detection.
        /// </summary>
        protected bool _bOnlyTR064Detect;
        protected SynchronizationContext context;
        /// <summary>
        /// Shared break event. Every worker waits on it together with its own terminate event, and
        /// the same event is handed to the web UI and to each TR-064 agent. It stays null until
        /// Set_BreakEvent is called, which must happen before any request method, since each one
        /// resets it.
        /// </summary>
        protected ManualResetEvent m_heventBreak;
		/// <summary>
		/// Decides whether StartGetRtrState tries the TR-064 agent before the web UI. It is cleared
		/// when web detection finds the router.
		/// </summary>
		protected bool m_bLastActionWasTR064;

		// constructor
		public RtrManagment(TRtrAgent pTRtrAgent)
			:
			base(new MacAddress(string.Empty))
		{
			// The manager is itself a ThreadingParams built with an empty MAC; Detect and DetectEx
			// run their thread on it, so detection threads carry that empty router MAC.
			this.m_sSSDPDiscover = null;
			this.m_listProxyOperators = new Dictionary<MacAddress, ProxyOperator>();
			this.m_TRtAgentWebUi = new RTRAgentWebUi(this);

			// m_heventBreak is still null at this point; Set_BreakEvent passes the real event on
			// to the web UI later.
			this.m_TRtAgentWebUi.Set_BreakEvent(this.m_heventBreak);

			this.m_TRtrAgent = pTRtrAgent;
			this.m_bLastActionWasTR064 = false;
            this._bOnlyTR064Detect = false;
			return;
		}


		//******************************************************************
		//					private:
		//******************************************************************
	
		private void ae ()
		{
			// Drops the manager's references instead of stopping anything: the terminate event,
			// the discovery object, the operator dictionary (emptied under the lock first) and the
			// web UI. Workers already running keep the parameter object they were started with.
			this._heventTerminateThread = null;

			if (null != this.m_sSSDPDiscover)
			{
				this.m_sSSDPDiscover = null;
			}

			lock (this.m_lockProxyOperators)
			{
				Dictionary<MacAddress, ProxyOperator> pList = this.m_listProxyOperators;
				if (null != pList)
				{
					pList.Clear();
					this.m_listProxyOperators = null;
				}
			}

			this.m_TRtAgentWebUi = null;
		}


		//******************************************************************
		//					protected:
		//******************************************************************

		//******************************************************************
		//					public:
		//******************************************************************

		// stop the (detection)-thread
		public void StopThread()
		{
			// Passing null makes lStopThread act on the manager's own thread slot, the one
			// detection uses; per-MAC request threads are not touched.
			lStopThread(null);
		}

		public bool DetectEx(string strGatewayIP, string strAdapterIP, bool bOnlyTR064Detect, int Refer, int duration)
		{
			// Resetting the break event first lets a new request run even after an earlier Break.
			// Without it, a break set before this point would end the new worker in its 10 ms wait
			// with USERBREAK.
			this.m_heventBreak.Reset();
			this._strGatewayIP = strGatewayIP;
			this._strAdapterIP = strAdapterIP;
			this._bOnlyTR064Detect = bOnlyTR064Detect;
			this._refer = Refer;
			// Parameters are stored on the manager itself, so a second detection call replaces
			// them and, through lCreateThread, signals the previous detection thread to stop.
			this.strName = "DetectionEx";

			this._RouterMac = new MacAddress(string.Empty);
			this._Duration = duration;
			this.lCreateThread(ThreadAction.StartDetectionEx, this);
			// Returns true as soon as the thread is started. The outcome, including the no-router
			// case, comes later on the worker thread.
			return true;
		}

		public bool Detect(string strGatewayIP, bool bOnlyTR064Detect, int Refer, int duration)
		{
			this.m_heventBreak.Reset();
			this._strGatewayIP = strGatewayIP;
			this._bOnlyTR064Detect = bOnlyTR064Detect;
			this._refer = Refer;
			this.strName = "Detection";

			this._RouterMac = new MacAddress(string.Empty);
			this._Duration = duration;
			// Same as DetectEx, except that the SSDP search is not bound to an adapter address and
			// the worker runs StartDetection.
			this.lCreateThread(ThreadAction.StartDetection, this);
			return true;
		}

		public bool GetRtrState(MacAddress mac, int Refer)
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			// No gateway address is stored here, unlike the other requests, so the web fallback in
			// StartGetRtrState uses whatever _strGatewayIP an earlier request left on this
			// operator.
			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "CheckState";
			// lCreateThread first signals the operator's previous thread, so a pending request for
			// the same MAC is told to stop before this one starts.
			this.lCreateThread(ThreadAction.StartGetRtrState, pOps);
			return true;
		}
		
		public bool GetWLANGetInfo(MacAddress mac, string strGatewayIP, int Refer)
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "WLANGetInfo";
			// The gateway address matters only when the operator has no TR-064 agent yet and
			// GetAgent4Mac has to search by SSDP.
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.StartWLANGetInfo, pOps);
			return true;
		}

		public bool DoWLANSetConfig(MacAddress mac, string strGatewayIP, int Refer, TWLANTransferConfigData pWLANConfigSet)	
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

            pOps._refer = Refer;
            
			// create thread with function param proxyoperator
			pOps.strName = "SetWLANConfig";
			pOps._strGatewayIP = strGatewayIP;
			// The payload rides on the operator and is read by the worker after its 10 ms wait; a
			// later request for the same MAC within that time replaces it.
			pOps._pWLANConfigSet = pWLANConfigSet;
			this.lCreateThread(ThreadAction.DOWLANSetConfig, pOps);
			return true;
		}

		public bool GetWLANConfigData(MacAddress mac, string strGatewayIP, int Refer)	
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetWLANConfigData";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.DOGetWLANConfig, pOps);
			return true;
		}

		public bool GetVoIPData(MacAddress mac, string strGatewayIP, int Refer)	
		{
			// The TR-064 requests from here on follow the same steps: reset break, fetch operator,
			// set refer, name and gateway, and start the thread. They differ only in the name, the
			// action code and, for the setters, the payload stored on the operator.
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetVoIPData";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.DOGetVoIPWANGetData, pOps);
			return true;
		}

		public bool GetExistingTelefonNumbers(MacAddress mac, string strGatewayIP, int Refer)	
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetExistingTelefonNumbers";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.DOGetExistingTelefonNumbers, pOps);
			return true;
		}

		public bool GetDeviceInfoGetInfo(MacAddress mac, string strGatewayIP, int Refer)	
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetDeviceInfGetInfo";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.DOGetDeviceInfoGetInfo, pOps);
			return true;
		}

		public bool DoSetWLANChannel(MacAddress mac, string strGatewayIP, int Refer, TSetWLANChannelData pWLANSetWLANChannel)
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

            pOps._refer = Refer;
            
			// create thread with function param proxyoperator
			pOps.strName = "SetWLANChannel";
			pOps._strGatewayIP = strGatewayIP;
			// The channel data is kept on the operator until StartSetWLANChannel hands it to the
			// agent.
			pOps._pSetWLANChannel = pWLANSetWLANChannel;
			this.lCreateThread(ThreadAction.SetWLANChannel, pOps);
			return true;
		}

		public bool DoCheckRouterPWD(MacAddress mac, string strGatewayIP, int Refer)
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

            pOps._refer = Refer;
            
			// create thread with function param proxyoperator
			pOps.strName = "DoCheckRouterPWD";
			pOps._strGatewayIP = strGatewayIP;
			// A failure of this action is reported with m_eResult filled in (CLIENTERROR,
			// USERBREAK or INVALIDOPERATIONEXEPTION). The other TRtrAgentDoXXXEventArgs failures
			// leave it as the constructor sets it.
			this.lCreateThread(ThreadAction.DOCheckroutorPWD, pOps);
			return true;
		}

		public bool DoForceTermiation(MacAddress mac, string strGatewayIP, int Refer)
        {
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;

            // get proxy operator for the MAC
            pOps = GetOrCreateProxyOperator(mac);

            pOps._refer = Refer;
            
			// create thread with function param proxyoperator
			pOps.strName = "DoForceTermiation";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.DoForceTermiation, pOps);
			return true;
		}

        public bool DoRequestConnection(MacAddress mac, string strGatewayIP, int Refer)
        {
            this.m_heventBreak.Reset();
            ProxyOperator pOps = null;

            // get proxy operator for the MAC
            pOps = GetOrCreateProxyOperator(mac);

            pOps._refer = Refer;

            // create thread with function param proxyoperator
            pOps.strName = "DoRequestConnection";
            pOps._strGatewayIP = strGatewayIP;
            this.lCreateThread(ThreadAction.DoRequestConnection, pOps);
            return true;
        }
        
		public bool DoRequestReboot(MacAddress mac, string strGatewayIP, int Refer)
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;

			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "DoRequestReboot";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.DoRequestReboot, pOps);
			return true;
		}

		public bool GetWLANChannelInfo(MacAddress mac, string strGatewayIP, int Refer)
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetWLANChannelInfo";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.GetWLANChannelInfo, pOps);
			return true;
		}

		public bool GetWANCommonGetTotalBytes(MacAddress mac, string strGatewayIP, int Refer)	
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetWANCommonGetTotalBytes";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.GetWANCommonGetTotalBytes, pOps);
			return true;
		}

        public bool GetEnableEasySupportState(MacAddress mac, string strGatewayIP, int Refer)
        {
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetEnableEasySupportState";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.GetEnableEasySupportState, pOps);
			return true;
        }

        public bool GetHostEntries(MacAddress mac, string strGatewayIP, int Refer)
        {
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

			pOps._refer = Refer;

			// create thread with function param proxyoperator
			pOps.strName = "GetHostEntries";
			pOps._strGatewayIP = strGatewayIP;
			this.lCreateThread(ThreadAction.GetHostEntries, pOps);
			return true;
        }

        public bool DoSetEasySupportState(MacAddress mac, string strGatewayIP, int Refer, TSetEasySupportState pTSetEasySupportState)	
		{
			this.m_heventBreak.Reset();
			ProxyOperator pOps = null;
			
			// get proxy operator for the MAC
			pOps = GetOrCreateProxyOperator(mac);

            pOps._refer = Refer;
            
			// create thread with function param proxyoperator
			pOps.strName = "StartSetEasySupportState";
			pOps._strGatewayIP = strGatewayIP;
			// Stored like the WLAN payloads and read by StartSetEasySupportState on the worker
			// thread.
			pOps._pSetEasySupportState = pTSetEasySupportState;
			this.lCreateThread(ThreadAction.StartSetEasySupportState, pOps);
			return true;
		}

        // set the event used to break the current thread
        public void Set_BreakEvent(ManualResetEvent breakEvent)
        {
            // Workers already in their wait keep the handle they captured when they started; only
            // threads started after this call wait on the new event.
            this.m_heventBreak = breakEvent;
            if (null != this.m_TRtAgentWebUi)
            {
                this.m_TRtAgentWebUi.Set_BreakEvent(breakEvent);
            }
            // Only operators that exist now are updated. Agents created later take m_heventBreak
            // when they are built; an operator made by a request or by doBlock has none yet.
            lock (this.m_lockProxyOperators)
            {
                foreach (ProxyOperator pOps in this.m_listProxyOperators.Values)
                {
                    if (null != pOps._TRtAgentTr64)
                    {
                        pOps._TRtAgentTr64.Set_BreakEvent(breakEvent);
                    }
                }
            }
        }

        // to brake current thread
        public bool Break()
        {
            // Asks every known TR-064 agent and the web UI to stop its current work. Only the web
            // UI's Break sets the shared break event.
            lock (this.m_lockProxyOperators)
            {
                if ((null != this.m_listProxyOperators) && (this.m_listProxyOperators.Count > 0))
                {
                    foreach (ProxyOperator pOps in this.m_listProxyOperators.Values)
                    {
                        // An operator without an agent yet has nothing to stop.
                        if (null != pOps._TRtAgentTr64)
                        {
                            pOps._TRtAgentTr64.Break();
                        }
                    }
                }
            }

            if (null != this.m_TRtAgentWebUi)
            {
                this.m_TRtAgentWebUi.Break();
            }

            // Returns true whether or not anything was running.
            return true;
        }

		// respond to arriving information about router (devices)
		public void SignalTRtrAgentDetectionEventHandler(object sender, TRtrAgentDetectionEventArgs e)
		{
			// Each Signal... handler here forwards the event unchanged to the owning TRtrAgent and
			// drops it when there is none. The handlers run on the worker thread that produced the
			// result.
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentDetectionEventHandler(sender, e);
			}
			return;
		}

		// respond to arriving information about router (devices)
		public void SignalTRtrAgentCheckStateEventHandler(object sender, TRtrAgentCheckStateEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentCheckStateEventHandler(sender, e);
			}
			return;
		}

		// respond to arriving information about WLAN Info
		public void SignalTRtrAgentWLANGetInfoEventHandler(object sender, TRtrAgentWLANGetInfoEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentWLANGetInfoEventHandler(sender, e);
			}
			return;
		}

		// respond to arriving information about WLAN Info
		public void SignalTRtrAgentSetWLANConfigEventHandler(object sender, TRtrAgentSetWLANConfigEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentSetWLANConfigEventHandler(sender, e);
			}
			return;
		}

		// respond to arriving information about WLAN Info
		public void SignalTRtrAgentGetWLANConfigEventHandler(object sender, TRtrAgentGetWLANConfigEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentGetWLANConfigEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgenTVoIPWANGetDataEventHandler(object sender, TRtrAgenTVoIPWANGetDataEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgenTVoIPWANGetDataEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(object sender, TRtrAgenTExistingTelefonNumbersEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgentDeviceInfoGetInfoEventHandler(object sender, TRtrAgentDeviceInfoGetInfoEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentDeviceInfoGetInfoEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgentDoCheckRouterPWDEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentDoCheckRouterPWDEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgentDoForceTerminationEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentDoForceTerminationEventHandler(sender, e);
			}
			return;
		}

        public void SignalTRtrAgentDoRequestConnectionEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            if (null != this.m_TRtrAgent)
            {
                this.m_TRtrAgent.SignalTRtrAgentDoRequestConnectionEventHandler(sender, e);
            }
            return;
        }

        public void SignalTRtrAgentDoRequestRebootEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            if (null != this.m_TRtrAgent)
            {
                this.m_TRtrAgent.SignalTRtrAgentDoRequestRebootEventHandler(sender, e);
            }
            return;
        }

		public void SignalTRtrAgentSetWLANChannelEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentSetWLANChannelEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgentWLANGetChannelInfoEventHandler(object sender, TRtrAgentWLANGetChannelInfoEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentWLANGetChannelInfoEventHandler(sender, e);
			}
			return;
		}

		public void SignalTRtrAgentWANCommonGetTotalBytesEventHandler(object sender, TRtrAgentWANCommonGetTotalBytesEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentWANCommonGetTotalBytesEventHandler(sender, e);
			}
			return;
		}

        public void SignalTRtrAgentGetEasySupportStateEventHandler(object sender, TRtrAgentGetEasySupportStateEventArgs e)
        {
            if (null != this.m_TRtrAgent)
            {
                this.m_TRtrAgent.SignalTRtrAgentGetEasySupportStateEventHandler(sender, e);
            }
            return;
        }

        public void SignalTRtrAgentGetHostEntriesCompletedEventHandler(object sender, TRtrAgentGetHostEntriesCompletedEventArgs e)
        {
            if (null != this.m_TRtrAgent)
            {
                this.m_TRtrAgent.SignalTRtrAgentGetHostEntriesCompletedEventHandler(sender, e);
            }
            return;
        }
        public void SignalTRtrAgentSetEasySupportStateEventHandler(object sender, TRtrAgentDoXXXEventArgs e)
        {
            if (null != this.m_TRtrAgent)
            {
                this.m_TRtrAgent.SignalTRtrAgentSetEasySupportStateEventHandler(sender, e);
            }
            return;
        }
               

		public void SignalTRtrAgentSingleHostEntryEventHandler(object sender, TRtrAgentSingleHostEntryEventArgs e)
		{
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentSingleHostEntryEventHandler(sender, e);
			}
			return;
		}

		// router is manually blocked
		public bool isBlocked(MacAddress mac)
		{
			// The manager-wide block wins; otherwise the per-MAC flag decides. Asking about a MAC
			// that has no operator creates one, so this query also adds an entry to the
			// dictionary.
			if ((this._blocked == false) && 
				(this.GetOrCreateProxyOperator(mac)._blocked == false))
				return false;
			return true;
		}

		public bool isBlocked()
		{
			// Looks only at the manager-wide flag; per-MAC blocks are ignored here.
			if (this._blocked == true)
				return true;

			return false;
		}
		// block mac
		public void doBlock(MacAddress mac)
		{
			// Blocking an unknown MAC creates an agent-less operator to carry the flag.
			this.GetOrCreateProxyOperator(mac)._blocked = true;
			return;
		}
		// block mac
		public void doBlock()
		{
			this._blocked = true;
			return;
		}

		// unblock mac if blocked
		public void unBlock(MacAddress mac)
		{
			// Also creates the operator when the MAC is unknown, just to clear its flag.
			this.GetOrCreateProxyOperator(mac)._blocked = false;
			return;
		}
		// unblock mac if blocked
		public void unBlock()
		{
			this._blocked = false;
			return;
		}

		/// <summary>
		/// Returns the single operator for a MAC, creating it on first use. An operator marked not
		/// usable has its agent broken, is disposed and is replaced inside the lock, so every
		/// caller after that gets the fresh operator without an agent.
		/// </summary>
		protected ProxyOperator GetOrCreateProxyOperator(MacAddress mac)
		{
			bool bNotUsable = true;
			ProxyOperator ops = null;
			lock (this.m_lockProxyOperators)
			{
				// ae leaves the dictionary null; it is rebuilt here so that requests after
				// disposal still find a dictionary.
				if (null == this.m_listProxyOperators)
				{
					this.m_listProxyOperators = new Dictionary<MacAddress, ProxyOperator>();
				}

				// get proxy operator for the MAC
				if (false == this.m_listProxyOperators.TryGetValue(mac, out ops))
				{
					ops = new ProxyOperator(mac);
					this.m_listProxyOperators.Add(mac, ops);
				}
				else
				{
					// bNotUsable is the constant true. StartGetRtrState sets notusable when a
					// TR-064 status comes back not OK.
					if (bNotUsable == ops.notusable)
					{
						ops._TRtAgentTr64.Break();
						if (ops is IDisposable)
						{
							((IDisposable)ops).Dispose();
						}

						ops = new ProxyOperator(mac);
						// The indexer overwrites the entry under the same key, so the old operator
						// is no longer reachable from the dictionary.
						this.m_listProxyOperators[mac] = ops;
					}
				}
			}
			return ops;
		}

		/// <summary>
		/// Looks the MAC up under the dictionary's lock, without creating an operator.
		/// </summary>
		protected bool TryGetProxyOperator(MacAddress mac, out ProxyOperator ops)
		{
			lock (this.m_lockProxyOperators)
			{
				return this.m_listProxyOperators.TryGetValue(mac, out ops);
			}
		}
		/// <summary>
		/// Runs one SSDP search and registers every responder. Each answer's MAC gets an operator
		/// and, if that operator has none, a TR-064 agent initialized from the answer's address,
		/// services, USN and device description. Returns true when at least one answer came back,
		/// even if every responder already had an agent.
		/// </summary>
		protected bool FindSSDP(string strGatewayIP,
								int Refer, int duration, bool traceOn)
		{
			bool                retVal = false;
			ArrayList	        al = ListSSDP(strGatewayIP, Refer, duration, traceOn);
			string strGatewayIPAdd = null;

			if (null != al)
			{
				for (int i = 0; i < al.Count; ++i)
				{
					SSDPDataCnt	pCnt = (SSDPDataCnt)al[i];
					MacAddress mac = new MacAddress(pCnt.m_strReceivedMACAddress);
					ProxyOperator pOps = GetOrCreateProxyOperator(mac);
					// Existing agents are kept as they are; an answer only creates an agent when
					// one is missing.
					if (null == pOps._TRtAgentTr64)
					{
						RtRAgentTR64 tr64 = new RtRAgentTR64(this);
						pOps._TRtAgentTr64 = tr64;
						tr64.Set_BreakEvent(this.m_heventBreak);

						// The host part is the text before the first colon of the
						// address-with-port string; for example, "gw:49000" gives "gw".
						int low = pCnt.m_pchIPwPort.IndexOf(":");
						if (low != -1)
						{
							strGatewayIPAdd = pCnt.m_pchIPwPort.Substring(0, low);
						}

						pOps._TRtAgentTr64.Init(pCnt.m_pchIPwPort,
												pCnt.m_pchServices,
												mac,
												strGatewayIPAdd,
												pCnt.m_strUSN,
												pCnt.m_devDescr);
					}
					retVal = true;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Same as FindSSDP, except that the search runs through ListSSDPEx and is bound to the
		/// given adapter address.
		/// </summary>
		protected bool FindSSDPEx(string strGatewayIP,
									string strAdapterIP,
									int Refer, int duration, bool traceOn)
		{
			bool                retVal = false;
			ArrayList	        al = ListSSDPEx(strGatewayIP, strAdapterIP, Refer, duration, traceOn);
			string strGatewayIPAdd = null;

			if (null != al)
			{
				for (int i = 0; i < al.Count; ++i)
				{
					SSDPDataCnt	pCnt = (SSDPDataCnt)al[i];
					MacAddress mac = new MacAddress(pCnt.m_strReceivedMACAddress);
					ProxyOperator pOps = GetOrCreateProxyOperator(mac);
					if (null == pOps._TRtAgentTr64)
					{
						RtRAgentTR64 tr64 = new RtRAgentTR64(this);
						pOps._TRtAgentTr64 = tr64;
						tr64.Set_BreakEvent(this.m_heventBreak);

						int low = pCnt.m_pchIPwPort.IndexOf(":");
						if (low != -1)
						{
							strGatewayIPAdd = pCnt.m_pchIPwPort.Substring(0, low);
						}
						pOps._TRtAgentTr64.Init(pCnt.m_pchIPwPort,
												pCnt.m_pchServices,
												mac,
												strGatewayIPAdd,
												pCnt.m_strUSN,
												pCnt.m_devDescr);
					}
					retVal = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Worker body for DetectEx. It tries SSDP on the adapter first, then web detection unless
		/// only TR-064 is wanted, and otherwise reports an empty TDetectResult as the no-router
		/// answer.
		/// </summary>
		protected bool StartDetectionEx(ThreadingParams threadingParams)
		{

			bool bRetVal;
			TDetectResult pResult = null;
			TRtrAgentDetectionEventArgs pEvent;
			object[] fred;

			string strGatewayIP = threadingParams._strGatewayIP;
			int refer = threadingParams._refer;
            string strAdapterIP = threadingParams._strAdapterIP;
            // Read from the manager rather than from threadingParams, because Detect and DetectEx
            // store it there.
            bool bOnlyTR064Detect = this._bOnlyTR064Detect;

			bRetVal = this.FindSSDPEx(strGatewayIP, strAdapterIP, refer, threadingParams._Duration, Ouput.TraceOn);
			if (false != bRetVal)
			{
				// A found router is handed on to StartDetectionSub with the same params and refer.
				return StartDetectionSub(threadingParams, refer);
			}

            // HTTP
            Debug.Assert(bOnlyTR064Detect, "never ever make a http detection for now");
            if (false == bOnlyTR064Detect)
            {
                if (null != this.m_TRtAgentWebUi)
                {
                    pResult = this.m_TRtAgentWebUi.DoWebDetect(strGatewayIP, string.Empty, refer);
                    if (null != pResult)
                    {
                        bRetVal = true;
                        this.m_bLastActionWasTR064 = false;
                        // This method does not signal a web result; it only clears
                        // m_bLastActionWasTR064, so the next status request goes straight to the
                        // web UI.
                        return bRetVal;
                    }
                }
            }
			// not found, create error!
			fred = new object[0];
			Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartDetection Finished: No Router Detected", fred));

			// An empty TDetectResult tells the receiver that nothing was found. The method still
			// returns false, which lThreadFunc does not use.
			pEvent = new TRtrAgentDetectionEventArgs(new TDetectResult(), refer);
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentDetectionEventHandler(this, pEvent);
			}
			bRetVal = false;
			return bRetVal;
		}

		// start detection
		protected bool StartDetection(ThreadingParams threadingParams)
		{

			bool bRetVal;
			TDetectResult pResult = null;
			TRtrAgentDetectionEventArgs pEvent;
			object[] fred;

			string strGatewayIP = threadingParams._strGatewayIP;
			int refer = threadingParams._refer;
            bool bOnlyTR064Detect = this._bOnlyTR064Detect;



			// Same order as StartDetectionEx, but without the adapter address and without the
			// debug assertion.
			bRetVal = this.FindSSDP(strGatewayIP, refer, threadingParams._Duration, Ouput.TraceOn);
			if (false != bRetVal)
			{
				return StartDetectionSub(threadingParams, refer);
			}

            // HTTP
            if (false == bOnlyTR064Detect)
            {
                if (null != this.m_TRtAgentWebUi)
                {
                    pResult = this.m_TRtAgentWebUi.DoWebDetect(strGatewayIP, string.Empty, refer);
                    if (null != pResult)
                    {
                        bRetVal = true;
                        this.m_bLastActionWasTR064 = false;
                        return bRetVal;
                    }
                }
            }
			// not found, create error!
			fred = new object[0];
			Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartDetection Finished: No Router Detected", fred));

			pEvent = new TRtrAgentDetectionEventArgs(new TDetectResult(), refer);
			if (null != this.m_TRtrAgent)
			{
				this.m_TRtrAgent.SignalTRtrAgentDetectionEventHandler(this, pEvent);
			}
			bRetVal = false;
			return bRetVal;
		}


		// start 'get router state'
		protected bool StartGetRtrState(ThreadingParams threadingParams)
		{
			// The TR-064 agent of the MAC is asked only when the last action was TR-064 and the
			// MAC has an operator. Any non-null result counts as delivered, even when its
			// m_eResult is not OK. A result that is not OK also retires the operator, so the next
			// request for that MAC starts with a fresh operator and a new SSDP search.
			TStatusResult		pResult = null;
			bool				bRetVal;
			ProxyOperator		pOpsERO = null;
			MacAddress			mac = threadingParams._RouterMac;
			int                 refer = threadingParams._refer;

			bRetVal = false;

			// try last agent with TR64 first!

			if (true == this.m_bLastActionWasTR064)
			{
                if (this.TryGetProxyOperator(mac, out pOpsERO))
                {
                    RtRAgentTR64 rtAgentRT = pOpsERO._TRtAgentTr64;
                    pResult = rtAgentRT.GetState(mac, refer, pOpsERO.m_eRouterType, pOpsERO.m_strWANAccessMode);
                    if (null != pResult)
                    {
						if (E_ACTIONRESULT.OK != pResult.m_eResult)
						{
							Ouput.WriteLine(string.Format("TRtrM: >> RtrManagment::StartGetRtrState Select 2 Remove ops 4 MAC {0}", mac.ToString()));
							pOpsERO.notusable = true;
							// Only the removal is done under the lock. The agent is broken and the
							// operator disposed outside it, so other requests are not held up
							// while the router is dealt with.
							lock (this.m_lockProxyOperators)
							{
								this.m_listProxyOperators.Remove(mac);
							}
							rtAgentRT.Break();
							IDisposable ttt = pOpsERO as IDisposable;
                            if (ttt != null)
                            {
                                ttt.Dispose();
                            }
							object[] fred = new object[0];
							Ouput.WriteLine(string.Format("TRtrM: << RtrManagment::StartGetRtrState Select 2 Remove ops", fred));
						}
                        bRetVal = true;
                    }
                }
			}

            if (null != this.m_TRtAgentWebUi)
            {
                // The web UI is asked only when TR-064 gave nothing, including the case where the
                // TR-064 path was skipped.
                if (null == pResult)
                {
                    pResult = this.m_TRtAgentWebUi.GetWebStatus(threadingParams._strGatewayIP, refer);
                    if (null != pResult)
                    {
                        bRetVal = true;
                    }
                }
            }


			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartGetRtrState Finished: No State available!", fred));

				// This method signals only when neither path produced a result; results found
				// above are not signalled here.
				TRtrAgentCheckStateEventArgs pEvent = new TRtrAgentCheckStateEventArgs(new TStatusResult(), refer, mac);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentCheckStateEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		// start 'WLAN Get Info'
		protected bool StartWLANGetInfo(ProxyOperator Ops)
		{
			// These steps repeat in each TR-064 worker body from here on. GetAgent4Mac supplies
			// the agent, searching by SSDP when the MAC has none. The agent's call supplies the
			// result. Only a missing agent or a null result makes the method signal a failure,
			// with a null payload.
			TWLANGetInfoResult	pResult = null;
			bool				bRetVal;
			MacAddress			mac = Ops._RouterMac;
			int                 refer = Ops._refer;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64        rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
            if (null != rtAgent)
			{
				pResult = rtAgent.StartWLANGetInfo(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartWLANGetInfo Finished: No Data available!", fred));

				// The null payload is the failure marker for this event type, which has no flag
				// argument.
				TRtrAgentWLANGetInfoEventArgs pEvent = new TRtrAgentWLANGetInfoEventArgs(null, refer, mac);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentWLANGetInfoEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		// start 'WLAN Set Config'
		protected bool StartSetWLANConfig(ProxyOperator Ops)
		{
			CTOTR64ActionResult pResult = null;
			bool				bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
            // Payload that DoWLANSetConfig stored on the operator.
            TWLANTransferConfigData transferDatat = Ops._pWLANConfigSet;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64        rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.DoWLANConfig(mac, refer, transferDatat);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartSetWLANConfig Finished: No ActionResult available!", fred));

				// "no Result" and true mark the failure. The other failure paths pass
				// "Actionresult == null", or an empty string, with the same flag.
				TRtrAgentSetWLANConfigEventArgs pEvent = new TRtrAgentSetWLANConfigEventArgs(null, refer, mac, "no Result", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentSetWLANConfigEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		// start 'WLAN Get Config'
		protected bool StartGetWLANConfigData(ProxyOperator Ops)
		{
            TWLANTransferConfigData pResult = null;
			bool				    bRetVal;
			MacAddress			    mac = Ops._RouterMac;
            int refer = Ops._refer;
			string                  strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64            rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.GetWLANConfigData(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartGetWLANConfig Finished: No ActionResult available!", fred));

				TRtrAgentGetWLANConfigEventArgs pEvent = new TRtrAgentGetWLANConfigEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentGetWLANConfigEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StarTVoIPWANGetData(ProxyOperator Ops)
		{
            TVoIPWANGetData pResult = null;
			bool				    bRetVal;
			MacAddress			    mac = Ops._RouterMac;
            int refer = Ops._refer;
			string                  strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64            rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				// The VoIP and phone-number workers take the same path; only the agent call and
				// the event type differ.
				pResult = rtAgent.GeTVoIPWANGetData(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StarTVoIPWANGetData Finished: No ActionResult available!", fred));

				TRtrAgenTVoIPWANGetDataEventArgs pEvent = new TRtrAgenTVoIPWANGetDataEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgenTVoIPWANGetDataEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StarTGetExistingTelefonNumbers(ProxyOperator Ops)
		{
            TGetExistingNumbers pResult = null;
			bool				    bRetVal;
			MacAddress			    mac = Ops._RouterMac;
            int refer = Ops._refer;
			string                  strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64            rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.GetExistingTelefonNumbers(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StarTGetExistingTelefonNumbers: Finished: No ActionResult available!", fred));

				TRtrAgenTExistingTelefonNumbersEventArgs pEvent = new TRtrAgenTExistingTelefonNumbersEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StartTDeviceInfoGetInfo(ProxyOperator Ops)
		{
			TDeviceInfoGetInfoResult pResult = null;
			bool					bRetVal;
			MacAddress				mac = Ops._RouterMac;
            int refer = Ops._refer;
			string                  strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64 rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.GetDeviceInfoGetInfo(mac, refer);
				if (null != pResult)
				{
					// Provisioning code and firmware are cached on the operator only for an OK
					// result. Any non-null result still makes the return value true.
					if (E_ACTIONRESULT.OK == pResult.m_eResult)
					{
						Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartTDeviceInfoGetInfo {0}// : Ops->m_strProvisioningCode{1} // result->m_ProvisioningCode{2}", 
							strGatewayIP, 
							Ops.m_strProvisioningCode,
							pResult.m_ProvisioningCode));

						Ops.m_strProvisioningCode = pResult.m_ProvisioningCode;
						Ops.m_strFirmware = pResult.m_Firmware;
					}
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartDeviceInfoGetInfo Finished: No Data available!", fred));

				TRtrAgentDeviceInfoGetInfoEventArgs pEvent = new TRtrAgentDeviceInfoGetInfoEventArgs(null, refer, mac);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentDeviceInfoGetInfoEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StartDoRequestConnection(ProxyOperator Ops)
        {
            CTOTR64ActionResult pResult = null;
            bool bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.RequestConnection(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartRequestConnection Finished: No Data available!", fred));

				TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentDoRequestConnectionEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StartDoCheckRouterPWD(ProxyOperator Ops)
        {
            CTOTR64ActionResult retVal = null;
            bool bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
			string                  strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64            rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				retVal = rtAgent.CheckRouterPWD(mac, refer);
				if (null != retVal)
				{
					bRetVal = true;
				}
			}

			if (null == retVal)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartCheckRouterPWD Finished: No Data available!", fred));

				TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, refer, mac, "Actionresult == null", true);
				// CLIENTERROR separates "no agent or no answer" from the USERBREAK and
				// INVALIDOPERATIONEXEPTION values that lThreadFunc sets for the same event.
				pEvent.m_eResult = E_ACTIONRESULT.CLIENTERROR;
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentDoCheckRouterPWDEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StartDoForceTermination(ProxyOperator Ops)
        {
            CTOTR64ActionResult retVal = null;
            bool bRetVal;
			MacAddress		mac = Ops._RouterMac;
            int refer = Ops._refer;
			string          strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				retVal = rtAgent.ForceTermination(mac, refer);
				if (null != retVal)
				{
					bRetVal = true;
				}
			}

			if (null == retVal)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartForceTermination Finished: No Data available!", fred));

				TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentDoForceTerminationEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}	

		protected bool StartDoRequestReboot(ProxyOperator Ops)
        {
            CTOTR64ActionResult pResult = null;
            bool bRetVal;
			MacAddress mac = Ops._RouterMac;
			int refer = Ops._refer;
			string strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64 rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.RequestReboot(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartRequestConnection Finished: No Data available!", fred));

				TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentDoRequestRebootEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}


		protected bool StartSetWLANChannel(ProxyOperator Ops)
		{
            CTOTR64ActionResult pResult = null;
            bool bRetVal;
			MacAddress mac = Ops._RouterMac;
            int refer = Ops._refer;
            // Payload that DoSetWLANChannel stored on the operator; it goes to the agent
            // unchanged.
            TSetWLANChannelData transferData = Ops._pSetWLANChannel;
			string strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.DoSetWLANChannel(mac, refer, transferData);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartStartSetWLANChannel Finished: No ActionResult available!", fred));

				TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentSetWLANChannelEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StartWLANGetChannelInfo(ProxyOperator Ops)
		{
			TWLANGetChannelInfoResult pResult = null;
			bool				bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.StartWLANGetChannelInfo(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartWLANGetChannelInfo Finished: No Data available!", fred));

				TRtrAgentWLANGetChannelInfoEventArgs pEvent = new TRtrAgentWLANGetChannelInfoEventArgs(null, refer, mac);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentWLANGetChannelInfoEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

		protected bool StartWANCommonGetTotalBytes(ProxyOperator Ops)
		{
			TWANCommonGetTotalBytes pResult = null;
			bool				bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				// The byte counters and the channel info follow the same path and report failure
				// without a flag argument.
				pResult = rtAgent.StartWANCommonGetTotalBytes(mac, refer);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartWANCommonGetTotalBytes Finished: No Data available!", fred));

				TRtrAgentWANCommonGetTotalBytesEventArgs pEvent = new TRtrAgentWANCommonGetTotalBytesEventArgs(null, refer, mac);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentWANCommonGetTotalBytesEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
		}

        protected bool StartGetEnableEasySupportState(ProxyOperator Ops)
        {
			TGetEnableEasySupportStateResult pResult = null;
			bool				bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.StartGetEnableEasySupportState(mac, refer);
                if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartGetEnableEasySupportState Finished: No Data available!", fred));

                TRtrAgentGetEasySupportStateEventArgs pEvent = new TRtrAgentGetEasySupportStateEventArgs(null, refer, mac);
				if (null != this.m_TRtrAgent)
				{
                    this.m_TRtrAgent.SignalTRtrAgentGetEasySupportStateEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
        }

		protected bool StartGetHostEntries(ProxyOperator Ops)
        {
			TGetHostEntryList pResult = null;
			bool				bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
			string              strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64    rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				// A null host list and a missing agent produce the same failure event.
				pResult = rtAgent.GetHostEntries(mac, refer);
                if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::StartGetHostEntries Finished: No Data available!", fred));

				TRtrAgentGetHostEntriesCompletedEventArgs pEvent = new TRtrAgentGetHostEntriesCompletedEventArgs(null, refer, mac);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentGetHostEntriesCompletedEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
        }

        protected bool StartSetEasySupportState(ProxyOperator Ops)
        {
            CTOTR64ActionResult pResult = null;
            bool bRetVal;
			MacAddress			mac = Ops._RouterMac;
            int refer = Ops._refer;
            // Payload that DoSetEasySupportState stored on the operator.
            TSetEasySupportState transferData = Ops._pSetEasySupportState;
			string strGatewayIP = Ops._strGatewayIP;

			bRetVal = false;

			RtRAgentTR64 rtAgent = this.GetAgent4Mac(mac, strGatewayIP, refer);
			if (null != rtAgent)
			{
				pResult = rtAgent.DoSetEasySupportState(mac, refer, transferData);
				if (null != pResult)
				{
					bRetVal = true;
				}
			}

			if (null == pResult)
			{
				// ups, no state available. Propably no agent...
				object[] fred = new object[0];
				Ouput.WriteLine(string.Format("TRtrM: RtrManagment::SetEasySupportState Finished: No ActionResult available!", fred));

				TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, refer, mac, "Actionresult == null", true);
				if (null != this.m_TRtrAgent)
				{
					this.m_TRtrAgent.SignalTRtrAgentSetEasySupportStateEventHandler(this, pEvent);
				}
				bRetVal = false;
			}
			return bRetVal;
        }

		// thread function starting other threads
		protected void lThreadFunc(object threadingParams)
		{
			// eResult stays at its default unless the wait ends on one of the two events.
			E_ACTIONRESULT eResult = default(E_ACTIONRESULT);
            ThreadingParams pThreadingParams;
			uint dwRet;

            // For per-MAC actions this object is a ProxyOperator and is cast back in the cases
            // below; detection and status take it as ThreadingParams.
            pThreadingParams = (ThreadingParams)threadingParams;

			try
			{
				// reset thread terminate event
				pThreadingParams._heventTerminateThread.Reset();

				// Index order matters: WaitAny returns 0 for the terminate event and 1 for the
				// break event, which the else branch maps to INVALIDOPERATIONEXEPTION and
				// USERBREAK.
				WaitHandle[] waitHandles = new WaitHandle[2];
				waitHandles[0] = pThreadingParams._heventTerminateThread;
				waitHandles[1] = this.m_heventBreak;

				// wait for thread being terminated
				dwRet = (uint)WaitHandle.WaitAny(waitHandles, 10, false);
				// 0x102 equals WaitHandle.WaitTimeout, 258: neither event was set within 10 ms, so
				// the action runs. If both are set, WaitAny reports the lower index, so a
				// terminate wins over a break.
				const int WAIT_TIMEOUT = 0x00000102;

				// overhead caused by calling the event protection.
				if (WAIT_TIMEOUT == dwRet)
				{
				    // The return values of the called methods are not used here.
				    switch (pThreadingParams.iFunc)
				    {
				        // same for _IO and static
				        case ThreadAction.StartDetection:
				        {
				            StartDetection(pThreadingParams);
				            break;
				        }
				        // same for _IO and static
				        case ThreadAction.StartGetRtrState:
				        {
				            StartGetRtrState(pThreadingParams);
				            break;
				        }
				        // agent specific
				        case ThreadAction.StartWLANGetInfo:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            StartWLANGetInfo(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DOWLANSetConfig:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            StartSetWLANConfig(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DOGetWLANConfig:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            StartGetWLANConfigData(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DOGetVoIPWANGetData:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StarTVoIPWANGetData(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DOGetExistingTelefonNumbers:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StarTGetExistingTelefonNumbers(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DOGetDeviceInfoGetInfo:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartTDeviceInfoGetInfo(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DOCheckroutorPWD:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartDoCheckRouterPWD(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DoForceTermiation:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartDoForceTermination(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.DoRequestConnection:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartDoRequestConnection(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.SetWLANChannel:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartSetWLANChannel(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.GetWLANChannelInfo:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartWLANGetChannelInfo(pOps);
				            break;
				        }
				        // agent specific
				        case ThreadAction.GetWANCommonGetTotalBytes:
				        {
				            ProxyOperator pOps = (ProxyOperator)threadingParams;
				            this.StartWANCommonGetTotalBytes(pOps);
				            break;
				        }
				        // same for _IO and static
				        case ThreadAction.StartDetectionEx:
				        {
				            StartDetectionEx(pThreadingParams);
				            break;
				        }
						// agent specific
						case ThreadAction.DoRequestReboot:
							{
								ProxyOperator pOps = (ProxyOperator)threadingParams;
								this.StartDoRequestReboot(pOps);
								break;
							}
                        // agent specific
                        case ThreadAction.GetEnableEasySupportState:
                            {
                                ProxyOperator pOps = (ProxyOperator)threadingParams;
                                this.StartGetEnableEasySupportState(pOps);
                                break;
                            }
                        // agent specific
                        case ThreadAction.GetHostEntries:
                            {
                                ProxyOperator pOps = (ProxyOperator)threadingParams;
                                this.StartGetHostEntries(pOps);
                                break;
                            }
                        // agent specific
                        case ThreadAction.StartSetEasySupportState:
                            {
                                ProxyOperator pOps = (ProxyOperator)threadingParams;
                                this.StartSetEasySupportState(pOps);
                                break;
                            }
				        // should never be here. In case someone add somethingelse ? result...
				        default:
				            // An action code without a case runs nothing and sends no event.
				            break;
					}
				}
				else
				{
				    // Terminate thread or break by user...
				    if (0 == dwRet)
				    {
				        // The terminate event is set by lStopThread, for example when a newer
				        // request for the same MAC or a new detection is started.
				        Ouput.WriteLine(string.Format("TRtrM: lThreadFunc{0}: terminate thread without cleaning up, thread breaked #{1}", pThreadingParams.strName, pThreadingParams._refer));
				        eResult = E_ACTIONRESULT.INVALIDOPERATIONEXEPTION;
				    }
				    else if (1 == dwRet)
				    {
				        Ouput.WriteLine(string.Format("TRtrM: lThreadFunc{0}: break event detected, thread breaked #{1}", pThreadingParams.strName, pThreadingParams._refer));
				        eResult = E_ACTIONRESULT.USERBREAK;
				    }
					// Each known action still gets one event, so the receiver learns that the
					// request ended; the payload is empty.
					switch (pThreadingParams.iFunc)
					{
						case ThreadAction.StartDetection:
							{
								// Detection and status pass eResult inside a result object, the
								// password check in m_eResult. The other actions send null and rely
								// on the flag argument.
								TRtrAgentDetectionEventArgs pEvent = new TRtrAgentDetectionEventArgs(new TDetectResult(eResult), pThreadingParams._refer);
								this.SignalTRtrAgentDetectionEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.StartGetRtrState:
							{
								TRtrAgentCheckStateEventArgs pEvent = new TRtrAgentCheckStateEventArgs(new TStatusResult(eResult), pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentCheckStateEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.StartWLANGetInfo:
							{
								TRtrAgentWLANGetInfoEventArgs pEvent = new TRtrAgentWLANGetInfoEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentWLANGetInfoEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DOWLANSetConfig:
							{
								TRtrAgentSetWLANConfigEventArgs pEvent = new TRtrAgentSetWLANConfigEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentSetWLANConfigEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DOGetWLANConfig:
							{
								TRtrAgentGetWLANConfigEventArgs pEvent = new TRtrAgentGetWLANConfigEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentGetWLANConfigEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DOGetVoIPWANGetData:
							{
								TRtrAgenTVoIPWANGetDataEventArgs pEvent = new TRtrAgenTVoIPWANGetDataEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgenTVoIPWANGetDataEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DOGetExistingTelefonNumbers:
							{
								TRtrAgenTExistingTelefonNumbersEventArgs pEvent = new TRtrAgenTExistingTelefonNumbersEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DOGetDeviceInfoGetInfo:
							{
								TRtrAgentDeviceInfoGetInfoEventArgs pEvent = new TRtrAgentDeviceInfoGetInfoEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentDeviceInfoGetInfoEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DOCheckroutorPWD:
							{
								TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								pEvent.m_eResult = eResult;
								this.SignalTRtrAgentDoCheckRouterPWDEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DoForceTermiation:
							{
								TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentDoForceTerminationEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DoRequestConnection:
							{
								TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentDoRequestConnectionEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.SetWLANChannel:
							{
								TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentSetWLANChannelEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.GetWLANChannelInfo:
							{
								TRtrAgentWLANGetChannelInfoEventArgs pEvent = new TRtrAgentWLANGetChannelInfoEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentWLANGetChannelInfoEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.GetWANCommonGetTotalBytes:
							{
								TRtrAgentWANCommonGetTotalBytesEventArgs pEvent = new TRtrAgentWANCommonGetTotalBytesEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentWANCommonGetTotalBytesEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.StartDetectionEx:
							{
								TRtrAgentDetectionEventArgs pEvent = new TRtrAgentDetectionEventArgs(new TDetectResult(eResult), pThreadingParams._refer);
								this.SignalTRtrAgentDetectionEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.DoRequestReboot:
							{
								TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentDoRequestRebootEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.GetEnableEasySupportState:
							{
                                TRtrAgentGetEasySupportStateEventArgs pEvent = new TRtrAgentGetEasySupportStateEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentGetEasySupportStateEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.GetHostEntries:
							{
								TRtrAgentGetHostEntriesCompletedEventArgs pEvent = new TRtrAgentGetHostEntriesCompletedEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
								this.SignalTRtrAgentGetHostEntriesCompletedEventHandler(this, pEvent);
								break;
							}
						case ThreadAction.StartSetEasySupportState:
							{
								TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
								this.SignalTRtrAgentSetEasySupportStateEventHandler(this, pEvent);
								break;
							}
						default:
							break;
					}
				}
			}
			catch (Exception pEx)
			{
				Ouput.WriteLine(string.Format("TRtrM: end lThreadFunc{0} c #{1}", pThreadingParams.strName, pThreadingParams._refer));

				// The code that errorHandler returns is ignored here. Callers only ever see
				// INVALIDOPERATIONEXEPTION for detection, status and the password check, and null
				// for the rest.
				errorHandler(pEx);
				// Same per-action events as the break branch, with INVALIDOPERATIONEXEPTION in
				// place of eResult.
				switch (pThreadingParams.iFunc)
				{
					case ThreadAction.StartDetection:
						{
							TRtrAgentDetectionEventArgs pEvent = new TRtrAgentDetectionEventArgs(new TDetectResult(E_ACTIONRESULT.INVALIDOPERATIONEXEPTION), pThreadingParams._refer);
							this.SignalTRtrAgentDetectionEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.StartGetRtrState:
						{
							TRtrAgentCheckStateEventArgs pEvent = new TRtrAgentCheckStateEventArgs(new TStatusResult(E_ACTIONRESULT.INVALIDOPERATIONEXEPTION), pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentCheckStateEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.StartWLANGetInfo:
						{
							TRtrAgentWLANGetInfoEventArgs pEvent = new TRtrAgentWLANGetInfoEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentWLANGetInfoEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DOWLANSetConfig:
						{
							TRtrAgentSetWLANConfigEventArgs pEvent = new TRtrAgentSetWLANConfigEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentSetWLANConfigEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DOGetWLANConfig:
						{
							TRtrAgentGetWLANConfigEventArgs pEvent = new TRtrAgentGetWLANConfigEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentGetWLANConfigEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DOGetVoIPWANGetData:
						{
							TRtrAgenTVoIPWANGetDataEventArgs pEvent = new TRtrAgenTVoIPWANGetDataEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgenTVoIPWANGetDataEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DOGetExistingTelefonNumbers:
						{
							TRtrAgenTExistingTelefonNumbersEventArgs pEvent = new TRtrAgenTExistingTelefonNumbersEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DOGetDeviceInfoGetInfo:
						{
							TRtrAgentDeviceInfoGetInfoEventArgs pEvent = new TRtrAgentDeviceInfoGetInfoEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentDeviceInfoGetInfoEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DOCheckroutorPWD:
						{
							TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							pEvent.m_eResult = E_ACTIONRESULT.INVALIDOPERATIONEXEPTION;
							this.SignalTRtrAgentDoCheckRouterPWDEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DoForceTermiation:
						{
							TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentDoForceTerminationEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DoRequestConnection:
						{
							TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentDoRequestConnectionEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.SetWLANChannel:
						{
							TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentSetWLANChannelEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.GetWLANChannelInfo:
						{
							TRtrAgentWLANGetChannelInfoEventArgs pEvent = new TRtrAgentWLANGetChannelInfoEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentWLANGetChannelInfoEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.GetWANCommonGetTotalBytes:
						{
							TRtrAgentWANCommonGetTotalBytesEventArgs pEvent = new TRtrAgentWANCommonGetTotalBytesEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentWANCommonGetTotalBytesEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.StartDetectionEx:
						{
							TRtrAgentDetectionEventArgs pEvent = new TRtrAgentDetectionEventArgs(new TDetectResult(E_ACTIONRESULT.INVALIDOPERATIONEXEPTION), pThreadingParams._refer);
							this.SignalTRtrAgentDetectionEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.DoRequestReboot:
						{
							TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentDoRequestRebootEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.GetEnableEasySupportState:
						{
                            TRtrAgentGetEasySupportStateEventArgs pEvent = new TRtrAgentGetEasySupportStateEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentGetEasySupportStateEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.GetHostEntries:
						{
							TRtrAgentGetHostEntriesCompletedEventArgs pEvent = new TRtrAgentGetHostEntriesCompletedEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac);
							this.SignalTRtrAgentGetHostEntriesCompletedEventHandler(this, pEvent);
							break;
						}
					case ThreadAction.StartSetEasySupportState:
						{
							TRtrAgentDoXXXEventArgs pEvent = new TRtrAgentDoXXXEventArgs(null, pThreadingParams._refer, pThreadingParams._RouterMac, string.Empty, true);
							this.SignalTRtrAgentSetEasySupportStateEventHandler(this, pEvent);
							break;
						}
						
					default:
						// Unknown action codes send nothing after an exception either.
						break;
				}
			}
			return;
		}

		protected void lStopThread(ThreadingParams threadingParams)
		{
			Thread pSendThread;
			// Only signals; it does not wait for or abort the old thread. lThreadFunc checks the
			// terminate event only during its 10 ms wait, so a thread already running its action
			// finishes it.
			if (null != threadingParams)
			{
				pSendThread = threadingParams._hSendThread;
				if (null != pSendThread)
				{
					// The event is set only for a live thread; either way the slot is cleared, so
					// a second stop does not signal again.
					if (true == pSendThread.IsAlive)
					{
						threadingParams._heventTerminateThread.Set();
					}
					// use this also to signal that the thread is not running
					// -->no element per proxy subscriber necessary.
					threadingParams._hSendThread = null;
				}
			}
			else
			{
				pSendThread = this._hSendThread;
				if (null != pSendThread)
				{
					if (true == pSendThread.IsAlive)
					{
						this._heventTerminateThread.Set();
					}
					this._hSendThread = null;
				}
			}
			return;
		}

		protected void lCreateThread(ThreadAction iFunc, ThreadingParams threadingParams)
		{
			context = SynchronizationContext.Current;

			// stop thread this MAC
			this.lStopThread(threadingParams);

			// iFunc must be set before Start, because lThreadFunc switches on it from the new
			// thread.
			threadingParams.iFunc = iFunc;
			Thread pThread = new Thread(this.lThreadFunc);
			threadingParams._hSendThread = pThread;
			// Background, so a worker still busy with a router does not keep the process alive.
			pThread.IsBackground = true;
			// For example, "TRtr CheckState #7 " followed by the MAC text; detection threads show
			// the empty MAC.
			threadingParams._hSendThread.Name = string.Format("TRtr {0} #{1} {2}", threadingParams.strName, threadingParams._refer, threadingParams._RouterMac.ToString());
			threadingParams._hSendThread.Start(threadingParams);
			return;
		}
		protected int errorHandler(Exception pEx)
		{
			int iRetVal;

			// Rethrows the exception only to pick a catch by its type, most specific first, and
			// logs it with that type's label.
			try
			{
				throw pEx;
			}
			catch (NullReferenceException pTmpEx)
			{
				Ouput.WriteLine(string.Format("TRtrM: NullReferenceException: {0}", pTmpEx.ToString()));
				iRetVal = 109; // Invalid ActionResult
			}
			catch (WebException pTmpEx)
			{
				Ouput.WriteLine(string.Format("TRtrM: WebException: {0}", pTmpEx.ToString()));
				iRetVal = 110; // break
			}
			catch (Exception pTmpEx)
			{
				Ouput.WriteLine(string.Format("TRtrM: Exception: {0}", pTmpEx.ToString()));
				iRetVal = 205; // Operation not supported
			}
			return iRetVal;
		}

		private ArrayList ListSSDP(string strGatewayIP,
									int Refer, int duration, bool traceOn)
		{
			// Returns null when the static event cannot be taken within 10 seconds or the search
			// reports failure; otherwise it returns the discoverer's list.
			ArrayList	retVal = null;

			// A local, so a search started at the same time on this manager cannot replace or clear it.
			SSDPDiscover pDiscover = new SSDPDiscover();

			if (m_AutoResetEvFindSSDP.WaitOne(10000, false))
			{
				try
				{
					// Reset keeps the event unsignaled for the whole search, so other searches
					// wait in WaitOne.
					m_AutoResetEvFindSSDP.Reset();
					if (pDiscover.FindSSDP(strGatewayIP, duration, traceOn))
					{
						retVal = pDiscover.GetSSDPDataCntList();
					}
				}
				finally
				{
					// finally releases the next waiting search even when FindSSDP throws.
					m_AutoResetEvFindSSDP.Set();
				}
			}
			return retVal;
		}

		private bool FindSSDP4Mac(string strGatewayIP,
								  int Refer, 
		                          MacAddress    mac,
									int duration, bool traceOn)
		{
			// Searches once and stops at the first answer whose MAC equals mac, ignoring the other
			// answers, unlike FindSSDP, which registers all of them. Returns true when the MAC
			// answered, even if its operator already had an agent.
			bool                retVal = false;
			ProxyOperator       pOps = null;
			SSDPDataCnt		    pDataCnt;
			int                 pos;
			string strGatewayIPAdd = null;
			ArrayList	        pList = ListSSDP(strGatewayIP, Refer, duration, traceOn);

			for (int i = 0; (null != pList) && (i < pList.Count); ++i)
			{
				pDataCnt = (SSDPDataCnt)pList[i];
				MacAddress tmpMac = new MacAddress(pDataCnt.m_strReceivedMACAddress);
				if ((((null == tmpMac) && (null == mac)) || 
					(tmpMac.Equals(mac)))
					)
				{
					if ((false == this.TryGetProxyOperator(mac, out pOps)) ||
						(null == pOps._TRtAgentTr64))
					{
						// An operator that a request made has no agent yet and gets it here; a new
						// operator is added to the dictionary only after its agent is initialized.
						bool bAddNecessary = false;
						if (null == pOps)
						{
							pOps = new ProxyOperator(mac);
							bAddNecessary = true;
						}

						pOps._TRtAgentTr64 = new RtRAgentTR64(this);
						pOps._TRtAgentTr64.Set_BreakEvent(this.m_heventBreak);

						pos = pDataCnt.m_pchIPwPort.IndexOf(":");
						if (pos != -1)
						{
							strGatewayIPAdd = pDataCnt.m_pchIPwPort.Substring(0, pos);
						}

						pOps._TRtAgentTr64.Init(pDataCnt.m_pchIPwPort, 
												pDataCnt.m_pchServices, 
												mac,
												strGatewayIPAdd,
												pDataCnt.m_strUSN,
												pDataCnt.m_devDescr);

						if (true == bAddNecessary)
						{
							// Another thread may have added an operator for this MAC meanwhile (a request's
							// has no agent yet): the indexer puts this one with its agent in its place.
							lock (this.m_lockProxyOperators)
							{
								this.m_listProxyOperators[mac] = pOps;
							}
						}
					}
					retVal = true;
					break; // exit for
				}
			}
			return retVal;
		}

		private RtRAgentTR64 GetAgent4Mac(MacAddress mac,
											string strGatewayIP,
											int Refer)
		{
			// Uses the cached agent first. Only a MAC without an operator or without an agent
			// costs an SSDP search, here with a duration of 10. Afterwards the agent is read back
			// from the dictionary, so null comes back when the MAC did not answer or the search
			// lock was not obtained in time.
			RtRAgentTR64      retVal = null;
			RtRAgentTR64      tmpVal = null;
			ProxyOperator       pOps = null;

			// get old agent
			if (this.TryGetProxyOperator(mac, out pOps))
			{
				tmpVal = pOps._TRtAgentTr64;
				if (null != tmpVal)
				{
					retVal = tmpVal;
					return retVal;
				}
			}

			// else get new agent (detect)
			if (false != this.FindSSDP4Mac(strGatewayIP, Refer, mac,10, Ouput.TraceOn))
			{
				if (true == this.TryGetProxyOperator(mac, out pOps))
				{
					retVal = pOps._TRtAgentTr64; 
				}
				else
				{
					retVal = null;
				}
			}
			return retVal;
		}



		private ArrayList ListSSDPEx(string strGatewayIP ,
										string adapterIP, 
										int Refer, int duration, bool traceOn)
		{
			// Same locking as ListSSDP, with the search bound to adapterIP.
			ArrayList		retVal = null;

			SSDPDiscover pDiscover = new SSDPDiscover();
			if (m_AutoResetEvFindSSDP.WaitOne(10000, false))
			{
				try
				{
					m_AutoResetEvFindSSDP.Reset();
					if (pDiscover.FindSSDPEx(strGatewayIP, adapterIP, duration, traceOn))
					{
						retVal = pDiscover.GetSSDPDataCntList();
					}
				}
				finally
				{
					m_AutoResetEvFindSSDP.Set();
				}
			}
			return retVal;
		}
		#region IDisposable Members

        /// <summary>
        /// Only the disposing path does any work; ae runs on every call with disposing set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ae();
            }
        }

        public void Dispose()
		{
			// get rid of managed resources
			// do not call Finalize
			Dispose(true);
			// No finalizer is declared in this class, so suppressing finalization only affects a
			// finalizer a subclass might declare.
			GC.SuppressFinalize(this);
        }

		#endregion
	}
}
