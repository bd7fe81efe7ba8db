/*
 * Forwards HTTP agent events to every callback in MyCallbacks, one call per callback with the same
 * argument. The base-callback events StateChanged, PrioChanged and IsAlive go to the base class
 * through explicit interface members. Debug text is traced with the session id in front, and only
 * in builds that define DEBUGOUT.
 */
using System.Diagnostics;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;

namespace MInfraIS2Agents
{
    public sealed class AgentHttpCallbackHandler : MInfraIS2Agents.AgentBaseCallbackHandler<IAgentHttpCallback>, IAgentHttpCallback
    {
        private string shortSession;

        public AgentHttpCallbackHandler(MInfraIS2Agents.IAgentBaseMainProtected<IAgentHttpCallback> callingAgent)
            : base(callingAgent)
        {
            // Cached at construction so each trace line can carry the session id without asking
            // the agent again.
            shortSession = callingAgent.GetShortSessionID();
        }

        public override void SignalDebugOut(string str)
        {
            // xDebugOut is marked Conditional, so this call disappears unless DEBUGOUT is defined
            // and SignalDebugOut then does nothing.
            xDebugOut(str);
        }

        /***************************************************************************************
        * main callbacks of interface IAgentHttpCallback
        */

        public void MainPageFinished(Fendavel.MInfraIS2.Http.MainPageResult res)
        {
            MyCallbacks.ForEach(delegate (IAgentHttpCallback cb)
            {
                // The same result object goes to each registered callback in the list's order.
                cb.MainPageFinished(res);
            });
        }

        public void SpecialPageFinished(Fendavel.MInfraIS2.Http.HTTPSpecialDevice res, HTTPSpecialDetectType detectionType)
        {
            MyCallbacks.ForEach(delegate (IAgentHttpCallback cb)
            {
                // The detection type is passed through unchanged, so each listener learns which
                // detection the result belongs to.
                cb.SpecialPageFinished(res, detectionType);
            });
        }

        /***************************************************************************************
        * local methods
        */

        [Conditional("DEBUGOUT")]
        private void xDebugOut(string str)
        {
            // The {0,4} format right-aligns the session id in four characters: session "7" and
            // text "go" give "   7> go".
            MTraceBase.Trace(string.Format("{0,4}> {1}", shortSession, str));
        }

        /***************************************************************************************
        * methods of interfaces IAgentBaseCallback
        */

        void IAgentBaseCallback.StateChanged(StateChange lastState)
        {
            // Explicit implementation, so this path is only reachable through an
            // IAgentBaseCallback reference; it runs the base handler.
            base.StateChanged(lastState);
        }

        void IAgentBaseCallback.PrioChanged(PrioChange param)
        {
            base.PrioChanged(param);
        }

        void IAgentBaseCallback.IsAlive()
        {
            base.IsAlive();
        }
    }
}
