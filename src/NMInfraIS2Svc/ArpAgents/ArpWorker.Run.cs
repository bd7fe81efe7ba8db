using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents.ARPLib;

namespace ArpAgents
{
  /// <summary>
  /// The run half of ArpWorker: it asks each address of its algorithm by ARP, leaves out the
  /// blocked ones and reports hits and misses through its ArpEventSource.
  /// </summary>
  internal sealed partial class ArpWorker
  {
    private void ApplyScanOptions(ScanOptionsBase options)
    {
      ScanWorkerOptions = options;
      AdapterIP = options.AdapterIp;
      Subnetmask = options.Subnetmask;
      BlockedIPs = options.BlockedIPs;
    }

    public override void ApplyOptions(ScanOptions options)
    {
      ScanWorkerOptions.SleepAfterHit = options.SleepAfterHit;
      ScanWorkerOptions.SleepAfterMiss = options.SleepAfterMiss;
    }

    public override void StartWorker()
    {
      WorkerErrorStatus = WorkerErrorCode.None;
      WorkerStatus = WorkerState.Running;
      ScanWorker = new WorkerThread(this);
      ScanWorker.StartWorker();
    }

    public override bool IsWorkerFinished()
    {
      return WorkerStatus == WorkerState.Completed || WorkerStatus == WorkerState.Stopped || WorkerStatus == WorkerState.Failed;
    }

    public override bool HasPendingWork()
    {
      return WorkerStatus == WorkerState.Starting || WorkerStatus == WorkerState.Running
        || WorkerStatus == WorkerState.Pausing || WorkerStatus == WorkerState.Paused;
    }

    public override void PauseWorker()
    {
      if (WorkerStatus == WorkerState.Running) WorkerStatus = WorkerState.Pausing;
    }

    public override void ResumeWorker()
    {
      if (WorkerStatus == WorkerState.Pausing || WorkerStatus == WorkerState.Paused) WorkerStatus = WorkerState.Running;
    }

    public override void StopWorker()
    {
      if (HasPendingWork()) WorkerStatus = WorkerState.Stopping;
    }

    /// <summary> Runs on the worker thread until the algorithm has no address left or the worker is stopped. </summary>
    internal override void WorkLoop()
    {
      try
      {
        while (true)
        {
          WorkerState state = WorkerStatus;
          if (state == WorkerState.Stopping || state == WorkerState.Stopped)
          {
            WorkerStatus = WorkerState.Stopped;
            break;
          }
          if (state == WorkerState.Pausing || state == WorkerState.Paused)
          {
            WorkerStatus = WorkerState.Paused;
            Thread.Sleep(100);
            continue;
          }
          if (Algo.GetNextIp() == null)
          {
            WorkerStatus = WorkerState.Completed;
            break;
          }
        }
      }
      catch (Exception e)
      {
        OutputHelper.WriteLine("ARP worker failed: " + e);
        WorkerErrorStatus = WorkerErrorCode.Error;
        WorkerStatus = WorkerState.Failed;
      }
      if (Communication != null) Communication.RaiseWorkerCompleted(new WorkerCompletedEventArgs(WorkerStatus, WorkerErrorStatus));
    }

    internal bool IsBlocked(IPAddress ip)
    {
      return BlockedIPs != null && Array.IndexOf(BlockedIPs, ip) >= 0;
    }

    /// <summary>
    /// Sends one ARP request for the address (not for a blocked one). Where SendARP is not
    /// available the address counts as not answered and the worker ends with a warning.
    /// </summary>
    internal void ProbeAddress(IPAddress ip)
    {
      if (IsBlocked(ip)) return;
      MACAddress mac;
      int result;
      Stopwatch watch = Stopwatch.StartNew();
      try
      {
        result = HelperSendArp.SendArpRequestWithError(ip, AdapterIP, out mac);
      }
      catch (Win32Exception)
      {
        WorkerErrorStatus = WorkerErrorCode.Warning;
        mac = new MACAddress();
        result = -1;
      }
      bool hit = result == 0 && !mac.IsNull();
      IPMACEntry entry = new IPMACEntry(ip, mac, hit, watch.ElapsedMilliseconds);
      if (hit)
      {
        if (Communication != null) Communication.RaiseActiveIpFound(new IpFoundEventArgs(entry));
        Thread.Sleep(ScanWorkerOptions.SleepAfterHit);
      }
      else
      {
        if (Communication != null) Communication.RaiseInactiveIpFound(new IpFoundEventArgs(entry));
        Thread.Sleep(ScanWorkerOptions.SleepAfterMiss);
      }
    }
  }

  /// <summary> The thread of one worker. </summary>
  internal sealed partial class WorkerThread
  {
    public bool IsWorkerFinished()
    {
      return workerThread == null || !workerThread.IsAlive;
    }

