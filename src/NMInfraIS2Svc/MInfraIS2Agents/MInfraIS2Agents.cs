using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using System;
using System.Diagnostics;
using System.ServiceModel;
using MobileVolumeSupport;

namespace MInfraIS2Agents
{
    using EmbeddedResources = MobileVolumeSupport.EmbeddedResources;

    /// <summary>
    /// The agent mobilevolume I f.
    /// </summary>
    [ServiceBehavior(Namespace="MInfraIS2AgentsBH", InstanceContextMode=InstanceContextMode.PerSession)]
    public sealed class AgentalvoZoVolumeIF : AgentBase<IAgentalvoZoVolume, IAgentalvoZoVolumeCallback>, IAgentalvoZoVolume, IAgentBase
    {

		/// <summary>
		/// The mobile volume scan context.
		/// </summary>
		private MobileVolumeContext scanContext;

		/// <summary>
		/// Initializes a new instance of the &lt;see cref="AgentalvoZoVolumeIF"/&gt; class.
		/// </summary>
        public AgentalvoZoVolumeIF() : base(AgentType.IAgentalvoZoVolume, false) {
            // The context gets this agent so it can reach the callback instance and set
            // capabilities. Every operation except GetAlive uses the field without a null check,
            // so it has to stay set until OnDispose.
            scanContext = new MobileVolumeContext(this);
        }

		/// <summary>
		/// Creates the callback instance.
		/// </summary>
		/// <returns>The callback instance.</returns>
        protected override ICallbackHandler<IAgentalvoZoVolumeCallback> CreateCallbackInstance() {
            // The base class calls this to build the handler that carries callbacks for this
            // session. The handler is bound to this agent.
            return new AgentalvoZoVolumeCallbackHandler(this);
        }

		/// <summary>
		/// Handler, called when the dispose.
		/// </summary>
        protected override void OnDispose() {
            // Dispose can reach this handler more than once, so the context is only disposed while
            // the field still holds it.
            DebugOut(EmbeddedResources.ap(1));
            if (scanContext != null) {
                scanContext.Dispose();
            }
            // Clearing the field stops a second pass from disposing the same context. GetAlive
            // checks for null, so health checks still answer after disposal.
            scanContext = null;
        }

		/// <summary>
		/// Gets the alive.
		/// </summary>
		/// <param name="WithCallback">If true, with callback.</param>
		/// <returns>The alive.</returns>
        public override StateChange GetAlive(bool WithCallback) {
            // The base state is built first, and the context then adds its own details to that
            // same object.
            StateChange state = base.GetAlive(WithCallback);
            try {
                if (scanContext != null) {
                    scanContext.GetAlive(state);
                }
            }
            catch (Exception ex) {
                // Any failure in the context is reported as a fresh StateChange marked Dead, which
                // drops the base state. The exception is not rethrown, so a health check always
                // returns a state.
                DebugOut(ex, EmbeddedResources.ap(22));
                state = new StateChange();
                state.actState = AgentState.Dead;
            }
            return state;
        }

		/// <summary>
		/// Changes the prio.
		/// </summary>
		/// <param name="prio">The prio.</param>
        public void ChangePrio(AgentPrio prio) {
            // The callback is registered before the work starts, so callbacks raised during the
            // call reach this client. There is no state check here, unlike the lifecycle calls.
            AddCallback();
            try {
                scanContext.ChangePrio(prio);
            }
            catch (Exception ex) {
                DebugOut(ex, EmbeddedResources.ap(39));
                // A bare throw keeps the original stack and lets the exception fault the service
                // call.
                throw;
            }
        }

