/*
 * Runs ARP scans for one agent session and sits between the AgentBase facade and an ArpScanner.
 * Scan requests are checked and prepared under a lock on the scanner. Each one is then handed to a
 * new background thread, so the call returns OK at once while the scan runs on. State and priority
 * reports pass through SetState, SetPrioSuccess and SetPrioFailed. These use the initialized,
 * scanActive, stopRequested, hasBlockedIps and prioLocked flags to swallow, redirect or forward
 * each report to baseAgent, and a move to Initializing can restart the scanner with the stored
 * options instead of reaching the base. Most other members forward to baseAgent or the scanner
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;

using System.Net;
using System.Net.NetworkInformation;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents;

namespace ArpAgents
{
    /// <summary>
    /// Arp-Agent worker-class containing all agent functionality.
    /// </summary>
    /// <seealso cref="IAgentArp"/>
    /// <seealso cref="IAgentBase"/>
    internal sealed partial class ArpAgent
        : IAgentBaseMainProtected<IAgentArpCallback>
        , IAgentArp
        , IAgentBase
        , IAgentBaseMainProtected
        , IDisposable
    {
        #region Global-Worker-Classes

        /// <summary>
        /// Runs the scan work and also serves as the lock object that serializes the
        /// check-and-prepare phase of the three scan entry points.
        /// </summary>
        private ArpScanner scanner;

        /// <summary>
        /// Options, priority and blocked addresses kept for a restart: SetState passes them to
        /// RedefineWorkerStart on a move to Initializing and sets all three to null on a move to
        /// NotInit.
        /// </summary>
        private SingleAdapterIPOptionsRange scanOptions;
        private AgentPrio scanPrio;

        private IPAddress[] blockedIps;

        /// <summary>
        /// hasBlockedIps picks the restart variant in SetState. initialized and scanActive decide
        /// whether SetState intercepts reports at all. stopRequested, set by an Aborting report,
        /// sends the next Initializing report straight to the base. prioLocked, set when an active
        /// scan reports Idle, blocks further prio reports.
        /// </summary>
        private bool hasBlockedIps = false;
        private bool initialized = false;
        private bool stopRequested = false;
        private bool scanActive = false;
        private bool prioLocked = false;

        /// <summary>
        /// The owning facade that keeps state, session and callback bookkeeping; most IAgentBase
        /// calls end here, and Dispose sets it to null.
        /// </summary>
        IAgentBaseMainProtected<IAgentArpCallback> baseAgent;

        /// <summary>
        /// Marked volatile so a write made by Dispose on one thread is seen by other threads
        /// without a lock.
        /// </summary>
        private volatile Boolean disposed = false;

        #endregion

        /// <summary>
        /// Create a sufficiently initialized ArpAgent.
        /// </summary>
        /// <param name="worker">The creating AgentBase instance.</param>
        internal ArpAgent(IAgentBaseMainProtected<IAgentArpCallback> worker)
        {
            baseAgent = worker;
            // The scanner gets this instance rather than baseAgent, so any calls it makes through
            // the agent interface pass through the filtering in SetState and the prio methods.
            scanner = new ArpScanner(this,"ARPWorkload");
        }

        #region IAgentArp methods

        public AgentReturn ScanIPList(AgentPrio prio
            , SingleAdapterIPOptionsIPList options)
        {
            AgentReturn returnX = AgentReturn.NotPossible;

            // Only the checks and preparation run under the lock; the thread is started after the
            // lock is released, so the next caller can pass its checks while this scan thread is
            // still starting.
            lock (scanner)
            {
                returnX = baseAgent.CheckStartXXX();
                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }

                // Reset and clean-up run before the parameter checks below, so a call that ends in
                // ErrorParameter has already reset the worker.
                ResetWorker();

                // global clean-up.
                CleanUpClasses();

                // An options object must carry a non-empty address list plus adapter IP and subnet
                // mask; otherwise the call returns ErrorParameter and no thread is started.
                if (options == null)
                {
                    return (AgentReturn.ErrorParameter);
                }
                if (options.AlgoInfoListIps == null || options.AlgoInfoListIps.Count == 0)
                {
                    return (AgentReturn.ErrorParameter);
                }
                if (options.AdapterIp == null || options.Subnetmask == null)
                {
                    return (AgentReturn.ErrorParameter);
                }

                // CheckRescanPrio may replace prio through ref, and the thread below uses that
                // adjusted value.
                returnX = CheckRescanPrio(ref prio);
            }
            if (returnX != AgentReturn.OK)
            {
                return returnX;
            }

            // StartIPList runs on this new thread, so its outcome is not returned to this caller.
            Thread t = new Thread(delegate() {
                // global Worker aufbauen
                scanner.StartIPList(prio, options);
            });
            t.Name = "ThreadScanIPList";
            // A background thread does not keep the process alive at shutdown.
            t.IsBackground = true;
            t.Start();

            // OK means the scan thread was started, not that the scan finished.
            returnX = AgentReturn.OK;

            return returnX;
        }

        public AgentReturn ScanIPRange4List(AgentPrio prio
            , SingleAdapterIPOptionsRange options
            , List<IPAddress> preferredAddresses
            , bool PreferArpTableEntries)
        {
            AgentReturn returnX = AgentReturn.NotPossible;

            lock (scanner)
            {
                returnX = baseAgent.CheckStartXXX();
                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }

                // CheckOptionsRange may replace options through ref; a non-OK result ends the call
                // before any thread is started.
                returnX = CheckOptionsRange(ref options);
                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }
                returnX = CheckRescanPrio(ref prio);
                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }
            }
            if (returnX != AgentReturn.OK)
            {
                return returnX;
            }

            // Runs the range scan with the caller's preferred addresses and the flag for
            // preferring ARP table entries.
            Thread t = new Thread(delegate() {
                // global Worker aufbauen
                scanner.Start(prio, options, preferredAddresses, PreferArpTableEntries);
            });
            t.Name = "ThreadScanIPList";
            t.IsBackground = true;
            t.Start();

            returnX = AgentReturn.OK;

            return returnX;

        }

        public AgentReturn ScanIPRange(AgentPrio prio
            , SingleAdapterIPOptionsRange options
            , bool prefereArpTableEntries)
        {
            AgentReturn returnX = AgentReturn.NotPossible;

            lock (scanner)
            {
                returnX = baseAgent.CheckStartXXX();
                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }

                returnX = CheckOptionsRange(ref options);

                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }

                returnX = CheckRescanPrio(ref prio);
                if (returnX != AgentReturn.OK)
                {
                    return returnX;
                }
            }
            if (returnX != AgentReturn.OK)
            {
                return returnX;
            }

            // Unlike ScanIPList, this path calls neither ResetWorker nor CleanUpClasses before
            // starting the thread.
            Thread t = new Thread(delegate()
            {
                // global Worker aufbauen
                scanner.Start(prio, options, prefereArpTableEntries);
            });
            t.Name = "ThreadScanIPRange";
            t.IsBackground = true;
            t.Start();

            returnX = AgentReturn.OK;

            return returnX;
        }


        public void SetEnableCallback(CallbackFlag flag)
        {
            scanner.SetEnableCallback(flag);
        }

        public ArpTableRow[] GetArpTableList()
        {
            // Reads the table directly, without the scanner lock and without depending on Init or
            // a running scan.
            return NativeIpHelper.GetArpTableAndFillHelperTable();
        }


        #endregion


        #region IAgentBaseMainWorkerClass methods

        public AgentReturn Init()
        {
            // Clears initialized first, so SetState forwards every report unchanged to the base
            // until the flag is set again.
            this.initialized = false;
            return scanner.InitBackgroundWorker();
        }

        public AgentReturn Abort()
        {
            return scanner.AbortBackgroundWorker();
        }

        public AgentReturn Pause()
        {
            return scanner.PauseBackgroundWorker();
        }

        public AgentReturn Resume()
        {
            return scanner.ResumeBackgroundWorker();
        }

        public AgentReturn Cleanup()
        {
            return scanner.CleanupBackgroundWorker();
        }


        public void ChangePrio(AgentPrio prio)
        {
            // Outside an initialized, active scan the new priority is dropped without any report.
            if (this.initialized && this.scanActive)
            {
                scanner.ChangePrio(prio);
            }
        }

        public Footprint GetFootprintTable(int label)
        {
            return scanner.GetFootprintTable(label);
        }

        #endregion

        #region IAgentBase methods

        public StateChange GetState()
        {
            return baseAgent.GetState();
        }

        public PrioChange GetPrio()
        {
            return baseAgent.GetPrio();
        }

        public void EnableTracing()
        {
            
        }

        public int GetAbortTimeout()
        {
            return baseAgent.GetAbortTimeout();
        }

        /// <summary>
        /// Return the SessionID
        /// </summary>
        /// <returns></returns>
        public String GetSessionID()
        {
            return baseAgent.GetSessionID();
        }

        public String GetShortSessionID()
        {
            return baseAgent.GetShortSessionID();
        }

        public StateChange GetAlive(bool WithCallback)
        {
            return scanner.GetAlive(WithCallback);
        }

        /// <summary>
        /// Returns true when a report is intercepted here. Example: initialized true, scanActive
        /// false, stopRequested false, hasBlockedIps true and newState Initializing clears three
        /// flags, restarts the scanner with true and returns true, so the base never sees
        /// Initializing.
        /// </summary>
        public bool SetState(AgentState newState)
        {
            if (initialized)
            {
                if (!scanActive)
                {
                    if (AgentState.Initializing == newState)
                    {
                        // After an Aborting report, Initializing is no longer turned into a
                        // restart and goes to the base instead.
                        if (stopRequested)
                        {
                            return baseAgent.SetState(newState);
                        }

                        // This restart clears initialized and scanActive, so later reports fall
                        // through to the base until initialized is set again.
                        if (hasBlockedIps)
                        {
                            this.scanOptions.BlockedIPs = this.blockedIps;
                            this.scanActive = false;
                            this.hasBlockedIps = false;
                            this.initialized = false;

                            this.scanner.RedefineWorkerStart(
                                this.scanPrio,
                                this.scanOptions,
                                true);
                        }
                        else
                        {
                            // This restart marks the scan active, so a later Idle report is taken
                            // by the clean-up branch below.
                            this.scanOptions.BlockedIPs = this.blockedIps;
                            this.scanActive = true;

                            this.scanner.RedefineWorkerStart(
                                this.scanPrio,
                                this.scanOptions,
                                false);
                        }

                        return true;
                    }
                    else if (AgentState.NotInit == newState)
                    {
                        // Dropping the stored settings means a later restart needs new options,
                        // priority and blocked addresses.
                        this.scanOptions = null;
                        this.blockedIps = null;
                        this.scanPrio = null;

                        return baseAgent.SetState(newState);
                    }
                    else if (AgentState.TaskPaused == newState)
                    {
                        return baseAgent.SetState(newState);
                    }
                    else if (AgentState.Idle == newState)
                    {
                        return baseAgent.SetState(newState);
                    }
                    else if (AgentState.Aborting == newState)
                    {
                        // Only the flag is set and the base does not see Aborting.
                        stopRequested = true;
                        return true;
                    }

                    // Any other state is swallowed while initialized and idle.
                    return true;
                }
                else if (AgentState.Idle == newState)
                {
                    // global clean-up.
                    this.CleanUpClasses();

                    prioLocked = true;
                    return true;
                }
            }

            // Reached when not initialized, or when a scan is active and the state is not Idle.
            return baseAgent.SetState(newState);
        }

        public void SetLastError(int Error)
        {
            baseAgent.SetLastError(Error);
        }

        public void SetCapabilities(CapabilitiesFlags i)
        {
            this.baseAgent.SetCapabilities(i);
        }

        public void SetAbortTimeout(int iMillisec)
        {
            baseAgent.SetAbortTimeout(iMillisec);
        }

        public void SetPrioSuccess(AgentPrio newPrio)
        {
            // After prioLocked is set, prio results no longer reach the base.
            if (prioLocked)
            {
                return;
            }

            baseAgent.SetPrioSuccess(newPrio);
        }

        public void SetPrioFailed()
        {
            if (prioLocked)
            {
                return;
            }

            baseAgent.SetPrioFailed();
        }

        public AgentReturn CheckInit()
        {
            return baseAgent.CheckInit();
        }
        public AgentReturn CheckCleanup()
        {
            return baseAgent.CheckCleanup();
        }
        public AgentReturn CheckPause()
        {
            return baseAgent.CheckPause();
        }
        public AgentReturn CheckResume()
        {
            return baseAgent.CheckResume();
        }
        public AgentReturn CheckAbort()
        {
            return baseAgent.CheckAbort();
        }
        public AgentReturn CheckStartXXX()
        {
            return baseAgent.CheckStartXXX();
        }

        #endregion IAgentBaseMainWorkerClass methods

        #region IDisposable methods

        public void Dispose()
        {
            // Set before the scanner is disposed.
            disposed = true;
            if (scanner != null)
            {
                scanner.Dispose();
            }

            scanOptions = null;
            blockedIps = null;
            baseAgent = null;
        }

        #endregion
    }
}
