/*
 * Collects the connections of one connection type (RAS, WLAN or LAN) and turns them, together with
 * externally supplied gateway, router and online state, into a LineContainerEnums that describes
 * one drawn row of a connection diagram: front corner or endpoint image, a middle device with its
 * label, a back line with a connected or disconnected overlay, and caption text. Callers fill
 * Connections and the Extern* properties, run ExtractRouteInformation so the route flags reflect
 * the list, then call GenerateLine, which dispatches on ConnectionType to the RAS or the LAN/WLAN
 * builder. A single connection yields a detailed row with device detection; two or more yield a
 * generic "Mehrere Verbindungen" row; an empty list yields almost nothing.
 */
using Fendavel.MInfraIS2.Info;
using MCommon;
using MCommon.Helper;
using ObmeRia.View.ValueConverter;
using System;
using System.Collections.Generic;

namespace ObmeRia.View.Helper
{
    public class ConnectionsContainer
    {
        public ConnectionType ConnectionType { get; set; }
        /// <summary>
        /// Both builders read only Connections[0] in the single-connection case, and use nothing
        /// but Count when there are several.
        /// </summary>
        public List<CMIOB_Connection> Connections { get; set; }
        public bool HasBestRoute { get; set; }          //Indicates whether this container holds the entry for the best route
        public bool HasBestProxyRoute { get; set; }     //Indicates whether this container holds the entry for the best route for proxy/socks queries
        /// <summary>
        /// Decides the back-line overlay whenever the router's own state is not used or is unknown.
        /// </summary>
        public bool ExternOnlineState { get; set; }
        public bool ExternIsDefaultRoute { get; set; }
        public bool ExternIsConnectedToRouter { get; set; } //Is this connection is used by the connection to the router
        /// <summary>
        /// Null means the router state is unknown; the LAN/WLAN builder then falls back to
        /// ExternOnlineState, while an explicit false marks a hybrid router line as offline.
        /// </summary>
        public bool? ExternRouterOnlineState { get; set; }
        public string ExternDefaultGWIPAddress { get; set; }
        public CMIOB_IPMac ExternDefaultGWIPMac { get; set; }
        /// <summary>
        /// Only consulted when ExternIsConnectedToRouter is true; without it the row shows a
        /// generic router with no label.
        /// </summary>
        public CMIOB_TR64Router ExternCMIOBRouter { get; set; }
        public bool ExternContainsHotSpot { get; set; }
        /// <summary>
        /// When true, the caption gets a second line with the time elapsed since
        /// ExternWasEstablishedFromNMDate.
        /// </summary>
        public bool ExternWasEstablishedFromNM { get; set; }
        public DateTime ExternWasEstablishedFromNMDate { get; set; }
        /// <summary>
        /// Only read when ExternDefaultGWIPMac is set and neither hotspot, proxy nor router
        /// connection decided the middle device.
        /// </summary>
        public CMIOB_UPnPDevice[] ExternDefaultGWUPnPDevices { get; set; }

        private LineContainerEnums _lastLine = new LineContainerEnums();

        /// <summary>
        /// Starts with an empty list and both route flags false; ExternRouterOnlineState starts as
        /// null, which the builders treat as unknown.
        /// </summary>
        public ConnectionsContainer(ConnectionType connType)
        {
            this.Connections = new List<CMIOB_Connection>();
            this.HasBestRoute = false;
            this.HasBestProxyRoute = false;
            this.ConnectionType = connType;
            this.ExternOnlineState = false;
            this.ExternRouterOnlineState = null;
        }

        /// <summary>
        /// The flags are only raised here and never cleared, so a flag stays true after its
        /// connection leaves the list unless a caller resets it; GenerateLANorWLANLine relies on
        /// HasBestProxyRoute, so this must run before GenerateLine.
        /// </summary>
        public void ExtractRouteInformation()
        {
            foreach (CMIOB_Connection conn in this.Connections)
            {
                if (conn.IsBestProxyRoute)
                {
                    this.HasBestProxyRoute = true;
                }
                if (conn.IsBestRoute)
                {
                    this.HasBestRoute = true;
                }
            }
        }

