/*
 * Serves the router agent over WCF, one instance per client session, and hands all real work to
 * its own RouterScanPool. Most operations first run a base Check method and return its non-OK
 * result unchanged. Only after that check passes do they register the caller's callback with
 * AddCallback, where they do so at all, and call the pool. Any exception from the pool is logged
 * with an operation-specific text id and rethrown. GetAlive is the exception to this: on failure
 * it returns a Dead state instead of throwing.
 */
#define EXTENDED_DEBUGOUT

using System;
using System.Diagnostics;
using System.ServiceModel;
using App;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;

namespace MInfraIS2Agents
{
    /// <summary>
    /// With PerSession, each client session gets its own instance and therefore its own scan pool
    /// and state.
    /// </summary>
    [ServiceBehavior(Namespace = "MInfraIS2AgentsBH", InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentRouterI2IF : AgentBase<IAgentRouterI2, IAgentRouterI2Callback>, IAgentBase, IAgentRouterI2
    {
        private RouterScanPool scanPool;

        public AgentRouterI2IF() : base(AgentType.IAgentRouterI2, false)
        {
            // Passing this lets the pool's constructor call back into the agent at once for its
            // callback instance, its capabilities and its abort timeout.
            scanPool = new RouterScanPool(this);
        }

        protected override ICallbackHandler<IAgentRouterI2Callback> CreateCallbackInstance()
        {
            // Supplies a callback handler bound to this agent.
            return new AgentRouterI2CallbackHandler(this);
        }

        protected override void OnDispose()
        {
            DebugOut(StringResources.GetString(1));
            if (scanPool != null)
            {
                // The pool is disposed and the field cleared, so GetAlive then skips it. The other
                // operations do not check for null.
                scanPool.Dispose();
            }
            scanPool = null;
        }

        public override StateChange GetAlive(bool WithCallback)
        {
            // The base result is built first, and then the pool may change it in place.
            var stateChange = base.GetAlive(WithCallback);
            try
            {
                if (scanPool != null)
                {
                    scanPool.GetAlive(stateChange);
                }
            }
            catch (Exception ex)
            {
                DebugOut(ex, StringResources.GetString(22));
                // A failure while querying the pool is reported as a fresh StateChange with
                // AgentState.Dead rather than as an exception.
                stateChange = new StateChange {actState = AgentState.Dead};
            }
            return stateChange;
        }

        /// <summary>
        /// This call has no Check gate. After OnDispose, scanPool is null, and the
        /// NullReferenceException is logged and rethrown.
        /// </summary>
        public void ChangePrio(AgentPrio prio)
        {
            AddCallback();
            try
            {
                scanPool.ChangePrio(prio);
            }
            catch (Exception ex)
            {
                DebugOut(ex, StringResources.GetString(39));
                // A bare throw keeps the original stack trace of the pool's exception.
                throw;
            }
        }

        /// <summary>
        /// Like ChangePrio, this has no Check gate. The label is passed straight to the pool.
        /// </summary>
        public Footprint GetFootprintTable(int label)
        {
            AddCallback();
            try
            {
                return scanPool.GetFootprintTable(label);
            }
            catch (Exception ex)
            {
                DebugOut(ex, StringResources.GetString(60));
                throw;
            }
        }

        public AgentReturn Init()
        {
            var checkResult = CheckInit();
            AgentReturn initResult;
            // A non-OK CheckInit result is returned before AddCallback, so a rejected Init
            // registers no callback.
            if (checkResult == AgentReturn.OK)
            {
                AddCallback();
                try
                {
                    initResult = scanPool.Init();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(95));
                    throw;
                }
            }
            else
            {
                return checkResult;
            }
            return initResult;
        }

        /// <summary>
        /// Cleanup, Pause, Resume and Abort only gate and delegate, without calling AddCallback.
        /// </summary>
        public AgentReturn Cleanup()
        {
            var result = CheckCleanup();
            if (result == AgentReturn.OK)
            {
                try
                {
                    return scanPool.Cleanup();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(104));
                    throw;
                }
            }
            return result;
        }

        public AgentReturn Pause()
        {
            var result = CheckPause();
            if (result == AgentReturn.OK)
            {
                try
                {
                    return scanPool.Pause();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(119));
                    throw;
                }
            }
            return result;
        }

