#define EXTENDED_DEBUGOUT

using System;
using System.Net;
using System.Diagnostics;
using System.ServiceModel;
using System.Security.Principal;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.NetBios;
using MInfraIS2Agents;
using Fendavel.MSystemHlp;
#pragma warning restore 1591

/// <summary>
/// Resolver to detect all NBNS entries as well as scanning the other 
/// NetBIOS based informatione like SHARE PERMISSIONS for example
/// </summary>

namespace MInfraIS2Agents
{
    #region Wrapper around the Dynamic Assembly
    /// <summary>
    /// Wrapper (Static variables with the fixed agent name)
    /// </summary>
    [ServiceBehavior(Namespace = "NetBiosAgent", 
                     InstanceContextMode = InstanceContextMode.PerSession, 
                     IncludeExceptionDetailInFaults = true)]
    public sealed class AgentNetBiosIF : AgentBase<IAgentNetBios, IAgentNetBiosCallback>, IAgentNetBios
    {
        private NetBiosAgentHost.AgentWorker mAgentNetBios_Worker;
        private string mClientIPAddress;

        /// <summary>
        /// constructor
        /// </summary>
        public AgentNetBiosIF() : base(AgentType.IAgentNetBios, false)
        {
            // The worker is given this instance as its parent. It fetches the callback instance
            // and sets capabilities during construction, so the base class must already be
            // initialised here.
            mAgentNetBios_Worker = new NetBiosAgentHost.AgentWorker(this);
            mClientIPAddress = String.Empty;
        }

        /// <summary>
        /// Create the callback instance
        /// </summary>
        protected override ICallbackHandler<IAgentNetBiosCallback> CreateCallbackInstance()
        {
            return new AgentNetBiosCallbackHandler(this);
        }

        /// <summary>
        /// Called when instance is disposed. 
        /// Do not release manages resources here, the IDisposable pattern take care off all that
        /// </summary>
        protected override void OnDispose()
        {
            // The state is read before the worker is disposed, so the trace records the state the
            // agent was actually in when the session ended.
            AgentState actState = GetState().actState;

            // An agent still in Init never started work, so only an agent that left Init is traced
            // at teardown.
            if (actState != AgentState.NotInit)
                MyTrace(NetBiosAgentHost.ResourceBlob.GetString(1) + actState.ToString());

            // The worker is disposed and cleared so that a repeated dispose finds null and does
            // nothing.
            if (mAgentNetBios_Worker != null)
                mAgentNetBios_Worker.Dispose();

            mAgentNetBios_Worker = null;
        }

        /// <summary>
        /// Init method to setup the agent
        /// <para>This method is basically always the same, except the instance name</para>
        /// </summary>
        public AgentReturn Init()
        {
            // CheckInit runs before AddCallback. The shared comment below explains that
            // registering first would wait on this same session and never return.
            AgentReturn res = CheckInit();
            if(res!= AgentReturn.OK)
                return res;

            //Adding callback after checkinit, because this method waits currently
            //for all agents to get idle and would lead to a deadlock, because
            //we are the caller of this method and do not return before the session is 
            //closed, perfect deadlock

            AddCallback();
            // The worker's session result is dropped and Init reports OK whenever the initial
            // check passed.
            AgentReturn arRes = mAgentNetBios_Worker.StartSession();
            return AgentReturn.OK;
        }

        /// <summary>
        /// Cleanup method to say goodbye to an agent
        /// <para>This method is basically always the same, except the instance name</para>
        /// </summary>
        public AgentReturn Cleanup()
        {
            AgentReturn ar = CheckCleanup();
            // The result of CheckCleanup is discarded, so the caller only ever sees what
            // EndSession reports.
            return mAgentNetBios_Worker.EndSession();
        }

        /// <summary>
        /// pause a agent instance to not be scheduled by the task scheduler
        /// </summary>
        public AgentReturn Pause()
        {
            // Pause and Abort always return OK, whatever the check or the worker does.
            CheckPause();
            mAgentNetBios_Worker.DoPause();
            return AgentReturn.OK;
        }
          
