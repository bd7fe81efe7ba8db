/*
 * Turns a snapshot of network connections into up to three display lines for a connections
 * control, and keeps the outcome for later queries. AnalyzeConnectionsAndDisplay drives every
 * step. It recreates four per-type containers and sorts signaled connections into them. It then
 * adds gateway and router data to LAN and WLAN, picks one default route and judges limited
 * connectivity. CreateLinesFromContainersForTheControl fills three pending line slots, which go to
 * the ConnectionsCtrlAPI after its Reset. The helpers share state through the container and line
 * fields, so they must run in the order the main method calls them.
 */
using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;
using MCommon;
using MCommon.Container;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Holds the state of one connections analysis between calls: the per-type containers, the
    /// three pending line slots with the containers that fed them, and the summary values returned
    /// by the GetLastAnalysis methods. Each call to AnalyzeConnectionsAndDisplay replaces all of
    /// it.
    /// </summary>
    public class ConnectionsCtrlLogic
    {
        /// <summary>
        /// One container per connection type, recreated at the start of every analysis. Each
        /// signaled connection that passes its state check and the default-connection filter lands
        /// in the container of its own type.
        /// </summary>
        private ConnectionsContainer _connlan;
        private ConnectionsContainer _connwlan;
        private ConnectionsContainer _connras;
        private ConnectionsContainer _connrouter;

        /// <summary>
        /// Which container produced the line now in slot 0, 1 or 2. It stays null when the slot is
        /// empty or holds a line built here rather than by a container, such as the plain
        /// local-host-to-Internet line.
        /// </summary>
        private ConnectionsContainer _refToContainerOfLine0;
        private ConnectionsContainer _refToContainerOfLine1;
        private ConnectionsContainer _refToContainerOfLine2;

        /// <summary>
        /// Line models waiting for slots 0, 1 and 2 of the control. Only non-null ones are handed
        /// over in the apply phase, so a null slot is simply not set after the control's Reset.
        /// </summary>
        private LineContainerEnums _lineToSet0;
        private LineContainerEnums _lineToSet1;
        private LineContainerEnums _lineToSet2;

        /// <summary>
        /// Read as the front text of every line that CreateLinesFromContainersForTheControl builds
        /// or relabels.
        /// </summary>
        public String _nameForLocalComputer;

        /// <summary>
        /// Summary of the most recent completed analysis, written in its last phase and returned by
        /// the GetLastAnalysis getters. Before any analysis they hold false and zero.
        /// </summary>
        private Boolean _lastAnalysisIsOnline;
        private Boolean _lastAnalysisIsLimitedConnectivity;
        private int _lastAnalysisConnectionCount;
        private int _lastAnalysisWLANConnectionCount;
        private int _lastAnalysisRASConnectionCount;

        /// <summary>
        /// Starts each analysis from a blank state. The line slots and their container references
        /// go back to null, and the four containers are replaced with new empty ones. Connections,
        /// default-route marks and router matches held by the old objects therefore cannot carry
        /// into this run.
        /// </summary>
        private void ResetFieldsForNewConnectionsAnalysis()
        {
            _refToContainerOfLine0 = null;
            _refToContainerOfLine1 = null;
            _refToContainerOfLine2 = null;
            _lineToSet0 = null;
            _lineToSet1 = null;
            _lineToSet2 = null;
            _connlan = new ConnectionsContainer(ConnectionType.LAN);
            _connwlan = new ConnectionsContainer(ConnectionType.WLAN);
            _connras = new ConnectionsContainer(ConnectionType.RAS);
            _connrouter = new ConnectionsContainer(ConnectionType.Router);
        }

        /// <summary>
        /// Fills in the external default gateway only for a container holding exactly one
        /// connection; with zero or several connections nothing is set, since there is no single
        /// adapter to ask. The adapter is looked up by the connection's WLANorRtrDeviceID, and only
        /// the first IPv4 gateway is used. The gateway's MAC is resolved from the adapter's
        /// DeviceID and that IP, and UPnP devices are attached only when a MAC is found.
        /// MatchRouter2LANorWLANConnectionContainer compares ExternDefaultGWIPAddress, so this must
        /// run before it.
        /// </summary>
        private void SetGatewayInformationToConnectionsContainer(ref ConnectionsContainer _conncontainer, MInfraISClientInfoMain misMain)
        {
            if (_conncontainer.Connections.Count == 1)
            {
                CMIOB_Adapter ada = misMain.GetAdapter4ID(_conncontainer.Connections[0].WLANorRtrDeviceID, true);
                // A missing adapter, a null gateway list or an empty one leaves all of the
                // container's gateway fields untouched.
                if (ada != null &&
                    ada.DefaultIPGatewayIPv4 != null &&
                    ada.DefaultIPGatewayIPv4.Length > 0)
                {
                    _conncontainer.ExternDefaultGWIPAddress = ada.DefaultIPGatewayIPv4[0];

                    // The MAC lookup needs both the adapter's DeviceID and the gateway IP, so it
                    // can only follow the gateway assignment above.
                    _conncontainer.ExternDefaultGWIPMac = misMain.GetSignaledVisibleIPMac4DeviceIDAndIP(ada.DeviceID, ada.DefaultIPGatewayIPv4[0]);

                    if (_conncontainer.ExternDefaultGWIPMac != null)
                    {
                        CMIOB_UPnPDevice[] upnp;
                        CMIOB_TR64Router router;

                        misMain.GetAdditionalObjects4IPMac(_conncontainer.ExternDefaultGWIPMac, out router, out upnp);

                        _conncontainer.ExternDefaultGWUPnPDevices = upnp;
                    }
                }
            }
        }

        /// <summary>
        /// Links a LAN or WLAN container to a TR-064 router. A router matches a connection when one
        /// of its adapter references is in Detected state and last saw the connection's
        /// WLANorRtrDeviceID. The match only takes effect if the container's gateway IP string
        /// equals the router's LocalIPAddr; a router reachable on the adapter but with another
        /// address is ignored. Each accepted router overwrites the container's router fields, so if
        /// several pass, the one latest in the list wins.
        /// </summary>
        private void MatchRouter2LANorWLANConnectionContainer(ref ConnectionsContainer conncontainer, List<CMIOB_TR64Router> activeTR64Router)
        {
            foreach (CMIOB_TR64Router rtr in activeTR64Router)
            {
                foreach (CMIOB_Connection conn in conncontainer.Connections)
                {
                    // match is reset for every router and connection pair. It ends true if any
                    // detected adapter reference fits, and later non-matching references cannot
                    // clear it.
                    bool match = false;
                    if (rtr.Adapter_RefList != null && rtr.Adapter_RefList.adapters != null)
                    {
                        foreach (Adapter_Ref adaref in rtr.Adapter_RefList.adapters)
                        {
                            if (adaref.IPMacVisibilityOnAdapter == Visibility.Detected)
                            {
                                if (conn.WLANorRtrDeviceID != null && adaref.DeviceIDAdapterLastSeen_Ref != null && conn.WLANorRtrDeviceID.Equals(adaref.DeviceIDAdapterLastSeen_Ref))
                                {
                                    match = true;
                                }
                            }
                        }
                    }

                    if (match)
                    {
                        // String.Equals compares ordinally and tolerates nulls, so a container
                        // without a gateway address never links to a router.
                        if (conncontainer.ExternDefaultGWIPAddress != null && String.Equals(conncontainer.ExternDefaultGWIPAddress, rtr.LocalIPAddr))
                        {
                            // When the router can report its WAN state, that state becomes the
                            // container's online state. Otherwise null marks it as unknown, which
                            // HasLimitedConnectivityOnDefaultRoute treats like online.
                            if (TR064RouterHelper.HaveRouterOnlineState(rtr))
                            {
                                conncontainer.ExternRouterOnlineState = rtr.IsWANConnected;
                            }
                            else
                            {
                                conncontainer.ExternRouterOnlineState = null;
                            }

                            conncontainer.ExternIsConnectedToRouter = true;
                            // The router object stored here is what the combine check in phase 5
                            // compares by ID, and what the hybrid and WAN-type checks read.
                            conncontainer.ExternCMIOBRouter = rtr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks at most one container as the default route, by priority. RAS wins whenever it can
        /// provide a valid line. Otherwise the first container in list order with HasBestProxyRoute
        /// wins, and failing that the first with HasBestRoute. The caller's list order is RAS,
        /// WLAN, Router, LAN, so when WLAN and LAN both have only HasBestRoute, WLAN is chosen. If
        /// nothing qualifies, no container is marked and HasLimitedConnectivityOnDefaultRoute
        /// returns false.
        /// </summary>
        private void FindTheDefaultRoute(List<ConnectionsContainer> connContainer)
        {
            bool found = false;

            //RAS cannot have a DefaultRoute = false
            if (this._connras.CanProvideAValidLine())
            {
                this._connras.ExternIsDefaultRoute = true;
                found = true;
            }

            if (!found)
            {
                foreach (ConnectionsContainer cc in connContainer)
                {
                    if (cc.HasBestProxyRoute)
                    {
                        cc.ExternIsDefaultRoute = true;
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                foreach (ConnectionsContainer cc in connContainer)
                {
                    if (cc.HasBestRoute)
                    {
                        cc.ExternIsDefaultRoute = true;
                        found = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports limited connectivity only for the container marked as default route. That
        /// container must hold exactly one connection (or a null list) and be linked to a hybrid
        /// router whose online state is true or unknown. The router's WAN must also run over LTE or
        /// DSL. Any other case, including no default route at all, yields false. The flags read
        /// here are set by FindTheDefaultRoute and MatchRouter2LANorWLANConnectionContainer, so it
        /// must run after both.
        /// </summary>
        private bool HasLimitedConnectivityOnDefaultRoute(List<ConnectionsContainer> connContainer)
        {
            bool retval = false;

            // List.Find returns the first match or null; null entries in the list are skipped by
            // the predicate.
            ConnectionsContainer cc = connContainer.Find(p => p != null && p.ExternIsDefaultRoute);

            if (cc != null)
            {
                if (cc.Connections == null || cc.Connections.Count == 1) // Connection has to be connected and it doesnt make sense if we have two LANs connected.
                {
                    if (cc.ExternIsConnectedToRouter &&
                        cc.ExternCMIOBRouter != null &&
                        cc.ExternCMIOBRouter.IsHybrid())
                    {
                        // A null online state means the router could not report it, and is treated
                        // the same as online here.
                        if (!cc.ExternRouterOnlineState.HasValue || cc.ExternRouterOnlineState.Value)
                        {
                            if (TR064RouterHelper.IsRouterUsingLTEWAN(cc.ExternCMIOBRouter))
                            {
                                retval = true;
                            }
                            else if (TR064RouterHelper.IsRouterUsingDSLWAN(cc.ExternCMIOBRouter))
                            {
                                retval = true;
                            }
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Builds the pending line slots from the RAS, WLAN and LAN containers; the Router
        /// container never yields a line here. Each container that can provide a valid line
        /// generates its candidate: RAS for slot 0, LAN for slot 1, WLAN for slot 2. The final
        /// layout depends on which candidates exist, as the branches below work through. isOnline
        /// only affects the fallback line drawn when no container yields one.
        /// </summary>
        private void CreateLinesFromContainersForTheControl(Boolean isOnline)
        {
            bool anyInetAvailSignaled = false;
            bool backLineConfigured = false;
            int _testVarContCount = 0;

            LineContainerEnums l0 = null;
            LineContainerEnums l1 = null;
            LineContainerEnums l2 = null;

            // The candidate count and whether a LAN line exists decide the layout. For example,
            // valid RAS and WLAN give a count of 2 without LAN.
            if (_connras.CanProvideAValidLine())
            {
                l0 = _connras.GenerateLine();
                anyInetAvailSignaled = true;
                _testVarContCount++;
            }
            if (_connwlan.CanProvideAValidLine())
            {
                l2 = _connwlan.GenerateLine();
                anyInetAvailSignaled = true;
                _testVarContCount++;
            }
            if (_connlan.CanProvideAValidLine())
            {
                l1 = _connlan.GenerateLine();
                anyInetAvailSignaled = true;
                backLineConfigured = true;
                _testVarContCount++;
            }

            // With no candidate at all, slot 1 gets a built local-host-to-Internet line marked as
            // default route, and no container reference is recorded for it. Its back segment
            // carries a Disconnected overlay when the WAN check did not report online.
            if (!anyInetAvailSignaled)
            {
                if (isOnline)
                {
                    _lineToSet1 = new LineContainerEnums()
                    {
                        ImageFront = StartEndpointType.LocalHost,
                        TextFront = this._nameForLocalComputer,

                        LineFront = LineType.Wire,

                        ConnectionType = ConnType.Nothing,

                        LineMiddle = LineType.Wire,

                        NetworkDevice = NetWorkDevType.WireConnected,

                        LineBack = LineType.Wire,

                        ImageBack = StartEndpointType.Internet,
                        TextBack = "Internet",

                        IsDefaultRouteToInternet = true
                    };
                }
                else
                {
                    _lineToSet1 = new LineContainerEnums()
                    {
                        ImageFront = StartEndpointType.LocalHost,
                        TextFront = this._nameForLocalComputer,

                        LineFront = LineType.Wire,

                        ConnectionType = ConnType.Nothing,

                        LineMiddle = LineType.Wire,

                        NetworkDevice = NetWorkDevType.WireConnected,

                        LineBack = LineType.Wire,
                        LineBackStateOverlayX = ConnState.Disconnected,

                        ImageBack = StartEndpointType.Internet,
                        TextBack = "Internet",

                        IsDefaultRouteToInternet = true
                    };
                }

                backLineConfigured = true;//Hack, we changed everything if nothing was connected.
                return;
            }

            // RAS and WLAN without LAN: slots 0 and 2 keep their own lines. Slot 1 gets a bare
            // line carrying only the local host and Internet end points, with no line or device
            // types set, and keeps a null container reference.
            if (!backLineConfigured && _testVarContCount == 2)
            {
                _lineToSet1 = new LineContainerEnums()
                {
                    ImageFront = StartEndpointType.LocalHost,
                    TextFront = this._nameForLocalComputer,

                    ImageBack = StartEndpointType.Internet,
                    TextBack = "Internet"
                };
                _lineToSet0 = l0;
                _lineToSet2 = l2;
                _refToContainerOfLine0 = _connras;
                _refToContainerOfLine2 = _connwlan;
            }
            else if (_testVarContCount == 1 && !backLineConfigured)
            {
                LineContainerEnums lec = null;
                if (l0 != null)
                {
                    lec = l0;
                    _refToContainerOfLine1 = _connras;
                }
                if (l2 != null)
                {
                    lec = l2;
                    _refToContainerOfLine1 = _connwlan;
                }
                if (lec != null)
                {
                    lec.ImageFront = StartEndpointType.LocalHost;
                    lec.TextFront = this._nameForLocalComputer;
                    lec.ImageBack = StartEndpointType.Internet;
                    lec.TextBack = "Internet";

                    // Clearing the corners is what turns a side line into a straight middle line,
                    // since it no longer branches off slot 1.
                    lec.CornerFront = null;
                    lec.CornerBack = null;
                    _lineToSet1 = lec;
                }
            }
            else
            {
                if (l0 != null)
                {
                    _lineToSet0 = l0;
                    _refToContainerOfLine0 = _connras;
                }
                if (l2 != null)
                {
                    _lineToSet2 = l2;
                    _refToContainerOfLine2 = _connwlan;
                }
                if (l1 != null)
                {
                    _lineToSet1 = l1;
                    _refToContainerOfLine1 = _connlan;
                }
            }
        }

        /// <summary>
        /// Copies the establishment date from the network-manager list onto a container with
        /// exactly one connection, using CompareToCMIOB_Connection to find the matching entry.
        /// Containers with zero or several connections, and a null list, are left unchanged. The
        /// loop does not stop at a match, so if several entries compare equal, the last one's
        /// Established date stays.
        /// </summary>
        private void MatchConnectedTime(ConnectionsContainer container, MConnection[] mConnections)
        {
            if (container.Connections.Count != 1)
                return;// If a container has more than one conn. It doesnt make sense to provide accurate time.

            if (mConnections == null)
                return; //We didnt found any connections. So we skip the trying to find connections.

            foreach (MConnection mCon in mConnections)
            {
                if (mCon.CompareToCMIOB_Connection(container.Connections[0]))
                {
                    container.ExternWasEstablishedFromNM = true;
                    container.ExternWasEstablishedFromNMDate = mCon.Established;
                }
            }
        }

        /// <summary>
        /// Runs one full analysis and pushes the result to the control. The phases run in a fixed
        /// order because each reads what an earlier one wrote. Containers are filled; route, time,
        /// gateway and router data are added; the default route is chosen and limited connectivity
        /// judged. The control is then reset, lines are built, adjusted and applied, and finally
        /// the summary is stored. defaultInetConnection, when given, narrows the sorting to the
        /// connection with the same ID; the WAN online check runs regardless.
        /// </summary>
        public void AnalyzeConnectionsAndDisplay(CMIOB_Connection[] connections, MInfraISClientInfoMain misMain, MConnection[] mConnections, ConnectionsCtrlAPI connCtrlApi,
            String nameForLocalComputer, // like: "Unknown"; "LOCALHOST.LOCALDOMAIN"
            CMIOB_Connection defaultInetConnection = null
            )
        {
            ResetFieldsForNewConnectionsAnalysis();

            #region Analysis Phase 1 - Collect RouterObjects
            // Only routers in Detected state take part in router matching; an empty result skips
            // that step entirely.
            CMIOB_TR64Router[] rtrs = misMain.GetTR64RouterObjects();
            List<CMIOB_TR64Router> activeRouters = new List<CMIOB_TR64Router>();

            if (rtrs != null && rtrs.Length > 0)
            {
                foreach (CMIOB_TR64Router rtr in rtrs)
                {
                    if (rtr.Visibility == Visibility.Detected)
                    {
                        activeRouters.Add(rtr);
                    }
                }
            }
            rtrs = null;
            #endregion

            #region Analysis Phase 2 - Put the connections in our containers
            // anyIneobleNor becomes true once a WAN connection reports HTTP Internet availability;
            // it is the online flag passed to line building and to the control.
            // _testVarAllConnCount counts connections placed in the RAS, WLAN and LAN containers,
            // but not router connections.
            bool anyIneobleNor = false;
            int _testVarAllConnCount = 0; //we increment it for every connection we add

            foreach (CMIOB_Connection conn in connections)
            {
                // Only signaled connections are sorted, and Unknown or unlisted types are skipped.
                // Each case applies its own state check and then the default-connection filter.
                // The type is already fixed inside a case, so only the nested branch for that same
                // type can apply.
                if (conn.isSignaled)
                {
                    switch (conn.eConnectionType)
                    {
                        case ConnectionType.Unknown:
                            continue;
                        case ConnectionType.RAS:
                            #region RAS Container
                            {
                                // A RAS connection counts only while RASConnected is set.
                                if (conn.RASConnected)
                                {
                                    #region RAS: If connection != default connection => Else continue; -> Select the DefaultConnection
                                    // With no default connection given, every connection that
                                    // passed the state check is kept. Otherwise only the one whose
                                    // ID equals the default connection's ID is kept; object.Equals
                                    // also handles null IDs without throwing.
                                    if (defaultInetConnection == null || 
                                        object.Equals(conn.ID, defaultInetConnection.ID))
                                    {
                                        if (conn.eConnectionType == ConnectionType.RAS)
                                        {
                                            _connras.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                        else if (conn.eConnectionType == ConnectionType.WLAN)
                                        {
                                            #region WLAN Hotspot-Checking
                                            {
                                                CMIOB_WLanBssid bs = misMain.GetWLanBssid4Bssid(conn.WLANBSSID_Key);
                                                if (bs != null && bs.IsHotspot)
                                                {
                                                    this._connwlan.ExternContainsHotSpot = bs.IsHotspot;
                                                }
                                            }
                                            #endregion

                                            _connwlan.Connections.Add(conn);
                                            
                                            _testVarAllConnCount++;
                                        }
                                        else if (conn.eConnectionType == ConnectionType.Router)
                                        {
                                            if (conn.RtrVisibile)
                                            {
                                                _connrouter.Connections.Add(conn);
                                            }
                                        }
                                        else if (conn.eConnectionType == ConnectionType.LAN)
                                        {
                                            _connlan.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                            break;
                        case ConnectionType.WLAN:
                            #region WLAN Container
                            {
                                // WLAN counts while Connected or still Associating; all other
                                // states are dropped.
                                if (conn.WLANConnectedState == WlanConnectionState.Connected ||
                                    conn.WLANConnectedState == WlanConnectionState.Associating)
                                {
                                    #region WLAN: If connection != default connection => Else continue; -> Select the DefaultConnection
                                    if (defaultInetConnection == null ||
                                        object.Equals(conn.ID, defaultInetConnection.ID))
                                    {
                                        if (conn.eConnectionType == ConnectionType.RAS)
                                        {
                                            _connras.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                        else if (conn.eConnectionType == ConnectionType.WLAN)
                                        {
                                            #region WLAN Hotspot-Checking
                                            {
                                                // The container is flagged as holding a hotspot when
                                                // the BSSID record says so. The flag is only ever
                                                // raised here, so one hotspot connection keeps it
                                                // set for the whole analysis.
                                                CMIOB_WLanBssid bs = misMain.GetWLanBssid4Bssid(conn.WLANBSSID_Key);
                                                if (bs != null && bs.IsHotspot)
                                                {
                                                    this._connwlan.ExternContainsHotSpot = bs.IsHotspot;
                                                }
                                            }
                                            #endregion

                                            _connwlan.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                        else if (conn.eConnectionType == ConnectionType.Router)
                                        {
                                            if (conn.RtrVisibile)
                                            {
                                                _connrouter.Connections.Add(conn);
                                            }
                                        }
                                        else if (conn.eConnectionType == ConnectionType.LAN)
                                        {
                                            _connlan.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                            break;
                        case ConnectionType.LAN:
                            #region LAN Container
                            {
                                // LAN counts only when the adapter state is L3IP_Up.
                                if (conn.LanAdapterState == AdapterStateValues.L3IP_Up)
                                {
                                    #region LAN: If connection != default connection => Else continue; -> Select the DefaultConnection
                                    if (defaultInetConnection == null ||
                                        object.Equals(conn.ID, defaultInetConnection.ID))
                                    {
                                        if (conn.eConnectionType == ConnectionType.RAS)
                                        {
                                            _connras.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                        else if (conn.eConnectionType == ConnectionType.WLAN)
                                        {
                                            #region WLAN Hotspot-Checking
                                            {
                                                CMIOB_WLanBssid bs = misMain.GetWLanBssid4Bssid(conn.WLANBSSID_Key);
                                                if (bs != null && bs.IsHotspot)
                                                {
                                                    this._connwlan.ExternContainsHotSpot = bs.IsHotspot;
                                                }
                                            }
                                            #endregion

                                            _connwlan.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                        else if (conn.eConnectionType == ConnectionType.Router)
                                        {
                                            if (conn.RtrVisibile)
                                            {
                                                _connrouter.Connections.Add(conn);
                                            }
                                        }
                                        else if (conn.eConnectionType == ConnectionType.LAN)
                                        {
                                            _connlan.Connections.Add(conn);

                                            _testVarAllConnCount++;
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                            break;
                        case ConnectionType.Router:
                            #region Router Container
                            {
                                #region Router: If connection != default connection => Else continue; -> Select the DefaultConnection
                                if (defaultInetConnection == null ||
                                        object.Equals(conn.ID, defaultInetConnection.ID))
                                {
                                    if (conn.eConnectionType == ConnectionType.RAS)
                                    {
                                        _connras.Connections.Add(conn);

                                        _testVarAllConnCount++;
                                    }
                                    else if (conn.eConnectionType == ConnectionType.WLAN)
                                    {
                                        #region WLAN Hotspot-Checking
                                        {
                                            CMIOB_WLanBssid bs = misMain.GetWLanBssid4Bssid(conn.WLANBSSID_Key);
                                            if (bs != null && bs.IsHotspot)
                                            {
                                                this._connwlan.ExternContainsHotSpot = bs.IsHotspot;
                                            }
                                        }
                                        #endregion

                                        _connwlan.Connections.Add(conn);

                                        _testVarAllConnCount++;
                                    }
                                    else if (conn.eConnectionType == ConnectionType.Router)
                                    {
                                        // Router connections have no state check beyond
                                        // RtrVisibile, and they do not add to
                                        // _testVarAllConnCount.
                                        if (conn.RtrVisibile)
                                        {
                                            _connrouter.Connections.Add(conn);
                                        }
                                    }
                                    else if (conn.eConnectionType == ConnectionType.LAN)
                                    {
                                        _connlan.Connections.Add(conn);

                                        _testVarAllConnCount++;
                                    }
                                }
                                #endregion
                            }
                            #endregion
                            break;
                        case ConnectionType.WAN:
                            #region WAN Container
                            {
                                #region WAN: Online state
                                {
                                    // A WAN entry whose HTTP Internet check passed and whose
                                    // RtrSerialnumber_Key is the literal "OnlineState" marks all
                                    // four containers online and sets the overall online flag.
                                    // This happens before, and regardless of, the
                                    // default-connection filter.
                                    IWAN_Connection wanConn = CMIOB_Connection.GetAs(conn);
                                    if (wanConn.bHttpINetAvailable &&
                                        wanConn.RtrSerialnumber_Key == "OnlineState")
                                    {
                                        this._connras.ExternOnlineState = true;
                                        this._connwlan.ExternOnlineState = true;
                                        this._connrouter.ExternOnlineState = true;
                                        this._connlan.ExternOnlineState = true;

                                        anyIneobleNor = true;
                                    }
                                }
                                #endregion

                                #region WAN: If connection != default connection => Else continue; -> Select the DefaultConnection
                                if (defaultInetConnection == null ||
                                        object.Equals(conn.ID, defaultInetConnection.ID))
                                {
                                    if (conn.eConnectionType == ConnectionType.RAS)
                                    {
                                        _connras.Connections.Add(conn);

                                        _testVarAllConnCount++;
                                    }
                                    else if (conn.eConnectionType == ConnectionType.WLAN)
                                    {
                                        #region WLAN Hotspot-Checking
                                        {
                                            CMIOB_WLanBssid bs = misMain.GetWLanBssid4Bssid(conn.WLANBSSID_Key);
                                            if (bs != null && bs.IsHotspot)
                                            {
                                                this._connwlan.ExternContainsHotSpot = bs.IsHotspot;
                                            }
                                        }
                                        #endregion

                                        _connwlan.Connections.Add(conn);

                                        _testVarAllConnCount++;
                                    }
                                    else if (conn.eConnectionType == ConnectionType.Router)
                                    {
                                        if (conn.RtrVisibile)
                                        {
                                            _connrouter.Connections.Add(conn);
                                        }
                                    }
                                    else if (conn.eConnectionType == ConnectionType.LAN)
                                    {
                                        _connlan.Connections.Add(conn);

                                        _testVarAllConnCount++;
                                    }
                                }
                                #endregion
                            }
                            #endregion
                            break;
                        default:
                            continue;
                    }
                }
            }
            #endregion

            #region Analysis Phase 3 - Analyze our containers
            // The list order RAS, WLAN, Router, LAN is the tie-break order FindTheDefaultRoute
            // uses for proxy and best routes.
            List<ConnectionsContainer> connContainer = new List<ConnectionsContainer>();
            connContainer.Add(_connras);
            connContainer.Add(_connwlan);
            connContainer.Add(_connrouter);
            connContainer.Add(_connlan);
            // Both steps run for all four containers, including empty ones. MatchConnectedTime
            // leaves any container with other than one connection unchanged.
            foreach (ConnectionsContainer container in connContainer)
            {
                container.ExtractRouteInformation();
                this.MatchConnectedTime(container, mConnections);
            }

            // Gateway data is set only for LAN and WLAN, and before router matching, which
            // compares the gateway IP with each router's LocalIPAddr.
            this.SetGatewayInformationToConnectionsContainer(ref this._connlan, misMain);
            this.SetGatewayInformationToConnectionsContainer(ref this._connwlan, misMain);

            if (activeRouters.Count > 0)
            {
                MatchRouter2LANorWLANConnectionContainer(ref _connlan, activeRouters);
                MatchRouter2LANorWLANConnectionContainer(ref _connwlan, activeRouters);
            }

            // The default route must be chosen before the limited-connectivity check, which looks
            // only at the container marked here.
            FindTheDefaultRoute(connContainer);

            bool limConn = HasLimitedConnectivityOnDefaultRoute(connContainer);
            #endregion

            #region Analysis Phase 4a - Clear all controls for set
            // The control is cleared before any line is set, so slots left null below stay empty
            // rather than showing the previous analysis.
            connCtrlApi.Reset();
            #endregion

            #region Analysis Phase 4b - Create the connection model
            CreateLinesFromContainersForTheControl(anyIneobleNor);
            #endregion

            #region Analysis Phase 5 - Check whether the control can combine Line2+Line3
            if (this._connlan.ExternCMIOBRouter != null && 
                this._connwlan.ExternCMIOBRouter != null &&
                Object.Equals(this._connlan.ExternCMIOBRouter.ID, this._connwlan.ExternCMIOBRouter.ID) &&
                this._connlan.HasBestProxyRoute == false &&
                this._connwlan.HasBestProxyRoute == false &&
                this._connlan.Connections.Count == 1 &&
                this._connwlan.Connections.Count == 1)
            {
                // Without a line in slot 2 there is nothing to merge, so the device flag is left
                // clickable.
                if (this._lineToSet2 != null)
                {
                    _lineToSet2.NetworkDevice = NetWorkDevType.ConnectionUp;

                    _lineToSet2.LineBack = null;
                    _lineToSet2.LineBackStateOverlayX = null;
                    _lineToSet2.TextMiddle = null;
                    _lineToSet2.CornerBack = null;
                    _lineToSet2.TextConnTypeBackUpper = null;
                    _lineToSet2.TextConnTypeBackLower = null;

                    connCtrlApi.IsLine2NetworkDeviceClickable = false;
                }
                else
                {
                    connCtrlApi.IsLine2NetworkDeviceClickable = true;
                }
            }
            else
            {
                connCtrlApi.IsLine2NetworkDeviceClickable = true;
            }
            #endregion

            #region AnalysisPhase 6 - Apply changes to control
            // Only filled slots are sent, each with its slot index and the online flag.
            if (this._lineToSet0 != null)
            {
                connCtrlApi.SetSingleLineEnumsContainer(_lineToSet0, 0, anyIneobleNor);
            }
            if (this._lineToSet1 != null)
            {
                connCtrlApi.SetSingleLineEnumsContainer(_lineToSet1, 1, anyIneobleNor);
            }
            if (this._lineToSet2 != null)
            {
                connCtrlApi.SetSingleLineEnumsContainer(_lineToSet2, 2, anyIneobleNor);
            }
            #endregion

            #region AnalysisPhase 7 - Save analysis results for easy query
            // The stored counts come from the containers after filtering: the total excludes
            // router connections, and the WLAN and RAS counts are their container sizes.
            this._lastAnalysisIsOnline = anyIneobleNor;
            this._lastAnalysisIsLimitedConnectivity = limConn;
            this._lastAnalysisConnectionCount = _testVarAllConnCount;
            this._lastAnalysisWLANConnectionCount = _connwlan.Connections.Count;
            this._lastAnalysisRASConnectionCount = _connras.Connections.Count;
            #endregion
        }

        #region Public Functions
        /// <summary>
        /// The getters return the summary of the latest analysis and never start a new one.
        /// </summary>
        public Boolean GetLastAnalysisIsOnline()
        {
            return this._lastAnalysisIsOnline;
        }
        public Boolean GetLastAnalysisIsLimitedConnectivity()
        {
            return this._lastAnalysisIsLimitedConnectivity;
        }
        public int GetLastAnalysisConnectionCount()
        {
            return this._lastAnalysisConnectionCount;
        }
        public int GetLastAnalysisWLANConnectionCount()
        {
            return this._lastAnalysisWLANConnectionCount;
        }
        public int GetLastAnalysisRASConnectionCount()
        {
            return this._lastAnalysisRASConnectionCount;
        }

        /// <summary>
        /// These return the live container objects of the latest analysis, not copies. The next
        /// analysis assigns new containers, so references taken earlier keep the older data. Before
        /// any analysis they return null.
        /// </summary>
        public ConnectionsContainer GetLastAnalysisRasConnectionsContainer()
        {
            return this._connras;
        }
        public ConnectionsContainer GetLastAnalysisWLANConnectionsContainer()
        {
            return this._connwlan;
        }

        /// <summary>
        /// These return the container behind each line slot. The result is null when the slot was
        /// empty or filled with a line built without a container, such as the fallback or bare
        /// middle line.
        /// </summary>
        public ConnectionsContainer GetLastAnalysisLine0ConnectionsContainer()
        {
            return this._refToContainerOfLine0;
        }
        public ConnectionsContainer GetLastAnalysisLine1ConnectionsContainer()
        {
            return this._refToContainerOfLine1;
        }
        public ConnectionsContainer GetLastAnalysisLine2ConnectionsContainer()
        {
            return this._refToContainerOfLine2;
        }
        #endregion
    }
}
