/*
 * Receives callbacks for the router agent. It writes debug text with its own prefix and passes the
 * three base callbacks (state change, priority change, alive) on to the handler's own methods. The
 * define here keeps the conditional DebugOut calls compiled in.
 */
#define EXTENDED_DEBUGOUT

using System;
using System.Diagnostics;
using App;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;

namespace MInfraIS2Agents
{
    public sealed class AgentRouterI2CallbackHandler : AgentBaseCallbackHandler<IAgentRouterI2Callback>,
        ICallbackHandler<IAgentRouterI2Callback>, ICallbackMgmt<IAgentRouterI2Callback>, IAgentBaseCallback,
        IAgentRouterI2Callback
    {
        public AgentRouterI2CallbackHandler(IAgentBaseMainProtected<IAgentRouterI2Callback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            DebugOut(str);
        }

        /// <summary>
        /// The output is the text of id 323, the info, the text of id 350, a newline and the
        /// exception's ToString.
        /// </summary>
        private void DebugOut(Exception ex, string info)
        {
            DebugOut(StringResources.GetString(323) + info + StringResources.GetString(350) + Environment.NewLine + ex);
        }

        /// <summary>
        /// If EXTENDED_DEBUGOUT is not defined, the compiler drops every call to this method along
        /// with the evaluation of its argument.
        /// </summary>
        [Conditional("EXTENDED_DEBUGOUT")]
        private void DebugOut(string strDebugOut)
        {
            OutputHelper.WriteLine(StringResources.GetString(371) + strDebugOut);
        }

        void IAgentBaseCallback.StateChanged(StateChange changeDescription)
        {
            StateChanged(changeDescription);
        }

        void IAgentBaseCallback.PrioChanged(PrioChange changeDescription)
        {
            PrioChanged(changeDescription);
        }

        void IAgentBaseCallback.IsAlive()
        {
            IsAlive();
        }
    }
}