        /// <summary>
        /// Gives the diagram row: RAS 0, LAN 1, WLAN 2. Unknown and any other type give -1, which
        /// both builders treat as a reason to return an empty LineContainerEnums.
        /// </summary>
        public int GetLineNumber()
        {
            int ret = -1;
            switch (this.ConnectionType)
            {
                case ConnectionType.RAS:
                    ret = 0;
                    break;
                case ConnectionType.WLAN:
                    ret = 2;
                    break;
                case ConnectionType.LAN:
                    ret = 1;
                    break;
                case ConnectionType.Unknown:
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// True as soon as there is one connection; with an empty list the builders set nothing
        /// except IsDefaultRouteToInternet.
        /// </summary>
        public bool CanProvideAValidLine()
        {
            if (this.Connections.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example: established 1 day 2 h 3 min 4 s ago gives firstLine + "\nVerbindungsdauer: 1 Tg
        /// 02:03:04 h". A start time in the future makes the helper return null, which concatenates
        /// as empty text.
        /// </summary>
        private string AddSecondLineConnectionDuration(string firstLine, CMIOB_Connection connection)
        {
            string newLine = firstLine;

            if (this.ExternWasEstablishedFromNM)
            {
                String nmDuration = DateTimeHelper.GetDatespanToNowAsString(this.ExternWasEstablishedFromNMDate);
                newLine = firstLine + "\nVerbindungsdauer: " + nmDuration + " h";
            }
            return newLine;
        }

        /// <summary>
        /// Builds the dial-up row: wire lines, a RAS device, the entry name as caption and the
        /// device name as middle text for one connection, or a generic caption for several.
        /// </summary>
        private LineContainerEnums GenerateRASLine()
        {
            LineContainerEnums retVal = new LineContainerEnums();

            // Stops before IsDefaultRouteToInternet is set, so the returned line keeps its
            // defaults.
            if (this.GetLineNumber() == -1)
            {
                return retVal;
            }

            if (this.Connections.Count == 1)
            {
                retVal.CornerFront = CornerType.LT;
                retVal.LineFront = LineType.Wire;
                retVal.ConnectionType = ConnType.RAS;
                retVal.LineMiddle = LineType.Wire;
                retVal.NetworkDevice = NetWorkDevType.RAS;

                retVal.LineBack = LineType.Wire;
                retVal.TextConnectionTypeAndDuration = this.Connections[0].RASEntryName;
                retVal.TextConnectionTypeAndDuration = this.AddSecondLineConnectionDuration(retVal.TextConnectionTypeAndDuration, this.Connections[0]);
                retVal.TextMiddle = this.Connections[0].RASDeviceName;
                // A single dial-up counts as connected only when it is both online and the default
                // route; an online dial-up that does not carry the default route is drawn as
                // disconnected.
                if (this.ExternOnlineState && this.ExternIsDefaultRoute)
                {
                    retVal.LineBackStateOverlayX = ConnState.Connected;
                }
                else
                {
                    retVal.LineBackStateOverlayX = ConnState.Disconnected;
                }
                retVal.CornerBack = CornerType.RT;
            }
            else if (this.Connections.Count > 1)
            {
                retVal.CornerFront = CornerType.LT;
                retVal.LineFront = LineType.Wire;
                retVal.ConnectionType = ConnType.RAS;
                retVal.LineMiddle = LineType.Wire;
                retVal.NetworkDevice = NetWorkDevType.RAS;

                retVal.LineBack = LineType.Wire;
                // With several dial-ups the default route is not required, so only the online
                // state decides the overlay.
                if (this.ExternOnlineState)
                {
                    retVal.LineBackStateOverlayX = ConnState.Connected;
                }
                else
                {
                    retVal.LineBackStateOverlayX = ConnState.Disconnected;
                }
                retVal.CornerBack = CornerType.RT;
                retVal.TextConnectionTypeAndDuration = "Mehrere Verbindungen";
            }

            // Reached for zero, one or many connections, so even an empty container reports its
            // default-route flag.
            retVal.IsDefaultRouteToInternet = this.ExternIsDefaultRoute;
            return retVal;
        }

        /// <summary>
        /// Builds a LAN or WLAN row. WLAN uses bottom corners and no endpoint images, while LAN
        /// sets the computer and internet endpoints instead. For one connection the middle device
        /// is picked in the priority order given below, then the caption, a hybrid back line and
        /// the overlay follow; several connections give a plain wired row.
        /// </summary>
        private LineContainerEnums GenerateLANorWLANLine(bool isWlan, bool containsHotSpot)
        {
            LineContainerEnums retVal = new LineContainerEnums();

            if (this.GetLineNumber() == -1)
            {
                return retVal;
            }

            if (this.Connections.Count == 1)
            {
                if (isWlan)
                {
                    retVal.CornerFront = CornerType.LB;
                    retVal.CornerBack = CornerType.RB;
                    retVal.ConnectionType = ConnType.WLAN;
                }
                else
                {
                    retVal.ImageFront = StartEndpointType.LocalHost;
                    retVal.TextFront = "Dieser Computer";
                    retVal.ImageBack = StartEndpointType.Internet;
                    retVal.TextBack = "Internet";
                    retVal.ConnectionType = ConnType.LAN;
                }

                retVal.LineFront = LineType.Wire;
                retVal.LineMiddle = LineType.Wire;

               
                //Prio of informations: Hotspot, Proxy, Default Router, LocalIP NBName, LocalIP DNSName, LocalIP IPAddress
                if (isWlan & containsHotSpot)
                {
                    retVal.NetworkDevice = NetWorkDevType.HotSpot;
                    retVal.TextMiddle = "HotSpot";
                }
                else if (this.HasBestProxyRoute)
                {
                    retVal.NetworkDevice = NetWorkDevType.Proxy;
                    retVal.TextMiddle = "Proxyserver";
                }
                else if (this.ExternIsConnectedToRouter)
                {
                    // Without a router object the device falls back to a generic Router icon and
                    // TextMiddle stays unset.
                    if (this.ExternCMIOBRouter != null)
                    {
                        // Label fallback chain: the converter's name for the router type, then
                        // Modelname, then the router's local IP address; for example, a type the
                        // converter cannot name and an empty Modelname leave the IP address as the
                        // label.
                        retVal.TextMiddle = ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name(this.ExternCMIOBRouter.RouterType);
                        if (String.IsNullOrEmpty(retVal.TextMiddle))
                        {
                            if (!String.IsNullOrEmpty(this.ExternCMIOBRouter.Modelname))
                            {
                                retVal.TextMiddle = this.ExternCMIOBRouter.Modelname;
                            }
                            else
                            {
                                retVal.TextMiddle = this.ExternCMIOBRouter.LocalIPAddr;
                            }
                        }
                        // The icon depends only on RouterType, whichever label was chosen above.
                        retVal.NetworkDevice = this.GetNetworkDevice4RouterType(this.ExternCMIOBRouter.RouterType);
                    }
                    else
                    {
                        retVal.NetworkDevice = NetWorkDevType.Router;
                    }
                }
                else
                {
                    if (this.ExternDefaultGWIPMac != null)
                    {
                        bool found = false;
                        // The UPnP checks run in a fixed order and the first match wins, setting
                        // both the device icon and its name; with no UPnP devices, found stays
                        // false.
                        if (this.ExternDefaultGWUPnPDevices != null && this.ExternDefaultGWUPnPDevices.Length > 0)
                        {
                            List<CMIOB_UPnPDevice> upnpDeviceList = new List<CMIOB_UPnPDevice>(this.ExternDefaultGWUPnPDevices);
                            if (UPnPDeviceHelper.IsFritzBox7170(upnpDeviceList))
                            {
                                retVal.NetworkDevice = NetWorkDevType.FritzBox7170;
                                retVal.TextMiddle = IPMacHelper.FritzBox7170Name;
                                found = true;
                            }
                            else if (UPnPDeviceHelper.IsFritzBox3270(upnpDeviceList))
                            {
                                retVal.NetworkDevice = NetWorkDevType.FritzBox3270;
                                retVal.TextMiddle = IPMacHelper.FritzBox3270Name;
                                found = true;
                            }
                            else if (UPnPDeviceHelper.IsFritzBox3170(upnpDeviceList))
                            {
                                retVal.NetworkDevice = NetWorkDevType.FritzBox3170;
                                retVal.TextMiddle = IPMacHelper.FritzBox3170Name;
                                found = true;
                            }
                            else if (UPnPDeviceHelper.IsFritzBox7270(upnpDeviceList))
                            {
                                retVal.NetworkDevice = NetWorkDevType.FritzBox7270;
                                retVal.TextMiddle = IPMacHelper.FritzBox7270Name;
                                found = true;
                            }
                            else if (UPnPDeviceHelper.IsFritzBox7390(upnpDeviceList))
                            {
                                retVal.NetworkDevice = NetWorkDevType.FritzBox7390;
                                retVal.TextMiddle = IPMacHelper.FritzBox7390Name;
                                found = true;
                            }
                            else if (UPnPDeviceHelper.IsFritzBox3370(upnpDeviceList))
                            {
                                retVal.NetworkDevice = NetWorkDevType.FritzBox3370;
                                retVal.TextMiddle = IPMacHelper.FritzBox3370Name;
                                found = true;
                            }
                            else
                            {
                                found = false;
                            }
                        }

                        // Without a UPnP match, the gateway's IP/MAC data decides. A generic
                        // FritzBox keeps the Router icon with the FritzBox name, the two Speedport
                        // LTE checks also change the icon, and otherwise the label falls back from
                        // the NetBIOS name to the DNS name to the plain IP address.
                        if (!found)
                        {
                            retVal.NetworkDevice = NetWorkDevType.Router;
                            if (this.ExternDefaultGWIPMac != null && IPMacHelper.IsFritzBox(this.ExternDefaultGWIPMac))
                            {
                                retVal.TextMiddle = IPMacHelper.FritzBoxName;
                            }
                            else if (this.ExternDefaultGWIPMac != null && IPMacHelper.IsSpeedportLTERouter(this.ExternDefaultGWIPMac))
                            {
                                retVal.NetworkDevice = NetWorkDevType.Router_LTE;
                                retVal.TextMiddle = IPMacHelper.SpeedportLTERouterName;
                            }
                            else if (this.ExternDefaultGWIPMac != null && IPMacHelper.IsSpeedportLTE2_Router(this.ExternDefaultGWIPMac))
                            {
                                retVal.NetworkDevice = NetWorkDevType.Router_LTE2;
                                retVal.TextMiddle = IPMacHelper.SpeedportLTE2_RouterName;
                            }
                            else if (!String.IsNullOrEmpty(this.ExternDefaultGWIPMac.NBName))
                            {
                                retVal.TextMiddle = this.ExternDefaultGWIPMac.NBName;
                            }
                            else if (!String.IsNullOrEmpty(this.ExternDefaultGWIPMac.DNSName))
                            {
                                retVal.TextMiddle = this.ExternDefaultGWIPMac.DNSName;
                            }
                            else
                            {
                                retVal.TextMiddle = this.ExternDefaultGWIPMac.IPAddress;
                            }
                        }
                    }
                    else
                    {
                        // No gateway information at all leaves only a plain wired device with no
                        // label.
                        retVal.NetworkDevice = NetWorkDevType.WireConnected;
                    }
                }

                if (isWlan)
                {
                    // For WLAN the profile name is preferred, and the SSID is used only when the
                    // profile is null or empty.
                    if (!String.IsNullOrEmpty(this.Connections[0].WLANProfile))
                    {
                        retVal.TextConnectionTypeAndDuration = this.Connections[0].WLANProfile;
                    }
                    else
                    {
                        retVal.TextConnectionTypeAndDuration = this.Connections[0].WLANSSID;
                    }
                }
                else
                {
                    retVal.TextConnectionTypeAndDuration = this.Connections[0].WLANSSID;
                }
                retVal.TextConnectionTypeAndDuration = this.AddSecondLineConnectionDuration(retVal.TextConnectionTypeAndDuration, this.Connections[0]);

                // Set for both the LTE and the DSL WAN cases, so either one shows the LTEHybrid
                // overlay below; bonding and offline hybrid lines do not.
                bool isBackLTEHybrid = false;
                retVal.LineBack = LineType.Wire;
                // Cleared first so that only hybrid routers get the upper and lower back labels.
                retVal.TextConnTypeBackUpper = null;
                retVal.TextConnTypeBackLower = null;
                if (this.ExternIsConnectedToRouter && this.ExternCMIOBRouter != null && this.ExternCMIOBRouter.IsHybrid())
                {
                    // Only an explicit false counts as offline; an unknown (null) router state
                    // falls through to the WAN checks.
                    if (this.ExternRouterOnlineState.HasValue && !this.ExternRouterOnlineState.Value)
                    {
                        retVal.LineBack = LineType.HybridOffline;
                    }
                    else
                    {
                        if (TR064RouterHelper.IsRouterUsingLTEWAN(this.ExternCMIOBRouter))
                        {
                            isBackLTEHybrid = true;
                            retVal.LineBack = LineType.HybridLTE;
                        }
                        else if (TR064RouterHelper.IsRouterUsingDSLWAN(this.ExternCMIOBRouter))
                        {
                            isBackLTEHybrid = true;
                            retVal.LineBack = LineType.HybridDSL;
                        }
                        else
                        {
                            retVal.LineBack = LineType.HybridBonding;
                        }
                    }
                    // Set for every hybrid variant, offline included.
                    retVal.TextConnTypeBackUpper = "LTE";
                    retVal.TextConnTypeBackLower = "DSL";
                }

                // With a router connection and no proxy route, a known router state wins over
                // ExternOnlineState; for example, a router reporting false shows Disconnected even
                // if ExternOnlineState is true. When a proxy route exists, only ExternOnlineState
                // counts.
                if (this.ExternIsConnectedToRouter && !this.HasBestProxyRoute)
                {
                    if (this.ExternRouterOnlineState.HasValue)
                    {
                        if (this.ExternRouterOnlineState.Value)
                        {
                            retVal.LineBackStateOverlayX = (isBackLTEHybrid ? ConnState.LTEHybrid : ConnState.Connected);
                        }
                        else
                        {
                            retVal.LineBackStateOverlayX = ConnState.Disconnected;
                        }
                    }
                    else
                    {
                        if (this.ExternOnlineState)
                        {
                            retVal.LineBackStateOverlayX = (isBackLTEHybrid ? ConnState.LTEHybrid : ConnState.Connected);
                        }
                        else
                        {
                            retVal.LineBackStateOverlayX = ConnState.Disconnected;
                        }
                    }
                }
                else
                {
                    if (this.ExternOnlineState)
                    {
                        retVal.LineBackStateOverlayX = (isBackLTEHybrid ? ConnState.LTEHybrid : ConnState.Connected);
                    }
                    else
                    {
                        retVal.LineBackStateOverlayX = ConnState.Disconnected;
                    }
                }
            }
            else if (this.Connections.Count > 1)
            {
                // Several connections skip device detection, captions and hybrid handling
                // entirely.
                if (isWlan)
                {
                    retVal.CornerFront = CornerType.LB;
                    retVal.CornerBack = CornerType.RB;
                    retVal.ConnectionType = ConnType.WLAN;
                }
                else
                {
                    retVal.ImageFront = StartEndpointType.LocalHost;
                    retVal.ImageBack = StartEndpointType.Internet;
                    retVal.TextFront = "Dieser Computer";
                    retVal.TextBack = "Internet";
                    retVal.ConnectionType = ConnType.LAN;
                }

                retVal.LineFront = LineType.Wire;
                retVal.LineMiddle = LineType.Wire;
                retVal.NetworkDevice = NetWorkDevType.WireConnected;
                retVal.LineBack = LineType.Wire;
                if (this.ExternOnlineState)
                {
                    retVal.LineBackStateOverlayX = ConnState.Connected;
                }
                else
                {
                    retVal.LineBackStateOverlayX = ConnState.Disconnected;
                }
                retVal.TextConnectionTypeAndDuration = "Mehrere Verbindungen";
            }

            // Set on every path past the row-number guard, including an empty connection list.
            retVal.IsDefaultRouteToInternet = this.ExternIsDefaultRoute;
            return retVal;
        }

        /// <summary>
        /// Unknown and unlisted types return a fresh default LineContainerEnums.
        /// </summary>
        public LineContainerEnums GenerateLine()
        {
            LineContainerEnums retVal = new LineContainerEnums();

            switch (this.ConnectionType)
            {
                case ConnectionType.RAS:
                    retVal = this.GenerateRASLine();
                    break;
                case ConnectionType.WLAN:
                    // Hotspot detection only applies to WLAN; the LAN row always passes false.
                    retVal = this.GenerateLANorWLANLine(true, this.ExternContainsHotSpot);
                    break;
                case ConnectionType.LAN:
                    retVal =  this.GenerateLANorWLANLine(false, false);
                    break;
                case ConnectionType.Unknown:
                    break;
                default:
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Maps a router model to its diagram icon. Regional and provider variants share their base
        /// model's icon (for example, every 502V variant gives Router_502v and 903V reuses
        /// Router_900v), several models use the generic Router, and any unlisted type also defaults
        /// to Router.
        /// </summary>
        private NetWorkDevType GetNetworkDevice4RouterType(InfoRouterType routerType)
        {
            NetWorkDevType ret = NetWorkDevType.Router;

            switch(routerType)
            {
                case InfoRouterType.FRITZ_BOX_7170:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_3170:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_3270:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_7270:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_700V:
                    ret = NetWorkDevType.Router_700v;
                    break;
                case InfoRouterType.FRITZ_BOX_701V:
                    ret = NetWorkDevType.Router_701v;
                    break;
                case InfoRouterType.FRITZ_BOX_900V:
                    ret = NetWorkDevType.Router_900v;
                    break;
                case InfoRouterType.FRITZ_BOX_903V:
                    ret = NetWorkDevType.Router_900v;
                    break;
                case InfoRouterType.FRITZ_BOX_7390:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_7170_2Phone:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_7390_7690:
                    ret = NetWorkDevType.Router;
                    break;
                case InfoRouterType.FRITZ_BOX_700V_NO_ADSL:
                    ret = NetWorkDevType.Router_700v;
                    break;
                case InfoRouterType.FRITZ_BOX_701V_NO_ADSL:
                    ret = NetWorkDevType.Router_701v;
                    break;
                case InfoRouterType.FRITZ_BOX_900V_NO_ADSL:
                    ret = NetWorkDevType.Router_900v;
                    break;
                case InfoRouterType.FRITZ_BOX_903V_NO_ADSL:
                    ret = NetWorkDevType.Router_900v;
                    break;
                case InfoRouterType.FRITZ_BOX_502V_NL:
                    ret = NetWorkDevType.Router_502v;
                    break;
                case InfoRouterType.FRITZ_BOX_502V_UK:
                    ret = NetWorkDevType.Router_502v;
                    break;
                case InfoRouterType.FRITZ_BOX_502V_FR:
                    ret = NetWorkDevType.Router_502v;
                    break;
                case InfoRouterType.FRITZ_BOX_720V:
                    ret = NetWorkDevType.Router_720v;
                    break;
                case InfoRouterType.FRITZ_BOX_920V:
                    ret = NetWorkDevType.Router_920v;
                    break;
                case InfoRouterType.FRITZ_BOX_721V:
                    ret = NetWorkDevType.Router_721v;
                    break;
                case InfoRouterType.FRITZ_BOX_303V:
                    ret = NetWorkDevType.Router_303v;
                    break;
                case InfoRouterType.FRITZ_BOX_303V_UK:
                    ret = NetWorkDevType.Router_303v;
                    break;
                case InfoRouterType.FRITZ_BOX_503V:
                    ret = NetWorkDevType.Router_503v;
                    break;
                case InfoRouterType.FRITZ_BOX_503V_CA:
                    ret = NetWorkDevType.Router_503v;
                    break;
                case InfoRouterType.FRITZ_BOX_722V:
                    ret = NetWorkDevType.Router_722v;
                    break;
                case InfoRouterType.FRITZ_BOX_502V_BOB:
                    ret = NetWorkDevType.Router_502v;
                    break;
                case InfoRouterType.FRITZ_BOX_502_BOB_INTL:
                    ret = NetWorkDevType.Router_502v;
                    break;
                case InfoRouterType.FRITZ_BOX_502V_BOB_UK:
                    ret = NetWorkDevType.Router_502v;
                    break;
                case InfoRouterType.FRITZ_BOX_720V_BOB:
                    ret = NetWorkDevType.Router_720v;
                    break;
                case InfoRouterType.FRITZ_BOX_503V_STD_AS:
                    ret = NetWorkDevType.Router_503v;
                    break;
                case InfoRouterType.FRITZ_BOX_722V_TDS:
                    ret = NetWorkDevType.Router_722v;
                    break;
                case InfoRouterType.FRITZ_BOX_722V_TD:
                    ret = NetWorkDevType.Router_722v;
                    break;
                case InfoRouterType.FRITZ_BOX_503V_TD:
                    ret = NetWorkDevType.Router_503v;
                    break;
                case InfoRouterType.FRITZ_BOX_503V_TDS:
                    ret = NetWorkDevType.Router_503v;
                    break;
                case InfoRouterType.FRITZ_BOX_723V:
                    ret = NetWorkDevType.Router_723v;
                    break;
                case InfoRouterType.FRITZ_BOX_723V_US:
                    ret = NetWorkDevType.Router_723v;
                    break;
                case InfoRouterType.FRITZ_BOX_724V_AU:
                    ret = NetWorkDevType.Router_724v;
                    break;
                case InfoRouterType.FRITZ_BOX_724V_AU_INTL:
                    ret = NetWorkDevType.Router_724v;
                    break;
                case InfoRouterType.FRITZ_BOX_724V_CH:
                    ret = NetWorkDevType.Router_724v;
                    break;
                case InfoRouterType.FRITZ_BOX_921V:
                    ret = NetWorkDevType.Router_921v;
                    break;
                case InfoRouterType.FRITZ_BOX_724V:
                    ret = NetWorkDevType.Router_724v;
                    break;
                default:
                    break;

            }

            return ret;
        }
    }
}
