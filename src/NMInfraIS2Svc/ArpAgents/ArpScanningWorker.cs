/*
 * Defines the pieces of an ARP scan: option holders, abstract algorithm and worker bases, worker
 * state enums, and partial parts of the scanner, worker, thread wrapper, native helper, callback
 * handler and agent classes. ArpScanner keeps pools of ArpWorker instances, a watchdog timer and
 * an end-signal event, and tears them down in Dispose. Each ArpWorker picks its scan algorithm
 * from the type of options it is built with and hands itself to that algorithm. Workers are driven
 * through IScanWorker, whose lifecycle steps are tracked with WorkerState and WorkerErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Runtime.InteropServices;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents;
using MInfraIS2Agents.ARPLib;
using Fendavel.MSystemHlp;
using System.Timers;

#pragma warning disable 0618


namespace ArpAgents
{
  // this is a "WorkOrder" class
  internal sealed class ScanOptions
  {
    /// <summary>
    /// Plain holder for the hit and miss sleeps and the thread count, which workers receive through
    /// IScanWorker.ApplyOptions.
    /// </summary>
    private int SleepAfterHit_;
    private int SleepAfterMiss_;
    private int ThreadCount_;

    internal ScanOptions() { }
    /// <summary>
    /// Values go through the properties with no checks, so zero or negative counts are stored
    /// exactly as given.
    /// </summary>
    internal ScanOptions(int sleepAfterHit, int sleepAfterMiss, int threadCount)
    {
      SleepAfterHit = sleepAfterHit;
      SleepAfterMiss = sleepAfterMiss;
      ThreadCount = threadCount;
    }

    internal int SleepAfterHit
    {
      get { return SleepAfterHit_; }
      set { SleepAfterHit_ = value; }
    }

    internal int SleepAfterMiss
    {
      get { return SleepAfterMiss_; }
      set { SleepAfterMiss_ = value; }
    }

    internal int ThreadCount
    {
      get { return ThreadCount_; }
      set { ThreadCount_ = value; }
    }
  }

  internal sealed partial class ArpScanner : IDisposable
  { 
    private object LockObj = new object();
    private volatile AutoResetEvent EndSignalEvent = new AutoResetEvent(false);
    /// <summary>
    /// Worker lists for the scanner; Dispose sets both to null, so any code touching them
    /// afterwards must expect null.
    /// </summary>
    private List<ArpWorker> WorkerPool;
    private List<ArpWorker> DeadWorkerPool;
    private IAgentBaseMainProtected<IAgentArpCallback> Main;

    private bool hasProgress; // or pingProgress
    private bool returnOnLastEntry;
    private Int32 abortTimeout = 30000; // abort timeout in millisec
    private System.Timers.Timer wachdogTimer;

    private string callbackDesc;
    private string targetPublicKeyHash;

    /// <summary>
    /// Volatile so that the true written by Dispose is seen by any other thread reading the flag
    /// without taking a lock.
    /// </summary>
    private volatile bool StopThreads_;
    private AgentState workerStatus;

    /// <summary>
    /// Progress and return-on-last-entry start as true, and the key hash starts empty. A null main
    /// is accepted: the worker parameters are still reset, and only the capability and
    /// abort-timeout calls are skipped.
    /// </summary>
    internal ArpScanner(IAgentBaseMainProtected<IAgentArpCallback> main, string desc)
    {
      callbackDesc = desc;
      targetPublicKeyHash = String.Empty;
      Main = main;
      hasProgress = true;
      returnOnLastEntry = true;
      ResetWorkerParams(AgentState.Idle, true); // initially we're idling, but we always wanna reset
      if (Main != null) Main.SetCapabilities(CapabilitiesFlags.AbortSupported | CapabilitiesFlags.ProgressNumerical | CapabilitiesFlags.ProgressRelation); // abort capability - only if Main was initialized                                                                                                                             
      if (Main != null) Main.SetAbortTimeout(abortTimeout);
    }

    /// <summary>
    /// Recreates an unsignalled auto-reset event whenever the field is null, for example after
    /// Dispose has closed and cleared it, so reads through this property never return null.
    /// </summary>
    private AutoResetEvent EndSignalEvent_
    {
      get
      {
        if (EndSignalEvent == null)
        {
          EndSignalEvent = new AutoResetEvent(false);
        }
        return EndSignalEvent;
      }
    }

    internal AgentState WorkerStatusProp
    {
      get { return workerStatus; }
      set { workerStatus = value; }
    }

    /// <summary>
    /// The stop flag is raised first. The timer handler is detached before the timer is disposed,
    /// and every reference is then cleared. A second call finds the fields null and skips the timer
    /// and event steps.
    /// </summary>
    public void Dispose() {
      // check this http://msdn.microsoft.com/en-us/library/system.idisposable.aspx
      StopThreads_ = true;
      if (wachdogTimer != null) {
        // Removal works with a fresh delegate instance because delegates with the same target and
        // method compare equal.
        wachdogTimer.Elapsed -= new ElapsedEventHandler(StopWorkerThreadsEventHandler);
        wachdogTimer.Dispose();
      }
      wachdogTimer = null;

      if (EndSignalEvent != null) {
        EndSignalEvent.Close();
      }
      EndSignalEvent = null;
      WorkerPool = null;
      DeadWorkerPool = null;
      Main = null;
    }

    private delegate void ArpEntryHandler(IPMACEntry args);

    private delegate bool AgentStateHandler(AgentState state);
  }

  /// <summary>
  /// Subclasses decide the order of addresses (GetNextIp), how to restart (ResetScan) and how
  /// CurrentIP is probed. WorkerContext links the algorithm back to the worker whose settings it
  /// reads.
  /// </summary>
  internal abstract class ScanAlgorithmBase
  {
    private IPAddress currentIP;
    private ScanWorkerBase workerContext;

    protected abstract void ScanCurrentIp();
    internal abstract IPAddress GetNextIp();
    internal abstract void ResetScan();

    protected IPAddress CurrentIP
    {
      get { return currentIP; }
      set { currentIP = value; }
    }

    internal ScanWorkerBase WorkerContext
    {
      get { return workerContext; }
      set { workerContext = value; }
    }
  }

  internal sealed partial class WorkerThread : IScanWorker
  {
    protected Thread workerThread;
    private ScanWorkerBase workerContext;

    /// <summary>
    /// Wraps the worker whose loop the thread is meant to run; the context can be replaced later
    /// through WorkerContext.
    /// </summary>
    internal WorkerThread(ScanWorkerBase context)
    {
      WorkerContext = context;
    }

    internal ScanWorkerBase WorkerContext
    {
      get { return workerContext; }
      set { workerContext = value; }
    }
  }

  /// <summary>
  /// Both sleeps default to 100 here, and neither derived constructor changes them, so they stay
  /// 100 unless set afterwards. BlockedIPs stays null until assigned.
  /// </summary>
  internal abstract class ScanOptionsBase
  {
    private int sleepAfterHit;
    private int sleepAfterMiss;
    private IPAddress adapterIp;
    private IPAddress subnetmask;
    private IPAddress[] blockedIPs;

    internal ScanOptionsBase()
    {
      SleepAfterHit = 100;
      SleepAfterMiss = 100;
    }

    internal int SleepAfterHit
    {
      get { return sleepAfterHit; }
      set { sleepAfterHit = value; }
    }

    internal int SleepAfterMiss
    {
      get { return sleepAfterMiss; }
      set { sleepAfterMiss = value; }
    }

    internal IPAddress AdapterIp
    {
      get { return adapterIp; }
      set { adapterIp = value; }
    }

    internal IPAddress Subnetmask
    {
      get { return subnetmask; }
      set { subnetmask = value; }
    }

    internal IPAddress[] BlockedIPs
    {
      get { return blockedIPs; }
      set { blockedIPs = value; }
    }
  }

  internal sealed class ListScanOptions : ScanOptionsBase
  {
    private List<IPAddress> algoInfoListIps;

    /// <summary>
    /// The list is stored by reference, so later changes the caller makes to it are seen through
    /// AlgoInfoListIps.
    /// </summary>
    internal ListScanOptions(IPAddress adapterIp, IPAddress subnetmask, List<IPAddress> listIps)
    {
      AdapterIp = adapterIp;
      Subnetmask = subnetmask;
      AlgoInfoListIps = listIps;
    }

    internal List<IPAddress> AlgoInfoListIps
    {
      get { return algoInfoListIps; }
      set { algoInfoListIps = value; }
    }
  }

  internal sealed class RangeScanOptions : ScanOptionsBase
  {
    private IPAddress algoInfoMaxIp;
    private IPAddress algoInfoMinIp;

    /// <summary>
    /// Min and max are stored as given, with no check that min is not above max.
    /// </summary>
    internal RangeScanOptions(IPAddress adapterIp, IPAddress subnetmask, IPAddress minIp, IPAddress maxIp)
    {
      AlgoInfoMaxIp = maxIp;
      AlgoInfoMinIp = minIp;
      AdapterIp = adapterIp;
      Subnetmask = subnetmask;
    }

    internal IPAddress AlgoInfoMaxIp
    {
      get { return algoInfoMaxIp; }
      set { algoInfoMaxIp = value; }
    }

    internal IPAddress AlgoInfoMinIp
    {
      get { return algoInfoMinIp; }
      set { algoInfoMinIp = value; }
    }
  }

  internal sealed class ScanState
  {
  }

  /// <summary>
  /// Shared state for concrete workers: the adapter and mask, the range bounds or the IP list,
  /// blocked addresses, and the status and error fields that the lifecycle methods update.
  /// </summary>
  internal abstract class ScanWorkerBase : IScanWorker
  {
    private IPAddress adapterIP;
    private IPAddress subnetmask;
    private IPAddress algoInfoMinIP;
    private IPAddress algoInfoMaxIP;
    private List<IPAddress> algoInfoListIPs;
    private WorkerErrorCode workerErrorStatus;
    private WorkerState workerStatus;
    private IPAddress[] blockedIPs;

    public abstract bool IsWorkerFinished();
    public abstract void StartWorker();
    public abstract bool HasPendingWork();
    internal abstract void WorkLoop();
    public abstract void ApplyOptions(ScanOptions options);
    public abstract void PauseWorker();
    public abstract void ResumeWorker();
    public abstract void StopWorker();

    internal IPAddress AdapterIP
    {
      get { return adapterIP; }
      set { adapterIP = value; }
    }

    internal IPAddress Subnetmask
    {
      get { return subnetmask; }
      set { subnetmask = value; }
    }

    internal IPAddress AlgoInfoMinIP
    {
      get { return algoInfoMinIP; }
      set { algoInfoMinIP = value; }
    }

    internal IPAddress AlgoInfoMaxIP
    {
      get { return algoInfoMaxIP; }
      set { algoInfoMaxIP = value; }
    }

    internal List<IPAddress> AlgoInfoListIPs
    {
      get { return algoInfoListIPs; }
      set { algoInfoListIPs = value; }
    }

    internal WorkerErrorCode WorkerErrorStatus
    {
      get { return workerErrorStatus; }
      set { workerErrorStatus = value; }
    }

    internal WorkerState WorkerStatus
    {
      get { return workerStatus; }
      set { workerStatus = value; }
    }

    internal IPAddress[] BlockedIPs
    {
      get { return blockedIPs; }
      set { blockedIPs = value; }
    }
  }

  internal sealed partial class ArpWorker : ScanWorkerBase
  {
    private ScanOptionsBase scanWorkerOptions;
    private ArpEventSource communication;
    private WorkerThread scanWorker;
    private ScanAlgorithmBase algo;

    /// <summary>
    /// Leaves Algo null and WorkerStatus at its default, Idle, since that is the enum's first
    /// member and so its zero value.
    /// </summary>
    internal ArpWorker()
    {
    }

    /// <summary>
    /// List options select ArpRangeWorker, while range options below select ArpSubnetWorker. In
    /// both cases the worker passes itself in and is marked Starting only after the options and
    /// addresses are copied.
    /// </summary>
    internal ArpWorker(ListScanOptions options)
    {
      ApplyScanOptions(options);
      AlgoInfoListIPs = options.AlgoInfoListIps;
      Algo = new ArpRangeWorker(this);
      WorkerStatus = WorkerState.Starting;
    }

    internal ArpWorker(RangeScanOptions options)
    {
      ApplyScanOptions(options);
      AlgoInfoMaxIP = options.AlgoInfoMaxIp;
      AlgoInfoMinIP = options.AlgoInfoMinIp;
      Algo = new ArpSubnetWorker(this);
      WorkerStatus = WorkerState.Starting;
    }

    internal ScanOptionsBase ScanWorkerOptions
    {
      get { return scanWorkerOptions; }
      set { scanWorkerOptions = value; }
    }

    internal ArpEventSource Communication
    {
      get { return communication; }
      set { communication = value; }
    }

    private WorkerThread ScanWorker
    {
      get { return scanWorker; }
      set { scanWorker = value; }
    }

    internal ScanAlgorithmBase Algo
    {
      get { return algo; }
      set { algo = value; }
    }
  }

  // container for methods
  internal static partial class NativeIpHelper
  {
    /// <summary>
    /// Used as SizeConst so that the marshalled PhysAddr array takes the same fixed 8 bytes as the
    /// native row's address field.
    /// </summary>
    private const int MAXLEN_PHYSADDR = 8; // upto 8 or 12 - just playing safe, probably only 6 in use - but 12 possible when in Infiband (20-byte) networks.

    // -------------------------------------------------------------------------
    // internal delete methods, Deletes an Address Resolution Protocol (ARP) entry on the local computer
    [DllImport("IpHlpApi.dll", EntryPoint = "DeleteIpNetEntry")]
    [return: MarshalAs(UnmanagedType.U4)]
    private static extern Fendavel.MSystemHlp.OS.SystemErrorCodes DeleteIpNetEntry([In] ref MibIpNetRow arpEntry);

    // This structure corresponds to the MIB_IPNETROW structure defined in Ipmib.h
    private struct MibIpNetRow
    {
      /// <summary>
      /// Field order and 32-bit sizes must match the native row (index, address length, physical
      /// address, IP, type), because a struct marshals sequentially.
      /// </summary>
      [MarshalAs(UnmanagedType.U4)]
      internal Int32 Index;
      [MarshalAs(UnmanagedType.U4)]
      internal Int32 PhysAddrLen;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAXLEN_PHYSADDR)]
      internal byte[] PhysAddr;
      [MarshalAs(UnmanagedType.U4)]
      internal Int32 Addr;
      [MarshalAs(UnmanagedType.U4)]
      internal Int32 Type;
    }

    // -------------------------------------------------------------------------
    // internal get methods, Obtains the Address Resolution Protocol (ARP) information from the local computer
    /// <summary> Obtains the Address Resolution Protocol (ARP) information from the local computer </summary>
    [DllImport("IpHlpApi.dll", EntryPoint = "GetIpNetTable")]
    [return: MarshalAs(UnmanagedType.U4)]
    private static extern Fendavel.MSystemHlp.OS.SystemErrorCodes GetIpNetTable(IntPtr pIpNetTable, [MarshalAs(UnmanagedType.U4)] ref Int32 pdwSize, bool bOrder);
  }

  /// <summary>
  /// Explicit Int32 values keep Ascending at 0 and Descending at 1 when the value is stored or
  /// passed as a number.
  /// </summary>
  internal enum ScanOrder : Int32
  {
    Ascending = 0,
    Descending = 1
  };

  internal interface IScanWorker
  {
    bool IsWorkerFinished();
    void StartWorker();
    void StopWorker();
    bool HasPendingWork();
    void ApplyOptions(ScanOptions options);
    void PauseWorker();
    void ResumeWorker();
  } // INTERFACE Worker

  internal enum WorkerErrorCode
  {
    None,
    Warning,
    Error
  } // ENUM WorkerErrorCode

  /// <summary>
  /// Idle is first, so it is the value of any uninitialised WorkerState field.
  /// </summary>
  internal enum WorkerState
  {
    Idle,
    Starting,
    Running,
    Pausing,
    Paused,
    Stopping,
    Stopped,
    Completed,
    Failed
  } // ENUM WorkerState

  // CALLBACK CLIENT - worker-to-callback communication
  internal sealed partial class ArpCallbackHandler : AgentBaseCallbackHandler<IAgentArpCallback>
  {
    /// <summary>
    /// Forwards callback debug text to the class's own Debug_DebugOut output.
    /// </summary>
    public override void SignalDebugOut(string str)
    {
      Debug_DebugOut(str);
    } // SignalDebugOut
  } // CLASS ArpCallbackHandler

  // --------------------------------------------------------------------------------------------------------------------------

  // AGENT MAIN CLASS
  internal sealed partial class ArpAgent : IAgentBaseMainProtected<IAgentArpCallback>, IAgentArp, IDisposable
  {
    /// <summary>
    /// After disposal, a message is logged and null is returned instead of reaching into baseAgent,
    /// so callers must handle a null callback.
    /// </summary>
    public IAgentArpCallback GetCallbackInstance()
    {
      if (disposed)
      {
        Debug_DebugOut(string.Format(EmbeddedResources.bh(280)));
        return null;
      }

      return baseAgent.GetCallbackInstance();
    }
  } // CLASS ArpAgent
}
#pragma warning restore 0618