        /// <summary>
        /// resume an agent instance, to be scheduled by the task scheduler again
        /// </summary>
        public AgentReturn Resume()
        {
            AgentReturn ar = CheckResume();
            // As in Cleanup, only the worker's result reaches the caller and the state check
            // result is dropped.
            return mAgentNetBios_Worker.DoResume();
        }

        /// <summary>
        /// abort an agent instance, to have it running without the task scheduler's control
        /// </summary>
        public AgentReturn Abort()
        {
            CheckAbort();
            mAgentNetBios_Worker.DoAbort();
            return AgentReturn.OK;
        }

        /// <summary>
        /// change the prio for the given agent
        /// </summary>
        /// <param name="prio">prio to set</param>
        public void ChangePrio(AgentPrio prio)
        {
            // The operation returns void, so registering the caller's callback here is the only
            // way it gets state and priority notifications for this call.
            AddCallback();  // Add Callback because no 'void' return type
            mAgentNetBios_Worker.ChangePrio(prio);
        }

        /// <summary>
        /// Return the footprint for the agent instance
        /// </summary>
        /// <param name="label">-1 all footprints; 0 only 'Ver' and 'ChangeFlag'; any other value -> footprints with this numeric label</param>
        public Footprint GetFootprintTable(int label)
        {
            // Each query refreshes the callback registration, which keeps the client connection
            // count in the log up to date.
            AddCallback();  // -> need to update because logs client connection count
            return mAgentNetBios_Worker.GetFootprintTable(label);
        }

        #region test mode
        /// <summary>
        /// Testmode -> start an scan for infos for given client
        /// </summary>
        void IAgentNetBios.StartNetServerGetInfo(IPAddress clientIP, string destServer, NetServerInfoLevel level)
        {
            // The client address is stored before the state check so that trace output and
            // callbacks raised during the start already carry this client's address.
            mClientIPAddress = clientIP.ToString(); //-> needs to be set for callbacks!
            // The result of the state check is not examined here, so the worker start below runs
            // whatever the check returns.
            AgentReturn aRes = CheckStartXXX();
            AddCallback();
            AgentReturn arRes = mAgentNetBios_Worker.StartNetServerGetInfo(clientIP, destServer, level);
        }

        /// <summary>
        /// start scan for NetBIOS shares (TCP445)
        /// </summary>
        void IAgentNetBios.StartNetShareEnum(IPAddress clientIP, string destServer, NetShareEnumLevel level)
        {
            mClientIPAddress = clientIP.ToString(); //-> needs to be set for callbacks!
            AgentReturn aRes = CheckStartXXX();
            AddCallback();
            AgentReturn arRes = mAgentNetBios_Worker.StartNetShareEnum(clientIP, destServer, level);
        }

        /// <summary>
        /// start name request (sending NetBIOSRequ UDP137)
        /// </summary>
        void IAgentNetBios.StartNameRequest(IPAddress clientIP)
        {
            mClientIPAddress = clientIP.ToString(); //-> needs to be set for callbacks!
            AgentReturn aRes = CheckStartXXX();
            AddCallback();
            AgentReturn arRes = mAgentNetBios_Worker.StartNameRequest(clientIP);
        }

        /// <summary>
        /// start NetServerEnum request which returns all existing NetBIOS servers (TCP139)
        /// </summary>
        void IAgentNetBios.StartNetServerEnum(bool localScan)
        {
            // A server enumeration targets no single client, so the address is reset to empty and
            // traces from this scan show no client address.
            mClientIPAddress = String.Empty;
            AgentReturn aRes = CheckStartXXX();
            AddCallback();
            mAgentNetBios_Worker.StartNetServerEnum(localScan);
        }

        /// <summary>
        /// enable/disable callbacks for server info, share enum etc.
        /// </summary>
        void IAgentNetBios.SetEnableCallback(CallbackFlag enable)
        {
            AddCallback();
            mAgentNetBios_Worker.SetEnableCallback(enable);
        }

        /// <summary>
        /// Returns the results from a GetShareResult (blocking aka 'Testmode')
        /// </summary>
        /// <returns>result in a NetShareEnumResult</returns>
        public NetShareEnumResult GetShareResult()
        {
            // These getters block until the worker has a result. Unlike the start methods, they do
            // not register a callback.
            return mAgentNetBios_Worker.GetShareResult();
        }

