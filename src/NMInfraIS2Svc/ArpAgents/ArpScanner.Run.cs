using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Timers;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents;
using MInfraIS2Agents.ARPLib;

namespace ArpAgents
{
  /// <summary>
  /// The scan half of ArpScanner: it builds one ArpWorker per scan, runs it on its own thread,
  /// hands every answered (active) and unanswered (inactive) address to the agent's callback and
  /// reports the agent states Idle - TaskRunning (- TaskPaused) - Idle.
  /// </summary>
  internal sealed partial class ArpScanner
  {
    private CallbackFlag callbackFlags = CallbackFlag.ActiveIp | CallbackFlag.InActiveIp;
    private int activeCount;
    private int inactiveCount;
    private AgentPrio scanPrio;

    internal void SetEnableCallback(CallbackFlag flag)
    {
      callbackFlags = flag;
    }

    /// <summary> Scans the addresses of the list. </summary>
    internal void StartIPList(AgentPrio prio, SingleAdapterIPOptionsIPList options)
    {
      ListScanOptions listOptions = new ListScanOptions(options.AdapterIp, options.Subnetmask, options.AlgoInfoListIps);
      listOptions.BlockedIPs = options.BlockedIPs;
      RunWorkers(prio, new List<ArpWorker> { new ArpWorker(listOptions) }, null);
    }

    /// <summary> Scans the range; with preferArpTable the entries of the system's ARP table in the range are reported first. </summary>
    internal void Start(AgentPrio prio, SingleAdapterIPOptionsRange options, bool preferArpTable)
    {
      RunWorkers(prio, new List<ArpWorker> { CreateRangeWorker(options, options.BlockedIPs) }, preferArpTable ? options : null);
    }

    /// <summary>
    /// Scans the preferred addresses first, then the rest of the range (the preferred ones are
    /// blocked there, so no address is asked twice).
    /// </summary>
    internal void Start(AgentPrio prio, SingleAdapterIPOptionsRange options, List<IPAddress> preferredAddresses, bool preferArpTable)
    {
      List<ArpWorker> workers = new List<ArpWorker>();
      List<IPAddress> blocked = new List<IPAddress>();
      if (options.BlockedIPs != null)
      {
        blocked.AddRange(options.BlockedIPs);
      }
      if (preferredAddresses != null && preferredAddresses.Count > 0)
      {
        ListScanOptions listOptions = new ListScanOptions(options.AdapterIp, options.Subnetmask, preferredAddresses);
        listOptions.BlockedIPs = blocked.ToArray();
        workers.Add(new ArpWorker(listOptions));
        blocked.AddRange(preferredAddresses);
      }
      workers.Add(CreateRangeWorker(options, blocked.ToArray()));
      RunWorkers(prio, workers, preferArpTable ? options : null);
    }

    /// <summary> Starts the range scan again with the (changed) blocked addresses of the options. </summary>
    internal void RedefineWorkerStart(AgentPrio prio, SingleAdapterIPOptionsRange options, bool preferArpTable)
    {
      StopWorkers();
      Start(prio, options, preferArpTable);
    }

    private static ArpWorker CreateRangeWorker(SingleAdapterIPOptionsRange options, IPAddress[] blocked)
    {
      RangeScanOptions rangeOptions = new RangeScanOptions(options.AdapterIp, options.Subnetmask, options.MinIp, options.MaxIp);
      rangeOptions.BlockedIPs = blocked;
      return new ArpWorker(rangeOptions);
    }