    public void StartWorker()
    {
      workerThread = new Thread(new ThreadStart(WorkerContext.WorkLoop));
      workerThread.Name = "ArpWorker";
      workerThread.IsBackground = true;
      workerThread.Start();
    }

    public void StopWorker()
    {
      WorkerContext.StopWorker();
      if (workerThread != null) workerThread.Join(1000);
    }

    public bool HasPendingWork()
    {
      return WorkerContext.HasPendingWork();
    }

    public void ApplyOptions(ScanOptions options)
    {
      WorkerContext.ApplyOptions(options);
    }

    public void PauseWorker()
    {
      WorkerContext.PauseWorker();
    }

    public void ResumeWorker()
    {
      WorkerContext.ResumeWorker();
    }
  }

  internal sealed partial class ArpEventSource
  {
    /// <summary> Each event gets an empty first handler, so raising never meets a null event. </summary>
    private void Initialize()
    {
      ActiveIpFound += delegate { };
      InactiveIpFound += delegate { };
      WorkerCompleted += delegate { };
    }

    internal void RaiseActiveIpFound(IpFoundEventArgs e)
    {
      ActiveIpFound(this, e);
    }

    internal void RaiseInactiveIpFound(IpFoundEventArgs e)
    {
      InactiveIpFound(this, e);
    }

    internal void RaiseWorkerCompleted(WorkerCompletedEventArgs e)
    {
      WorkerCompleted(this, e);
    }
  }

  /// <summary> Steps through the worker's address list, in list order. </summary>
  internal sealed partial class ArpRangeWorker
  {
    internal override IPAddress GetNextIp()
    {
      List<IPAddress> list = WorkerContext.AlgoInfoListIPs;
      currentIndex++;
      if (list == null || currentIndex >= list.Count)
      {
        CurrentIP = null;
        return null;
      }
      CurrentIP = list[currentIndex];
      ScanCurrentIp();
      return CurrentIP;
    }

    internal override void ResetScan()
    {
      currentIndex = -1;
      CurrentIP = null;
    }

    protected override void ScanCurrentIp()
    {
      ((ArpWorker)WorkerContext).ProbeAddress(CurrentIP);
    }
  }

  /// <summary> Steps through the host addresses from the worker's min to its max address. </summary>
  internal sealed partial class ArpSubnetWorker
  {
    private IPAddress lowest;

    internal override IPAddress GetNextIp()
    {
      if (finished) return null;
      if (!started)
      {
        started = true;
        CurrentIP = subnet.GetCurrentIp();
      }
      else
      {
        IPAddress next = subnet.MoveToNextIp();
        // The subnet iteration wraps to its lowest address after the highest one.
        if (next.Equals(lowest))
        {
          finished = true;
          CurrentIP = null;
          return null;
        }
        CurrentIP = next;
      }
      ScanCurrentIp();
      return CurrentIP;
    }

    internal override void ResetScan()
    {
      lowest = WorkerContext.AlgoInfoMinIP ?? subnet.HostMin;
      subnet.IterateSetLowestIP(lowest);
      subnet.IterateSetHighestIP(WorkerContext.AlgoInfoMaxIP ?? subnet.HostMax);
      subnet.ResetIteration();
      started = false;
      finished = false;
    }

    protected override void ScanCurrentIp()
    {
      ((ArpWorker)WorkerContext).ProbeAddress(CurrentIP);
    }
  }

  internal static partial class NativeIpHelper
  {
    /// <summary> Reads the system's ARP table (iphlpapi GetIpNetTable). </summary>
    internal static ArpTableRow[] GetArpTableAndFillHelperTable()
    {
      int size = 0;
      GetIpNetTable(IntPtr.Zero, ref size, true);
      IntPtr buffer = Marshal.AllocHGlobal(size);
      try
      {
        Fendavel.MSystemHlp.OS.SystemErrorCodes result = GetIpNetTable(buffer, ref size, true);
        if (result != Fendavel.MSystemHlp.OS.SystemErrorCodes.ERROR_SUCCESS)
        {
          throw new Win32Exception((int)result);
        }
        int count = Marshal.ReadInt32(buffer);
        ArpTableRow[] rows = new ArpTableRow[count];
        IntPtr rowPtr = new IntPtr(buffer.ToInt64() + 4);
        int rowSize = Marshal.SizeOf(typeof(MibIpNetRow));
        for (int i = 0; i < count; i++)
        {
          MibIpNetRow row = (MibIpNetRow)Marshal.PtrToStructure(new IntPtr(rowPtr.ToInt64() + i * rowSize), typeof(MibIpNetRow));
          rows[i] = new ArpTableRow(row.Index, row.PhysAddr, row.Addr, row.Type, row.PhysAddrLen);
        }
        return rows;
      }
      finally
      {
        Marshal.FreeHGlobal(buffer);
      }
    }
  }
}
