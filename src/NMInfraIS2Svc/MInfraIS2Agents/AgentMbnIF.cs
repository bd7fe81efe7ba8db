/*
 * Exposes a per-session WCF service agent whose commands (Init, Pause, Resume, Abort, Cleanup,
 * StartDetect) first pass a state check in the agent base class and are then handed to one
 * MbnScanContext built in the constructor. Errors in the delegated calls are written to the debug
 * output and rethrown, so WCF clients receive them as faults with exception detail. The context
 * starts a DBCMIOBWorker under a session-specific name on init and stops it on cleanup.
 * MbnScanner's StartScan runs InitScan, then RunScan if the check allows it, and always ExitScan.
 * MbnInterfaceData holds the state of one interface, identified by InterfaceID.
 */
#define EXTENDED_DEBUGOUT
#define DEBUG_OUT

using Fendavel.MInfraIS2;

using Fendavel.MSystemHlp;

using System;

using System.Collections.Generic;

using System.Diagnostics;

using System.ServiceModel;

using MInfraIS2Agents;

using MInfraIS2Agents.Scan;



namespace MInfraIS2Agents
{
    /// <summary>
    /// PerSession gives each client session its own AgentMbnIF and therefore its own scan context.
    /// IncludeExceptionDetailInFaults lets the exceptions rethrown below carry their details back
    /// to the caller.
    /// </summary>
    [ServiceBehavior(Namespace = "MInfraIS2AgentsBH", InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public sealed class AgentMbnIF :
        AgentBase<IAgentMbn, IAgentMbnCallback>, IAgentBaseMainProtected<IAgentMbnCallback>, IAgentBase, IAgentMbn, IAgentBaseMainProtected
    {
        /// <summary>
        /// Owned by this agent: created in the constructor, disposed and cleared in OnDispose.
        /// GetAlive and OnDispose test it for null; the command methods call it directly.
        /// </summary>
        private AgentInternals.MbnScanContext scanContext;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public AgentMbnIF() : base(AgentType.IAgentMbn, true)
        {
            { scanContext = new AgentInternals.MbnScanContext(this); }
        }

        /// <summary>
        /// Supplies the callback handler and passes it this agent, so the handler can reach the
        /// agent through its protected main interface.
        /// </summary>
        protected override ICallbackHandler<IAgentMbnCallback> CreateCallbackInstance()
        {
            return new AgentMbnCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            // A dispose in any state other than NotInit is only logged; the context is disposed
            // and cleared either way.
            AgentState state;
            {
                state = base.GetState().actState;
                if (state != AgentState.NotInit)
                {
                    {
                        DebugOut("Called Dispose() while State is: #" + state);
                    }
                }

                if (scanContext != null)
                {
                    scanContext.Dispose();
                }

                scanContext = null;
            }
        }


        #region

        /// <summary>
        /// The value returned is the base class result. The context call acts as a probe: if it
        /// throws, the answer becomes a fresh StateChange with actState NotInit.
        /// </summary>
        public override StateChange GetAlive(bool WithCallback)
        {
            StateChange stateChange;
            {
                stateChange = base.GetAlive(WithCallback);
                try
                {
                    {
                        if (scanContext != null)
                        {
                            {
                                StateChange contextState = scanContext.GetAlive(stateChange);
                            }
                        }
                    }
                }

                catch (Exception ex)
                {
                    {
                        DebugOut(ex, "Internal GetAlive() call failed");
                        stateChange = new StateChange();
                        stateChange.actState = AgentState.NotInit;
                    }
                }

                return stateChange;
            }
        }

        /// <summary>
        /// CheckInit gates the call, and a non-OK status is returned before any callback is
        /// registered. AddCallback runs before the context starts its worker. On success the OK
        /// from CheckInit is returned, and context exceptions are logged and rethrown.
        /// </summary>
        public AgentReturn Init()
        {
            AgentReturn result;
            {
                result = base.CheckInit();
                if (result != AgentReturn.OK)
                {
                    {
                        return result;
                    }
                }

                base.AddCallback();
                {
                    try
                    {
                        {
                            AgentReturn contextResult = scanContext.Init();
                        }
                    }

                    catch (Exception ex)
                    {
                        {
                            DebugOut(ex, "Cannot initialize FirewallManager");
                            throw;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Unlike Init, this registers no callback and returns the context's own cleanup status. A
        /// wrong-state status from CheckCleanup is logged and returned unchanged.
        /// </summary>
        public AgentReturn Cleanup()
        {
            AgentReturn result;
            {
                result = base.CheckCleanup();
                if (result != AgentReturn.OK)
                {
                    {
                        DebugOut("Cleanup() - Called in wrong State #" + result);
                        return result;
                    }
                }

                {
                    try
                    {
                        {
                            AgentReturn contextResult = scanContext.Cleanup();
                            return contextResult;
                        }
                    }

                    catch (Exception ex)
                    {
                        {
                            DebugOut(ex, "Cannot cleanup FirewallManager");
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The context's Pause status replaces the OK from CheckPause and becomes the return value.
        /// </summary>
        public AgentReturn Pause()
        {
            AgentReturn result;
            {
                result = base.CheckPause();
                if (result != AgentReturn.OK)
                {
                    {
                        return result;
                    }
                }

                try
                {
                    {
                        result = scanContext.Pause();
                    }
                }

                catch (Exception ex)
                {
                    {
                        DebugOut(ex, "Cannot pause FirewallManager");
                        throw;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The test is inverted compared with the other commands. A non-OK check skips the block
        /// and reaches the final return, so the caller gets the CheckResume status itself.
        /// </summary>
        public AgentReturn Resume()
        {
            AgentReturn result;
            {
                result = base.CheckResume();
                if (result == AgentReturn.OK)
                {
                    {
                        try
                        {
                            {
                                return scanContext.Resume();
                            }
                        }

                        catch (Exception ex)
                        {
                            {
                                DebugOut(ex, "Cannot resume FirewallManager");
                                throw;
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Follows the same gate-then-delegate pattern as Pause, returning the context's Abort
        /// status.
        /// </summary>
        public AgentReturn Abort()
        {
            AgentReturn result;
            {
                result = base.CheckAbort();
                if (result != AgentReturn.OK)
                {
                    {
                        return result;
                    }
                }

                try
                {
                    {
                        result = scanContext.Abort();
                    }
                }

                catch (Exception ex)
                {
                    {
                        DebugOut(ex, "Cannot abort FirewallManager");
                        throw;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// There is no state check here. Only a callback is registered before the priority is
        /// forwarded.
        /// </summary>
        public void ChangePrio(AgentPrio prio)
        {
            base.AddCallback();
            try
            {
                {
                    scanContext.ChangePrio(prio);
                }
            }

            catch (Exception ex)
            {
                {
                    DebugOut(ex, "Cannot changed prio of FirewallManager");
                    throw;
                }
            }
        }

        /// <summary>
        /// The label is passed to the context unchanged, without any state check. The table or the
        /// exception comes straight from the context.
        /// </summary>
        public Footprint GetFootprintTable(int label)
        {
            base.AddCallback();
            try
            {
                return scanContext.GetFootprintTable(label);
            }

            catch (Exception ex)
            {
                {
                    DebugOut(ex, "Cannot create a Footprint table");
                    throw;
                }
            }
        }
        #endregion
        #region IAgentMbn Members

        /// <summary>
        /// CheckStartXXX gates the start. Only after it passes is a callback registered and the
        /// priority handed to the context's StartDetect.
        /// </summary>
        AgentReturn IAgentMbn.StartDetect(AgentPrio prio)
        {
            AgentReturn result = base.CheckStartXXX();
            if (result != AgentReturn.OK)
            {
                {
                    return result;
                }
            }

            base.AddCallback();
            try
            {
                {
                    return scanContext.StartDetect(prio);
                }
            }

            catch (System.Exception ex)
            {
                {
                    DebugOut(ex, "Cannot Handle StartDetect() command");
                    throw;
                }
            }
        }

        #endregion
        //--------------------------- DEBUG -----------------------------------

        [Conditional("EXTENDED_DEBUGOUT")]
        private void DebugOut(System.Exception ex, string message)
        {
            {
                // Produces "ERROR: <message>: ", a line break and the full exception text, then
                // sends it through the string overload.
                DebugOut("ERROR: " + message.ToString() + ": " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Because of Conditional, calls to these methods are compiled only where EXTENDED_DEBUGOUT
        /// is defined; it is defined at the top of this file.
        /// </summary>
        [Conditional("EXTENDED_DEBUGOUT")]
        private void DebugOut(string message)
        {
            {
                // Each line is prefixed with the short session ID, so output from concurrent
                // sessions can be told apart.
                OutputHelper.WriteLine("AgentGroupPolicy: SID #" + base.GetShortSessionID() + ": " + message);
            }
        }

        /// <summary>
        /// The explicit interface members forward to the base class implementations.
        /// </summary>
        void IAgentBase.EnableTracing()
        {
            base.EnableTracing();
        }

        CapabilitiesFlags IAgentBase.GetCapabilities()
        {
            return base.GetCapabilities();
        }
    }

    #region Callback Class
    /// <summary>
    /// Maps each IAgentBaseCallback member explicitly onto the base handler's method of the same
    /// name.
    /// </summary>
    public sealed class AgentMbnCallbackHandler :
        AgentBaseCallbackHandler<IAgentMbnCallback>, IAgentMbnCallback
    {
        public AgentMbnCallbackHandler(IAgentBaseMainProtected<IAgentMbnCallback> callingAgent) : base(callingAgent)
        {
        }

        void IAgentBaseCallback.StateChanged(StateChange stateChange)
        {
            base.StateChanged(stateChange);
        }

        void IAgentBaseCallback.PrioChanged(PrioChange prioChange)
        {
            base.PrioChanged(prioChange);
        }

        void IAgentBaseCallback.IsAlive()
        {
            base.IsAlive();
        }
    }
    #endregion
}

namespace AgentInternals
{
    sealed partial class MbnScanContext : ScanContextBase<MbnScanner, MbnScanStartParams, IAgentMbnCallback>, IMbnScanSignals
    {
        /// <summary>
        /// Taken from the main agent once in the constructor and cleared on dispose.
        /// </summary>
        private IAgentMbnCallback callback;
        /// <summary>
        /// Created with the context; started in OnInit, stopped in OnCleanup and cleared in
        /// OnDispose.
        /// </summary>
        private DBCMIOBWorker miobWorker = new DBCMIOBWorker();
        /// <summary>
        /// The main agent's short session ID. It makes the worker's name unique per session.
        /// </summary>
        private string sessionId = string.Empty;
        private object lockObject = new object();

        /// <summary>
        /// The name passed to the base class also prefixes the worker name built in OnInit.
        /// </summary>
        internal MbnScanContext(IAgentBaseMainProtected<IAgentMbnCallback> mainAgent) : base(mainAgent, "MbnAgentMain")

        {
            {
                // Switched off so that an abort does not abort the scanner's thread.
                base.AllowThreadAbortOnScanner = false;
                // Read before the callback and capability setup, because OnInit later builds the
                // worker name from it.
                sessionId = ((IAgentBaseMainProtected)mainAgent).GetShortSessionID();
                callback = mainAgent.GetCallbackInstance();
                ((IAgentBaseMainProtected)MainAgent).SetCapabilities(CapabilitiesFlags.None);
                ((IAgentBaseMainProtected)MainAgent).SetAbortTimeout(2000);
            }
        }

        /// <summary>
        /// Clearing the worker makes any later OnInit or OnCleanup skip it, because both test it
        /// for null.
        /// </summary>
        protected override void OnDispose()
        {
            {
                callback = null;
                miobWorker = null;
            }
        }

        /// <summary>
        /// Always reports OK once the worker has been told to stop, or when there is no worker.
        /// </summary>
        protected override AgentReturn OnCleanup()
        {
            {
                if (miobWorker != null)
                {
                    {
                        miobWorker.StopManagMIOBs();
                    }
                }

                return AgentReturn.OK;
            }
        }

        /// <summary>
        /// For a short session ID of "A1", the worker is started as "MbnAgentMainA1DBC_MIOB". The
        /// result is OK whether or not a worker existed.
        /// </summary>
        protected override AgentReturn OnInit()
        {
            {
                if (miobWorker != null)
                {
                    {
                        miobWorker.StartManagMIOBs("MbnAgentMain" + sessionId + "DBC_MIOB");
                    }
                }

                return AgentReturn.OK;
            }
        }
    }

    sealed partial class MbnScanner : ThreadScannerBase, Fendavel.MSystemHlp.Mbn.IConnectionEventSink
    {
        /// <summary>
        /// Assigned in StartScan from the start parameters. It is null if those signals do not
        /// implement IMbnScanSignals.
        /// </summary>
        private IMbnScanSignals signals;
        /// <summary>
        /// Keyed by a string ID, in line with MbnInterfaceData's identity by InterfaceID.
        /// </summary>
        private Dictionary<string, MInfraIS2Agents.Mbn.Scan.MbnInterfaceData> interfacesById;
        /// <summary>
        /// Lock object kept separate from the scanner itself.
        /// </summary>
        private object syncLock = new object();
        /// <summary>
        /// Six ascending values starting at 0.
        /// </summary>
        private int[] thresholds = {
		0,
		20000,
		28000,
		40000,
		80000,
		400000
	};
    }
}

namespace MInfraIS2Agents
{
    namespace Mbn
    {
        namespace Scan
        {
            /// <summary>
            /// Holds the captured state of one interface. Only InterfaceID takes part in equality.
            /// </summary>
            public sealed class MbnInterfaceData : System.IEquatable<MbnInterfaceData>
            {
                public string InterfaceID;
                public Fendavel.MSystemHlp.Mbn.MbnInterfaceCaps InterfaceCaps;
                public Fendavel.MSystemHlp.Mbn.MbnReadyState ReadyState;
                public Fendavel.MSystemHlp.Mbn.PinData[] Pin;
                public Fendavel.MSystemHlp.Mbn.MbnSubscription SubscriberInfo;
                public Fendavel.MSystemHlp.Mbn.MbnConnection Connection;
                public Fendavel.MSystemHlp.Mbn.MbnProvider HomeProvider;
                public Fendavel.MSystemHlp.Mbn.MbnProvider[] VisibleProviders;
                public Fendavel.MSystemHlp.Mbn.MbnSignal Signal;
                public Fendavel.MSystemHlp.Mbn.ConnectionStateInfo ConnectionStateInfo;

                public MbnInterfaceData()
                {
                }

                /// <summary>
                /// Only the ID is set; every other field stays at its default until filled in.
                /// </summary>
                public MbnInterfaceData(string InterfaceID)
                {
                    this.InterfaceID = InterfaceID;
                }

                /// <summary>
                /// Two instances are equal when their InterfaceID strings match exactly (ordinal,
                /// case-sensitive), even if all other fields differ. A null argument returns false.
                /// </summary>
                public bool Equals(MbnInterfaceData other)
                {
                    if (other == null)
                    {
                        return false;
                    }

                    return InterfaceID == other.InterfaceID;
                }

                /// <summary>
                /// Returns null for an instance made with the parameterless constructor and no ID
                /// set.
                /// </summary>
                public override string ToString()
                {
                    return InterfaceID;
                }
            }
        }
    }
}

namespace AgentInternals
{
    /// <summary>
    /// Adds per-interface change and free-text message notifications to the base scanner signals.
    /// </summary>
    interface IMbnScanSignals : MInfraIS2Agents.Scan.IThreadScannerSignals
    {
        void NotifyInterfaceChanged(MInfraIS2Agents.Mbn.Scan.MbnInterfaceData interfaceData);
        void NotifyMessage(string message);
    }

    sealed partial class MbnScanner : MInfraIS2Agents.Scan.ThreadScannerBase, Fendavel.MSystemHlp.Mbn.IConnectionEventSink
    {
        /// <summary>
        /// Every path ends in ExitScan, and the outcome is reported as the integer value of a
        /// system error code.
        /// </summary>
        protected override int StartScan(MInfraIS2Agents.Scan.ThreadScannerStartParams startParams)
        {
            Fendavel.MSystemHlp.OS.SystemErrorCodes result = Fendavel.MSystemHlp.OS.SystemErrorCodes.ErrorSuccess;
            try
            {
                {
                    MbnScanStartParams scanParams;
                    // A start parameter of another type leaves scanParams null. The exception on
                    // the next line is then handled by the general catch.
                    scanParams = startParams as MbnScanStartParams;
                    signals = scanParams.ScannerSignals as IMbnScanSignals;
                    // The status from InitScan() is kept as the return value unless the check below
                    // passes and the second stage replaces it.
                    result = InitScan();
                    if (this.CanContinue(ref result, "IsDisposed?"))
                    {
                        {
                            result = this.RunScan();
                        }
                    }
                }
            }

            catch (System.ArgumentException argEx)
            {
                {
                    // An ArgumentException from any stage maps to ErrorInvalidParameter instead of
                    // the last system error.
                    DebugOut("Wrong param passed: " + argEx.ToString());
                    result = Fendavel.MSystemHlp.OS.SystemErrorCodes.ErrorInvalidParameter;
                }
            }

            catch (System.Exception ex)
            {
                {
                    this.DebugOut(ex, "Error in BackgroundMbnScan");
                    // Any other exception is logged and turned into the thread's last system error
                    // code.
                    result = Fendavel.MSystemHlp.OS.Win32Error.GetLastError();
                }
            }

            finally
            {
                {
                    // Runs after success, after either catch and after an early exit, so each
                    // InitScan is paired with an ExitScan.
                    ExitScan();
                }
            }

            return (int)result;
        }
    }
}