        public AgentReturn Resume()
        {
            var checkResult = CheckResume();
            AgentReturn resumeResult;
            if (checkResult == AgentReturn.OK)
            {
                try
                {
                    resumeResult = scanPool.Resume();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(130));
                    throw;
                }
            }
            else
            {
                return checkResult;
            }
            return resumeResult;
        }

        public AgentReturn Abort()
        {
            var result = CheckAbort();
            if (result == AgentReturn.OK)
            {
                try
                {
                    return scanPool.Abort();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(143));
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// CheckStartXXX gates the start. The priority, SSDP location and uuid are then passed to
        /// the pool unchanged.
        /// </summary>
        AgentReturn IAgentRouterI2.Start(AgentPrio priority, string strSSDP_Location, Guid uuid)
        {
            var result = CheckStartXXX();
            if (result == AgentReturn.OK)
            {
                AddCallback();
                try
                {
                    return scanPool.Start(priority, strSSDP_Location, uuid);
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(154));
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// The same CheckPause gate as Pause decides whether GetExtData, GetHostList,
        /// GetEasySupportState and SetTransferRateScanning reach the pool.
        /// </summary>
        AgentReturn IAgentRouterI2.GetExtData()
        {
            var result = CheckPause();
            if (result == AgentReturn.OK)
            {
                AddCallback();
                try
                {
                    return scanPool.GetExtData();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(193));
                    throw;
                }
            }
            return result;
        }

        AgentReturn IAgentRouterI2.GetHostList()
        {
            var result = CheckPause();
            if (result == AgentReturn.OK)
            {
                AddCallback();
                try
                {
                    return scanPool.GetHostList();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(214));
                    throw;
                }
            }
            return result;
        }

        AgentReturn IAgentRouterI2.GetEasySupportState()
        {
            var checkResult = CheckPause();
            AgentReturn stateResult;
            if (checkResult == AgentReturn.OK)
            {
                AddCallback();
                try
                {
                    stateResult = scanPool.GetEasySupportState();
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(237));
                    throw;
                }
            }
            else
            {
                return checkResult;
            }
            return stateResult;
        }

        AgentReturn IAgentRouterI2.SetTransferRateScanning(bool bParam)
        {
            var result = CheckPause();
            if (result == AgentReturn.OK)
            {
                AddCallback();
                try
                {
                    // bParam goes to the pool unchanged.
                    return scanPool.SetTransferRateScanning(bParam);
                }
                catch (Exception ex)
                {
                    DebugOut(ex, StringResources.GetString(276));
                    throw;
                }
            }
            return result;
        }

        private void DebugOut(Exception ex, string info)
        {
            DebugOut(StringResources.GetString(323) + info + StringResources.GetString(350) + Environment.NewLine + ex);
        }

        [Conditional("EXTENDED_DEBUGOUT")]
        private void DebugOut(string strDebugOut)
        {
            // The short session id sits between the texts of ids 357 and 368, which tells apart
            // the log lines of concurrent sessions.
            OutputHelper.WriteLine(StringResources.GetString(357) + GetShortSessionID() + StringResources.GetString(368) + strDebugOut);
        }

        void IAgentBase.EnableTracing()
        {
            EnableTracing();
        }

        /// <summary>
        /// RouterScanPool's constructor set these through SetCapabilities to
        /// default(CapabilitiesFlags).
        /// </summary>
        CapabilitiesFlags IAgentBase.GetCapabilities()
        {
            return GetCapabilities();
        }
    }
}
