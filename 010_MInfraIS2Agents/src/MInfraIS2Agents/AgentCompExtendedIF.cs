using System;
using System.Diagnostics;
using System.ServiceModel;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The shares and drives agent (IAgentCompExtended): keeps the local computer's shares and
    /// drives up to date in its CMIOB_ComputerExtended, through the worker CompExtendedScanContext.
    /// </summary>
    [ServiceBehavior(
        Namespace = "MInfraIS2AgentsBH",
        InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentCompExtendedIF : AgentBase<IAgentCompExtended, IAgentCompExtendedCallback>, IAgentCompExtended
    {
        /// <summary>
        /// Owned by this agent; OnDispose disposes it and sets it to null.
        /// </summary>
        private CompExtendedScanContext MainScanner;

        /// <summary>
        /// Used by WCF to create the agent of a session.
        /// </summary>
        public AgentCompExtendedIF() : base(AgentType.IAgentCompExtended, false)
        {
            this.MainScanner = new CompExtendedScanContext(this);
        }

        #region Overrides

        protected override ICallbackHandler<IAgentCompExtendedCallback> CreateCallbackInstance()
        {
            return new AgentCompExtendedCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            var tScnCtxt = this.MainScanner;
            if (tScnCtxt != null)
                tScnCtxt.Dispose();
            this.MainScanner = null;
        }

        public override StateChange GetAlive(bool WithCallback)
        {
            StateChange tStateChange = base.GetAlive(WithCallback);
            var tScnCtxt = this.MainScanner;
            if (tScnCtxt != null)
                tStateChange = tScnCtxt.GetAlive(tStateChange);
            return tStateChange;
        }

        #endregion

        #region IAgentBase

        public AgentReturn Init()
        {
            AgentReturn tRet = this.CheckInit();
            if (tRet != AgentReturn.OK)
                return tRet;
            this.AddCallback();
            try
            {
                return this.MainScanner.Init();
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "Init");
                throw;
            }
        }

        public AgentReturn Cleanup()
        {
            AgentReturn tRet = this.CheckCleanup();
            if (tRet != AgentReturn.OK)
                return tRet;
            try
            {
                return this.MainScanner.Cleanup();
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "Cleanup");
                throw;
            }
        }

        public AgentReturn Pause()
        {
            AgentReturn tRet = this.CheckPause();
            if (tRet != AgentReturn.OK)
                return tRet;
            try
            {
                return this.MainScanner.Pause();
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "Pause");
                throw;
            }
        }

        public AgentReturn Resume()
        {
            AgentReturn tRet = this.CheckResume();
            if (tRet != AgentReturn.OK)
                return tRet;
            try
            {
                return this.MainScanner.Resume();
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "Resume");
                throw;
            }
        }

        public AgentReturn Abort()
        {
            AgentReturn tRet = this.CheckAbort();
            if (tRet != AgentReturn.OK)
                return tRet;
            try
            {
                return this.MainScanner.Abort();
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "Abort");
                throw;
            }
        }

        public void ChangePrio(AgentPrio prio)
        {
            this.AddCallback();
            this.MainScanner.ChangePrio(prio);
        }

        public Footprint GetFootprintTable(int label)
        {
            this.AddCallback();
            return this.MainScanner.GetFootprintTable(label);
        }

        #endregion

        #region IAgentCompExtended

        /// <summary>
        /// Starts watching (from Idle): shares and drives are read at once, then every
        /// TimerIntervall milliseconds (CompExtendedScanContext.DefaultInterval when not above 0)
        /// and on the Force calls; Finished is called back after each refresh.
        /// </summary>
        public AgentReturn StartWatching(int TimerIntervall)
        {
            AgentReturn tRet = this.CheckStartXXX();
            if (tRet != AgentReturn.OK)
                return tRet;
            this.AddCallback();
            try
            {
                return this.MainScanner.StartWatching(TimerIntervall);
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "StartWatching");
                throw;
            }
        }

        /// <summary>Reads the shares now; ignored while the agent does not watch.</summary>
        public void ForceShareListRefresh()
        {
            this.MainScanner.ForceListRefresh(true, false);
        }

        /// <summary>Reads the drives now; ignored while the agent does not watch.</summary>
        public void ForceDrivesListRefresh()
        {
            this.MainScanner.ForceListRefresh(false, true);
        }

        #endregion

        private void HandleException(Exception exc, string method)
        {
            this.Trace("shares and drives agent " + method + " failed:" + Environment.NewLine + exc);
        }

        [Conditional("DEBUGOUT")]
        private void Trace(string str)
        {
            MTraceBase.Trace("[CompExtended]" + this.GetShortSessionID() + " " + str);
        }
    }
}
