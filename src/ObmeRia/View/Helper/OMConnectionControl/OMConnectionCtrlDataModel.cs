/*
 * Collects the current network connections from an MInfraISClientInfoMain into OMConnectionGroups
 * keyed by OMConnectionType, and sets an IsOnline flag. The constructor runs fixed steps in order.
 * InitConnectionInfos creates one established OMConnection per signaled RAS, WLAN, LAN or mobile
 * connection and reads the WAN state. InitAdapterInfos attaches each matching adapter's IPv4
 * gateway, InitWlanInfos marks and adds hotspot connections, and InitRouterInfos adds TR-64 router
 * WAN data. AssignDefaultRoute then picks one default route. Router matching needs the gateways
 * set by the adapter step, and AssignDefaultRoute overwrites router WAN state, so reordering the
 * steps changes the results.
 */
using Fendavel.MSystemHlp;
using ObmeRia.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using Fendavel.MSystemHlp.Container;
using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2;
using MCommon;
using MCommon.Helper;

namespace ObmeRia.View.Helper.OMConnectionControl
{
    public class OMConnectionCtrlDataModel
    {

        #region Properties

        /// <summary>
        /// Stays false unless a signaled WAN connection object reports HTTP internet availability.
        /// Its value is copied into the default route's IsWANConnected.
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// Filled once in the constructor; the group keys are OMConnectionType values.
        /// </summary>
        public OMConnectionGroups Connections { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Throws ArgumentException when the model, its client info or its configuration is null.
        /// The configuration is used only by the hotspot step.
        /// </summary>
        public OMConnectionCtrlDataModel(ITAHMAppModelMain modelMain)
        {
            if (modelMain == null)
                throw new ArgumentException("OMConnectionCtrlDataModel: error, ITAHMAppModelMain is null");

            MCommon.MInfraISClientInfoMain misMain = modelMain.GetMInfraISClientInfoMain();

            if (misMain == null)
                throw new ArgumentException("OMConnectionCtrlDataModel: error, MInfraISClientInfoMain is null");

            IConfiguration iConfig = modelMain.GetIConfiguration();

            if (iConfig == null)
                throw new ArgumentException("OMConnectionCtrlDataModel: error, IConfiguration is null");

            Connections = new OMConnectionGroups();

            IsOnline = false;

            InitConnectionInfos(misMain);

            InitAdapterInfos(misMain);

            InitWlanInfos(misMain, iConfig);

            InitRouterInfos(misMain);

            // Runs last because it overwrites the IsWANConnected value set by the router step with
            // IsOnline.
            AssignDefaultRoute();
        }


        private void InitConnectionInfos(MCommon.MInfraISClientInfoMain misMain)
        {
            CMIOB_Connection[] connObjects = misMain.GetConnectionObjects();

            if (connObjects != null)
            {
                // Only signaled objects are read here; IsConnectionEstablished checks isSignaled
                // again.
                foreach (CMIOB_Connection cmiob_conn in connObjects.Where(p => p.isSignaled))
                {
                    switch (cmiob_conn.eConnectionType)
                    {
                        case ConnectionType.RAS:
                        case ConnectionType.WLAN:
                        case ConnectionType.LAN:
                        case ConnectionType.MBN:

                            // Connections that are not yet up are dropped entirely, so every
                            // OMConnection created here starts with IsEstablished set to true.
                            if (IsConnectionEstablished(cmiob_conn))
                            {
                                OMConnectionType conn_type = OMConnectionCtrlDataModel.GetOMConnectionType(cmiob_conn);

                                OMConnection conn = new OMConnection();
                                conn.AdapterGUID = cmiob_conn.AdapterGUID;
                                conn.IsEstablished = true;
                                conn.IsBestRoute = cmiob_conn.IsBestRoute;
                                conn.IsBestProxyRoute = cmiob_conn.IsBestProxyRoute;
                                conn.ViaBSSID = cmiob_conn.WLANBSSID_Key;


                                Connections.Add(conn_type, conn);

                            }


                            break;
                        // A WAN object creates no OMConnection and only sets IsOnline. If there
                        // are several signaled WAN objects, the last one decides.
                        case ConnectionType.WAN:
                            IsOnline = IsConnectionEstablished(cmiob_conn);

                            break;

                    }

                }

            }

        }

        /// <summary>
        /// Maps RAS, WLAN, LAN and MBN to their OMConnectionType. Unknown and every other type,
        /// such as WAN or Bonding, fall back to Other.
        /// </summary>
        private static OMConnectionType GetOMConnectionType(CMIOB_Connection cmiob_conn)
        {
            OMConnectionType conn_type = OMConnectionType.Other;

            switch (cmiob_conn.eConnectionType)
            {
                case ConnectionType.RAS:
                    conn_type = OMConnectionType.RAS;
                    break;
                case ConnectionType.WLAN:
                    conn_type = OMConnectionType.WLAN;
                    break;
                case ConnectionType.LAN:
                    conn_type = OMConnectionType.LAN;
                    break;
                case ConnectionType.MBN:
                    conn_type = OMConnectionType.Mobile;
                    break;
                case ConnectionType.Unknown:
                    break;
            }

            return conn_type;
        }

        /// <summary>
        /// Each type has its own test, always combined with isSignaled. RAS needs RASConnected,
        /// Bonding needs a router WAN link, and WLAN needs the Connected state. LAN and MBN need an
        /// adapter at L3IP_Up, and WAN needs HTTP internet availability. Unknown and unlisted types
        /// give false.
        /// </summary>
        private static bool IsConnectionEstablished(CMIOB_Connection cmiob_conn)
        {
            bool isEstablished = false;

            switch (cmiob_conn.eConnectionType)
            {
                case ConnectionType.RAS:
                    isEstablished = (cmiob_conn.isSignaled && cmiob_conn.RASConnected);
                    break;
                case ConnectionType.Bonding:
                    isEstablished = (cmiob_conn.isSignaled && cmiob_conn.RtrIsWANConnected);
                    break;
                case ConnectionType.WLAN:
                    isEstablished = (cmiob_conn.isSignaled && cmiob_conn.WLANConnectedState == WlanConnectionState.Connected);
                    break;
                case ConnectionType.LAN:
                    isEstablished = (cmiob_conn.isSignaled && cmiob_conn.LanAdapterState == AdapterStateValues.L3IP_Up);
                    break;
                case ConnectionType.MBN:
                    isEstablished = (cmiob_conn.isSignaled && cmiob_conn.LanAdapterState == AdapterStateValues.L3IP_Up);
                    break;
                case ConnectionType.WAN:
                    isEstablished = (cmiob_conn.isSignaled && cmiob_conn.bHttpINetAvailable);
                    break;
                case ConnectionType.Unknown:
                    break;
            }

            return isEstablished;
        }


        private void InitAdapterInfos(MCommon.MInfraISClientInfoMain misMain)
        {
            CMIOB_Adapter[] adapter_list = misMain.GetAdapterList();

            // A null or empty adapter list leaves every gateway unset, which also keeps
            // InitRouterInfos from matching any router.
            if (adapter_list != null && adapter_list.Length > 0)
            {
                ProcessGatewayInfos(misMain, adapter_list);

            }

        }

        private void ProcessGatewayInfos(MCommon.MInfraISClientInfoMain misMain, CMIOB_Adapter[] cmiob_adapters)
        {
            // Skips disabled adapters and adapters without an IPv4 default gateway.
            foreach (CMIOB_Adapter cmiob_adapter in cmiob_adapters.Where(p => p.AdapterState != AdapterStateValues.Disabled &&
                                                                              p.DefaultIPGatewayIPv4 != null && p.DefaultIPGatewayIPv4.Length > 0))
            {
                // The adapter overload returns only WLAN, Mobile or LAN, so RAS and Other
                // connections never get a gateway here.
                OMConnectionType conn_type = GetOMConnectionType(cmiob_adapter);

                List<OMConnection> cur_conns = Connections.GetList(conn_type);

                if (cur_conns != null && cur_conns.Count > 0)
                {
                    // Matching uses case-sensitive string equality between the upper-cased GUID
                    // and the adapter's DeviceID. The first gateway in the adapter's list is the
                    // one taken.
                    foreach (OMConnection conn in cur_conns.Where(p => p.IsEstablished && p.DeviceID.Equals(cmiob_adapter.DeviceID)))
                    {
                        conn.DefaultGatewayIPv4 = cmiob_adapter.DefaultIPGatewayIPv4[0];

                        // ViaVisibleIPMac becomes true when a signaled visible IP/MAC entry exists
                        // for this device and gateway address.
                        CMIOB_IPMac ip_mac = misMain.GetSignaledVisibleIPMac4DeviceIDAndIP(conn.DeviceID, conn.DefaultGatewayIPv4);

                        conn.ViaVisibleIPMac = ip_mac != null;

                        // When the IPMacHelper check on that entry passes, the access type becomes
                        // LTE. InitRouterInfos can later replace it if a TR-64 router matches.
                        if (ip_mac != null && IPMacHelper.IsSpeedportLTERouter(ip_mac))
                        {
                            conn.WANAccessType = OMWANAccessType.LTE;

                        }
                    }
                }
            }
        }


        /// <summary>
        /// WLAN is tested before mobile, and any adapter that is neither counts as LAN. This
        /// overload therefore never returns Other or RAS.
        /// </summary>
        private static OMConnectionType GetOMConnectionType(CMIOB_Adapter cmiob_adapter)
        {
            OMConnectionType conn_typ = OMConnectionType.Other;

            if (cmiob_adapter.IsWlan())
            {
                conn_typ = OMConnectionType.WLAN;
            }
            else if (cmiob_adapter.IsMbn())
            {
                conn_typ = OMConnectionType.Mobile;
            }
            else
            {
                conn_typ = OMConnectionType.LAN;
            }


            return conn_typ;
        }


        /// <summary>
        /// Marking runs before creation, so the lookup in InitHotspotInfos covers only the
        /// connections from InitConnectionInfos. Hotspot entries added in the second step get
        /// ViaHotspot set directly.
        /// </summary>
        private void InitWlanInfos(MCommon.MInfraISClientInfoMain misMain, IConfiguration config)
        {
            InitHotspotInfos(misMain);

            CreateConnectionsForHotspots(misMain, config);
        }


        private void InitHotspotInfos(MCommon.MInfraISClientInfoMain misMain)
        {
            List<OMConnection> conns = Connections.GetList(OMConnectionType.WLAN);

            if (conns != null)
            {
                foreach (OMConnection conn in conns)
                {
                    // Looks up the BSSID record by this connection's BSSID and its upper-cased
                    // device ID.
                    CMIOB_WLanBssid cmiob_wlan_bssid = misMain.GetWLanBssid4BssidAndDeviceGuid(conn.ViaBSSID, conn.DeviceID);

                    // ViaHotspot is only ever set to true here, never reset.
                    if (cmiob_wlan_bssid != null && cmiob_wlan_bssid.IsHotspot)
                    {
                        conn.ViaHotspot = cmiob_wlan_bssid.IsHotspot;
                    }
                }
            }
        }

        private void CreateConnectionsForHotspots(MCommon.MInfraISClientInfoMain misMain, IConfiguration config)
        {
            // Entries are added only when hotspot use is enabled in the configuration and the list
            // of WLAN profiles for dialing is null or empty.
            if (config.HS_Using_Enabled)
            {
                List<CMIOB_WLanProfile> profiles = misMain.GetWLanProfiles4Dial();

                if (profiles == null || profiles.Count <= 0)
                {
                    CMIOB_WLanBssid[] cmiob_bssids = misMain.GetWLanBssidObjects();

                    if (cmiob_bssids != null && cmiob_bssids.Length > 0)
                    {
                        // Candidates are BSSIDs that are signaled, currently detected and flagged
                        // as hotspots.
                        foreach (CMIOB_WLanBssid cmiob_bssid in cmiob_bssids.Where(p => p.isSignaled && p.Visibility == Visibility.Detected && p.IsHotspot))
                        {
                            List<OMConnection> conns = Connections.GetList(OMConnectionType.WLAN);

                            // A hotspot is skipped if a WLAN connection with the same BSSID and
                            // the same device ID already exists.
                            if (conns == null || !conns.Any(p => p.ViaBSSID != null && p.ViaBSSID.Equals(cmiob_bssid.Bssid) &&
                                                                 p.DeviceID != null && p.DeviceID.Equals(cmiob_bssid.DeviceID)))
                            {
                                // The new entry keeps IsEstablished false and has no route flags.
                                // InitRouterInfos therefore skips it, and AssignDefaultRoute
                                // cannot choose it.
                                OMConnection conn = new OMConnection();
                                conn.AdapterGUID = cmiob_bssid.AdapterGuid;
                                conn.ViaBSSID = cmiob_bssid.Bssid;
                                conn.ViaHotspot = true;

                                Connections.Add(OMConnectionType.WLAN, conn);

                            }

                        }

                    }
                }

            }
        }


        private void InitRouterInfos(MCommon.MInfraISClientInfoMain misMain)
        {
            CMIOB_TR64Router[] cmiob_rtrs = misMain.GetTR64RouterObjects();

            if (cmiob_rtrs != null && cmiob_rtrs.Length > 0)
            {
                // Only the LAN and WLAN groups are matched against routers; mobile and RAS
                // connections keep ViaTR64Rtr false.
                InitRouterInfos(OMConnectionType.LAN, cmiob_rtrs);

                InitRouterInfos(OMConnectionType.WLAN, cmiob_rtrs);

            }
        }

        private void InitRouterInfos(OMConnectionType connType, CMIOB_TR64Router[] cmiob_rtrs)
        {
            List<OMConnection> conns = Connections.GetList(connType);

            if (conns != null && conns.Count > 0)
            {
                // Only established connections with a gateway are considered, so
                // ProcessGatewayInfos must have run first.
                foreach (OMConnection conn in conns.Where(p => p.IsEstablished && !String.IsNullOrEmpty(p.DefaultGatewayIPv4)))
                {
                    // Takes the first detected router that was seen on this connection's adapter
                    // and whose local IP string equals the gateway exactly.
                    CMIOB_TR64Router cmiob_rtr = cmiob_rtrs.FirstOrDefault(p => Visibility.Detected == p.Visibility &&
                                                                             p.Adapter_RefList != null &&
                                                                             p.Adapter_RefList.IsDetectedOnAdapter(conn.DeviceID) &&
                                                                             String.Equals(conn.DefaultGatewayIPv4, p.LocalIPAddr)
                                                                     );

                    if (cmiob_rtr != null)
                    {
                        conn.ViaTR64Rtr = true;

                        // If the router gives no online state, IsWANConnected stays null.
                        if (TR064RouterHelper.HaveRouterOnlineState(cmiob_rtr))
                        {
                            conn.IsWANConnected = cmiob_rtr.IsWANConnected;
                        }

                        // DSL is the default for any matching router and replaces an LTE value set
                        // by the gateway step. For hybrid routers the LTE check runs before the
                        // DSL check, and HybridBonding is used when neither passes.
                        conn.WANAccessType = OMWANAccessType.DSL;

                        if (cmiob_rtr.IsHybrid())
                        {
                            if (TR064RouterHelper.IsRouterUsingLTEWAN(cmiob_rtr))
                            {
                                conn.WANAccessType = OMWANAccessType.HybridLTE;
                            }
                            else if (TR064RouterHelper.IsRouterUsingDSLWAN(cmiob_rtr))
                            {
                                conn.WANAccessType = OMWANAccessType.HybridDSL;
                            }
                            else
                            {
                                conn.WANAccessType = OMWANAccessType.HybridBonding;
                            }
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Makes two passes over the groups in GetGroups order. The first connection with
        /// IsBestProxyRoute wins; only if there is none does the first with IsBestRoute win. At
        /// most one connection is marked, and none is if neither flag is set anywhere.
        /// </summary>
        private void AssignDefaultRoute()
        {
            OMConnection conn = null;

            foreach (OMConnectionType type in Connections.GetGroups())
            {
                List<OMConnection> conns = Connections.GetList(type);

                if (conns != null && conns.Count > 0)
                {
                    conn = conns.FirstOrDefault(p => p.IsBestProxyRoute == true);

                    if (conn != null) break;
                }
            }


            if (conn == null)
            {
                foreach (OMConnectionType type in Connections.GetGroups())
                {
                    List<OMConnection> conns = Connections.GetList(type);

                    if (conns != null && conns.Count > 0)
                    {
                        conn = conns.FirstOrDefault(p => p.IsBestRoute == true);

                        if (conn != null) break;
                    }
                }
            }


            if (conn != null)
            {
                conn.IsDefaultRoute = true;

                // The chosen route's WAN state comes from IsOnline, replacing any value taken from
                // a router.
                conn.IsWANConnected = IsOnline;

            }
        }



        #endregion

        #region Private Methods

        #region Debug Methods

        /// <summary>
        /// Because of the Conditional attribute, calls compile away unless DEBUG_OUT is defined;
        /// ExtDebugout likewise needs EXT_DEBUG_OUT. Both add the same prefix to the text.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        static private void Debugout(string str)
        {
            OutputHelper.WriteLine("OMConnCtrl: Logic " + str);
        }

        [Conditional("EXT_DEBUG_OUT")]
        static private void ExtDebugout(string str)
        {
            OutputHelper.WriteLine("OMConnCtrl: Logic " + str);
        }

        #endregion

        #endregion 

    }
}
