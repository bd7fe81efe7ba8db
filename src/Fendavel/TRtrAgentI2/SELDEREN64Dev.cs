/*
 * Two interchangeable DeviceInterop.INativeDevice implementations forward every call, with its
 * arguments unchanged, to the matching Module function: the first class to the _32 entry points,
 * the second to the _64 ones. SSDPI2Discover picks one by IntPtr.Size. It then calls Init to get
 * the instance handle, followed by FindRouters, GetSSDPData for each router and field, and finally
 * Cleanup with the same handle.
 */
using System;
using System.Runtime.InteropServices;

namespace TRtrAgentI2
{
    class SELDEREN64Device32 : DeviceInterop.INativeDevice
    {
        /// <summary>
        /// Takes no instance handle, unlike the other members, which use the handle that Init
        /// produces.
        /// </summary>
        public virtual int InitThread([MarshalAs(UnmanagedType.U1)] bool traceOn)
        {
            return Module.TOTR64I2Device_Init_Thread32(traceOn);
        }

        public virtual int Init(ref IntPtr iInstance)
        {
            return Module.TOTR64I2Device_Init_32(ref iInstance);
        }

        public virtual int FindRouters(IntPtr iInstance, string adapterIP, int duration)
        {
            return Module.TOTR64I2Device_FindRouters_32(iInstance, adapterIP, duration);
        }

        /// <summary>
        /// On success the native side returns a buffer pointer in lpBuf and its byte length in
        /// iSize. SSDPI2Discover releases that buffer with Marshal.FreeHGlobal.
        /// </summary>
        public virtual int GetSSDPData(IntPtr iInstance, int iRtrNo, SSDPDataType iType, ref IntPtr lpBuf, ref UInt32 iSize)
        {
            return Module.TOTR64I2Device_GetSSDPData_32(iInstance, iRtrNo, iType, ref lpBuf, ref iSize);
        }

        public virtual int Cleanup(IntPtr iInstance)
        {
            return Module.TOTR64I2Device_Cleanup_32(iInstance);
        }

        public virtual int Break(IntPtr iInstance)
        {
            return Module.TOTR64I2Device_Break_32(iInstance);
        }
    }

    class SELDEREN64Device64 : DeviceInterop.INativeDevice
    {
        public virtual int InitThread([MarshalAs(UnmanagedType.U1)] bool traceOn)
        {
            return Module.TOTR64I2Device_Init_Thread64(traceOn);
        }

        public virtual int Init(ref IntPtr iInstance)
        {
            return Module.TOTR64I2Device_Init_64(ref iInstance);
        }

        public virtual int FindRouters(IntPtr iInstance, string adapterIP, int duration)
        {
            return Module.TOTR64I2Device_FindRouters_64(iInstance, adapterIP, duration);
        }

        public virtual int GetSSDPData(IntPtr iInstance, int iRtrNo, SSDPDataType iType, ref IntPtr lpBuf, ref UInt32 iSize)
        {
            return Module.TOTR64I2Device_GetSSDPData_64(iInstance, iRtrNo, iType, ref lpBuf, ref iSize);
        }

        public virtual int Cleanup(IntPtr iInstance)
        {
            return Module.TOTR64I2Device_Cleanup_64(iInstance);
        }

        public virtual int Break(IntPtr iInstance)
        {
            return Module.TOTR64I2Device_Break_64(iInstance);
        }
    }
}
