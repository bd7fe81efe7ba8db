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
    public sealed class AgentRasIF : AgentBase<IAgentRas, IAgentRasCallback>, IAgentRas
    {
        /// <summary>
        /// Owned by this agent; OnDispose disposes it and sets it to null.
        /// </summary>
        private RasScanContext MainScanner;

        /// <summary>
        /// Used by WCF to create the agent of a session.
        /// </summary>
        public AgentRasIF() : base(AgentType.IAgentRas, false)
        {
            this.MainScanner = new RasScanContext(this);
        }

        #region Overrides

        protected override ICallbackHandler<IAgentRasCallback> CreateCallbackInstance()
        {
            return new AgentRasCallbackHandler(this);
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

        private void HandleException(Exception exc, string method)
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
