using System;
using System.ServiceModel;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// IP/MAC agent: scans the network of one adapter periodically and reports the hosts found, as
    /// CMIOB_IPMac objects of the object database and as one IPMacResult per scan. The work is done
    /// by the encapsulated IPMacWorker.
    /// </summary>
    /// <seealso cref="IAgentIPMac"/>
    [ServiceBehavior(
        Namespace = "MInfraIS2AgentsBH",
        InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentIPMacIF
        : AgentBase<IAgentIPMac, IAgentIPMacCallback>
        , IAgentIPMac
    {
        /// <summary>
        /// Created with the agent, so every service method finds it; only OnDispose clears it.
        /// </summary>
        private IPMacWorker _IPMacWC;

        public AgentIPMacIF()
            : base(AgentType.IAgentIPMac, false)
        {
            _IPMacWC = new IPMacWorker(this);
        }

        protected override ICallbackHandler<IAgentIPMacCallback> CreateCallbackInstance()
        {
            return new AgentIPMacCallbackHandler(this);
        }

        /// <summary>
        /// Stops a running scan and releases the worker's agents and database connection.
        /// </summary>
        protected override void OnDispose()
        {
            IPMacWorker worker = _IPMacWC;
            _IPMacWC = null;
            if (worker != null)
            {
                worker.Dispose();
            }
        }

        #region IAgentIPMac Member

        public AgentReturn Init()
        {
            AgentReturn ret = CheckInit();
            if (ret != AgentReturn.OK)
            {
                return ret;
            }
            AddCallback();
            try
            {
                return _IPMacWC.Init();
            }
            catch (Exception ex)
            {
                LogException(ex, "Init");
                throw;
            }
        }

        /// <summary>
        /// Starts the periodic scan of the adapter; OK means the scan thread runs, its results
        /// come through IPMacResult.
        /// </summary>
        public AgentReturn StartScan(string AdapterDeviceID, int TimerIntervall, string clientDataRootPath)
        {
            AgentReturn ret = CheckStartXXX();
            if (ret != AgentReturn.OK)
            {
                return ret;
            }
            AddCallback();
            try
            {
                return _IPMacWC.StartScan(AdapterDeviceID, TimerIntervall, clientDataRootPath);
            }
            catch (Exception ex)
            {
                LogException(ex, "StartScan");
                throw;
            }
        }

        public AgentReturn Abort()
        {
            AgentReturn ret = CheckAbort();
            return ret != AgentReturn.OK ? ret : _IPMacWC.Abort();
        }

        public AgentReturn Pause()
        {
            AgentReturn ret = CheckPause();
            return ret != AgentReturn.OK ? ret : _IPMacWC.Pause();
        }

        public AgentReturn Resume()
        {
            AgentReturn ret = CheckResume();
            return ret != AgentReturn.OK ? ret : _IPMacWC.Resume();
        }

        public AgentReturn Cleanup()
        {
            AgentReturn ret = CheckCleanup();
            return ret != AgentReturn.OK ? ret : _IPMacWC.Cleanup();
        }

        public void ChangePrio(AgentPrio prio)
        {
            AddCallback();
            _IPMacWC.ChangePrio(prio);
        }

        public Footprint GetFootprintTable(int label)
        {
            AddCallback();
            return _IPMacWC.GetFootprintTable(label);
        }

        #endregion

        /// <summary>
        /// Traces the failed call with the short session id; the caller rethrows.
        /// </summary>
        private void LogException(Exception ex, string caption)
        {
            OutputHelper.WriteLine("{" + GetShortSessionID() + "} IPMac " + caption + ": " + ex);
        }
    }
}
