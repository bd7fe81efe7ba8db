using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The RAS agent (IAgentRas): watches the dial-up entries of the phone books it is given (user →
    /// phone book path, plus the all-users phone book) and the active RAS connections, through the
    /// worker RasScanContext; entries go to CMIOB_RASEntry, connection states to CMIOB_Connection.
    /// </summary>
    [ServiceBehavior(
        Namespace = "MInfraIS2AgentsBH",
        InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentRasIF : ScanContextAgent<IAgentRas, IAgentRasCallback>, IAgentRas
    {
        /// <summary>
        /// Owned by this agent (ScanContextAgent); null once the agent is disposed.
        /// </summary>
        private RasScanContext MainScanner { get { return this.GetScanContext<RasScanContext>(); } }

        /// <summary>
        /// Used by WCF to create the agent of a session.
        /// </summary>
        public AgentRasIF() : base(AgentType.IAgentRas)
        {
            this.SetScanContext(new RasScanContext(this));
        }

        #region Overrides

        protected override ICallbackHandler<IAgentRasCallback> CreateCallbackInstance()
        {
            return new AgentRasCallbackHandler(this);
        }

        public override Footprint GetFootprintTable(int label)
        {
            this.AddCallback();
            return this.MainScanner.GetFootprintTable(label);
        }

        #endregion

        #region IAgentRas

        /// <summary>
        /// Starts watching (from Idle): the phone books are read at once, then every
        /// RasScanContext.RefreshInterval and on ForceRefresh. Entries whose custom dial DLL is one
        /// of the given ones are dialed through Windows and that DLL.
        /// </summary>
        public AgentReturn StartRasScan(AgentPrio prio, Dictionary<string, string> phonebookList, string[] customDllPathsTOSw, string customDllPathTOSwAD)
        {
            AgentReturn tRet = this.CheckStartXXX();
            if (tRet != AgentReturn.OK)
                return tRet;
            this.AddCallback();
            try
            {
                return this.MainScanner.StartRasScan(prio, phonebookList, customDllPathsTOSw, customDllPathTOSwAD);
            }
            catch (Exception exc)
            {
                this.HandleException(exc, "StartRasScan");
                throw;
            }
        }

        public AgentReturn SetPhonebookList(Dictionary<string, string> phonebookList)
        {
            return this.MainScanner.SetPhonebookList(phonebookList);
        }

        public AgentReturn AddPhonebook(string user, string phonebook)
        {
            return this.MainScanner.AddPhonebook(user, phonebook);
        }

        public AgentReturn RemovePhonebook(string user, string phonebook)
        {
            return this.MainScanner.RemovePhonebook(user, phonebook);
        }

        /// <summary>
        /// Reads the entry of that name (all entries when empty) and the connections now; ignored
        /// while the agent does not watch.
        /// </summary>
        public void ForceRefresh(string RasEntryName)
        {
            this.MainScanner.ForceRefresh(RasEntryName);
        }

        #endregion

        protected override void HandleException(Exception exc, string method)
        {
            this.Trace("RAS agent " + method + " failed:" + Environment.NewLine + exc);
        }

        [Conditional("DEBUGOUT")]
        private void Trace(string str)
        {
            MTraceBase.Trace("[RAS]" + this.GetShortSessionID() + " " + str);
        }
    }
}