        /// <summary>
        /// Returns the results from a GetServerInfoResult (blocking aka 'Testmode')
        /// </summary>
        /// <returns>result in a NetServerInfoResult array</returns>
        public NetServerInfoResult[] GetServerInfoResult()
        {
            return mAgentNetBios_Worker.GetServerInfoResult();
        }

        /// <summary>
        /// Returns the results from a GetNameRequestResult (blocking aka 'Testmode')
        /// </summary>
        /// <returns>results in a NBNSResult</returns>
        public NBNRResult GetNBNRResult()
        {
            return mAgentNetBios_Worker.GetNBNRResult();
        }
        #endregion

        /// <summary>
        /// standard debug tracing function
        /// </summary>
        /// <param name="text"></param>
        [Conditional("EXTENDED_DEBUGOUT")]
        private void MyTrace(string text)
        {
            // The trace line is built from a session id, the last stored client address and the
            // given text. The fixed parts come from indexed strings in the resource blob.
            OutputHelper.WriteLine(NetBiosAgentHost.ResourceBlob.GetString(42) + GetShortSessionID() + NetBiosAgentHost.ResourceBlob.GetString(47) + mClientIPAddress + NetBiosAgentHost.ResourceBlob.GetString(50) + text);
        }

        #region IAgentBase
        /// <summary>
        /// enable agent tracing
        /// </summary>
        void IAgentBase.EnableTracing()
        {
            base.EnableTracing();
        }

        /// <summary>
        /// return the agent's capabilities
        /// </summary>
        CapabilitiesFlags IAgentBase.GetCapabilities()
        {
            return GetCapabilities();
        }
        #endregion
    }
    #endregion

    #region AgentNetBiosCallbackHandler

    /// <summary>
    /// callback handler for this agent
    /// </summary>
    public sealed class AgentNetBiosCallbackHandler : AgentBaseCallbackHandler<IAgentNetBiosCallback>, IAgentNetBiosCallback
    {
        /// <summary>
        /// ctor - handled by agent base class
        /// </summary>
        public AgentNetBiosCallbackHandler(IAgentBaseMainProtected<IAgentNetBiosCallback> callingAgent) : 
            base(callingAgent)
        { 
        }

        /// <summary>
        ///  print debug text
        /// </summary>
        public override void SignalDebugOut(String str)
        {
        }

        /// <summary>
        /// Callback for SignalShareEnumFinished
        /// </summary>
        public void NetShareEnumFinished(NetShareEnumResult res)
        {
            // Every registered client callback receives the same result, in the order the
            // callbacks are held.
            MyCallbacks.ForEach(delegate(IAgentNetBiosCallback cbh)
            {
                cbh.NetShareEnumFinished(res);
            });
        }


        /// <summary>
        /// Callback for SignalNBNRFinished
        /// </summary>
        public void NBNRFinished(NBNRResult res, NameRequestResult nameRequestResult)
        {
            MyCallbacks.ForEach(delegate(IAgentNetBiosCallback cbh)
            {
                cbh.NBNRFinished(res, nameRequestResult);
            });
        }

        /// <summary>
        /// Signal Result (one entry of NetServerInfo)
        /// </summary>
        public void NetServerInfoSingleResult(NetServerInfoResult res)
        {
            MyCallbacks.ForEach(delegate(IAgentNetBiosCallback cbh)
            {
                cbh.NetServerInfoSingleResult(res);
            });
        }

        /// <summary>
        /// simple trace function, which can be switched on/off by ifdef (DEBUGOUT)
        /// </summary>
        [Conditional("DEBUGOUT")]
        void MyTrace(String text)
        {
            MTraceBase.Trace(NetBiosAgentHost.ResourceBlob.GetString(57) + text);
        }


        #region IAgentBaseCallback
        // der Callbackhandler implementiert zusätzlich zum 'eigenen' Callbackinterface auch 
        //die Agentbase, und routet damit alle Basiscallbacks an das jeweilige Interface des Agent

