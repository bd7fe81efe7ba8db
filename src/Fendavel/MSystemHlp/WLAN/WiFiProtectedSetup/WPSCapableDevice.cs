using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup
{
    /// <summary>
    /// The WPS session with the access point that a WPSDiscovery found (Windows Connect Now IWCNDevice):
    /// push button connect, its result, and the WLAN profile XML that the access point handed over.
    /// </summary>
    public class WPSCapableDevice : IDisposable
    {
        private static readonly Guid SID_WcnProvider = new Guid("C100BECA-D33A-4A4B-BF23-BBEF4663D017");
        private const int WCN_PASSWORD_TYPE_PUSH_BUTTON = 0;
        private const int ProfileMaxLength = 16384;

        private readonly OutputHelper.DebugOut _debugOut;
        private readonly ManualResetEvent _finished = new ManualResetEvent(false);
        private IWCNDevice _device;
        private HRESULT _result = (HRESULT)0x80004005;
        private bool _succeeded;

        private WPSCapableDevice(IWCNDevice device, OutputHelper.DebugOut debugOut)
        {
            _device = device;
            _debugOut = debugOut ?? delegate { };
        }

        /// <summary>
        /// The WCN device of the discovered access point; InvalidOperationException when the discovery
        /// found none.
        /// </summary>
        public static WPSCapableDevice CreateWPSConnectionObject(OutputHelper.DebugOut debugOut, WPSDiscovery discovery)
        {
            if (discovery == null || !discovery.HasQueryBeenSuccessful())
            {
                throw new InvalidOperationException("No WPS device discovered");
            }
            Guid service = SID_WcnProvider;
            Guid iid = typeof(IWCNDevice).GUID;
            IntPtr unknown;
            int hr = discovery.FoundInstance.QueryService(ref service, ref iid, out unknown);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            try
            {
                return new WPSCapableDevice((IWCNDevice)Marshal.GetObjectForIUnknown(unknown), debugOut);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }

        /// <summary>
        /// Starts the push button session; the handle is set when it has succeeded or failed.
        /// </summary>
        public WaitHandle ConnectPushButton()
        {
            _finished.Reset();
            int hr = _device.SetPassword(WCN_PASSWORD_TYPE_PUSH_BUTTON, 0, null);
            if (hr >= 0)
            {
                hr = _device.Connect(new ConnectNotify(this));
            }
            if (hr < 0)
            {
                Finish(false, (HRESULT)(uint)hr);
            }
            return _finished;
        }

        public bool wasConnectionSuccessful(ref HRESULT result)
        {
            result = _result;
            return _succeeded;
        }

        /// <summary>The WLAN profile XML of the access point after a successful session.</summary>
        public string GetWlanProfile()
        {
            StringBuilder profile = new StringBuilder(ProfileMaxLength);
            int hr = _device.GetNetworkProfile((uint)profile.Capacity, profile);
            if (hr < 0)
            {
                _debugOut(string.Format("WPSCapableDevice: GetNetworkProfile failed 0x{0:X8}", hr));
                return null;
            }
            return profile.ToString();
        }

        public void Dispose()
        {
            if (_device != null)
            {
                Marshal.ReleaseComObject(_device);
                _device = null;
            }
        }

        private void Finish(bool succeeded, HRESULT result)
        {
            _succeeded = succeeded;
            _result = result;
            _debugOut(string.Format("WPSCapableDevice: session {0} ({1})", succeeded ? "succeeded" : "failed", result));
            _finished.Set();
        }

        [ClassInterface(ClassInterfaceType.None)]
        public sealed class ConnectNotify : IWCNConnectNotify
        {
            private readonly WPSCapableDevice _owner;

            internal ConnectNotify(WPSCapableDevice owner)
            {
                _owner = owner;
            }

            public int ConnectSucceeded()
            {
                _owner.Finish(true, HRESULT.S_OK);
                return 0;
            }

            public int ConnectFailed(int hrFailure)
            {
                _owner.Finish(false, (HRESULT)(uint)hrFailure);
                return 0;
            }
        }

        // The Windows Connect Now interfaces of wcndevice.h that are used; slots that are not called
        // keep the vtable order.

        [ComImport, Guid("C100BE9C-D33A-4A4B-BF23-BBEF4663D017"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IWCNDevice
        {
            [PreserveSig]
            int SetPassword(int type, uint dwPasswordLength, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pbPassword);
            [PreserveSig]
            int Connect(IWCNConnectNotify pNotify);
            [PreserveSig]
            int GetAttribute(int attributeType, uint dwMaxBufferSize, IntPtr pbBuffer, out uint pdwBufferUsed);
            [PreserveSig]
            int GetIntegerAttribute(int attributeType, out uint puInteger);
            [PreserveSig]
            int GetStringAttribute(int attributeType, uint cchMaxString, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszString);
            [PreserveSig]
            int GetNetworkProfile(uint cchMaxStringLength, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszProfile);
        }

        [ComImport, Guid("C100BE9F-D33A-4A4B-BF23-BBEF4663D017"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IWCNConnectNotify
        {
            [PreserveSig]
            int ConnectSucceeded();
            [PreserveSig]
            int ConnectFailed(int hrFailure);
        }
    }
}