		/// <summary>
		/// Gets the footprint table.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <returns>The footprint table.</returns>
        public Footprint GetFootprintTable(int label) {
            // The callback is registered and no state check is made, the same as for ChangePrio.
            AddCallback();
            try {
                return scanContext.GetFootprintTable(label);
            }
            catch (Exception ex) {
                DebugOut(ex, EmbeddedResources.ap(60));
                throw;
            }
        }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <returns>The agent return.</returns>
        public AgentReturn Init() {
            // The base check controls whether the call goes ahead. A result other than Ok goes
            // back unchanged, and then the callback is not registered and the context is not
            // called.
            AgentReturn check = CheckInit();
            AgentReturn result;
            if (check == AgentReturn.OK) {
                AddCallback();
                try {
                    result = scanContext.Init();
                }
                catch (Exception ex) {
                    DebugOut(ex, EmbeddedResources.ap(95));
                    throw;
                }
            } else {
                return check;
            }
            return result;
        }

		/// <summary>
		/// Cleanups this instance.
		/// </summary>
		/// <returns>The agent return.</returns>
        public AgentReturn Cleanup() {
            // Cleanup, Pause, Resume and Abort do not register a callback. They depend on one
            // registered by an earlier call in this session.
            AgentReturn check = CheckCleanup();
            if (check == AgentReturn.OK) {
                try {
                    return scanContext.Cleanup();
                }
                catch (Exception ex) {
                    DebugOut(ex, EmbeddedResources.ap(104));
                    throw;
                }
            }
            return check;
        }

		/// <summary>
		/// Pauses this instance.
		/// </summary>
		/// <returns>The agent return.</returns>
        public AgentReturn Pause() {
            AgentReturn check = CheckPause();
            if (check == AgentReturn.OK) {
                try {
                    return scanContext.Pause();
                }
                catch (Exception ex) {
                    DebugOut(ex, EmbeddedResources.ap(119));
                    throw;
                }
            }
            return check;
        }

		/// <summary>
		/// Resumes this instance.
		/// </summary>
		/// <returns>The agent return.</returns>
        public AgentReturn Resume() {
            AgentReturn check = CheckResume();
            if (check == AgentReturn.OK) {
                try {
                    return scanContext.Resume();
                }
                catch (Exception ex) {
                    DebugOut(ex, EmbeddedResources.ap(130));
                    throw;
                }
            }
            return check;
        }

		/// <summary>
		/// Aborts this instance.
		/// </summary>
		/// <returns>The agent return.</returns>
        public AgentReturn Abort() {
            AgentReturn check = CheckAbort();
            if (check == AgentReturn.OK) {
                try {
                    return scanContext.Abort();
                }
                catch (Exception ex) {
                    DebugOut(ex, EmbeddedResources.ap(143));
                    throw;
                }
            }
            return check;
        }

		/// <summary>
		/// Starts the mobile volume scan.
		/// </summary>
		/// <param name="prio">The prio.</param>
		/// <param name="connectionKey">The connection key.</param>
		/// <param name="connectionType">Type of the connection.</param>
		/// <param name="nextUpdate">The next update.</param>
		/// <param name="httpOverrideUrl">The http override URL.</param>
		/// <returns>The agent return.</returns>
        public AgentReturn StartalvoZoVolumeScan(AgentPrio prio, string connectionKey, Fendavel.MInfraIS2.Info.ConnectionType connectionType, DateTime nextUpdate, string httpOverrideUrl) {
            // The start is allowed only when the base check returns Ok. The arguments go to the
            // context unchanged, so any checks on the key, type or address happen there.
            AgentReturn check = CheckStartXXX();
            if (check == AgentReturn.OK) {
                AddCallback();
                try {
                    return scanContext.StartVolumeScan(prio, connectionKey, connectionType, nextUpdate, httpOverrideUrl);
                }
                catch (Exception ex) {
                    DebugOut(ex, EmbeddedResources.ap(154));
                    throw;
                }
            }
            return check;
        }

		/// <summary>
		/// Forces the refresh.
		/// </summary>
		/// <param name="httpOverrideUrl">The http override URL.</param>
		/// <param name="forceReload">If true, force reload.</param>
        public void ForceRefresh(string httpOverrideUrl, bool forceReload) {
            // There is no state check and no callback registration here, so this is forwarded in
            // any state.
            try {
                scanContext.RefreshVolume(httpOverrideUrl, forceReload);
            }
            catch (Exception ex) {
                DebugOut(ex, EmbeddedResources.ap(197));
                throw;
            }
        }

