using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Xml.Linq;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// The program's wrapper of the Mobile Broadband API (mbnapi, COM, Windows 7 and later): ready state,
    /// connect/disconnect with the interface's connection profile, and the PIN requests. Connection events
    /// go to the IConnectionEventSink registered for the interface, PIN results to the IPinStateEvent of
    /// the request.
    /// </summary>
    public static class MbnApiHelper
    {
        private static readonly Guid CLSID_MbnConnectionProfileManager = new Guid("BDFEE05A-4418-11DD-90ED-001C257CCFF1");
        private static readonly Guid CLSID_MbnInterfaceManager = new Guid("BDFEE05B-4418-11DD-90ED-001C257CCFF1");
        private static readonly Guid CLSID_MbnConnectionManager = new Guid("BDFEE05C-4418-11DD-90ED-001C257CCFF1");
        private const HRESULT E_FAIL = (HRESULT)0x80004005;
        private const HRESULT E_NOINTERFACE = (HRESULT)0x80004002;

        private static readonly object _lock = new object();
        private static IMbnInterfaceManager _interfaceManager;
        private static IMbnConnectionManager _connectionManager;
        private static IMbnConnectionProfileManager _profileManager;
        private static ConnectionEvents _connectionEvents;
        private static PinEvents _pinEvents;
        private static readonly List<Advice> _advices = new List<Advice>();
        private static readonly Dictionary<string, IConnectionEventSink> _connectionSinks = new Dictionary<string, IConnectionEventSink>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<uint, IPinStateEvent> _pinRequests = new Dictionary<uint, IPinStateEvent>();

        public static bool IsOpen
        {
            get { lock (_lock) { return _interfaceManager != null; } }
        }

        /// <summary>
        /// Creates the interface, connection and profile managers and advises the event sinks.
        /// </summary>
        public static void Open()
        {
            lock (_lock)
            {
                if (_interfaceManager != null)
                {
                    return;
                }
                try
                {
                    _interfaceManager = (IMbnInterfaceManager)Create(CLSID_MbnInterfaceManager);
                    _connectionManager = (IMbnConnectionManager)Create(CLSID_MbnConnectionManager);
                    _profileManager = (IMbnConnectionProfileManager)Create(CLSID_MbnConnectionProfileManager);
                    _connectionEvents = new ConnectionEvents();
                    _pinEvents = new PinEvents();
                    Advise(_connectionManager, typeof(IMbnConnectionEvents).GUID, _connectionEvents);
                    Advise(_interfaceManager, typeof(IMbnPinEvents).GUID, _pinEvents);
                    Advise(_interfaceManager, typeof(IMbnPinManagerEvents).GUID, _pinEvents);
                }
                catch (Exception ex) when (ex is COMException || ex is InvalidCastException || ex is NotSupportedException || ex is TypeLoadException)
                {
                    OutputHelper.WriteLine("MbnApiHelper.Open failed: " + ex.Message);
                    CloseLocked();
                }
            }
        }

        public static void Close()
        {
            lock (_lock)
            {
                CloseLocked();
            }
        }

        private static void CloseLocked()
        {
            foreach (Advice advice in _advices)
            {
                try
                {
                    advice.Point.Unadvise(advice.Cookie);
                }
                catch (COMException)
                {
                }
            }
            _advices.Clear();
            _connectionSinks.Clear();
            _pinRequests.Clear();
            _interfaceManager = null;
            _connectionManager = null;
            _profileManager = null;
            _connectionEvents = null;
            _pinEvents = null;
        }

        /// <summary>
        /// MBN_SUCCESS when the Mobile Broadband service answers (the interface manager can be created).
        /// </summary>
        public static MbnOperationResult MbnIsApiAvailable()
        {
            try
            {
                object manager = Create(CLSID_MbnInterfaceManager);
                Marshal.ReleaseComObject(manager);
                return MbnOperationResult.MBN_SUCCESS;
            }
            catch (Exception ex) when (ex is COMException || ex is NotSupportedException || ex is TypeLoadException || ex is InvalidCastException)
            {
                return MbnOperationResult.MBN_API_NOT_AVAILABLE;
            }
        }

        /// <summary>
        /// Whether the interface id (the adapter's GUID in braces) is a mobile broadband interface.
        /// </summary>
        public static bool IsThisInterfaceSupported(string interfaceId)
        {
            if (!IsOpen)
            {
                Open();
            }
            IMbnInterface mbnInterface;
            return GetInterface(interfaceId, out mbnInterface) == HRESULT.S_OK;
        }

        public static HRESULT GetReadyState(string interfaceId, out MbnReadyState readyState)
        {
            readyState = MbnReadyState.None;
            IMbnInterface mbnInterface;
            HRESULT hr = GetInterface(interfaceId, out mbnInterface);
            if (hr != HRESULT.S_OK)
            {
                return hr;
            }
            return Call(() =>
            {
                int state;
                mbnInterface.GetReadyState(out state);
                return (MbnReadyState)state;
            }, out readyState);
        }

        /// <summary>The activation state of the interface's connection and the profile it uses.</summary>
        public static HRESULT GetConnectionState(string interfaceId, out ConnectionStateInfo stateInfo)
        {
            stateInfo = null;
            IMbnInterface mbnInterface;
            HRESULT hr = GetInterface(interfaceId, out mbnInterface);
            if (hr != HRESULT.S_OK)
            {
                return hr;
            }
            return Call(() =>
            {
                IMbnConnection connection;
                mbnInterface.GetConnection(out connection);
                int state;
                string profileName;
                connection.GetConnectionState(out state, out profileName);
                return new ConnectionStateInfo { ActivationState = (MbnConnectionState)state, ProfileName = profileName };
            }, out stateInfo);
        }

        public static void SubscribeToConnectionEvents(string interfaceId, IConnectionEventSink sink)
        {
            lock (_lock)
            {
                _connectionSinks[interfaceId] = sink;
            }
        }

        public static void UnsubscribeToConnectionEvents(string interfaceId)
        {
            lock (_lock)
            {
                _connectionSinks.Remove(interfaceId);
            }
        }

        /// <summary>
        /// Starts connecting the interface with its first connection profile; the result comes as
        /// OnConnectComplete.
        /// </summary>
        public static HRESULT MbnConnect(string interfaceId)
        {
            IMbnInterface mbnInterface;
            HRESULT hr = GetInterface(interfaceId, out mbnInterface);
            if (hr != HRESULT.S_OK)
            {
                return hr;
            }
            string profileName = null;
            hr = Call(() =>
            {
                object[] profiles = _profileManager.GetConnectionProfiles(mbnInterface);
                foreach (object profile in profiles ?? new object[0])
                {
                    string xml;
                    ((IMbnConnectionProfile)profile).GetProfileXmlData(out xml);
                    XElement root = XDocument.Parse(xml).Root;
                    profileName = (string)root?.Element(root.Name.Namespace + "Name");
                    if (!string.IsNullOrEmpty(profileName))
                    {
                        break;
                    }
                }
            });
            if (hr != HRESULT.S_OK)
            {
                return hr;
            }
            if (string.IsNullOrEmpty(profileName))
            {
                return E_FAIL;
            }
            return Call(() =>
            {
                IMbnConnection connection;
                mbnInterface.GetConnection(out connection);
                uint requestId;
                connection.Connect(0, profileName, out requestId);
            });
        }

        public static HRESULT MbnDisconnect(string interfaceId)
        {
            IMbnInterface mbnInterface;
            HRESULT hr = GetInterface(interfaceId, out mbnInterface);
            if (hr != HRESULT.S_OK)
            {
                return hr;
            }
            return Call(() =>
            {
                IMbnConnection connection;
                mbnInterface.GetConnection(out connection);
                uint requestId;
                connection.Disconnect(out requestId);
            });
        }

        /// <summary>
        /// Asks for the PIN state; the answer comes as PinValidReady, PinInvalidEnterPin or PinInvalidEnterPuk.
        /// </summary>
        public static HRESULT GetPinState(string interfaceId, IPinStateEvent callback)
        {
            return PinManagerRequest(interfaceId, callback, manager =>
            {
                uint requestId;
                manager.GetPinState(out requestId);
                return requestId;
            });
        }

        public static HRESULT EnterPin(string pin, MbnPinType pinType, string interfaceId, IPinStateEvent callback)
        {
            return PinRequest(interfaceId, pinType, callback, (IMbnPin p, out uint id) => p.Enter(pin, out id));
        }

        public static HRESULT EnterPuk(string puk, MbnPinType pinType, string newPin, string interfaceId, IPinStateEvent callback)
        {
            return PinRequest(interfaceId, pinType, callback, (IMbnPin p, out uint id) => p.Unblock(puk, newPin, out id));
        }

        public static HRESULT ChangePin(string pin, string newPin, MbnPinType pinType, string interfaceId, IPinStateEvent callback)
        {
            return PinRequest(interfaceId, pinType, callback, (IMbnPin p, out uint id) => p.Change(pin, newPin, out id));
        }

        public static HRESULT EnablePin(string pin, MbnPinType pinType, string interfaceId, IPinStateEvent callback)
        {
            return PinRequest(interfaceId, pinType, callback, (IMbnPin p, out uint id) => p.Enable(pin, out id));
        }

        public static HRESULT DisablePin(string pin, MbnPinType pinType, string interfaceId, IPinStateEvent callback)
        {
            return PinRequest(interfaceId, pinType, callback, (IMbnPin p, out uint id) => p.Disable(pin, out id));
        }

        private delegate void PinCall(IMbnPin pin, out uint requestId);

        private static HRESULT PinRequest(string interfaceId, MbnPinType pinType, IPinStateEvent callback, PinCall call)
        {
            return PinManagerRequest(interfaceId, callback, manager =>
            {
                IMbnPin pin;
                manager.GetPin((int)pinType, out pin);
                uint requestId;
                call(pin, out requestId);
                return requestId;
            });
        }

        /// <summary>
        /// Starts a request on the interface's PIN manager and keeps the callback under its request id
        /// (under the lock, so that a completion on another thread finds it).
        /// </summary>
        private static HRESULT PinManagerRequest(string interfaceId, IPinStateEvent callback, Func<IMbnPinManager, uint> request)
        {
            IMbnInterface mbnInterface;
            HRESULT hr = GetInterface(interfaceId, out mbnInterface);
            if (hr != HRESULT.S_OK)
            {
                return hr;
            }
            IMbnPinManager manager = mbnInterface as IMbnPinManager;
            if (manager == null)
            {
                return E_NOINTERFACE;
            }
            lock (_lock)
            {
                return Call(() =>
                {
                    _pinRequests[request(manager)] = callback;
                });
            }
        }

        private static HRESULT GetInterface(string interfaceId, out IMbnInterface mbnInterface)
        {
            mbnInterface = null;
            IMbnInterfaceManager manager;
            lock (_lock)
            {
                manager = _interfaceManager;
            }
            if (manager == null || string.IsNullOrEmpty(interfaceId))
            {
                return E_FAIL;
            }
            IMbnInterface found = null;
            HRESULT hr = Call(() => { found = manager.GetInterface(interfaceId); });
            mbnInterface = found;
            return found == null && hr == HRESULT.S_OK ? E_FAIL : hr;
        }

        private static HRESULT Call(Action action)
        {
            try
            {
                action();
                return HRESULT.S_OK;
            }
            catch (COMException ex)
            {
                return (HRESULT)(uint)ex.HResult;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is System.Xml.XmlException)
            {
                return E_FAIL;
            }
        }

        private static HRESULT Call<T>(Func<T> func, out T result)
        {
            T value = default(T);
            HRESULT hr = Call(() => { value = func(); });
            result = value;
            return hr;
        }

        private static object Create(Guid clsid)
        {
            Type type = Type.GetTypeFromCLSID(clsid, true);
            return Activator.CreateInstance(type);
        }

        private static void Advise(object container, Guid iid, object sink)
        {
            IConnectionPoint point;
            ((IConnectionPointContainer)container).FindConnectionPoint(ref iid, out point);
            int cookie;
            point.Advise(sink, out cookie);
            _advices.Add(new Advice { Point = point, Cookie = cookie });
        }

        private static IConnectionEventSink ConnectionSink(IMbnConnection connection)
        {
            string id = connection.InterfaceID;
            lock (_lock)
            {
                IConnectionEventSink sink;
                return _connectionSinks.TryGetValue(id, out sink) ? sink : null;
            }
        }

        private static IPinStateEvent TakePinRequest(uint requestId)
        {
            lock (_lock)
            {
                IPinStateEvent callback;
                if (_pinRequests.TryGetValue(requestId, out callback))
                {
                    _pinRequests.Remove(requestId);
                }
                return callback;
            }
        }

        /// <summary>
        /// Reports a PIN state: none means the device is ready, enter asks for the PIN, unblock for the PUK.
        /// </summary>
        private static void ReportPinState(IPinStateEvent callback, MBN_PIN_INFO info)
        {
            MbnPinType type = (MbnPinType)info.pinType;
            switch (info.pinState)
            {
                case 1:
                    callback.PinInvalidEnterPin(info.attemptsRemaining, type);
                    break;
                case 2:
                    callback.PinInvalidEnterPuk(info.attemptsRemaining, type);
                    break;
                default:
                    callback.PinValidReady(type);
                    break;
            }
        }

        private sealed class Advice
        {
            public IConnectionPoint Point;
            public int Cookie;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MBN_PIN_INFO
        {
            public int pinState;
            public int pinType;
            public uint attemptsRemaining;
        }

        [ClassInterface(ClassInterfaceType.None)]
        public sealed class ConnectionEvents : IMbnConnectionEvents
        {
            public void OnConnectComplete(IMbnConnection connection, uint requestID, int status)
            {
                ConnectionSink(connection)?.OnConnectComplete(connection.InterfaceID, requestID, (HRESULT)(uint)status);
            }

            public void OnDisconnectComplete(IMbnConnection connection, uint requestID, int status)
            {
                ConnectionSink(connection)?.OnDisconnectComplete(connection.InterfaceID, requestID, (HRESULT)(uint)status);
            }

            public void OnConnectStateChange(IMbnConnection connection)
            {
                ConnectionSink(connection)?.OnConnectStateChange(connection.InterfaceID);
            }

            public void OnVoiceCallStateChange(IMbnConnection connection)
            {
                ConnectionSink(connection)?.OnVoiceCallStateChange(connection.InterfaceID);
            }
        }

        [ClassInterface(ClassInterfaceType.None)]
        public sealed class PinEvents : IMbnPinEvents, IMbnPinManagerEvents
        {
            public void OnPinListAvailable(IMbnPinManager pinManager)
            {
            }

            public void OnGetPinStateComplete(IMbnPinManager pinManager, MBN_PIN_INFO pinInfo, uint requestID, int status)
            {
                IPinStateEvent callback = TakePinRequest(requestID);
                if (callback != null && status >= 0)
                {
                    ReportPinState(callback, pinInfo);
                }
            }

            public void OnEnableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status)
            {
                TakePinRequest(requestID)?.OnEnableComplete((MbnPinType)pinInfo.pinType, (HRESULT)(uint)status);
            }

            public void OnDisableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status)
            {
                TakePinRequest(requestID)?.OnDisableComplete((MbnPinType)pinInfo.pinType, (HRESULT)(uint)status);
            }

            public void OnEnterComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status)
            {
                IPinStateEvent callback = TakePinRequest(requestID);
                if (callback != null)
                {
                    ReportPinState(callback, pinInfo);
                }
            }

            public void OnChangeComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status)
            {
                TakePinRequest(requestID)?.OnChangeComplete((MbnPinType)pinInfo.pinType, (HRESULT)(uint)status);
            }

            public void OnUnblockComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status)
            {
                IPinStateEvent callback = TakePinRequest(requestID);
                if (callback != null)
                {
                    ReportPinState(callback, pinInfo);
                }
            }
        }

        // The COM interfaces of mbnapi.h that are used (public, so that the event sinks are reachable
        // from COM); slots that are not called are declared with
        // placeholder signatures so that the vtable order stays right.

        [ComImport, Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnInterfaceManager
        {
            IMbnInterface GetInterface([MarshalAs(UnmanagedType.LPWStr)] string interfaceID);
            void GetInterfaces(out IntPtr mbnInterfaces);
        }

        [ComImport, Guid("DCBBBAB6-2001-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnInterface
        {
            string InterfaceID { [return: MarshalAs(UnmanagedType.BStr)] get; }
            void GetInterfaceCapability(IntPtr interfaceCaps);
            void GetSubscriberInformation(out IntPtr subscriberInformation);
            void GetReadyState(out int readyState);
            void InEmergencyMode(out short emergencyMode);
            void GetHomeProvider(IntPtr homeProvider);
            void GetPreferredProviders(out IntPtr preferredProviders);
            void SetPreferredProviders(IntPtr preferredProviders, out uint requestID);
            void GetVisibleProviders(out uint age, out IntPtr visibleProviders);
            void ScanNetwork(out uint requestID);
            void GetConnection(out IMbnConnection mbnConnection);
        }

        [ComImport, Guid("DCBBBAB6-201D-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnConnectionManager
        {
            IMbnConnection GetConnection([MarshalAs(UnmanagedType.LPWStr)] string connectionID);
            void GetConnections(out IntPtr mbnConnections);
        }

        [ComImport, Guid("DCBBBAB6-200D-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnConnection
        {
            string ConnectionID { [return: MarshalAs(UnmanagedType.BStr)] get; }
            string InterfaceID { [return: MarshalAs(UnmanagedType.BStr)] get; }
            void Connect(int connectionMode, [MarshalAs(UnmanagedType.LPWStr)] string strProfile, out uint requestID);
            void Disconnect(out uint requestID);
            void GetConnectionState(out int connectionState, [MarshalAs(UnmanagedType.BStr)] out string profileName);
            void GetVoiceCallState(out int voiceCallState);
            void GetActivationNetworkError(out uint networkError);
        }

        [ComImport, Guid("DCBBBAB6-200E-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnConnectionEvents
        {
            void OnConnectComplete(IMbnConnection newConnection, uint requestID, int status);
            void OnDisconnectComplete(IMbnConnection newConnection, uint requestID, int status);
            void OnConnectStateChange(IMbnConnection newConnection);
            void OnVoiceCallStateChange(IMbnConnection newConnection);
        }

        [ComImport, Guid("DCBBBAB6-200F-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnConnectionProfileManager
        {
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
            object[] GetConnectionProfiles(IMbnInterface mbnInterface);
            void GetConnectionProfile(IMbnInterface mbnInterface, [MarshalAs(UnmanagedType.LPWStr)] string profileName, out IMbnConnectionProfile connectionProfile);
            void CreateConnectionProfile([MarshalAs(UnmanagedType.LPWStr)] string xmlProfile);
        }

        [ComImport, Guid("DCBBBAB6-2010-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnConnectionProfile
        {
            void GetProfileXmlData([MarshalAs(UnmanagedType.BStr)] out string profileData);
            void UpdateProfile([MarshalAs(UnmanagedType.LPWStr)] string strProfile);
            void Delete();
        }

        [ComImport, Guid("DCBBBAB6-2005-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnPinManager
        {
            void GetPinList(out IntPtr pinList);
            void GetPin(int pinType, out IMbnPin pin);
            void GetPinState(out uint requestID);
        }

        [ComImport, Guid("DCBBBAB6-2006-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnPinManagerEvents
        {
            void OnPinListAvailable(IMbnPinManager pinManager);
            void OnGetPinStateComplete(IMbnPinManager pinManager, MBN_PIN_INFO pinInfo, uint requestID, int status);
        }

        [ComImport, Guid("DCBBBAB6-2007-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnPin
        {
            int PinType { get; }
            int PinFormat { get; }
            uint PinLengthMin { get; }
            uint PinLengthMax { get; }
            int PinMode { get; }
            void Enable([MarshalAs(UnmanagedType.LPWStr)] string pin, out uint requestID);
            void Disable([MarshalAs(UnmanagedType.LPWStr)] string pin, out uint requestID);
            void Enter([MarshalAs(UnmanagedType.LPWStr)] string pin, out uint requestID);
            void Change([MarshalAs(UnmanagedType.LPWStr)] string pin, [MarshalAs(UnmanagedType.LPWStr)] string newPin, out uint requestID);
            void Unblock([MarshalAs(UnmanagedType.LPWStr)] string puk, [MarshalAs(UnmanagedType.LPWStr)] string newPin, out uint requestID);
            void GetPinManager(out IMbnPinManager pinManager);
        }

        [ComImport, Guid("DCBBBAB6-2008-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMbnPinEvents
        {
            void OnEnableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
            void OnDisableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
            void OnEnterComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
            void OnChangeComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
            void OnUnblockComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
        }
    }
}
