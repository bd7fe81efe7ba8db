/*
 * Implements the ITOTR64Device interface twice, plus small holders for dial state, error-code
 * values and configuration entries. NativeRouterAgent forwards each call to a Module function
 * ending in Device3, and ManagedRouterAgent forwards to the TOTR64Device_ functions. Each agent
 * keeps one handle field. Init fills that handle by ref, and every later call passes it as the
 * last argument, so Init has to run before the other methods. Cleanup and Break use the same
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Discovery
{
    /// <summary>
    /// Only Owner is assigned in the constructor, so PortDial and ReadySignal stay null until
    /// something else sets them.
    /// </summary>
    internal sealed class DialSession
    {
        protected Fendavel.RtrAgent.CSpeedPortDial PortDial;
        protected System.Threading.ManualResetEvent ReadySignal;
        protected RtrDevice Owner;
        public DialSession(RtrDevice owner)
        {
            Owner = owner;
        }
    }
    /// <summary>
    /// The static constructor sets 0, 2 and 1413, the same values the agents return from their
    /// ERROR_ methods.
    /// </summary>
    internal sealed class ErrorCodes
    {
        public static int ErrorSuccess;
        public static int ErrorFileNotFound;
        public static int ErrorInvalidIndex;
        public ErrorCodes()
        {
        }
        static ErrorCodes()
        {
            ErrorSuccess = 0;
            ErrorFileNotFound = 2;
            ErrorInvalidIndex = 1413;
        }
    }
    /// <summary>
    /// Holds the same three values as ErrorCodes, under different names.
    /// </summary>
    internal sealed class FallbackErrorCodes
    {
        public static int FallbackSuccess;
        public static int FallbackFileNotFound;
        public static int FallbackInvalidIndex;
        public FallbackErrorCodes()
        {
        }
        static FallbackErrorCodes()
        {
            FallbackSuccess = 0;
            FallbackFileNotFound = 2;
            FallbackInvalidIndex = 1413;
        }
    }
    /// <summary>
    /// Every field is null after the parameterless constructor.
    /// </summary>
    internal sealed class ConfigEntry
    {
        public string Name;
        public string Alias;
        public string Address;
        public string Comment;
        public DeviceInfo2 Target;
        public ConfigEntry()
        {
            Name = null;
            Alias = null;
            Address = null;
            Comment = null;
            Target = null;
        }
        public ConfigEntry(string name, string alias, string address, string comment, string target)
        {
            Name = name;
            Alias = alias;
            Address = address;
            Comment = comment;
            // Target is not assigned directly. It is passed by ref to Messages.gp together with
            // the target string, so it keeps its default null unless that call sets it.
            Messages.gp(target, ref Target);
        }
    }
    internal sealed class NativeRouterAgent : Fendavel.RtrAgent.ITOTR64Device
    {
        /// <summary>
        /// Stays IntPtr.Zero until Init writes the value that InitDevice3 returns through the ref
        /// argument.
        /// </summary>
        public IntPtr RouterHandle;
        public NativeRouterAgent()
        {
        }
        public int Init([MarshalAs(UnmanagedType.U1)] bool traceOn)
        {
            return Module.InitDevice3(ref RouterHandle, traceOn);
        }
        /// <summary>
        /// These three methods return fixed constants without using the handle, so callers can
        /// compare return codes against them before Init.
        /// </summary>
        public int ERROR_SUCCESS()
        {
            return 0;
        }
        public int ERROR_FILE_NOT_FOUND()
        {
            return 2;
        }
        public int ERROR_INVALID_INDEX()
        {
            return 1413;
        }
        public int FindRouterEx(string gatewayIP, int duration)
        {
            // The handle is passed by value here, so this call cannot replace the stored handle.
            int ret = Module.FindRouterExDevice3(gatewayIP, duration, RouterHandle);
            return ret;
        }
        public int FindRouterExEx(string gatewayIP, string adapterIP, int duration)
        {
            return Module.FindRouterExExDevice3(gatewayIP, adapterIP, duration, RouterHandle);
        }
        public int GetSSDPData(int iRtrNo, int iType, ref IntPtr lpBuf, ref int iSize)
        {
            // lpBuf and iSize are ref parameters, so the caller reads the returned buffer pointer
            // and size back through them.
            return Module.GetSsdpDataDevice3(iRtrNo, iType, ref lpBuf, ref iSize, RouterHandle);
        }
        public int GetServiceList(int iRtrNo, ref IntPtr pServiceList, ref int dwServiceListLen, ref IntPtr pPort, ref int dwlenIPwPort)
        {
            // The service list and the port buffer each come back as a pointer and a length
            // through the ref parameters.
            return Module.GetServiceListDevice3(iRtrNo, ref pServiceList, ref dwServiceListLen, ref pPort, ref dwlenIPwPort, RouterHandle);
        }
        public int Cleanup()
        {
            // RouterHandle is not cleared afterwards and still holds the old value after Cleanup.
            return Module.CleanupDevice3(RouterHandle);
        }
        public int Break()
        {
            return Module.BreakDevice3(RouterHandle);
        }
    }
    internal sealed class ManagedRouterAgent : Fendavel.RtrAgent.ITOTR64Device
    {
        /// <summary>
        /// Plays the same role as RouterHandle, filled by Init and then passed to every
        /// TOTR64Device_ call.
        /// </summary>
        public IntPtr DeviceHandle;
        public ManagedRouterAgent()
        {
        }
        public int Init([MarshalAs(UnmanagedType.U1)] bool traceOn)
        {
            // Must succeed before the other methods are used, because they all pass DeviceHandle
            // unchanged.
            int ret2 = Module.TOTR64Device_Init(ref DeviceHandle, traceOn);
            return ret2;
        }
        public int ERROR_SUCCESS()
        {
            return 0;
        }
        public int ERROR_FILE_NOT_FOUND()
        {
            return 2;
        }
        public int ERROR_INVALID_INDEX()
        {
            return 1413;
        }
        public int FindRouterEx(string gatewayIP, int duration)
        {
            return Module.TOTR64Device_FindRouterEx(gatewayIP, duration, DeviceHandle);
        }
        public int FindRouterExEx(string gatewayIP, string adapterIP, int duration)
        {
            int ret = Module.TOTR64Device_FindRouterExEx(gatewayIP, adapterIP, duration, DeviceHandle);
            return ret;
        }
        public int GetSSDPData(int iRtrNo, int iType, ref IntPtr lpBuf, ref int iSize)
        {
            int ret = Module.TOTR64Device_GetSSDPData(iRtrNo, iType, ref lpBuf, ref iSize, DeviceHandle);
            return ret;
        }
        public int GetServiceList(int iRtrNo, ref IntPtr pServiceList, ref int dwServiceListLen, ref IntPtr pPort, ref int dwlenIPwPort)
        {
            int ret = Module.TOTR64Device_GetServiceList(iRtrNo, ref pServiceList, ref dwServiceListLen, ref pPort, ref dwlenIPwPort, DeviceHandle);
            return ret;
        }
        public int Cleanup()
        {
            // DeviceHandle keeps its value after this call, just as RouterHandle does in the
            // native agent.
            int ret = Module.TOTR64Device_Cleanup(DeviceHandle);
            return ret;
        }
        public int Break()
        {
            return Module.TOTR64Device_Break(DeviceHandle);
        }
    }
}
