/*
 * Declares the router agent's operations: starting the discovery thread, finding routers on an
 * adapter and collecting them as SSDP_Data, and per-router calls. These read status, extra data,
 * host entries and the easy-support state, or check the password, set WLAN data, reset the PPP
 * connection, request a reboot and set the easy-support state. Each per-router call takes the data
 * container and its result by reference, returns a bool and also receives a ManualResetEvent named
 * breakEvent.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections.Generic;

namespace TRtrAgentI2
{
    interface ITR64_I2Agent
    {
        /// <summary>
        /// U1 makes traceOn cross any unmanaged boundary as one byte instead of the default
        /// four-byte Win32 BOOL. Within purely managed calls the attribute has no effect.
        /// </summary>
        int InitSSDPThread([MarshalAs(UnmanagedType.U1)] bool traceOn);

        /// <summary>
        /// pList is passed by reference, so an implementation may replace the caller's list as well
        /// as fill it.
        /// </summary>
        int FindRouters(String AdapterIP, int duration, ref List<SSDP_Data> pList);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoTR64Detect(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2DetectResult result, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoGetStatus(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2StatusResult result, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoGetExtraData(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2ExtraData resultExtra, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoCheckRouterPWD(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoSetWLAN_Data(ref TOTR64I2DataContainer SELDEREN64I2DataCon, String oldSSID,
                                   TR64I2ExtraDataWLAN setParamValues, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoResetPPPConnection(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoRequestReboot(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2SetParamValueResult resultRebootParam, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoGetHostEntries(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                   ref TR64I2GetHostEntryList resultTR64I2GetHostEntryList, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
            bool DoSetEasySupportState(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                      [MarshalAs(UnmanagedType.U1)]bool bEnableEasySupportState,
                                      ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent);

        [return: MarshalAs(UnmanagedType.U1)]
           bool GetEnableEasySupportState(ref TOTR64I2DataContainer SELDEREN64I2DataCon,
                                  ref TR64I2GetEasySupportState resultEasySupportState, ManualResetEvent breakEvent);
    }
}
