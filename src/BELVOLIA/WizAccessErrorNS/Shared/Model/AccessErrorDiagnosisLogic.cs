using System;
using System.Collections;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Ras;
using MCommon;
using ObmeRia.Model;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.Model
{
    /// <summary>
    /// The diagnosis of the error assistant: from the service data (adapters, their connections, the
    /// TR-64 routers behind them, RAS entries and WLAN profiles) it finds one error code per adapter,
    /// L… for a LAN adapter and W… for a WLAN adapter, and keeps the router, gateway, DSL and WLAN
    /// details that the result and solution pages show with that code.
    /// </summary>
    public class AccessErrorDiagnosisLogic
    {
        /// <summary>The findings of the last diagnosis, one FADiagnosisErrorClass per adapter.</summary>
        public ArrayList _FADiagnosisErrorList = new ArrayList();

        /// <summary>True when the code last asked for has no remedy on the solution page.</summary>
        public bool _IsNoSolutionAvailable;

        /// <summary>Codes whose solution page offers a remedy button (VMPageSolution.SolutionDetailsBtnClicked).</summary>
        private static readonly ErrorCode[] _codesWithSolution =
        {
            ErrorCode.L3000, ErrorCode.W3000, ErrorCode.L5200, ErrorCode.L6330, ErrorCode.W4000, ErrorCode.W5330,
            ErrorCode.W5310, ErrorCode.L6210, ErrorCode.W5320C, ErrorCode.L6220, ErrorCode.L7310B, ErrorCode.L7200,
            ErrorCode.L8100, ErrorCode.L8110, ErrorCode.L8200, ErrorCode.L9310, ErrorCode.L9422, ErrorCode.H9310,
            ErrorCode.H9422, ErrorCode.W6310B, ErrorCode.W6200, ErrorCode.W7100, ErrorCode.W7110, ErrorCode.W7200,
            ErrorCode.W8310, ErrorCode.W8422, ErrorCode.L9100, ErrorCode.W8100, ErrorCode.H9100, ErrorCode.L9410B,
            ErrorCode.W8410B, ErrorCode.H1011, ErrorCode.H1012, ErrorCode.H1030, ErrorCode.H1045, ErrorCode.H1050,
            ErrorCode.H1052, ErrorCode.H9410B, ErrorCode.L4000A, ErrorCode.L8000A, ErrorCode.W7000A, ErrorCode.H1040A,
            ErrorCode.H1020
        };

        private const string AuthenticationFailure = "ERROR_AUTHENTICATION_FAILURE";

        private MInfraISClientInfoMain _misMain;
        private CMIOB_RASEntry[] _rasEntries = new CMIOB_RASEntry[0];
        private CMIOB_WLanProfile[] _wlanProfiles = new CMIOB_WLanProfile[0];
        private readonly Dictionary<string, CMIOB_Adapter> _adapters = new Dictionary<string, CMIOB_Adapter>();
        private readonly Dictionary<string, bool> _bestRoutes = new Dictionary<string, bool>();

        /// <summary>
        /// Reads the current service data and diagnoses every adapter. False when the service
        /// gives no adapter list.
        /// </summary>
        public bool StartDiagnosis()
        {
            if (_misMain == null)
            {
                ITAHMAppModelMain app = System.Windows.Application.Current as ITAHMAppModelMain;
                _misMain = app == null ? null : app.GetMInfraISClientInfoMain();
            }
            if (_misMain == null)
            {
                return false;
            }
            return StartDiagnosis(_misMain.GetAdapterList(), _misMain.GetConnectionObjects(), _misMain.GetTR64RouterObjects(),
                _misMain.GetRASEntryObjects(), _misMain.GetWLanProfileObjects());
        }

        /// <summary>
        /// Diagnoses every adapter of the given service data; the findings replace the earlier ones.
        /// </summary>
        public bool StartDiagnosis(CMIOB_Adapter[] adapters, CMIOB_Connection[] connections, CMIOB_TR64Router[] routers,
            CMIOB_RASEntry[] rasEntries, CMIOB_WLanProfile[] wlanProfiles)
        {
            if (adapters == null)
            {
                return false;
            }
            _rasEntries = Detected(rasEntries);
            _wlanProfiles = Detected(wlanProfiles);
            ArrayList list = new ArrayList();
            _adapters.Clear();
            _bestRoutes.Clear();
            foreach (CMIOB_Adapter adapter in adapters)
            {
                CMIOB_TR64Router router = Router4Adapter(adapter, routers);
                CMIOB_Connection connection = Connection4Adapter(adapter, connections);
                _adapters[adapter.DeviceID] = adapter;
                _bestRoutes[adapter.DeviceID] = connection != null && connection.IsBestRoute;
                list.Add(Diagnose(adapter, connection, router));
            }
            _FADiagnosisErrorList = list;
            return true;
        }

        private static T[] Detected<T>(T[] objects) where T : CMIOB_VisibilityBaseOb
        {
            return objects == null ? new T[0] : Array.FindAll(objects, o => o.Visibility == Visibility.Detected);
        }

        private static CMIOB_TR64Router Router4Adapter(CMIOB_Adapter adapter, CMIOB_TR64Router[] routers)
        {
            return routers == null ? null : Array.Find(routers,
                r => r.DeviceIDAdapterLastSeen_Ref == adapter.DeviceID && r.Visibility == Visibility.Detected);
        }

        private static CMIOB_Connection Connection4Adapter(CMIOB_Adapter adapter, CMIOB_Connection[] connections)
        {
            if (connections == null)
            {
                return null;
            }
            // The internet connection of the adapter wins over its other connections.
            CMIOB_Connection found = null;
            foreach (CMIOB_Connection c in connections)
            {
                bool ofAdapter = (adapter.AdapterGUID != Guid.Empty && c.AdapterGUID == adapter.AdapterGUID)
                    || (adapter.DeviceID != null && c.WLANorRtrDeviceID == adapter.DeviceID);
                if (c.Visibility != Visibility.Detected || !ofAdapter)
                {
                    continue;
                }
                if (found == null || (IsOnline(c) && !IsOnline(found)) || (c.IsBestRoute && !found.IsBestRoute))
                {
                    found = c;
                }
            }
            return found;
        }

        private static bool IsOnline(CMIOB_Connection connection)
        {
            return connection != null && (connection.bHttpINetAvailable || connection.ReliableINetAvailable);
        }

        /// <summary>
        /// One finding for one adapter: the adapter state first, then its IP configuration, then
        /// the router behind it or, without a TR-64 router, the RAS (DSL) entries and WLAN profiles.
        /// </summary>
        private FADiagnosisErrorClass Diagnose(CMIOB_Adapter adapter, CMIOB_Connection connection, CMIOB_TR64Router router)
        {
            bool wlan = adapter.IsWlan();
            FADiagnosisErrorClass finding = new FADiagnosisErrorClass();
            finding._DeviceID = adapter.DeviceID;
            finding._isWLAN = wlan;
            if (router != null)
            {
                finding._RouterModelName = router.Modelname;
                finding._RouterLastConnectionErrorString = router.LastConnectionError;
                finding._RouterLastAuthErrorInfo = router.LastAuthErrorInfo;
            }
            finding._GatewayIP = adapter.DefaultIPGatewayIPv4 != null && adapter.DefaultIPGatewayIPv4.Length > 0
                ? adapter.DefaultIPGatewayIPv4[0] : (router != null ? router.LocalIPAddr : null);
            finding._ExistingRASDSLEntry = GetExistingRASDSLConnection(out int dslEntries);
            finding._icountPPPoE_DSL_Entries = dslEntries;
            if (wlan)
            {
                finding._WLANProflileName = BestWLANProfile(adapter.DeviceID, out int profiles);
                finding._icountWLANProflile = profiles;
            }

            finding._Errorcode = wlan ? DiagnoseWLAN(adapter, connection, router, finding._icountWLANProflile)
                                      : DiagnoseLAN(adapter, connection, router, dslEntries);
            if (router != null && router.IsHybrid() && !IsOnlineCode(finding._Errorcode))
            {
                // A hybrid router adds its mobile (LTE) leg: reachable or not.
                finding._isHybrid = true;
                finding._ErrorcodeAdditional = router.LTE_Data != null && router.IsWANConnected ? ErrorCode.H0000 : ErrorCode.H9420;
            }
            return finding;
        }

        private static ErrorCode DiagnoseLAN(CMIOB_Adapter adapter, CMIOB_Connection connection, CMIOB_TR64Router router, int dslEntries)
        {
            switch (adapter.AdapterState)
            {
                case AdapterStateValues.NotInit:
                case AdapterStateValues.NotFoundButInDB:
                case AdapterStateValues.HardwareRemoved:
                    return ErrorCode.L1000;
                case AdapterStateValues.Error:
                    return ErrorCode.L2000;
                case AdapterStateValues.Disabled:
                    return ErrorCode.L3000;
                case AdapterStateValues.L2MediaWLan_Down:
                    return ErrorCode.L4000A;
                case AdapterStateValues.L3IP_Down:
                    return ErrorCode.L5200;
            }
            if (IsOnline(connection))
            {
                return ErrorCode.L0000;
            }
            if (adapter.DefaultIPGatewayIPv4 == null || adapter.DefaultIPGatewayIPv4.Length == 0)
            {
                return ErrorCode.L5200;
            }
            if (router == null)
            {
                // No TR-64 router: a modem, dialled through a RAS (PPPoE) entry of this PC.
                if (dslEntries == 0)
                {
                    return ErrorCode.L6210;
                }
                return connection != null && connection.RASConnected ? ErrorCode.L6330 : ErrorCode.L6220;
            }
            if (CMIOB_TR64Router.DecodeProvisioningCodeConfigured(router) == (int)TR64ProvisioningCodeAccessCode.NOT_CONFIGURED
                && router.Connection_Status == RTR_CONNECTION_STATUS.UNCONFIGURED)
            {
                return ErrorCode.L9100;
            }
            if (!string.IsNullOrEmpty(router.PhysicalLinkStatus) && !string.Equals(router.PhysicalLinkStatus, "Up", StringComparison.OrdinalIgnoreCase))
            {
                return ErrorCode.L4000A;
            }
            if (string.Equals(router.LastConnectionError, AuthenticationFailure, StringComparison.OrdinalIgnoreCase))
            {
                return string.IsNullOrEmpty(router.LastAuthErrorInfo) ? ErrorCode.L9310 : ErrorCode.L9423;
            }
            if (router.Connection_Status != RTR_CONNECTION_STATUS.CONNECTED)
            {
                return router.Connection_Status == RTR_CONNECTION_STATUS.CONNECTING
                    || router.Connection_Status == RTR_CONNECTION_STATUS.AUTHENTICATING ? ErrorCode.L9422 : ErrorCode.L9420;
            }
            return ErrorCode.L9100;
        }

        private static ErrorCode DiagnoseWLAN(CMIOB_Adapter adapter, CMIOB_Connection connection, CMIOB_TR64Router router, int profiles)
        {
            switch (adapter.AdapterState)
            {
                case AdapterStateValues.NotInit:
                case AdapterStateValues.NotFoundButInDB:
                case AdapterStateValues.HardwareRemoved:
                case AdapterStateValues.Error:
                    return ErrorCode.W1000;
                case AdapterStateValues.Disabled:
                    return ErrorCode.W3000;
                case AdapterStateValues.L2MediaWLan_Down:
                    if (adapter.RadioState != null && !adapter.IsRadioEnabled())
                    {
                        return ErrorCode.W1000;
                    }
                    // Not associated: dial a known network, or set up a new one.
                    return profiles > 0 ? ErrorCode.W5310 : ErrorCode.W5320C;
                case AdapterStateValues.L3IP_Down:
                    return ErrorCode.W6200;
            }
            if (IsOnline(connection))
            {
                return ErrorCode.W0000;
            }
            if (adapter.DefaultIPGatewayIPv4 == null || adapter.DefaultIPGatewayIPv4.Length == 0)
            {
                return ErrorCode.W4000;
            }
            if (router == null)
            {
                return ErrorCode.W5330;
            }
            if (CMIOB_TR64Router.DecodeProvisioningCodeConfigured(router) == (int)TR64ProvisioningCodeAccessCode.NOT_CONFIGURED
                && router.Connection_Status == RTR_CONNECTION_STATUS.UNCONFIGURED)
            {
                return ErrorCode.W8100;
            }
            if (!string.IsNullOrEmpty(router.PhysicalLinkStatus) && !string.Equals(router.PhysicalLinkStatus, "Up", StringComparison.OrdinalIgnoreCase))
            {
                return ErrorCode.W7000A;
            }
            if (string.Equals(router.LastConnectionError, AuthenticationFailure, StringComparison.OrdinalIgnoreCase))
            {
                return string.IsNullOrEmpty(router.LastAuthErrorInfo) ? ErrorCode.W8310 : ErrorCode.W8423;
            }
            if (router.Connection_Status != RTR_CONNECTION_STATUS.CONNECTED)
            {
                return router.Connection_Status == RTR_CONNECTION_STATUS.CONNECTING
                    || router.Connection_Status == RTR_CONNECTION_STATUS.AUTHENTICATING ? ErrorCode.W8422 : ErrorCode.W8420;
            }
            // The router is online but this PC gets no answer from the internet.
            return ErrorCode.W8521;
        }

        private static bool IsOnlineCode(ErrorCode code)
        {
            return code == ErrorCode.L0000 || code == ErrorCode.W0000 || code == ErrorCode.H0000;
        }

        private FADiagnosisErrorClass Find(string deviceID)
        {
            foreach (FADiagnosisErrorClass each in _FADiagnosisErrorList)
            {
                if (each._DeviceID == deviceID)
                {
                    return each;
                }
            }
            return null;
        }

        /// <summary>The code of the adapter; INIT when it was not diagnosed.</summary>
        public ErrorCode GetErrorCode(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            ErrorCode code = finding == null ? ErrorCode.INIT : finding._Errorcode;
            _IsNoSolutionAvailable = Array.IndexOf(_codesWithSolution, code) < 0;
            return code;
        }

        /// <summary>The code of a LAN adapter; L1000 (nothing found) when it was not diagnosed.</summary>
        public ErrorCode GetLanErrorCode(string deviceID)
        {
            return Find(deviceID) == null ? SetNoSolution(ErrorCode.L1000) : GetErrorCode(deviceID);
        }

        /// <summary>The code of a WLAN adapter; W1000 when it was not diagnosed.</summary>
        public ErrorCode GetWLanErrorCode(string deviceID)
        {
            return Find(deviceID) == null ? SetNoSolution(ErrorCode.W1000) : GetErrorCode(deviceID);
        }

        private ErrorCode SetNoSolution(ErrorCode code)
        {
            _IsNoSolutionAvailable = true;
            return code;
        }

        public FADiagnosisErrorClass GetErrorFADiagnosisErrorClass(string deviceID)
        {
            return Find(deviceID) ?? new FADiagnosisErrorClass { _DeviceID = deviceID };
        }

        public string GetRouterModelName(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            return finding == null || finding._RouterModelName == null ? string.Empty : finding._RouterModelName;
        }

        public string GetRouterLastConnctionError(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            return finding == null || finding._RouterLastConnectionErrorString == null ? string.Empty : finding._RouterLastConnectionErrorString;
        }

        public string GetRouterLastAuthErrorInfo(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            return finding == null || finding._RouterLastAuthErrorInfo == null ? string.Empty : finding._RouterLastAuthErrorInfo;
        }

        public string GetGatewayIP(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            return finding == null ? null : finding._GatewayIP;
        }

        /// <summary>Whether the adapter's connection carries the best route of this PC.</summary>
        public bool IsBestRoute(string deviceID)
        {
            bool best;
            return deviceID != null && _bestRoutes.TryGetValue(deviceID, out best) && best;
        }

        /// <summary>The first DSL (PPPoE) entry of this PC, and how many there are.</summary>
        public string GetExistingRASDSLConnection(out int count)
        {
            CMIOB_RASEntry[] dsl = Array.FindAll(_rasEntries, e => e.dwType == RasEntryTypes.Broadband);
            count = dsl.Length;
            return count == 0 ? string.Empty : dsl[0].EntryName;
        }

        /// <summary>The available profile of the WLAN adapter with the strongest signal, and how many profiles it has.</summary>
        public string GetExistingWLANProfile(string deviceID, out int count)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            if (finding != null && finding._isWLAN)
            {
                count = finding._icountWLANProflile;
                return finding._WLANProflileName ?? string.Empty;
            }
            return BestWLANProfile(deviceID, out count);
        }

        private string BestWLANProfile(string deviceID, out int count)
        {
            CMIOB_WLanProfile[] own = Array.FindAll(_wlanProfiles, p => p.DeviceID == deviceID && !p.IsHotspot);
            count = own.Length;
            CMIOB_WLanProfile best = null;
            foreach (CMIOB_WLanProfile p in own)
            {
                if (p.Availability && (best == null || p.Rssi > best.Rssi))
                {
                    best = p;
                }
            }
            return best == null ? string.Empty : best.Name;
        }

        /// <summary>
        /// The category of a code for the hotline and for telling a new finding from the last
        /// one: its letter and thousands digit, e.g. L9423 → "L9000".
        /// </summary>
        public string GetErrorCodeCategory(ErrorCode code)
        {
            string name = code.ToString();
            if (code == ErrorCode.INIT || name.Length < 2)
            {
                return name;
            }
            return name.Substring(0, 2) + "000";
        }

        /// <summary>Forgets the finding of the adapter, so the next question asks the service again.</summary>
        public void ResetErrorCode(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            if (finding != null)
            {
                _FADiagnosisErrorList.Remove(finding);
            }
        }

        /// <summary>
        /// Before a new diagnosis of a LAN adapter: has the service read the router behind it again
        /// (connection data and device info), so the diagnosis sees its current state.
        /// </summary>
        public void check4additionalLANSolutions(string deviceID)
        {
            if (_misMain != null && !string.IsNullOrEmpty(deviceID))
            {
                _misMain.ForceRtrExtData(deviceID);
                _misMain.ForceRtrDeviceInfoData(deviceID);
            }
        }

        /// <summary>Before a new diagnosis of a WLAN adapter: the router and the WLAN list of the adapter are read again.</summary>
        public void check4additionalWLANSolutions(string deviceID)
        {
            check4additionalLANSolutions(deviceID);
            CMIOB_Adapter adapter;
            if (_misMain != null && deviceID != null && _adapters.TryGetValue(deviceID, out adapter))
            {
                string profile = GetExistingWLANProfile(deviceID, out int count);
                _misMain.ForceWLanRefreshCommand(adapter.AdapterGUID.ToString(), profile);
            }
        }

        /// <summary>
        /// Test mode of the assistant: the adapter gets the next code of its kind (L…, W… or H…),
        /// so each page of the assistant can be walked through without a real fault.
        /// </summary>
        public bool DBGSetNextErrorCode(string deviceID)
        {
            FADiagnosisErrorClass finding = Find(deviceID);
            if (finding == null)
            {
                finding = new FADiagnosisErrorClass { _DeviceID = deviceID, _Errorcode = ErrorCode.INIT };
                _FADiagnosisErrorList.Add(finding);
            }
            ErrorCode next = finding._Errorcode + 1;
            if (!Enum.IsDefined(typeof(ErrorCode), next) || (finding._Errorcode != ErrorCode.INIT && next.ToString()[0] != finding._Errorcode.ToString()[0]))
            {
                next = finding._Errorcode.ToString()[0] == 'W' ? ErrorCode.W0000 : finding._Errorcode.ToString()[0] == 'H' ? ErrorCode.H0000 : ErrorCode.L0000;
            }
            finding._Errorcode = next;
            return true;
        }
    }
}
