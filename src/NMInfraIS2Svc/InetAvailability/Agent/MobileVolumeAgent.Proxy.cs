using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using MInfraIS2Core;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The connection half of MobileVolumeAgent: the client of the in-process mobile volume agent
    /// (IAgentalvoZoVolume) for one mobile connection; its state changes come back as callbacks.
    /// </summary>
    sealed partial class MobileVolumeAgent
    {
        private IAgentalvoZoVolume prx_mobilevolume;
        private volatile bool m_disposing;
        private readonly string ctor_certificatepath;
        private StateChange lastStateChange;

        /// <summary>
        /// Connects to the hosted mobile volume agent and starts its volume scan for the
        /// connection; inpixurl overrides the volume service address.
        /// </summary>
        void IConnectionAgent.Connect(CMIOB_Connection connection, string inpixurl)
        {
            if (m_disposing || connection == null) return;
            if (m_prx_mobilevolume == null)
            {
                m_prx_mobilevolume = InProcFactory.CreateProxy<IAgentalvoZoVolume>(this);
                AgentReturn init = m_prx_mobilevolume.Init();
                LogDebug("init: " + init);
            }
            AgentReturn ret = m_prx_mobilevolume.StartalvoZoVolumeScan(new AgentPrio(1),
                connection.GetIdentifier4eConnectionType(), connection.eConnectionType, DateTime.Now, inpixurl);
            LogDebug("start scan: " + ret);
        }

        /// <summary> Ends the scan of the agent and closes the proxy. </summary>
        void IConnectionAgent.Disconnect()
        {
            IAgentalvoZoVolume prx = m_prx_mobilevolume;
            if (prx == null) return;
            try
            {
                prx.Cleanup();
            }
            catch (Exception ex)
            {
                LogError("cleanup failed: " + ex.Message);
            }
            m_prx_mobilevolume = null;
        }

        /// <summary> Asks the agent to read the volume anew (forceReload: even when it is not due). </summary>
        void IConnectionAgent.SendMessage(string reason, bool async)
        {
            LogDebug("refresh: " + reason);
            IAgentalvoZoVolume prx = m_prx_mobilevolume;
            if (prx != null && !m_disposing) prx.ForceRefresh(null, !async);
        }

        /// <summary> The last state the agent told, or asked from it. </summary>
        StateChange IConnectionAgent.GetStateChange()
        {
            StateChange sc = lastStateChange;
            IAgentalvoZoVolume prx = m_prx_mobilevolume;
            if (sc == null && prx != null) sc = prx.GetState();
            return sc;
        }

        public void StateChanged(StateChange args)
        {
            if (m_disposing) return;
            lastStateChange = args;
            LogDebug("state " + (args == null ? "-" : args.actState.ToString()));
        }

        public void PrioChanged(PrioChange args)
        {
            LogDebug("prio " + (args == null || args.actPrio == null ? "-" : args.actPrio.Prio.ToString()));
        }

        public void IsAlive()
        {
            LogDebug("alive");
        }

        private void LogDebug(string msg)
        {
            OutputHelper.WriteLine("<MobileVolumeAgent> " + msg);
        }

        private void LogError(string msg)
        {
            OutputHelper.WriteLine("<MobileVolumeAgent> error: " + msg);
        }
    }
}
