/*
 * Keeps three shared, bindable lists of WLAN entries: detected access points, available
 * non-hotspot profiles and hotspot profiles. The single instance is created lazily. Its
 * constructor subscribes to connection and profile change events from the application's info
 * callback object. On each connection change, the current connection objects are fetched again.
 * Every WLAN connection among them rebuilds all lists from fresh BSSID and profile objects, and
 * then the whole connection array is handed to a logic object for display. Each profile's
 * connection state is looked up by matching its name against the SSIDs of the live connections.
 */
using MCommon;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using System;
using System.Collections.Specialized;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Forms;

using Common;

namespace ObmeRia.View.Helper
{
    //Hilfsklasse, welches die Datenbindungs Collections für die drei verschiede WlANConnection Listen hält

    public class WlanConnectionsHelper
    {
        /// <summary>
        /// Created in the constructor before ConnCtrlApi, because the API object is built around
        /// it; the API object is what the display analysis receives.
        /// </summary>
        public ObmeRia.View.Controls.VMConnectionCtrl VMConnCtrl { get; set; }
        public ConnectionsCtrlAPI ConnCtrlApi { get; set; }
        /// <summary>
        /// Rebuilt by RefreshWlanProfileList with signaled, detected profiles flagged as hotspots,
        /// whether or not they are available.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDConnection>>
            ConnectionsHotspot { get; set; }
        /// <summary>
        /// Rebuilt by RefreshWlanBssidList with one entry per signaled, detected BSSID object.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDConnection>>
            ConnectionsWLAN { get; set; }
        /// <summary>
        /// Rebuilt by RefreshWlanProfileList with signaled, detected profiles that are available
        /// and not hotspots.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDConnection>>
            ConnectionsWLANProfile { get; set; }

        /// <summary>
        /// Holds the results of its most recent analysis, which are read back through its
        /// GetLastAnalysis methods after AnalyzeConnectionsAndDisplay runs.
        /// </summary>
        public ConnectionsCtrlLogic _connCtrlLogic = new ConnectionsCtrlLogic();

        /// <summary>
        /// Passed unchanged as the local computer's display name to every display analysis.
        /// </summary>
        public static string _nameForLocalComputer = "Dieser Computer";

        /// <summary>
        /// Set once by GetInstance and kept for the life of the process, so the event subscriptions
        /// made in the constructor stay attached.
        /// </summary>
        static WlanConnectionsHelper Instance = null;

