using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup
{
    /// <summary>
    /// Finds the WPS access point of an SSID through Function Discovery (category
    /// Provider\Microsoft.Networking.WCN, property PKEY_WCN_SSID = the SSID in hex). The query runs
    /// asynchronously; the first instance that it reports is the device that WPSCapableDevice connects to.
    /// </summary>
    public class WPSDiscovery
    {
        private static readonly Guid CLSID_FunctionDiscovery = new Guid("C72BE2EC-8E90-452C-B29A-AB8FF1C071FC");
        private const string FCTN_CATEGORY_WCN = "Provider\\Microsoft.Networking.WCN";
        private static readonly Guid PKEY_WCN_Fmtid = new Guid("88190B8B-4684-11DA-A26A-0002B3988E81");
        private const uint PKEY_WCN_SSID_Pid = 32;
        private const int QUA_ADD = 0;
        private const int E_PENDING = unchecked((int)0x8000000A);

        private readonly string _ssid;
        private readonly OutputHelper.DebugOut _debugOut;
        private readonly ManualResetEvent _found = new ManualResetEvent(false);
        private IFunctionDiscovery _discovery;
        private IFunctionInstanceCollectionQuery _query;
        private Notification _notification;

        private WPSDiscovery(string ssid, OutputHelper.DebugOut debugOut)
        {
            _ssid = ssid ?? string.Empty;
            _debugOut = debugOut ?? delegate { };
        }

        public static WPSDiscovery CreateWPSDiscoveryMatchingSSID(string ssid, OutputHelper.DebugOut debugOut)
        {
            return new WPSDiscovery(ssid, debugOut);
        }

        /// <summary>The device instance that the query found, or null.</summary>
        internal IFunctionInstance FoundInstance { get; private set; }

        /// <summary>
        /// Starts the query; a device already known to Function Discovery is found at once.
        /// </summary>
        public WPSDiscovery ExecuteDiscovery()
        {
            _found.Reset();
            FoundInstance = null;
            _discovery = (IFunctionDiscovery)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_FunctionDiscovery, true));
            _notification = new Notification(this);
            ulong context = 0;
            _discovery.CreateInstanceCollectionQuery(FCTN_CATEGORY_WCN, null, false, _notification, ref context, out _query);

            PROPERTYKEY key = new PROPERTYKEY { fmtid = PKEY_WCN_Fmtid, pid = PKEY_WCN_SSID_Pid };
            PROPVARIANT value = new PROPVARIANT { vt = 31, p = Marshal.StringToCoTaskMemUni(WlanKeyConverterValidator.AsciiToHex(_ssid)) };
            try
            {
                _query.AddPropertyConstraint(ref key, ref value, 0);
            }
            finally
            {
                Marshal.FreeCoTaskMem(value.p);
            }

            IFunctionInstanceCollection collection;
            int hr = _query.Execute(out collection);
            if (hr != E_PENDING && hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            uint count = 0;
            if (collection != null && collection.GetCount(out count) >= 0 && count > 0)
            {
                IFunctionInstance instance;
                collection.Item(0, out instance);
                Found(instance);
            }
            return this;
        }

        /// <summary>
        /// Waits for the query to find the device; TimeoutException when it does not within the time.
        /// </summary>
        public void WaitOnAny(int milliseconds)
        {
            if (!_found.WaitOne(milliseconds))
            {
                throw new TimeoutException("WPS discovery for '" + _ssid + "' found nothing within " + milliseconds + " ms");
            }
        }

        public bool HasQueryBeenSuccessful()
        {
            return FoundInstance != null;
        }

        private void Found(IFunctionInstance instance)
        {
            if (instance != null && FoundInstance == null)
            {
                FoundInstance = instance;
                _debugOut("WPSDiscovery: found device for '" + _ssid + "'");
                _found.Set();
            }
        }

        [ClassInterface(ClassInterfaceType.None)]
        public sealed class Notification : IFunctionDiscoveryNotification
        {
            private readonly WPSDiscovery _owner;

            internal Notification(WPSDiscovery owner)
            {
                _owner = owner;
            }

            public void OnUpdate(int enumQueryUpdateAction, ulong fdqcQueryContext, IFunctionInstance pIFunctionInstance)
            {
                if (enumQueryUpdateAction == QUA_ADD)
                {
                    _owner.Found(pIFunctionInstance);
                }
            }

            public void OnError(int hr, ulong fdqcQueryContext, [MarshalAs(UnmanagedType.LPWStr)] string pszProvider)
            {
                _owner._debugOut(string.Format("WPSDiscovery: error 0x{0:X8} of {1}", hr, pszProvider));
            }

            public void OnEvent(uint dwEventID, ulong fdqcQueryContext, [MarshalAs(UnmanagedType.LPWStr)] string pszProvider)
            {
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PROPERTYKEY
        {
            public Guid fmtid;
            public uint pid;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PROPVARIANT
        {
            public ushort vt;
            public ushort reserved1;
            public ushort reserved2;
            public ushort reserved3;
            public IntPtr p;
            public IntPtr p2;
        }

        // The Function Discovery interfaces of functiondiscoveryapi.h that are used (public, so that the
        // notification sink is reachable from COM); slots that are not called keep the vtable order.

        [ComImport, Guid("4DF99B70-E148-4432-B004-4C9EEB535A5E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IFunctionDiscovery
        {
            void GetInstanceCollection([MarshalAs(UnmanagedType.LPWStr)] string pszCategory, [MarshalAs(UnmanagedType.LPWStr)] string pszSubCategory, bool fIncludeAllSubCategories, out IFunctionInstanceCollection ppIFunctionInstanceCollection);
            void GetInstance([MarshalAs(UnmanagedType.LPWStr)] string pszFunctionInstanceIdentity, out IFunctionInstance ppIFunctionInstance);
            void CreateInstanceCollectionQuery([MarshalAs(UnmanagedType.LPWStr)] string pszCategory, [MarshalAs(UnmanagedType.LPWStr)] string pszSubCategory, bool fIncludeAllSubCategories, IFunctionDiscoveryNotification pIFunctionDiscoveryNotification, ref ulong pfdqcQueryContext, out IFunctionInstanceCollectionQuery ppIFunctionInstanceCollectionQuery);
        }

        [ComImport, Guid("57CC6FD2-C09A-4289-BB72-25F04142058E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IFunctionInstanceCollectionQuery
        {
            void AddQueryConstraint([MarshalAs(UnmanagedType.LPWStr)] string pszConstraintName, [MarshalAs(UnmanagedType.LPWStr)] string pszConstraintValue);
            void AddPropertyConstraint(ref PROPERTYKEY Key, ref PROPVARIANT pv, int enumPropertyConstraint);
            [PreserveSig]
            int Execute(out IFunctionInstanceCollection ppIFunctionInstanceCollection);
        }

        [ComImport, Guid("F0A3D895-855C-42A2-948D-2F97D450ECB1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IFunctionInstanceCollection
        {
            [PreserveSig]
            int GetCount(out uint pdwCount);
            void Get([MarshalAs(UnmanagedType.LPWStr)] string pszInstanceIdentity, out uint pdwIndex, out IFunctionInstance ppIFunctionInstance);
            void Item(uint dwIndex, out IFunctionInstance ppIFunctionInstance);
        }

        [ComImport, Guid("33591C10-0BED-4F02-B0AB-1530D5533EE9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IFunctionInstance
        {
            [PreserveSig]
            int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject);
        }

        [ComImport, Guid("5F6C1BA8-5330-422E-A368-572B244D3F87"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IFunctionDiscoveryNotification
        {
            void OnUpdate(int enumQueryUpdateAction, ulong fdqcQueryContext, IFunctionInstance pIFunctionInstance);
            void OnError(int hr, ulong fdqcQueryContext, [MarshalAs(UnmanagedType.LPWStr)] string pszProvider);
            void OnEvent(uint dwEventID, ulong fdqcQueryContext, [MarshalAs(UnmanagedType.LPWStr)] string pszProvider);
        }
    }
}
