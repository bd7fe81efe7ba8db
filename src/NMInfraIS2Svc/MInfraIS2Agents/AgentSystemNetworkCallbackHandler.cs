using System;
using System.Diagnostics;

using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp.SystemNetwork;

namespace MInfraIS2Agents
  {
  /// <summary>
  /// Handling the callbacks of the system network agent to its clients: one failing client does
  /// not stop the others.
  /// </summary>
  public sealed class AgentSystemNetworkCallbackHandler : AgentBaseCallbackHandler<IAgentSystemNetworkCallback>, IAgentSystemNetworkCallback
    {
    public AgentSystemNetworkCallbackHandler(IAgentBaseMainProtected<IAgentSystemNetworkCallback> callingAgent) : base(callingAgent)
      {
      }

    #region Overrides

    /// <inheritdoc />
    public override void SignalDebugOut(string str)
      {
      Trace(str);
      }

    #endregion

    #region  Special Callbacks

    /// <inheritdoc />
    public void SyncEvent(AdapterInfo pAdaInfo)
      {
      Inform(x => x.SyncEvent(pAdaInfo), (Action<AdapterInfo>)SyncEvent);
      }

    /// <inheritdoc />
    public void AllSyncEventsFired()
      {
      Inform(x => x.AllSyncEventsFired(), (Action)AllSyncEventsFired);
      }

    /// <inheritdoc />
    public void ChangeEvent(AdapterInfo pLastAdaInfo, AdapterInfo pActAdaInfo, AdapterInfoChanges pAdapterChanges)
      {
      Inform(x => x.ChangeEvent(pLastAdaInfo, pActAdaInfo, pAdapterChanges), (Action<AdapterInfo, AdapterInfo, AdapterInfoChanges>)ChangeEvent);
      }

    #endregion

    #region Helpers

    /// <remarks>
    /// Runs on the worker thread over a copy of the list, which an operation's AddCallback may
    /// renew meanwhile. Each held client is called as it is: a WCF callback channel does not find
    /// itself in the list under Mono (List.Contains is false), so a membership check would drop
    /// every call.
    /// </remarks>
    private void Inform(Action<IAgentSystemNetworkCallback> call, Delegate callback)
      {
      foreach (IAgentSystemNetworkCallback x in MyCallbacks.ToArray())
        {
        try
          {
          call(x);
          }
        catch (Exception exc)
          {
          this.unhandledException(callback, exc);
          }
        }
      }

    [Conditional("DEBUGOUT")]
    private void Trace(String str)
      {
      MTraceBase.Trace("<SYSNET CB> " + str);
      }

    #endregion

    #region Explicit Interface Implementation

    void IAgentBaseCallback.StateChanged(StateChange sc)
      { base.StateChanged(sc); }

    void IAgentBaseCallback.PrioChanged(PrioChange pc)
      { base.PrioChanged(pc); }

    void IAgentBaseCallback.IsAlive()
      { base.IsAlive(); }
    #endregion
    }
  }