        /// <summary>
        /// base callback return from the agent: agent's state has changed
        /// '->' routed to the illegal (but needed) empty IAgentBaseCallback interface
        /// </summary>
        void IAgentBaseCallback.StateChanged(StateChange statechange)
        {
            base.StateChanged(statechange);
        }

        /// <summary>
        /// base callback return from the agent: agent's prio has changed
        /// '->' routed to the illegal (but needed) empty IAgentBaseCallback interface
        /// </summary>
        void IAgentBaseCallback.PrioChanged(PrioChange prio)
        {
            base.PrioChanged(prio);
        }

        /// <summary>
        /// base callback return from the agent: agent is alive (watchdog)
        /// '->' routed to the illegal (but needed) empty IAgentBaseCallback interface
        /// </summary>
        void IAgentBaseCallback.IsAlive()
        {
            base.IsAlive();
        }
        #endregion

    }
    #endregion
}


#region win32 interop
namespace NetBiosAgentHost
{
    #region EmbeddedAssemblyLoader
    /// <summary>
    /// loads the assembly embedded as manifest resource under the own assembly name
    /// </summary>
    internal sealed class EmbeddedAssemblyLoader
    {
        private static readonly System.Reflection.Assembly sEmbeddedAssembly;

        static EmbeddedAssemblyLoader()
        {
            // A static field is always null when the static constructor first runs, so this guard
            // never returns early.
            if (sEmbeddedAssembly != null)
                return;

            System.Reflection.Assembly curAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = curAssembly.GetName().Name;
            // Only a manifest resource whose name exactly equals the assembly's short name is
            // loaded. If there is no match, the field stays null.
            foreach (string resourceName in curAssembly.GetManifestResourceNames())
            {
                if (assemblyName == resourceName)
                {
                    System.IO.Stream stream = curAssembly.GetManifestResourceStream(assemblyName);
                    byte[] rawAssembly = StreamUtil.StreamHelper(stream);
                    // The raw bytes are loaded into the current application domain. Once loaded,
                    // the assembly stays there for the process lifetime.
                    sEmbeddedAssembly = System.Reflection.Assembly.Load(rawAssembly);
                    return;
                }
            }
        }
    }
    #endregion

    #region AgentNetBiosWorker.cs

    #region worker class
    internal sealed partial class AgentWorker : IDisposable
    {
        #region ctor & co

        private MInfraIS2Agents.IAgentBaseMainProtected<Fendavel.MInfraIS2.IAgentNetBiosCallback> mParentAgentBase;
        private Fendavel.MInfraIS2.IAgentNetBiosCallback mParentAgentBaseCallback;
        private System.Threading.Thread mThreadClient;
        private bool mAbortThread;
        private bool mPauseThread;
        private bool mResume;
        private Fendavel.MInfraIS2.NetBios.NBNRResult mNameReqRes;
        private Fendavel.MInfraIS2.NetBios.NetShareEnumResult mShareResult;
        private Fendavel.MInfraIS2.NetBios.NetServerInfoResult[] mServerResult;
        private System.Security.Principal.WindowsIdentity mCurWindowsIdentity;
        /// <summary>
        /// ctor
        /// </summary>
        internal AgentWorker(MInfraIS2Agents.IAgentBaseMainProtected<Fendavel.MInfraIS2.IAgentNetBiosCallback> parent)
        {            
            mParentAgentBase = parent;
            // The callback instance is cached once, so later callbacks go to the handler created
            // for this session.
            mParentAgentBaseCallback = mParentAgentBase.GetCallbackInstance();
            
            mNameReqRes = null;
            mShareResult = null;
            mServerResult = null;

            mParentAgentBase.SetCapabilities(CapabilitiesFlags.None);
            // Sets the abort timeout to 500, in the units the base class uses. An abort therefore
            // waits at most that long for the worker.
            mParentAgentBase.SetAbortTimeout(500);
        }

        /// <summary>
        /// resource free
        /// </summary>
        public void Dispose()
        {
            // Any running scan is stopped before the references are cleared, so a worker thread
            // cannot write results into a disposed worker.
            bool bRes = StopSavely();

            // All result buffers are dropped, so a blocking getter called after dispose has
            // nothing left to return.
            mThreadClient = null;
            mParentAgentBaseCallback = null;
            mNameReqRes = null;
            mShareResult = null;
            mServerResult = null;

            mParentAgentBase = null;
            mParentAgentBaseCallback = null;
        }

