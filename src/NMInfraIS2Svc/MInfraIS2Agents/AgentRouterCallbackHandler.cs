#define EXTENDED_DEBUGOUT

using System;
using System.Diagnostics;
using System.Text;

using MInfraIS2Agents;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;

using AgentSessions;

namespace MInfraIS2Agents
{
	/// <summary>
	/// Explicit interface members forward to the base handler, which delivers state, priority and
	/// liveness notifications to the calling agent's client.
	/// </summary>
	public sealed class AgentRouterCallbackHandler : AgentBaseCallbackHandler<IAgentRouterCallback>, IAgentBaseCallback, IAgentRouterCallback
	{
	#region constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="callingAgent">The calling agent</param>
		public AgentRouterCallbackHandler(IAgentBaseMainProtected<IAgentRouterCallback> callingAgent)
			: base(callingAgent)
		{
		}
	#endregion

	#region methods

		#region DebugOut
		/// <summary>
		/// The trace output
		/// </summary>
		/// <param name="str">The trace string</param>
		public override void SignalDebugOut(string str)
		{
			_DebugOut(str);
		}
		/// <summary>
		/// The exceptional trace output
		/// </summary>
		/// <param name="ex">The exceptional object</param>
		/// <param name="location">The location</param>
		private void _DebugOut(Exception ex, string location)
		{
			// This overload builds its text with the same resource pieces as the agent's ExcC, so
			// exception traces from both classes share one layout.
			_DebugOut(StringResources.GetString(378) + location.ToString() + StringResources.GetString(405) + Environment.NewLine +
				ex.ToString());
		}
		/// <summary>
		/// The trace output
		/// </summary>
		/// <param name="str">The trace string</param>
		[Conditional("EXTENDED_DEBUGOUT")]
		private void _DebugOut(string str)
		{
			// Marked Conditional, so calls disappear when EXTENDED_DEBUGOUT is not defined;
			// SignalDebugOut then does nothing.
			OutputHelper.WriteLine(StringResources.GetString(424) + str);
		}
		#endregion DebugOut

		#region IAgentBaseCallback Members
		void IAgentBaseCallback.StateChanged(StateChange state)
		{
			base.StateChanged(state);
		}

		void IAgentBaseCallback.PrioChanged(PrioChange prio)
		{
			base.PrioChanged(prio);
		}

		void IAgentBaseCallback.IsAlive()
		{
			base.IsAlive();
		}
		#endregion IAgentBaseCallback Members

	#endregion

	}
}
