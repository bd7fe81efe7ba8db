/*
 * Keeps process-wide registries for the agent service. They hold the session IDs of live agents
 * grouped by AgentType, session IDs grouped by a CLR Type through the Mgmt methods, and client
 * callbacks grouped first by callback contract type and then by owning object. AgentBase adds its
 * session ID on creation and removes it in Dispose. Both ID registries share one lock and the
 * callback registry uses another, so concurrent sessions never touch a dictionary at the same
 * time. CleanupAgent calls Cleanup on an agent and absorbs WCF failures, and GetStatistics writes
 * the ID registries to debug output.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ServiceModel;
using MInfraIS2Core;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    #region AgentStatic
    public static class AgentBaseStatic
    {
        // Eine Liste aller erzeugten Agents. Eine neue wird angelegt, sobald
        // ein Agent mit einem neuen Typ angelegt wird.
        static Dictionary<AgentType, List<string>> _allAgentsOfType = new Dictionary<AgentType, List<string>>();
        /// <summary>
        /// Lists are created on first use and never removed. A type whose agents have all gone
        /// stays as a key with an empty list and still counts in GetStatistics.
        /// </summary>
        static Dictionary<Type,      List<string>> _allMgmtOfType   = new Dictionary<Type, List<string>>();

        /// <summary>
        /// Duplicate IDs are kept. Two agents of one type built outside WCF both add the same
        /// "none:" ID and get the counts 1 and 2.
        /// </summary>
        public static int AddAgent2Type(AgentType AgentType, MInfraIS2Core.IServiceHostBase agent)
        {
            int result = 0;
            // All ID registry methods lock on _allAgentsOfType, including the Mgmt ones, so agent
            // updates and Mgmt updates exclude each other.
            lock (_allAgentsOfType)
            {
                List<string> sessionIDList;

                if (!_allAgentsOfType.TryGetValue(AgentType, out sessionIDList))
                {
                    sessionIDList = new List<string>();
                    _allAgentsOfType.Add(AgentType, sessionIDList);
                }

                sessionIDList.Add(agent.GetSessionID());

                result = sessionIDList.Count;

            } // End of "lock"

            return result;
        }

        /// <summary>
        /// Returns the count from before the removal: 2 when one of two IDs is removed, and 0 for
        /// an unknown type. List.Remove drops only the first matching ID and ignores an ID that is
        /// not there.
        /// </summary>
        public static int RemoveAgent2Type(AgentType AgentType, MInfraIS2Core.IServiceHostBase agent)
        {
            int result = 0;

            lock (_allAgentsOfType)
            {
                List<string> sessionIDList;
                if (_allAgentsOfType.TryGetValue(AgentType, out sessionIDList))
                {
                    result = sessionIDList.Count;
                    bool removed = sessionIDList.Remove(agent.GetSessionID());
                }
            }

            return result;
        }

        /// <summary>
        /// Same scheme as AddAgent2Type, keyed by a Type instead of an AgentType.
        /// </summary>
        public static int AddMgmt2Type(Type Type, MInfraIS2Core.IServiceHostBase agent)
        {
            int result = 0;
            lock (_allAgentsOfType)
            {
                List<string> sessionIDList;

                if (!_allMgmtOfType.TryGetValue(Type, out sessionIDList))
                {
                    sessionIDList = new List<string>();
                    _allMgmtOfType.Add(Type, sessionIDList);
                }

                sessionIDList.Add(agent.GetSessionID());

                result = sessionIDList.Count;

            } // End of "lock"

            return result;
        }

        /// <summary>
        /// Same counting rule as RemoveAgent2Type: the count from before the removal, or 0 when the
        /// Type was never added.
        /// </summary>
        public static int RemoveMgmt2Type(Type Type, MInfraIS2Core.IServiceHostBase agent)
        {
            int result = 0;

            lock (_allAgentsOfType)
            {
                List<string> sessionIDList;
                if (_allMgmtOfType.TryGetValue(Type, out sessionIDList))
                {
                    result = sessionIDList.Count;
                    bool removed = sessionIDList.Remove(agent.GetSessionID());
                }
            }

            return result;
        }

        // Callbacks werden von hier aus zur Verfügung gestellt. Bei jedem neuen Agent
        // und bei jede Wiederaufnahme eines Agents soll die aktuellete Callback-Instanz
        // übergeben werden.

        private struct CallbackEntry
        {
            /// <summary>
            /// Typed as object so that entries for any contract fit one dictionary. The readers
            /// cast it back to the List&lt;IContractCallback&gt; of the same contract type that
            /// serves as the outer key.
            /// </summary>
            public object callbacks;
            public object callingAgent;

            public CallbackEntry(object callbacks, object callingAgent)
            {
                this.callbacks    = callbacks;
                this.callingAgent = callingAgent;
            }
        }

        /// <summary>
        /// The outer key is the contract type taken from the generic argument. The inner key is the
        /// owning object, matched through its Equals and GetHashCode.
        /// </summary>
        static Dictionary<Type, Dictionary<object, CallbackEntry>> _callbackContainer = new Dictionary<Type, Dictionary<object, CallbackEntry>>();

        /// <summary>
        /// Creates any missing level and adds the callback unless that owner already holds it. The
        /// return value is always the callback that was passed in.
        /// </summary>
        public static IContractCallback SetContractCallback<IContractCallback>(IContractCallback callback, object callingAgent)
        {
            IContractCallback callbackContract;

            lock (_callbackContainer)
            {
                if (_callbackContainer.ContainsKey(typeof(IContractCallback)))
                {
                    var ctAgent = _callbackContainer[typeof(IContractCallback)];
                    if (ctAgent.ContainsKey(callingAgent))
                    {
                        // The cast holds because every entry under this key was created as a List
                        // of the same IContractCallback.
                        var callbackList = (List<IContractCallback>)ctAgent[callingAgent].callbacks;
                        if (!callbackList.Contains(callback))
                        {
                            callbackList.Add(callback);
                        }

                        callbackContract = callback;
                    }
                    else
                    {
                        var callbackList = new List<IContractCallback>();
                        var container = new CallbackEntry(callbackList, callingAgent);
                        callbackList.Add(callback);
                        ctAgent.Add(callingAgent, container);

                        callbackContract = callback;
                    }
                }
                else
                {
                    // Erster Aufruf für diese Verbindung.
                    var callbackList = new List<IContractCallback>();
                    var container = new CallbackEntry(callbackList, callingAgent);
                    callbackList.Add(callback);

                    var agentDic = new Dictionary<Object, CallbackEntry>();
                    agentDic.Add(callingAgent, container);
                    _callbackContainer.Add(typeof(IContractCallback), agentDic);

                    callbackContract = callback;
                }
            }

            return callbackContract;
        }

        /// <summary>
        /// Clears and drops the agent's entry. Runs under the same _callbackContainer lock taken by
        /// SetContractCallback.
        /// </summary>
        public static void ClearCallbacks<IContractCallback>(object callingAgent)
        {
            lock (_callbackContainer)
            if (_callbackContainer.ContainsKey(typeof(IContractCallback)))
            {
                var ctAgent = _callbackContainer[typeof(IContractCallback)];
                if (ctAgent.ContainsKey(callingAgent))
                {
                    var agent = ctAgent[callingAgent];
                    ((List<IContractCallback>)agent.callbacks).Clear();
                    var removed = ctAgent.Remove(callingAgent);
                    agent.callbacks = null;
                }
            }
        }

        /// <summary>
        /// Has three outcomes. It returns null when no callback for this contract was ever
        /// registered, and an empty list when the contract is known but the owner is not. Otherwise
        /// it returns a new copy that the caller may change without touching the registry.
        /// </summary>
        public static List<IContractCallback> GetMyCallbacks<IContractCallback>(object callingAgent)
        {
            List<IContractCallback> callbackList = null;

            lock (_callbackContainer)
            if (_callbackContainer.ContainsKey(typeof(IContractCallback)))
            {
                callbackList = new List<IContractCallback>();

                var ctAgent = _callbackContainer[typeof(IContractCallback)];
                if (ctAgent.ContainsKey(callingAgent))
                {
                    foreach (IContractCallback item in (List<IContractCallback>)ctAgent[callingAgent].callbacks)
                    {
                        callbackList.Add(item);
                    }
                }
            }

            return callbackList;
        }

        /// <summary>
        /// Returns null for an unknown contract. Otherwise it returns a copy of all owners'
        /// callbacks in dictionary order, and a callback held by two owners appears twice.
        /// </summary>
        public static List<IContractCallback> GetAllCallbacks<IContractCallback>()
        {
            List<IContractCallback> callbackList = null;

            lock (_callbackContainer)
            if (_callbackContainer.ContainsKey(typeof(IContractCallback)))
            {
                callbackList = new List<IContractCallback>();

                foreach (var ctAgent in _callbackContainer[typeof(IContractCallback)].Values)
                {
                    foreach (IContractCallback item in (List<IContractCallback>)ctAgent.callbacks)
                    {
                        callbackList.Add(item);
                    }
                }
            }

            return callbackList;
        }

        /// <summary>
        /// Returns false only when iBase is a communication object whose state is not Opened. A
        /// null iBase, a completed Cleanup and each caught WCF exception all give true, and the
        /// AgentReturn from Cleanup is not looked at. DebuggerNonUserCode makes the debugger step
        /// over this method under Just My Code.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static bool CleanupAgent(IAgentBase iBase)
        {
            bool result = false;

            if (iBase != null)
            {
                var icb = iBase as ICommunicationObject;
                if (icb != null)
                {
                    if (icb.State != CommunicationState.Opened) return result;
                }

                try
                {
                    AgentReturn ret = iBase.Cleanup();

                    return true;
                }
                catch (FaultException eFault)
                {
                    Do_Debug_Output("CleanupAgent: WCF FaultException (normal or fatal) while calling Cleanup. Exp.=" + eFault.ToString());
                }
                catch (CommunicationObjectFaultedException eComFault)
                {
                    Do_Debug_Output("CleanupAgent: The communication object is faulted (channel/stream not anymore usable). Exp.=" + eComFault.ToString());
                }
                catch (CommunicationObjectAbortedException eComAbort)
                {
                    Do_Debug_Output("CleanupAgent: The communication object has been aborted by WCF, just dispose it. Exp.=" + eComAbort.ToString());
                }
                catch (ChannelTerminatedException eChanTerm)
                {
                    Do_Debug_Output("CleanupAgent: Cleanup took too long, but may it is still completed. Exp.=" + eChanTerm.ToString());
                }
                catch (CommunicationException eComunication)
                {
                    Do_Debug_Output("CleanupAgent: Cleanup failed in case WCF cannot handle this exception on its own. Exp:" + eComunication.ToString());
                }
            }

            return true;
        }

        [System.Diagnostics.Conditional("DEBUG_OUT")]
        static void Do_Debug_Output(string msg)
        {
            MTraceBase.Trace("<SERVICE> " + msg);
        }

        /// <summary>
        /// Counters are right-aligned to two characters and the key to ten, e.g. "Type  1, …, nr.
        /// 3, SessionID …". Without DEBUG_OUT the loops still run under the lock but print nothing.
        /// </summary>
        public static void GetStatistics()
        {
            lock (_allAgentsOfType)
            {
                Do_Debug_Output("Statistik: Agents: " + _allAgentsOfType.Count.ToString() + " types, Mgmt: " + _allMgmtOfType.Count.ToString() + " types.");

                int iPrinCounter1 = 0;
                foreach (KeyValuePair<AgentType, List<string>> item in _allAgentsOfType)
                {
                    iPrinCounter1++;
                    int iPrinCounter2 = 0;
                    foreach (string itemAgent in item.Value)
                    {
                        iPrinCounter2++;
                        Do_Debug_Output(String.Format("Type {0,2}, {1,10}, nr. {2,2}, SessionID {3}", iPrinCounter1.ToString(), item.Key.ToString(), iPrinCounter2.ToString(), itemAgent));
                    }
                }

                iPrinCounter1 = 0;
                foreach (KeyValuePair<Type, List<string>> item in _allMgmtOfType)
                {
                    iPrinCounter1++;
                    int iPrinCounter2 = 0;
                    foreach (string itemAgent in item.Value)
                    {
                        iPrinCounter2++;
                        Do_Debug_Output(String.Format("Type {0,2}, {1,10}, nr. {2,2}, SessionID {3}", iPrinCounter1.ToString(), item.Key.ToString(), iPrinCounter2.ToString(), itemAgent));
                    }
                }
            }
        }

    }
    #endregion AgentStatic
}