        /// <summary>
        /// client identity (impersonation)
        /// </summary>
        WindowsIdentity ClientWindowsIdentity
        {
            get { return mCurWindowsIdentity; }
            set { 
                mCurWindowsIdentity = value; }
        }
        #endregion
    }
    #endregion

    #endregion

    #region AgentNetBiosConstants.cs
    internal sealed partial class ResourceBlob
    {
        internal static readonly byte[] ResourceBytes;
        static ResourceBlob()
        {
            if (ResourceBytes == null)
            {
                System.Reflection.Assembly curAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // The resource name is the assembly name written twice, with nothing between the
                // two copies.
                System.IO.Stream stream = curAssembly.GetManifestResourceStream(curAssembly.GetName().Name + System.String.Empty + curAssembly.GetName().Name + System.String.Empty);
                // The bytes are read once per application domain by this static constructor, and
                // the indexed strings read from them afterwards.
                ResourceBytes = StreamUtil.StreamHelper(stream);
            }
        }
    }
    #endregion

    #region native structs
    internal sealed class NativeStructs
    {
        /// <summary>
        /// The field order and Unicode marshalling must match the native layout. Reordering the
        /// fields shifts every offset that follows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct NativeNameEntry
        {
            internal int Flags;
            [MarshalAs(UnmanagedType.LPTStr)]
            internal string Text;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct NativeShareDetail
        {
            internal int Level;
            [MarshalAs(UnmanagedType.LPTStr)]
            internal string ServerName;
            internal int Reserved;
            internal int Count;
            internal uint Limit;
            [MarshalAs(UnmanagedType.LPTStr)]
            internal string Comment;
        }
    }
    #endregion

    #region WinApiHelper.cs
    internal sealed class KernelInterop
    {
        internal const uint LargeBufferSize = 1024u;
        internal const uint SmallBufferSize = 64u;
        internal const int NoFlags = 0;
        private static bool sChecked;