		/// <summary>
		/// Writes an exception to the debug output.
		/// </summary>
		/// <param name="ex">The exception to write.</param>
		/// <param name="context">The context text.</param>
        private void DebugOut(Exception ex, string context) {
            // The text is sent only through the conditional overload, so without EXTENDED_DEBUGOUT
            // this method writes nothing. A null context would still throw on ToString when this
            // method runs.
            DebugOut(EmbeddedResources.ap(222) + context.ToString() + EmbeddedResources.ap(249) + Environment.NewLine + ex.ToString());
        }

		/// <summary>
		/// Writes a text to the debug output.
		/// </summary>
		/// <param name="text">The text to write.</param>
        [Conditional("EXTENDED_DEBUGOUT")]
        private void DebugOut(string text) {
            OutputHelper.WriteLine(EmbeddedResources.ap(256) + base.GetShortSessionID() + EmbeddedResources.ap(267) + text);
        }

		/// <summary>
		/// Enables the tracing.
		/// </summary>
        void IAgentBase.EnableTracing() {
            // The explicit interface members only forward to the base implementation.
            base.EnableTracing();
        }

		/// <summary>
		/// Gets the capabilities.
		/// </summary>
		/// <returns>The capabilities flags.</returns>
        CapabilitiesFlags IAgentBase.GetCapabilities() {
            return base.GetCapabilities();
        }
    }

	/// <summary>
	/// The agent mobilevolume callback handler.
	/// </summary>
    public sealed class AgentalvoZoVolumeCallbackHandler : AgentBaseCallbackHandler<IAgentalvoZoVolumeCallback>, IAgentalvoZoVolumeCallback
    {
		/// <summary>
		/// Initializes a new instance of the &lt;see cref="AgentalvoZoVolumeCallbackHandler"/&gt; class.
		/// </summary>
		/// <param name="callingAgent">The calling agent.</param>
        public AgentalvoZoVolumeCallbackHandler(IAgentBaseMainProtected<IAgentalvoZoVolumeCallback> callingAgent) : base(callingAgent) {
        }

		/// <summary>
		/// Signals the debug out.
		/// </summary>
		/// <param name="str">The string to process.</param>
        public override void SignalDebugOut(string str) {
            // This goes through the conditional writer, so it does nothing in builds without
            // EXTENDED_DEBUGOUT.
            DebugOut(str);
        }

		/// <summary>
		/// Writes an exception to the debug output.
		/// </summary>
		/// <param name="ex">The exception to write.</param>
		/// <param name="context">The context text.</param>
        private void DebugOut(Exception ex, string context) {
            DebugOut(EmbeddedResources.ap(222) + context.ToString() + EmbeddedResources.ap(249) + Environment.NewLine + ex.ToString());
        }

		/// <summary>
		/// Writes a text to the debug output.
		/// </summary>
		/// <param name="text">The text to write.</param>
        [Conditional("EXTENDED_DEBUGOUT")]
        private void DebugOut(string text) {
            OutputHelper.WriteLine(EmbeddedResources.ap(270) + text);
        }

		/// <summary>
		/// States the changed.
		/// </summary>
		/// <param name="change">The state change.</param>
        void IAgentBaseCallback.StateChanged(StateChange change) {
            // The explicit interface callbacks forward to the base handler without changing them.
            base.StateChanged(change);
        }

		/// <summary>
		/// Prios the changed.
		/// </summary>
		/// <param name="change">The prio change.</param>
        void IAgentBaseCallback.PrioChanged(PrioChange change) {
            base.PrioChanged(change);
        }

		/// <summary>
		/// Handler, called when the is alive.
		/// </summary>
        void IAgentBaseCallback.IsAlive() {
            base.IsAlive();
        }
    }
}
