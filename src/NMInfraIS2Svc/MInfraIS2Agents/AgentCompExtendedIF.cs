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
    public sealed class AgentCompExtendedIF : ScanContextAgent<IAgentCompExtended, IAgentCompExtendedCallback>, IAgentCompExtended
    {
        /// <summary>
        /// Owned by this agent (ScanContextAgent); null once the agent is disposed.
        /// </summary>
        private CompExtendedScanContext MainScanner { get { return this.GetScanContext<CompExtendedScanContext>(); } }

        /// <summary>
        /// Used by WCF to create the agent of a session.
        /// </summary>
        public AgentCompExtendedIF() : base(AgentType.IAgentCompExtended)
        {
            this.SetScanContext(new CompExtendedScanContext(this));
        }

        #region Overrides

        protected override ICallbackHandler<IAgentCompExtendedCallback> CreateCallbackInstance()
        {
            return new AgentCompExtendedCallbackHandler(this);
        }

        public override Footprint GetFootprintTable(int label)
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

        protected override void HandleException(Exception exc, string method)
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
