/*
 * Serves router-agent requests over WCF. Each AgentRouterIF creates its own RouterAgentCore and
 * passes most operations on to it. Most entry points first run a state check from the base class,
 * return any result other than OK unchanged, and register the caller's callback before forwarding
 * to the matching Impl_ method. Exceptions are logged through ExcC and rethrown. GetAlive is the
 * exception: it reports Dead instead of throwing. OnDispose disposes the core and clears the
 * reference, and GetAlive then falls back to the base class.
 */
#define EXTENDED_DEBUGOUT

using System;
using System.Diagnostics;
using System.Net.Mime;
using System.Runtime.Remoting.Channels;
using System.ServiceModel;
using System.Text;
using System.Timers;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;

using Fendavel.RtrAgent;

using AgentSessions;

namespace MInfraIS2Agents
{
	/// <summary>
	/// With PerSession, WCF keeps one instance for each client session, so each session has its own
	/// RouterAgentCore and its state.
	/// </summary>
	[ServiceBehavior(Namespace="MInfraIS2AgentsBH", InstanceContextMode=InstanceContextMode.PerSession)]
	public sealed class AgentRouterIF : AgentBase<IAgentRouter, IAgentRouterCallback>, IAgentBase, IAgentRouter
	{

		#region fields
		private RouterAgentCore m_CAgentRouter_ImplP;
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public AgentRouterIF()
			: base(AgentType.IAgentRouter, false)
		{
			// The core's constructor calls back into this object to get the session ID and
			// callback and to set capabilities and the abort timeout, so the base constructor must
			// have run before this line.
			m_CAgentRouter_ImplP = new RouterAgentCore(this);
		}
		#endregion constructor

		#region overrides
		/// <summary>
		/// Overridden to create the proper callback handler.
		/// </summary>
		/// <returns>An appropriate callback handler</returns>
		protected override ICallbackHandler<IAgentRouterCallback> CreateCallbackInstance()
		{
			// The handler is bound to this agent, so its base-class StateChanged, PrioChanged and
			// IsAlive calls concern this session.
			return new AgentRouterCallbackHandler(this);
		}
		/// <summary>
		/// Overridden to do some cleanup.
		/// </summary>
		protected override void OnDispose()
		{
			// shutdown RtrAgent
			AgentState state = GetState().actState;
			// The state is only traced here. It does not change how cleanup proceeds.
			if (AgentState.NotInit != state) 
			{
				DebugOut(StringResources.GetString(1) + state.ToString());
			}

			// The null check and the reset below let OnDispose run more than once without
			// disposing the core twice.
			if (null != m_CAgentRouter_ImplP)
			{
				m_CAgentRouter_ImplP.Dispose();
			}
			m_CAgentRouter_ImplP = null;
		}
		#endregion overrides

		#region methods

		#region exceptions
		/// <summary>
		/// The general exception handling
		/// </summary>
		/// <param name="ex">The exception</param>
		/// <param name="location">The locaction where the exception occured</param>
		private void ExcC(Exception ex, string location)
		{
			// The whole message is the argument to DebugOut, so it is built only while
			// EXTENDED_DEBUGOUT is defined.
			DebugOut(StringResources.GetString(378) + location.ToString() + StringResources.GetString(405) + Environment.NewLine + 
				ex.ToString());
		}
		#endregion exceptions

		#region DebugOut
		/// <summary>
		/// The trace output
		/// </summary>
		/// <param name="s">The trace string</param>
		[Conditional("EXTENDED_DEBUGOUT")]
		private void DebugOut(string s)
		{
			// Because of the Conditional attribute, calls to this method, and the evaluation of
			// their arguments, are compiled only while EXTENDED_DEBUGOUT is defined, as it is at
			// the top of this file.
			OutputHelper.WriteLine(StringResources.GetString(412) + GetShortSessionID() + StringResources.GetString(421) + s);
		}
		#endregion DebugOut

		#region IAgentRouter Members

		public void ChangePrio(Fendavel.MInfraIS2.AgentPrio prio)
		{
			// Unlike most other operations, ChangePrio runs no base-class state check before
			// forwarding.
			this.AddCallback();

			try
			{
				this.m_CAgentRouter_ImplP.Impl_ChangePrio(prio);
			}
			catch (Exception ex) 
			{
				this.ExcC(ex, StringResources.GetString(42));
				// A bare throw rethrows with the original stack trace after logging.
				throw;
			}
		}

		public Fendavel.MInfraIS2.Footprint GetFootprintTable(int label)
		{
			this.AddCallback();

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_GetFootprintTable(label);
			}
			catch (Exception ex)
			{
				this.ExcC(ex, StringResources.GetString(63));
				throw;
			}
		}