    /// <summary>
    /// Runs the workers one after the other on this thread's behalf and waits until each has
    /// finished or the scan was stopped.
    /// </summary>
    private void RunWorkers(AgentPrio prio, List<ArpWorker> workers, SingleAdapterIPOptionsRange arpTableFilter)
    {
      lock (LockObj)
      {
        StopThreads_ = false;
        WorkerPool = new List<ArpWorker>(workers);
        DeadWorkerPool = new List<ArpWorker>();
        activeCount = 0;
        inactiveCount = 0;
        scanPrio = prio;
      }
      WorkerStatusProp = AgentState.TaskRunning;
      if (Main != null)
      {
        Main.SetState(AgentState.TaskRunning);
        if (prio != null) Main.SetPrioSuccess(prio);
      }

      if (arpTableFilter != null)
      {
        ReportArpTable(arpTableFilter);
      }

      foreach (ArpWorker worker in workers)
      {
        if (StopThreads_) break;
        ArpEventSource events = new ArpEventSource();
        events.ActiveIpFound += OnActiveIpFound;
        events.InactiveIpFound += OnInactiveIpFound;
        events.WorkerCompleted += OnWorkerCompleted;
        worker.Communication = events;
        worker.ApplyOptions(new ScanOptions(worker.ScanWorkerOptions.SleepAfterHit, worker.ScanWorkerOptions.SleepAfterMiss, 1));
        worker.StartWorker();
        while (!worker.IsWorkerFinished())
        {
          EndSignalEvent_.WaitOne(100);
        }
        lock (LockObj)
        {
          if (WorkerPool != null) WorkerPool.Remove(worker);
          if (DeadWorkerPool != null) DeadWorkerPool.Add(worker);
        }
      }
      ResetWorkerParams(AgentState.Idle, false);
      if (Main != null) Main.SetState(AgentState.Idle);
    }

    /// <summary>
    /// Reports the ARP table entries inside the range as active addresses. Without the IP helper
    /// API (not Windows) there is no table and nothing is reported.
    /// </summary>
    private void ReportArpTable(SingleAdapterIPOptionsRange range)
    {
      ArpTableRow[] rows;
      try
      {
        rows = NativeIpHelper.GetArpTableAndFillHelperTable();
      }
      catch (Exception e)
      {
        OutputHelper.WriteLine(callbackDesc + ": no ARP table: " + e.Message);
        return;
      }
      foreach (ArpTableRow row in rows)
      {
        if (row.arpEntryType == ArpEntryType.Invalid) continue;
        if (HelperIPSubnet.CompareIPs(row.ipAddress, range.MinIp) < 0 || HelperIPSubnet.CompareIPs(row.ipAddress, range.MaxIp) > 0) continue;
        OnActiveIpFound(this, new IpFoundEventArgs(new IPMACEntry(row.ipAddress, row.physicalAddress, true, 0)));
      }
    }

    private void OnActiveIpFound(object sender, IpFoundEventArgs e)
    {
      Interlocked.Increment(ref activeCount);
      if ((callbackFlags & CallbackFlag.ActiveIp) == 0 || Main == null) return;
      IAgentArpCallback callback = Main.GetCallbackInstance();
      if (callback != null) callback.ActiveIPFound(e.Entry);
    }

    private void OnInactiveIpFound(object sender, IpFoundEventArgs e)
    {
      Interlocked.Increment(ref inactiveCount);
      if ((callbackFlags & CallbackFlag.InActiveIp) == 0 || Main == null) return;
      IAgentArpCallback callback = Main.GetCallbackInstance();
      if (callback != null) callback.InactiveIPFound(e.Entry);
    }

    private void OnWorkerCompleted(object sender, WorkerCompletedEventArgs e)
    {
      if (e.WorkerErrorStatus == WorkerErrorCode.Error && Main != null)
      {
        Main.SetLastError((int)ErrorCode.OneWorkerInErrorState);
      }
      AutoResetEvent end = EndSignalEvent;
      if (end != null) end.Set();
    }

    /// <summary> Stops all running workers (they end after their current address). </summary>
    internal void StopWorkers()
    {
      StopThreads_ = true;
      List<ArpWorker> running;
      lock (LockObj)
      {
        running = WorkerPool == null ? new List<ArpWorker>() : new List<ArpWorker>(WorkerPool);
      }
      foreach (ArpWorker worker in running)
      {
        worker.StopWorker();
      }
    }

    internal AgentReturn InitBackgroundWorker()
    {
      AgentReturn ret = Main.CheckInit();
      if (ret != AgentReturn.OK) return ret;
      ResetWorkerParams(AgentState.Idle, true);
      Main.SetState(AgentState.Idle);
      return AgentReturn.OK;
    }

