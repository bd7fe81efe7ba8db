using System;
using System.Collections.Generic;

using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp.SystemNetwork;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
  {
  /// <summary>
  /// Context of the system network agent (ScanContextBase): runs one SystemNetworkWorker while the
  /// agent is TaskRunning and hands what the worker sees to the agent's clients.
  /// </summary>
  internal sealed class SystemNetworkScanContext : ScanContextBase<SystemNetworkWorker, ThreadScannerStartParams, IAgentSystemNetworkCallback>
    {
    private IAgentSystemNetworkCallback Callback;

    /// <summary>The adapters as the worker saw them last (for the footprint).</summary>
    private volatile int AdapterCount;

    internal SystemNetworkScanContext(IAgentBaseMainProtected<IAgentSystemNetworkCallback> ag) :
      base(ag, "SystemNetwork")
      {
      this.Callback = this.MainAgent.GetCallbackInstance();
      this.MainAgent.SetCapabilities(
        CapabilitiesFlags.AbortSupported | CapabilitiesFlags.ChangePrioSupported | CapabilitiesFlags.PauseSupported);
      // The worker ends within one wait on its abort event.
      this.MainAgent.SetAbortTimeout(5000);
      }

    protected override void OnDispose()
      {
      this.Callback = null;
      }

    internal AgentReturn StartNetworkChangeEventing(AgentPrio prio)
      {
      return this.Start(prio, new ThreadScannerStartParams("SystemNetwork" + this.ShortUUID, this));
      }

    internal Footprint GetFootprintTable(int label)
      {
      Footprint footprint = new Footprint() { Label = label };
      footprint.Table["State"] = this.MainAgent.GetState().actState.ToString();
      footprint.Table["Prio"] = this.Prio == null ? "" : this.Prio.Prio.ToString();
      footprint.Table["Adapters"] = this.AdapterCount.ToString();
      return footprint;
      }

    #region Worker reports

    /// <summary>The first reading: one SyncEvent per adapter, then AllSyncEventsFired.</summary>
    internal void SignalSync(ICollection<AdapterInfo> adapters)
      {
      this.AdapterCount = adapters.Count;
      var callback = this.Callback;
      if (callback == null)
        return;
      foreach (AdapterInfo adapter in adapters)
        callback.SyncEvent(adapter);
      callback.AllSyncEventsFired();
      }

    /// <summary>A later reading: the adapter count now, and each adapter that changed.</summary>
    internal void SignalReading(int adapterCount)
      {
      this.AdapterCount = adapterCount;
      }

    internal void SignalChange(AdapterInfo last, AdapterInfo act, AdapterInfoChanges changes)
      {
      var callback = this.Callback;
      if (callback != null)
        callback.ChangeEvent(last, act, changes);
      }

    #endregion
    }
  }