		Fendavel.MInfraIS2.AgentReturn IAgentRouter.StartRouterScanning(Fendavel.MInfraIS2.AgentPrio prio, string username, string password, System.Guid persistenceFileGUID)
		{
			// A rejected start returns before AddCallback, so no callback is registered for it.
			AgentReturn ret = this.CheckStartXXX();
			if (AgentReturn.OK != ret)
				return ret;

			this.AddCallback();

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_StartRouterScanning(prio, username, password, persistenceFileGUID);
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(174));
				throw;
			}
		}

		Fendavel.MInfraIS2.AgentReturn IAgentRouter.GetExtData()
		{
			// Uses the same CheckPause test as Pause and the other query operations.
			AgentReturn ret = this.CheckPause();

			if (AgentReturn.OK != ret)
				return ret;

			this.AddCallback();

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_GetExtData();
			}
			catch (Exception ex)
			{
				this.ExcC(ex, StringResources.GetString(213));
				throw;
			}
		}

		Fendavel.MInfraIS2.AgentReturn IAgentRouter.GetDeviceInfoData()
		{
			AgentReturn ret = this.CheckPause();
			if (AgentReturn.OK != ret)
				return ret;

			this.AddCallback();

			try
			{
				return m_CAgentRouter_ImplP.Impl_GetDeviceInfoData();
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(234));
				throw;
			}
		}

		Fendavel.MInfraIS2.AgentReturn IAgentRouter.GetHostList()
		{
			AgentReturn ret = this.CheckPause();
			if (AgentReturn.OK != ret) {
				return ret;
			}

			this.AddCallback();

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_GetHostList();
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(269));
				throw;
			}
		}

		Fendavel.MInfraIS2.AgentReturn IAgentRouter.GetEasySupportState()
		{
			AgentReturn ret = this.CheckPause();
			if (AgentReturn.OK != ret)
				return ret;

			this.AddCallback();

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_GetEasySupportState();
			}
			catch (Exception ex) 
			{
				this.ExcC(ex, StringResources.GetString(292));
				throw;
			}
		}

		Fendavel.MInfraIS2.AgentReturn IAgentRouter.SetTransferRateScanning(bool flag)
		{
			AgentReturn ret = this.CheckPause();
			if (AgentReturn.OK != ret)
				return ret;

			this.AddCallback();

			try
			{
				// The interface method SetTransferRateScanning maps to Impl_TransferRateScanning.
				return this.m_CAgentRouter_ImplP.Impl_TransferRateScanning(flag);
			}
			catch (Exception ex) 
			{
				this.ExcC(ex, StringResources.GetString(331));
				throw;
			}
		}
		#endregion

		#region IAgentBase Members
		/// <summary>
		/// Overridden to handle the case with inner AgentImpl if available
		/// </summary>
		public override StateChange GetAlive(bool WithCallback)
		{
			StateChange sChange = null;
			try
			{
				// After OnDispose has cleared the core, the base-class liveness answer is used
				// instead.
				if (null != this.m_CAgentRouter_ImplP)
					sChange = this.m_CAgentRouter_ImplP.Impl_GetAlive(WithCallback);
				else
					sChange = base.GetAlive(WithCallback);
			}
			catch (Exception ex)
			{
				// A failure while querying liveness is reported as Dead instead of being
				// thrown, so callers polling liveness always get a StateChange.
				this.ExcC(ex, StringResources.GetString(157));
				sChange = new StateChange();
				sChange.actState = AgentState.Dead;
			}
			return sChange;
		}
		/// <summary>
		/// Forwards to the AgentImpl instance
		/// </summary>
		public AgentReturn Init()
		{
			// Only Init and StartRouterScanning register a callback after their checks. Cleanup,
			// Pause, Resume and Abort forward without AddCallback.
			AgentReturn ret = this.CheckInit();
			if (AgentReturn.OK != ret)
				return ret;

			this.AddCallback();

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_Init();
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(98));
				throw;
			}
		}
		/// <summary>
		/// Forwards to the AgentImpl instance
		/// </summary>
		public AgentReturn Cleanup()
		{
			AgentReturn ret = this.CheckCleanup();
			if (AgentReturn.OK != ret)
				return ret;

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_Cleanup();
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(107));
				throw;
			}
		}
		/// <summary>
		/// Forwards to the AgentImpl instance
		/// </summary>
		public AgentReturn Pause()
		{
			AgentReturn ret = this.CheckPause();
			if (AgentReturn.OK != ret)
				return ret;

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_Pause();
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(122));
				throw;
			}
		}
		/// <summary>
		/// Forwards to the AgentImpl instance
		/// </summary>
		public AgentReturn Resume()
		{
			AgentReturn ret = this.CheckResume();
			if (AgentReturn.OK != ret)
				return ret;

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_Resume();
			}
			catch (Exception ex) {
				this.ExcC(ex, StringResources.GetString(133));
				throw;
			}
		}
		/// <summary>
		/// Forwards to the AgentImpl instance
		/// </summary>
		public AgentReturn Abort()
		{
			AgentReturn ret = this.CheckAbort();
			if (AgentReturn.OK != ret)
				return ret;

			try
			{
				return this.m_CAgentRouter_ImplP.Impl_Abort();
			}
			catch (Exception ex) 
			{
				this.ExcC(ex, StringResources.GetString(146));
				throw;
			}
		}

		/// <summary>
		/// These explicit interface implementations pass straight to the base class and add no
		/// check or logging.
		/// </summary>
		void IAgentBase.EnableTracing()
		{
			base.EnableTracing();
		}

		CapabilitiesFlags IAgentBase.GetCapabilities()
		{
			return base.GetCapabilities();
		}
		#endregion IAgentBase Members
		#endregion methods


	}
}