        private WlanConnectionsHelper()
        {
            ConnectionsHotspot = new CustomObservableCollection<MViewType<ObmeRia.MView.VMDConnection>>();
            ConnectionsWLAN = new CustomObservableCollection<MViewType<ObmeRia.MView.VMDConnection>>();
            ConnectionsWLANProfile = new CustomObservableCollection<MViewType<ObmeRia.MView.VMDConnection>>();

            // Must be assigned before the next line, since ConnectionsCtrlAPI takes this control
            // in its constructor.
            VMConnCtrl = new VMConnectionCtrl();
            ConnCtrlApi = new ConnectionsCtrlAPI(VMConnCtrl);

            // If the application does not implement ITAHMAppModelMain, or has no callback object,
            // no events are subscribed and the lists change only when RefreshAll or the refresh
            // methods are called directly.
            ITAHMAppModelMain appModel
                = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                MInfraISClientInfoCBImpl misCB = appModel.GetMInfraISClientInfoCBImpl();
                if (misCB != null)
                {
                    misCB.InfoCMIOB_Connection_Changed +=
                        new EventHandler<MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_Connection>>(
                            misCB_InfoCMIOB_Connection_Changed);
                    misCB.InfoCMIOB_WLanProfile_Changed +=
                        new EventHandler<MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile>>(
                            misCB_InfoCMIOB_WLanProfile_Changed);
                }
            }
        }
        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards, so all
        /// callers bind to the same three collections.
        /// </summary>
        public static WlanConnectionsHelper GetInstance()
        {
            if (Instance == null)
            {
                Instance = new WlanConnectionsHelper();
            }
            return Instance;
        }
        //Handler wird jedesmal aufgerufen wen die WLAN Verbindungen sich ändern.
        //Da wir uns nur für die eigene Verbindung interessieren wird diese Liste ausgewertet
        //und Verbindungen mit dem ConnectionType WlanConnection werden gefunden
        private void misCB_InfoCMIOB_Connection_Changed(object sender,
            MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_Connection> e)
        {
            // Any exception from fetching, refreshing or analysis ends the handler with no further
            // effect; a list cleared just before the throw stays partly filled.
            try
            {
                ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
                if (appModel != null)
                {
                    MInfraISClientInfoMain misMain = appModel.GetMInfraISClientInfoMain();
                    if (misMain != null)
                    {
                        // The event arguments are not read; the full set of connection objects is
                        // fetched again on every change.
                        Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections
                            = misMain.GetConnectionObjects();

                        if (connections != null)
                        {
                            // The lists are rebuilt before the display analysis runs, and both
                            // calls receive the same fetched array.
                            AnalyzeConnectionsAndSort(connections, misMain,
                                appModel.GetModelMain());

                            AnalyzeConnectionsAndDisplayResult(connections,
                                misMain, appModel.GetModelMain(), ConnCtrlApi);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Profile changes alone do not rebuild any list; profile data is refreshed only when a
        /// WLAN connection change triggers RefreshAll.
        /// </summary>
        private void misCB_InfoCMIOB_WLanProfile_Changed(object sender,
            MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile> e)
        {
            //nothing to do because grid was build only on wlan connections changed
        }

        private void AnalyzeConnectionsAndSort(Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections,
             MInfraISClientInfoMain misMain, ModelMain modelMain)
        {

            // RefreshAll runs once per WLAN connection in the array. For example, two WLAN
            // connections rebuild all lists twice, and an array with only LAN or RAS entries
            // leaves the lists untouched.
            foreach (var conn in connections)
            {
                switch (conn.eConnectionType)
                {
                    case Fendavel.MInfraIS2.Info.ConnectionType.RAS:
                        //connection not used
                        break;
                    case Fendavel.MInfraIS2.Info.ConnectionType.WLAN:
                        RefreshAll();
                        break;
                    case Fendavel.MInfraIS2.Info.ConnectionType.LAN:
                        //connection not used
                        break;
                    case Fendavel.MInfraIS2.Info.ConnectionType.MBN:
                        //connection not used
                        break;
                    default: break;
                }


            }

        }
        public void RefreshAll()
        {
            // Refreshes access points first, then profiles; the two refreshes fetch their objects
            // independently.
            RefreshWlanBssidList();
            RefreshWlanProfileList();
        }
        public void RefreshWlanBssidList()
        {
            MInfraISClientInfoMain misMain = GetMinMain();
            if (misMain != null)
            {
                // Cleared before the fetch, so a null result leaves the list empty. If GetMinMain
                // returns null, the old contents are kept.
                ConnectionsWLAN.Clear();
                Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] wlanBssids =
                                            misMain.GetWLanBssidObjects();
                if (wlanBssids != null)
                {
                    foreach (var wlanBssidEntry in wlanBssids)
                    {
                        // Only entries that are both signaled and marked Detected are shown; the
                        // hotspot flag does not affect this list.
                        if (wlanBssidEntry.isSignaled && wlanBssidEntry.Visibility
                            == Fendavel.MInfraIS2.Info.Visibility.Detected)
                        {
                            bool isHotspot = wlanBssidEntry.IsHotspot;

                            VMDConnection vConn = new VMDConnection();
                            vConn.FillFromCMIOB_WLanBssid(wlanBssidEntry);
                            ConnectionsWLAN.Add(new MViewType<VMDConnection>(vConn));
                        }
                    }
                }
            }
        }
        public void RefreshWlanProfileList()
        {
            MInfraISClientInfoMain misMain = GetMinMain();
            if (misMain != null)
            {
                // Both lists are cleared together, because one pass over the profiles fills both.
                ConnectionsWLANProfile.Clear();
                ConnectionsHotspot.Clear();
                Fendavel.MInfraIS2.Info.CMIOB_WLanProfile[] wlanNetworks
                                             = misMain.GetWLanProfileObjects();
                if (wlanNetworks != null)
                {
                    foreach (var wlanNetworkEntry in wlanNetworks)
                    {
                        if (wlanNetworkEntry.isSignaled && wlanNetworkEntry.Visibility
                            == Fendavel.MInfraIS2.Info.Visibility.Detected)
                        {
                            // The two tests are independent. For example, an unavailable hotspot
                            // goes only to ConnectionsHotspot, an available non-hotspot goes only
                            // to ConnectionsWLANProfile, and an unavailable non-hotspot goes to
                            // neither.
                            if (wlanNetworkEntry.Availability
                                && !wlanNetworkEntry.IsHotspot)
                            {
                                VMDConnection vConn = new VMDConnection();
                                vConn.FillFromCMIOB_WLanProfile(wlanNetworkEntry);
                                // The filled entry's state is replaced by the state derived from
                                // the live connections, which fetches the connection objects again
                                // for every entry.
                                vConn.ConnState = getRealConstate(vConn);
                                ConnectionsWLANProfile.Add(new MViewType<VMDConnection>(vConn));
                            }
                            if (wlanNetworkEntry.IsHotspot)
                            {
                                VMDConnection vConn = new VMDConnection();
                                vConn.FillFromCMIOB_WLanProfile(wlanNetworkEntry);
                                vConn.ConnState = getRealConstate(vConn);
                                ConnectionsHotspot.Add(new MViewType<VMDConnection>(vConn));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the state of the first connection whose WLANSSID equals the entry's Name
        /// (ordinal, case-sensitive) and whose state is not none. With no match, or no app model,
        /// info object or connection objects, the result is None. Connection objects are fetched
        /// again on every call, so each profile costs one fetch.
        /// </summary>
        private VMConnectionState getRealConstate(VMDConnection wlanProfEntry)
        {
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                MInfraISClientInfoMain misMain = appModel.GetMInfraISClientInfoMain();
                if (misMain != null)
                {
                    Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections
                        = misMain.GetConnectionObjects();

                    if (connections != null)
                    {
                        foreach (var connection in connections)
                        {
                            // A connection with a matching SSID whose state is NotReady is
                            // skipped, so a later connection with the same SSID can still supply
                            // the state.
                            if ((connection.WLANSSID == wlanProfEntry.Name) &&
                                (connection.WLANConnectedState !=
                                Fendavel.MInfraIS2.Info.WlanConnectionState.NotReady))
                            {
                                return ConvertWlanToVMConnectionState(connection.WLANConnectedState);
                            }
                        }
                    }
                }
            }
            return VMConnectionState.None;
        }
        /// <summary>
        /// Collapses the detailed WLAN states into four view states. Associating maps to None,
        /// Disconnecting maps to Disconnected, and Reconnecting, ConnectedProfileChanged and
        /// SignedOnAtServer all map to Connected.
        /// </summary>
        private VMConnectionState ConvertWlanToVMConnectionState(Fendavel.MInfraIS2.Info.WlanConnectionState wlanState)
        {
            switch (wlanState)
            {
                case Fendavel.MInfraIS2.Info.WlanConnectionState.NotReady:
                    return VMConnectionState.None;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.Associating:
                    return VMConnectionState.None;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.WaitingForIp:
                    return VMConnectionState.WaitingForIP;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.Connected:
                    return VMConnectionState.Connected;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.Disconnecting:
                    return VMConnectionState.Disconnected;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.Disconnected:
                    return VMConnectionState.Disconnected;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.Reconnecting:
                    return VMConnectionState.Connected;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.ConnectedProfileChanged:
                    return VMConnectionState.Connected;
                case Fendavel.MInfraIS2.Info.WlanConnectionState.SignedOnAtServer:
                    return VMConnectionState.Connected;
            }

            // Any state value not listed above also yields None.
            return VMConnectionState.None;
        }
        /// <summary>
        /// Returns null when the application does not implement ITAHMAppModelMain; otherwise
        /// returns whatever the app model supplies.
        /// </summary>
        private MCommon.ModelMain GetModelMain()
        {
            ModelMain mod = null;
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                mod = appModel.GetModelMain();
            }
            return mod;
        }
        /// <summary>
        /// Returns null when the application does not implement ITAHMAppModelMain; the refresh
        /// methods then skip their work entirely.
        /// </summary>
        private MCommon.MInfraISClientInfoMain GetMinMain()
        {
            MInfraISClientInfoMain osData = null;
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                osData = appModel.GetMInfraISClientInfoMain();
            }
            return osData;
        }
        public void ObserveLists()
        {
            // Each call attaches another handler, so calling this twice makes the handler run
            // twice per change.
            ConnectionsWLANProfile.CollectionChanged +=

                new NotifyCollectionChangedEventHandler(ConnectionsWLANProfile_CollectionChanged);

        }
        private void ConnectionsWLANProfile_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        public void AnalyzeConnectionsAndDisplayResult(Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections, MInfraISClientInfoMain misMain,
         ModelMain modelMain, ConnectionsCtrlAPI connCtrlApi)
        {
            // The modelMain argument is dereferenced here without a check, so a null model throws
            // before the analysis runs. When called from the change handler, that exception is
            // caught there.
            MCommon.Container.MConnection[] nmConnections = modelMain.GetEstablishedConnectionsFromNM();
            // Uses the ConnCtrlApi property rather than the connCtrlApi parameter, so the helper's
            // own API object is always the one updated. The final argument is passed as null.
            _connCtrlLogic.AnalyzeConnectionsAndDisplay(connections, misMain,
             nmConnections, ConnCtrlApi, _nameForLocalComputer, null);

            // These getters return figures from the analysis call just made, so they must be read
            // after it and before any further analysis.
            bool lasobleNor = _connCtrlLogic.GetLastAnalysisIsOnline();
            int lastConnectionCount = _connCtrlLogic.GetLastAnalysisConnectionCount();
            int lastWlanConnectionCount = _connCtrlLogic.GetLastAnalysisWLANConnectionCount();
            int lastRasConnectionCount = _connCtrlLogic.GetLastAnalysisRASConnectionCount();
            ConnectionsContainer lastLine0Container = _connCtrlLogic.GetLastAnalysisLine0ConnectionsContainer();
            ConnectionsContainer lastLine1Container = _connCtrlLogic.GetLastAnalysisLine1ConnectionsContainer();
            ConnectionsContainer lastLine2Container = _connCtrlLogic.GetLastAnalysisLine2ConnectionsContainer();

        }
    }
}
