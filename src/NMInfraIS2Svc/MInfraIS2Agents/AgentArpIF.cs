/*
 * Exposes the ARP agent as a per-session WCF service, so each client session gets its own
 * instance. The constructor builds an ArpAgent worker and passes itself in as that worker's base
 * agent. IAgentArp calls are forwarded to the worker inside try/catch blocks that rethrow, while
 * state, session and callback bookkeeping stay in AgentBase, which gets its callback handler from
 * CreateCallbackInstance. Disposal runs the worker's Cleanup only when the agent has left NotInit,
 * then disposes the worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents;
using ArpAgents;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Arp-Agent main class containing the encapsulated Arp-Agent worker class.
    /// </summary>
    /// <seealso cref="IAgentArp"/>
    [ServiceBehavior(
        Namespace = "MInfraIS2AgentsBH",
        InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentArpIF
        : AgentBase<IAgentArp, IAgentArpCallback>
        , IAgentBaseMainProtected<IAgentArpCallback>
        , IAgentArp
        , IAgentBase
        , IAgentBaseMainProtected
    {

        /// <summary>
        /// The Arp worker class implements all Agent-functioality
        /// </summary>
        private ArpAgent _ArpWC;


        /// <summary>
        /// Creates a new AgentArpIF.
        /// </summary>
        public AgentArpIF()
            : base(AgentType.IAgentArp, false)
        {
            // Passing this makes the facade the worker's baseAgent, so worker state and prio
            // reports reach AgentBase through this object.
            _ArpWC = new ArpAgent(this);


        }


        #region IAgentBaseMainProtected methods & properties

        /// <summary>
        /// Constructs correct CallbackHandlerType for IAgentArp
        /// </summary>
        /// <returns></returns>
        protected override ICallbackHandler<IAgentArpCallback> CreateCallbackInstance()
        {
            // Gives the base the handler that fans active and inactive IP results out to client
            // callbacks.
            return new ArpCallbackHandler(this);
        }

        #endregion

        #region IDisposable Member

        protected override void OnDispose()
        {
            if (_ArpWC != null)
            {
                // Cleanup is only needed if the agent has been initialized.
                if (GetState().actState != AgentState.NotInit)
                {
                    // The result is ignored, and the worker is disposed below whatever Cleanup
                    // returns.
                    AgentReturn back = _ArpWC.Cleanup();
                }

                _ArpWC.Dispose();
            }

            // Later calls that use _ArpWC without a null check throw NullReferenceException.
            _ArpWC = null;
        }
        #endregion

        #region IAgentArp Member

        public void ChangePrio(AgentPrio prio)
        {
            // ChangePrio, GetFootprintTable, Init and SetEnableCallback call AddCallback first;
            // Cleanup, Pause, Resume, Abort and the scan methods do not.
            AddCallback();

            try
            {
                _ArpWC.ChangePrio(prio);
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        public Footprint GetFootprintTable(int label)
        {
            AddCallback();

            try
            {
                return _ArpWC.GetFootprintTable(label);
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        public AgentReturn Init()
        {
            // CheckInit gates the whole call; AddCallback and the worker's Init run only when it
            // returns OK.
            AgentReturn returnX = CheckInit();
            if (returnX == AgentReturn.OK)
            {
                AddCallback();

                try
                {
                    returnX = _ArpWC.Init();
                }
                catch (Exception ex)
                {

                    LogException(ex, "TODO");
                    throw;
                }
            }
            else
            {
                // The CheckInit code goes back unchanged, so a refused Init leaves the worker
                // untouched.
                return returnX;
            }

            return returnX;
        }

        public AgentReturn Cleanup()
        {
            try
            {
                AgentReturn returnX = _ArpWC.Cleanup();

                return returnX;
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        public AgentReturn Pause()
        {
            try
            {
                AgentReturn returnX = _ArpWC.Pause();

                return returnX;
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }

        }

        public AgentReturn Resume()
        {
            try
            {
                AgentReturn returnX = _ArpWC.Resume();

                return returnX;


            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        /// <summary>
        /// Abort the current action and return to idle-state
        /// </summary>
        public AgentReturn Abort()
        {
            try
            {
                AgentReturn returnX = _ArpWC.Abort();

                return returnX;
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        public StateChange GetAlive(bool WithCallback)
        {
            if (_ArpWC != null)
            {
                // The worker's state is discarded; only the base's result is returned.
                _ArpWC.GetAlive(WithCallback);
            }

            return base.GetAlive(WithCallback);
        }

        public void SetEnableCallback(CallbackFlag flag)
        {
            AddCallback();
            try
            {
                _ArpWC.SetEnableCallback(flag);
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        public AgentReturn ScanIPList(AgentPrio prio, SingleAdapterIPOptionsIPList options)
        {
            try
            {
                // Returns as soon as the worker has validated the request and started its thread.
                return _ArpWC.ScanIPList(prio, options);
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }



        public AgentReturn ScanIPRange4List(AgentPrio prio
            , SingleAdapterIPOptionsRange options
            , List<IPAddress> preferredAddresses
            , bool PreferArpTableEntries)
        {


            try
            {
                return _ArpWC.ScanIPRange4List(prio, options, preferredAddresses, PreferArpTableEntries);
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        public AgentReturn ScanIPRange(Fendavel.MInfraIS2.AgentPrio prio
            , SingleAdapterIPOptionsRange options
            , bool prefereArpTableEntries)
        {

            try
            {
                return _ArpWC.ScanIPRange(prio, options, prefereArpTableEntries);
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        public ArpTableRow[] GetArpTableList()
        {
            try
            {
                // Not gated by agent state, so it works before Init.
                return _ArpWC.GetArpTableList();
            }
            catch (Exception ex)
            {
                LogException(ex, "TODO");
                throw;
            }
        }

        #endregion

        #region Exception members

        private void LogException(Exception ex, String caption)
        {
        }

        /// <summary>
        /// With the Conditional attribute, calls to this overload are removed unless EXTDEBUG_OUT
        /// is defined at compile time.
        /// </summary>
        [Conditional("EXTDEBUG_OUT")]
        private void LogException(String text)
        {
            // Prefixes the text with the short session id in braces, so lines from parallel
            // sessions can be told apart.
            OutputHelper.WriteLine("{" + base.GetShortSessionID() + "}" + text);
        }
        #endregion


        #region IListenerAgent Member

        void IAgentBase.EnableTracing()
        {
            // Explicit IAgentBase members route to the inherited EnableTracing and
            // GetCapabilities.
            EnableTracing();
        }

        CapabilitiesFlags IAgentBase.GetCapabilities()
        {
            return GetCapabilities();
        }
        #endregion
    }
}