        #region kernel32
        [StructLayout(LayoutKind.Sequential)]
        internal sealed class ProcessBasicInfo
        {
            internal System.IntPtr HeaderA;
            internal System.IntPtr HeaderB;
            internal System.IntPtr HeaderC;
            internal System.IntPtr HeaderD;
            internal System.IntPtr ProcessIdentifier;
            internal System.IntPtr ParentIdentifier;
        }
        internal delegate int NtQueryProcessDelegate(System.IntPtr ProcessHandle, int ProcessInformationClass, KernelInterop.ProcessBasicInfo ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);
        internal delegate int NtQueryDebugPortDelegate(System.IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);
        internal delegate int NoArgsIntDelegate();
        internal delegate void OutputDebugStringDelegate([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

        [DllImport("kernel32", EntryPoint = "SetLastError", SetLastError = false, CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern void SetLastError([In] uint dwErrorCode);

        [DllImport("kernel32", EntryPoint = "CloseHandle", SetLastError = false, CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern int CloseHandle([In] System.IntPtr hObject);

        [DllImport("kernel32", EntryPoint = "OpenProcess", SetLastError = false, CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern System.IntPtr OpenProcess([In] uint dwDesiredAccess, [In] int bInheritHandle, [In] uint dwProcessId);

        [DllImport("kernel32", EntryPoint = "GetCurrentProcessId", SetLastError = false, CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern uint GetCurrentProcessId();

        [DllImport("kernel32", EntryPoint = "LoadLibrary", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern System.IntPtr LoadLibrary([In] System.String lpFileName);


        // Needed to query the debugging details of another process
        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern KernelInterop.NtQueryProcessDelegate GetNtQueryProcessInformation([In] System.IntPtr hModule, [In] [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern KernelInterop.NtQueryDebugPortDelegate GetNtQueryDebugPort([In] System.IntPtr hModule, [In] [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern KernelInterop.CheckRemoteDebuggerDelegate GetCheckRemoteDebuggerPresent([In] System.IntPtr hModule, [In] [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern KernelInterop.NoArgsIntDelegate GetNoArgsIntProc([In] System.IntPtr hModule, [In] [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern KernelInterop.OutputDebugStringDelegate GetOutputDebugString([In] System.IntPtr hModule, [In] [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern KernelInterop.EnumWindowsDelegate GetEnumWindowsProc([In] System.IntPtr hModule, [In] [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        #region Window detail stuff
        internal delegate int CheckRemoteDebuggerDelegate([In] System.IntPtr hProcess, ref int pbDebuggerPresent);

        [DllImport("user32.dll", EntryPoint = "GetClassName", SetLastError = false, CharSet = CharSet.Auto, ExactSpelling = false, CallingConvention = CallingConvention.StdCall, PreserveSig = true)]
        internal static extern int GetClassName([In] System.IntPtr hWnd, [In, Out] System.Text.StringBuilder lpClassName, [In] int nMaxCount);
        internal delegate int EnumWindowsProc([In] System.IntPtr wnd, [In] System.IntPtr lParam);
        internal delegate int EnumWindowsDelegate([In] KernelInterop.EnumWindowsProc lpEnumFunc, [In] System.IntPtr lParam);

        #endregion
        #endregion
    }
    #endregion

    #region -- AgentNetBiosWorker.NetServerEnum.cs

    #region NetServerEnum
    /// <summary>
    /// agent worker static API -> NetServerEnum
    /// </summary>
    internal static partial class ServerEnumNative
    {
        private const long ReservedConstant = 15L;

        [DllImport("netapi32.dll", EntryPoint = "NetServerEnum")]
        private static extern int NetServerEnum([MarshalAs(UnmanagedType.LPWStr)] string host, int level, out IntPtr prc_bios, int prefmaxlen, ref int entriesread, ref int totalentries, NetServerInfoType servertype, [MarshalAs(UnmanagedType.LPWStr)] string domain, IntPtr resumehandle);

        /// <summary>
        /// Every buffer returned by NetServerEnum must be released with this call, also when the
        /// call fails part way.
        /// </summary>
        [DllImport("netapi32.dll", EntryPoint = "NetApiBufferFree")]
        private static extern int NetApiBufferFree(IntPtr BufferPointer);

        #region C++ header
        /*
        NET_API_FUNCTION NET_API_STATUS NET_API_STD NetServerEnum (
            __in        LPCWSTR servername OPTIONAL,
            __in        DWORD level,
            __out       LPBYTE *bufptr,
            __in        DWORD prefmaxlen,
            __out       LPDWORD entriesread,
            __out       LPDWORD totalentries,
            __in        DWORD servertype,
            __in_opt    LPCWSTR domain OPTIONAL,
            __inout_opt LPDWORD resume_handle OPTIONAL
            );
        */
        #endregion

        internal enum ServerLevel : int
        {
            Level300 = 300,
            Level400 = 400,
            Level500 = 500,
            Level600 = 600,
            Level700 = 700
        }
    }
    #endregion

    #endregion

    #region -- AgentNetBiosWorker.ShareEnum.cs

    #region NetShareEnum
    internal static partial class ShareEnumNative
    {
        #region api calls
        /// <summary>
        /// Make the call to NetApiBufferFree so that we don't cause a memory leak
        /// </summary>
        [DllImport("Netapi32.dll", SetLastError = true)]
        static extern int NetApiBufferFree(IntPtr Buffer);
        
        /// <summary>
        /// there is no PInvoke/interop for NetShareEnum in .NET
        /// </summary>
        /// <remarks>
        /// NET_API_STATUS NET_API_FUNCTION NetShareEnum(  
        ///   _In_     LPWSTR  servername,   
        ///   _In_     DWORD   level,
        ///   _Out_    LPBYTE  *bufptr,
        ///   _In_     DWORD   prefmaxlen,
        ///   _Out_    LPDWORD entriesread,
        ///   _Out_    LPDWORD totalentries,
        ///   _Inout_  LPDWORD resume_handle);
        /// </remarks>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        static extern int NetShareEnum(StringBuilder lpszServer, int dwLevel, ref IntPtr lpBuffer, uint dwPrefMaxLen,
                                        ref int entriesread, ref int totalentries, ref int resume_handle);
        #endregion

        #region constants
        /// <summary>
        /// This value asks the native API to allocate a buffer large enough for all entries in a
        /// single call.
        /// </summary>
        private const uint MAX_PREFERRED_LENGTH = 0xFFFFFFFF;
        private const int NERR_Success = 0;

        /// <summary>
        /// These values are status codes returned by the share APIs; zero means success.
        /// </summary>
        private enum NetApiStatus : uint
        {
            NoError = 0,
            InvalidLevel = 2100,
            NameTooLong = 2116,
            ShareNotFound = 2118,
            ShareExists = 2123
        };
        #endregion

        /// <summary>
        /// NameRequestcombined with NameRequestResult to return the results
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct ShareEntry
        {
            internal string ShareName;
            internal uint ShareType;
            internal string ShareRemark;

            internal ShareEntry(string shareName, uint shareType, string shareRemark)
            {
                ShareName = shareName;
                ShareType = shareType;
                ShareRemark = shareRemark;
            }

            public override string ToString()
            {
                return ShareName;
            }
        };

        /// <summary>
        /// ShareInfo2
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHARE_INFO_2
        {
            internal string shi2_netname;
            internal uint shi2_type;
            internal string shi2_remark;
            internal uint shi2_permissions;
            internal uint shi2_max_uses;
            internal uint shi2_current_uses;
            internal string shi2_path;
            internal string shi2_passwd;

            internal SHARE_INFO_2(string netname, uint type, string remark, uint permissions, uint max_uses, uint current_uses, string path, string passwd)
            {
                shi2_netname = netname;
                shi2_type = type;
                shi2_remark = remark;
                shi2_permissions = permissions;
                shi2_max_uses = max_uses;
                shi2_current_uses = current_uses;
                shi2_path = path;
                shi2_passwd = passwd;
            }

            public override string ToString()
            {
                return shi2_netname;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct LocalNameBuffer
        {
            internal uint Flags;
            [MarshalAs(UnmanagedType.LPTStr)]
            internal string Text;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NativeServerDetail
        {
            internal int Level;
            [MarshalAs(UnmanagedType.LPTStr)]
            internal string ServerName;
            internal int Reserved;
            internal int Count;
            internal uint Limit;
            [MarshalAs(UnmanagedType.LPTStr)]
            internal string Comment;
        }
    }
    #endregion

    #endregion

    #region -- AgentNetBiosWorker.NetServerGetInfo.cs
    /// <summary>
    /// agent worker static API -> NetServerGetInfo<p></p> 
    /// see INFO 1/2: https://msdn.microsoft.com/en-gb/library/windows/desktop/ms712796(v=vs.85).aspx<p></p>
    /// see INFO 3: https://msdn.microsoft.com/en-gb/library/windows/desktop/ms712797(v=vs.85).aspx<p></p>
    /// see MSDN: https://msdn.microsoft.com/en-gb/library/windows/desktop/ms686772(v=vs.85).aspx<p></p>
    /// <p></p>
    /// NET_API_STATUS NET_API_FUNCTION NetServerGetInfo(  
    ///   _In_  LPCWSTR servername,  
    ///   _In_  DWORD   level,  
    ///   _Out_ LPBYTE  *bufptr  
    /// );  
    /// </summary>
    internal static partial class ServerInfoNative
    {
        /// <summary>
        /// Make the call to the API
        /// </summary>
        [DllImport("Netapi32.dll", EntryPoint = "NetServerGetInfo", SetLastError = true, CharSet = CharSet.Auto)]
        static extern int NetServerGetInfo(string servername, int level, out IntPtr bufptr);

        /// <summary>
        /// Make the call to NetApiBufferFree so that we don't cause a memory leak
        /// </summary>
        [DllImport("Netapi32.dll", EntryPoint = "NetApiBufferFree", SetLastError = true)]
        static extern int NetApiBufferFree(IntPtr Buffer);
    }
    #endregion 
}
#endregion
