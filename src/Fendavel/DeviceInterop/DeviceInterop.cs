/*
 * Declares two internal contracts over the native router library. INativeDevice mirrors its raw
 * entry points: Init hands back an instance handle, and FindRouters, GetSSDPData, Break and
 * Cleanup then take that handle. IRouterDetector returns discovery results as a managed list and
 * groups the TR64 commands. Each command fills a caller-supplied result object through a ref
 * parameter, reports success as a bool, and receives a ManualResetEvent named breakEvent next to
 * the shared data container.
 */
namespace DeviceInterop {

      /// <summary>
      /// Calls of the native device library
      /// </summary>
      internal interface INativeDevice {
        /// <summary>
        /// The flag crosses the native boundary as a single byte (U1), not as the four-byte default
        /// used for bool.
        /// </summary>
        int InitThread([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool traceOn);
        /// <summary>
        /// The new handle comes back through the ref argument, not the return value, so the caller
        /// must keep it for every later call on the instance.
        /// </summary>
        int Init(ref System.IntPtr instance);
        int FindRouters(System.IntPtr instance, string adapterIP, int duration);
        /// <summary>
        /// Reads one field, chosen by type, of the entry at index. The native side writes a buffer
        /// pointer into data and its length into dataLen, so the caller gets a location to read
        /// from rather than a managed string.
        /// </summary>
        int GetSSDPData(System.IntPtr instance, int index, TRtrAgentI2.SSDPDataType type, ref System.IntPtr data, ref uint dataLen);
        int Break(System.IntPtr instance);
        int Cleanup(System.IntPtr instance);
      }

  /// <summary>
  /// Router detection and TR64 commands
  /// </summary>
  internal interface IRouterDetector {
        int InitSSDPThread([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool traceOn);
        /// <summary>
        /// Unlike the raw FindRouters, this returns the found entries as SSDP_Data items in the ref
        /// list instead of one field per call.
        /// </summary>
        int FindRouters(string AdapterIP, int duration, ref System.Collections.Generic.List<TRtrAgentI2.SSDP_Data> pList);
        /// <summary>
        /// U1 return marshalling here and on every later command makes the native bool a single
        /// byte. The command's data lands in the result object passed by ref.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoTR64Detect(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2DetectResult result, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoGetStatus(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2StatusResult result, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoGetExtraData(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2ExtraData resultExtra, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoCheckRouterPWD(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2SetParamValueResult resultSetParam, System.Threading.ManualResetEvent breakEvent);
        /// <summary>
        /// The new WLAN values and oldSSID go in by value; only the container and resultSetParam
        /// are passed by ref.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoSetWLAN_Data(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, string oldSSID, TRtrAgentI2.TR64I2ExtraDataWLAN setParamValues, ref TRtrAgentI2.TR64I2SetParamValueResult resultSetParam, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoResetPPPConnection(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2SetParamValueResult resultSetParam, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoRequestReboot(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2SetParamValueResult resultRebootParam, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoGetHostEntries(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2GetHostEntryList resultTR64I2GetHostEntryList, System.Threading.ManualResetEvent breakEvent);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool DoSetEasySupportState(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnableEasySupportState, ref TRtrAgentI2.TR64I2SetParamValueResult resultSetParam, System.Threading.ManualResetEvent breakEvent);
        /// <summary>
        /// Has the same shape as the Do commands despite the missing prefix: the container and the
        /// result are passed by ref, plus breakEvent.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool GetEnableEasySupportState(ref TRtrAgentI2.TOTR64I2DataContainer TOTR64I2DataCon, ref TRtrAgentI2.TR64I2GetEasySupportState resultEasySupportState, System.Threading.ManualResetEvent breakEvent);
      }
}
