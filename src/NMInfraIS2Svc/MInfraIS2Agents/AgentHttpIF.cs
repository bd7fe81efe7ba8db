/*
 * Exposes the HTTP agent as a WCF service with one instance per client session. Each instance owns
 * one HttpWorker built at construction. Init, Cleanup, Pause, Resume and Abort first run the
 * matching base Check method, return its code unchanged if it is not OK, and otherwise hand the
 * work to the worker. The two page requests store the remote address for debug output, pass a
 * start check that lets a busy agent through, and start the worker. Results are read back later
 * with the Get methods, which call the worker directly. OnDispose disposes the worker and drops
 * it.
 */
using System.Linq;

using Fendavel.MInfraIS2;
using System.ServiceModel;
using System.Net;
using DeviceDetection;

namespace MInfraIS2Agents
{
    /// <summary>
    /// PerSession gives each client session its own AgentHttpIF and so its own HttpWorker and
    /// results. IncludeExceptionDetailInFaults sends exception details to the client inside faults.
    /// </summary>
    [ServiceBehavior(Namespace = "HttpAgent",
                     InstanceContextMode = InstanceContextMode.PerSession,
                     IncludeExceptionDetailInFaults = true)]
    public sealed class AgentHttpIF : AgentBase<IAgentHttp, IAgentHttpCallback>, IAgentHttp
    {
        private HttpWorker protRunner;
        private string remPing;

        public AgentHttpIF()
            : base(AgentType.IAgentHttp, false)
        {
            // The base constructor has already run here, so the worker's calls back into this
            // agent find it set up. remPing starts empty until the first page request sets it.
            protRunner = new HttpWorker(this);
            remPing = string.Empty;
        }

        protected override ICallbackHandler<IAgentHttpCallback> CreateCallbackInstance()
        {
            // One handler per agent, built with this agent so it can read the session id.
            return new AgentHttpCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            AgentState asta = base.GetState().actState;

            // Only a non-Idle state is logged, and only when DEBUGOUT is defined.
            if (asta != AgentState.Idle) XDebugOut("Dispose in state: " + asta.ToString());

            // The null check plus the null assignment below make a second OnDispose skip the
            // worker.
            if (protRunner != null) protRunner.Dispose();

            remPing = null;
            protRunner = null;

        }

        /***************************************************************************************
        * methods to be implemented from IAgentIF
        */

        public AgentReturn Init()
        {
            AgentReturn ret;

            // Same gate in each lifecycle method: a non-OK check code goes back to the caller and
            // the worker is not touched.
            if ((ret = base.CheckInit()) != AgentReturn.OK) return ret;

            // AddCallback runs on Init, ChangePrio, GetFootprintTable and both page starts.
            // Cleanup, Pause, Resume, Abort and the result getters do not call it.
            base.AddCallback();

            // initialize protocol runner
            protRunner.Init();

            // Once the check passes, Init always answers OK; nothing from the worker's Init is
            // passed back.
            return AgentReturn.OK;
        }

        public AgentReturn Cleanup()
        {
            AgentReturn ret;

            if ((ret = base.CheckCleanup()) != AgentReturn.OK) return ret;

            return protRunner.Cleanup();
        }

        public AgentReturn Pause()
        {
            AgentReturn ret;

            if ((ret = base.CheckPause()) != AgentReturn.OK) return ret;

            return protRunner.PauseAgent();
        }

        public AgentReturn Resume()
        {
            AgentReturn ret;

            if ((ret = base.CheckResume()) != AgentReturn.OK) return ret;

            return protRunner.ResumeAgent();
        }

        public AgentReturn Abort()
        {
            AgentReturn ret;

            if ((ret = base.CheckAbort()) != AgentReturn.OK) return ret;

            return protRunner.AbortAgent();
        }

        /// <summary>
        /// Hides the base ChangePrio with new and runs no Check gate before reaching the worker.
        /// </summary>
        public new void ChangePrio(AgentPrio prio)
        {
            base.AddCallback();

            protRunner.ChangePrio(prio);
        }

        public Footprint GetFootprintTable(int label)
        {
            base.AddCallback();

            return protRunner.GetFootprintTable(label);
        }

        /***************************************************************************************
        * methods to be implemented from IAgentHttp
        */

        AgentReturn IAgentHttp.StartGetMainPage(IPAddress remAddr)
        {
            // Set before the check, so debug lines carry this address even when the request is
            // refused.
            remPing = remAddr.ToString();
            AgentReturn ret;

            // A busy agent is left to the worker, which answers NotPossible until the thread of the
            // last request has ended (callers retry on that); the agent reads TaskRunning until the
            // thread has told its result.
            if ((ret = CheckStartXXX()) != AgentReturn.OK && base.GetState().actState != AgentState.TaskRunning) return ret;

            base.AddCallback();

            return protRunner.MainPageRequest(remAddr);
        }

        public Fendavel.MInfraIS2.Http.MainPageResult GetMainPageResult()
        {
            return protRunner.GetMainPageResult();
        }

        AgentReturn IAgentHttp.StartGetSpecialPage(IPAddress remAddr, Fendavel.MInfraIS2.Info.HTTPSpecialDetectType dtype)
        {
            remPing = remAddr.ToString();
            AgentReturn ret;

            // The same gate as the main page request. A failed check while Idle returns its code,
            // but a failed check while TaskRunning still reaches the worker.
            if ((ret = CheckStartXXX()) != AgentReturn.OK && base.GetState().actState != AgentState.TaskRunning) return ret;

            base.AddCallback();

            return protRunner.SpecialPageRequest(remAddr, dtype);
        }

        public Fendavel.MInfraIS2.Http.HTTPSpecialDevice GetSpecialDevicePageResult()
        {
            // Passes straight through to the worker without a check or AddCallback, so it can be
            // read in any agent state.
            return protRunner.GetSpecialPageResult();
        }

        /***************************************************************************************
        * local methods
        */

        [System.Diagnostics.Conditional("DEBUGOUT")]
        private new void XDebugOut(string str)
        {
            // Lines look like "session[address]: text". Before any page request remPing is empty,
            // so session S1 prints "S1[]: text".
            Fendavel.MSystemHlp.OutputHelper.WriteLine(string.Format("{0}[{1}]: {2}", base.GetShortSessionID(), remPing, str));
        }

        /***************************************************************************************
        * methods from IAgentBase
        */

        void IAgentBase.EnableTracing()
        {
            // The explicit interface members send IAgentBase calls to the base implementations.
            base.EnableTracing();
        }

        CapabilitiesFlags IAgentBase.GetCapabilities()
        {
            return base.GetCapabilities();
        }

    }
}