    internal AgentReturn AbortBackgroundWorker()
    {
      AgentReturn ret = Main.CheckAbort();
      if (ret != AgentReturn.OK) return ret;
      Main.SetState(AgentState.Aborting);
      StopWorkers();
      // Workers that do not end within the abort timeout are given up by the watchdog.
      wachdogTimer = new System.Timers.Timer(abortTimeout);
      wachdogTimer.AutoReset = false;
      wachdogTimer.Elapsed += new ElapsedEventHandler(StopWorkerThreadsEventHandler);
      wachdogTimer.Start();
      return AgentReturn.OK;
    }

    internal AgentReturn PauseBackgroundWorker()
    {
      AgentReturn ret = Main.CheckPause();
      if (ret != AgentReturn.OK) return ret;
      ForEachRunningWorker(delegate (ArpWorker w) { w.PauseWorker(); });
      WorkerStatusProp = AgentState.TaskPaused;
      Main.SetState(AgentState.TaskPaused);
      return AgentReturn.OK;
    }

    internal AgentReturn ResumeBackgroundWorker()
    {
      AgentReturn ret = Main.CheckResume();
      if (ret != AgentReturn.OK) return ret;
      ForEachRunningWorker(delegate (ArpWorker w) { w.ResumeWorker(); });
      WorkerStatusProp = AgentState.TaskRunning;
      Main.SetState(AgentState.TaskRunning);
      return AgentReturn.OK;
    }

    internal AgentReturn CleanupBackgroundWorker()
    {
      AgentReturn ret = Main.CheckCleanup();
      if (ret != AgentReturn.OK) return ret;
      StopWorkers();
      ResetWorkerParams(AgentState.NotInit, true);
      Main.SetState(AgentState.NotInit);
      return AgentReturn.OK;
    }

    internal void ChangePrio(AgentPrio prio)
    {
      scanPrio = prio;
      if (Main != null) Main.SetPrioSuccess(prio);
    }

    internal Footprint GetFootprintTable(int label)
    {
      Footprint fp = new Footprint();
      fp.Label = label;
      fp.Table["State"] = WorkerStatusProp.ToString();
      fp.Table["ActiveIPs"] = activeCount.ToString();
      fp.Table["InactiveIPs"] = inactiveCount.ToString();
      lock (LockObj)
      {
        fp.Table["Workers"] = (WorkerPool == null ? 0 : WorkerPool.Count).ToString();
      }
      return fp;
    }

    internal StateChange GetAlive(bool withCallback)
    {
      if (Main == null) return null;
      if (withCallback)
      {
        IAgentArpCallback callback = Main.GetCallbackInstance();
        if (callback != null) callback.IsAlive();
      }
      return Main.GetState();
    }

    /// <summary>
    /// Sets the scanner's own state; with clearPools the worker lists of the last scan are dropped
    /// too. The agent is told by the callers.
    /// </summary>
    private void ResetWorkerParams(AgentState state, bool clearPools)
    {
      lock (LockObj)
      {
        if (clearPools)
        {
          WorkerPool = new List<ArpWorker>();
          DeadWorkerPool = new List<ArpWorker>();
        }
      }
      WorkerStatusProp = state;
    }

    private void ForEachRunningWorker(Action<ArpWorker> action)
    {
      List<ArpWorker> running;
      lock (LockObj)
      {
        running = WorkerPool == null ? new List<ArpWorker>() : new List<ArpWorker>(WorkerPool);
      }
      running.ForEach(action);
    }

    /// <summary> Abort watchdog: gives up the workers still running and ends the scan. </summary>
    private void StopWorkerThreadsEventHandler(object sender, ElapsedEventArgs e)
    {
      lock (LockObj)
      {
        if (WorkerPool != null)
        {
          foreach (ArpWorker worker in WorkerPool)
          {
            worker.WorkerStatus = WorkerState.Stopped;
            if (DeadWorkerPool != null) DeadWorkerPool.Add(worker);
          }
          WorkerPool.Clear();
        }
      }
      AutoResetEvent end = EndSignalEvent;
      if (end != null) end.Set();
    }
  }
}
