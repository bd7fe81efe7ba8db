/*
 * Turns one row of connection data, held as nullable enums and strings in a LineContainerEnums,
 * into the image identifiers and texts that the VMConnectionCtrl view model displays.
 * SetSingleLineEnumsContainer is the entry point. It checks the row index, converts each field
 * that is set through the private mapping methods, and hands the finished
 * LineContainerImagesStrings to the view model. Several of those mappings choose a gray variant
 * when the row is not the default route to the internet. Reset sends an empty container to rows 0,
 * 1 and 2, and the boolean properties read and write values on the view model passed to the
 * constructor.
 */
using ObmeRia.View.Controls;
using System;
using System.Linq;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// API Class between UI (GUI) and MW (Core) inside ObmeRia. Holds one instance of <see cref="ObmeRia.View.Controls.VMConnectionCtrl"/>, which
    /// is responsible for all graphical connection display. The <see cref="ConnectionsCtrlAPI"/> set all graphics information in VM <see cref="ObmeRia.View.Controls.VMConnectionCtrl"/>.<br />
    /// The API provides Mapping from Enums to <see cref="ImagesEnum"/> and hides the Interface <see cref="VMConnectionCtrl"/>
    /// </summary>
    public class ConnectionsCtrlAPI
    {
        // View Model holds control logic, interface for GUI
        private Controls.VMConnectionCtrl _vmConnectionsCtrl;

        #region Constructor

        /// <summary>
        /// The view model is stored as given and used by every later call. Nothing here checks it
        /// for null, so a null argument only fails when a method or property first touches it.
        /// </summary>
        public ConnectionsCtrlAPI(VMConnectionCtrl vmctrl)
        {
            this._vmConnectionsCtrl = vmctrl;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Representation of the control model for all connection information
        /// </summary>
        /// <param name="li">information for one line</param>
        /// <param name="index">index for the line</param>
        /// <param name="isOnline">Flag, if App is Online</param>
        /// <returns>true, if parameters are correct</returns>
        public bool SetSingleLineEnumsContainer(LineContainerEnums li, int index, bool isOnline)
        {
            // Stays false unless the view model accepts the converted row, so a rejected index and
            // a failed hand-over both return false.
            bool isSet = false;

            // Only rows 0, 1 and 2 are accepted. For example, index 3 or -1 returns false at once
            // without touching the view model.
            if (index < 0 || index > 2)
            {
                return isSet;
            }

            // A fresh container is built on each call. Any field left unset below keeps the value
            // a new LineContainerImagesStrings starts with, not the value from an earlier call for
            // the same row.
            LineContainerImagesStrings geContD = new LineContainerImagesStrings();

            #region Endpoint Display (Internet - Internet) (index == 1)

            // Row 1 takes its end images from the endpoint fields ImageFront and ImageBack, while
            // rows 0 and 2 take them from the corner fields. Both branches write the same two
            // target fields.
            if (index == 1)
            {
                // A null endpoint leaves the target image unset. Any non-null value other than
                // LocalHost or Internet maps to ImagesEnum.Undefined.
                if (li.ImageFront != null)
                {
                    switch (li.ImageFront)
                    {
                        case StartEndpointType.LocalHost:
                            geContD.ImageFront = ImagesEnum.kachel_eigenerpc;
                            break;
                        case StartEndpointType.Internet:
                            geContD.ImageFront = ImagesEnum.kachel_welt;
                            break;
                        default:
                            geContD.ImageFront = ImagesEnum.Undefined;
                            break;
                    }
                }

                if (li.ImageBack != null)
                {
                    switch (li.ImageBack)
                    {
                        case StartEndpointType.LocalHost:
                            geContD.ImageBack = ImagesEnum.kachel_eigenerpc;
                            break;
                        case StartEndpointType.Internet:
                            geContD.ImageBack = ImagesEnum.kachel_welt;
                            break;
                        default:
                            geContD.ImageBack = ImagesEnum.Undefined;
                            break;
                    }
                }
            }
            else   // Line 0, Line 2 corners
            {
                if (li.CornerFront != null)
                {
                    // The front corner is always mapped as if its line were Wire. So an RB front
                    // corner gets kachel_ur or kachel_ur_gray, whatever LineFront holds.
                    geContD.ImageFront = GetImagesEnumForCorner((CornerType)li.CornerFront, LineType.Wire, li.IsDefaultRouteToInternet);
                }

                if (li.CornerBack != null)
                {
                    // The back corner takes its variant from LineBack, so CornerBack needs
                    // LineBack set: a null LineBack throws InvalidOperationException on this cast,
                    // outside the try block below. Example: CornerBack RB with LineBack HybridLTE
                    // gives kachel_hybrid_ur_blue_gray on the default route and
                    // kachel_hybrid_ur_gray otherwise.
                    geContD.ImageBack = GetImagesEnumForCorner((CornerType)li.CornerBack, (LineType)li.LineBack, li.IsDefaultRouteToInternet);
                }
            }

            #endregion Endpoint Display (Internet - Internet) (index == 1)

            #region Lines

            // Lines
            if (li.LineFront != null)
            {
                // All three line segments go through the same mapping, and each uses the row's
                // IsDefaultRouteToInternet flag to choose the colored or gray tile.
                geContD.LineFront = GetImagesEnumLineType((LineType)li.LineFront, li.IsDefaultRouteToInternet);
            }

            if (li.LineMiddle != null)
            {
                geContD.LineMiddle = GetImagesEnumLineType((LineType)li.LineMiddle, li.IsDefaultRouteToInternet);
            }

            if (li.LineBack != null)
            {
                geContD.LineBack = GetImagesEnumLineType((LineType)li.LineBack, li.IsDefaultRouteToInternet);
            }

            #endregion Lines

            #region Network Device

            // Network / ConnectionDevice

            if (li.ConnectionType != null)
            {
                // The default-route flag chooses between the colored and gray connection tile.
                // GetImagesEnumConnectionDeviceType lists the cases.
                geContD.ConnectionType = GetImagesEnumConnectionDeviceType((ConnType)li.ConnectionType, li.IsDefaultRouteToInternet);
            }

            if (li.NetworkDevice != null)
            {
                // The value is cast once and reused for both the image lookup and the alignment
                // choice below.
                NetWorkDevType device = (NetWorkDevType)(li.NetworkDevice);
                geContD.NetworkDevice = GetImagesEnumNetworkDeviceType(device, li.IsDefaultRouteToInternet);

                // Alignment depends on the device kind. ConnectionUp is pinned top-left,
                // ConnectionDown bottom-left, and the generic devices listed first are centered
                // without stretching.
                switch (device)
                {
                    case NetWorkDevType.Router:
                    case NetWorkDevType.PPPoE:
                    case NetWorkDevType.RAS:
                    case NetWorkDevType.HotSpot:
                    case NetWorkDevType.Proxy:
                    case NetWorkDevType.WireConnected:
                        geContD.NetworkDeviceAlignment = ImageAlignment.CenterNoStretch;
                        break;
                    case NetWorkDevType.ConnectionUp:
                        geContD.NetworkDeviceAlignment = ImageAlignment.TopLeftNoStretch;
                        break;
                    case NetWorkDevType.ConnectionDown:
                        geContD.NetworkDeviceAlignment = ImageAlignment.BottomLeftNoStretch;
                        break;
                    // The model-specific Router_* and FritzBox* kinds and the LTE routers land
                    // here. They leave NetworkDeviceAlignment at the value a new container starts
                    // with.
                    default:
                        break;
                }
            }

            #endregion Network Device

            #region Overlay X

            // Overlay X
            if (li.LineBackStateOverlayX != null)
            {
                // Image and clickability are both derived from the same state value, and both stay
                // unset when the state is null.
                geContD.LineBackStateOverlayX = GetImagesConnectionState((ConnState)li.LineBackStateOverlayX, li.IsDefaultRouteToInternet);
                geContD.LineBackStateOverlayXClickable = IsConnectionStateOverlayClickable((ConnState)li.LineBackStateOverlayX, li.IsDefaultRouteToInternet, isOnline);
            }

            #endregion Overlay X

            #region Strings

            //Strings
            geContD.TextBack = li.TextBack;
            // The texts, including TextBack above, are copied without a null check. A null text in
            // the input is therefore passed on as null rather than keeping an earlier value.
            geContD.TextMiddle = li.TextMiddle;
            geContD.TextFront = li.TextFront;
            geContD.TextConnectionTypeAndDuration = li.TextConnectionTypeAndDuration;
            geContD.TextConnTypeBackUpper = li.TextConnTypeBackUpper;
            geContD.TextConnTypeBackLower = li.TextConnTypeBackLower;

            #endregion Strings

            // Any exception thrown by the view model while applying the row is caught here and
            // leaves isSet false, so callers see only the boolean result.
            try
            {
                isSet = _vmConnectionsCtrl.SetSingleLineImagesStrings(geContD, index);
            }
            catch (Exception)
            {
            }

            return isSet;
        }

        #endregion Public Methods

        #region private Methods

        /// <summary>
        /// Maps a corner position to a corner tile. LT, RT and LB each have one colored/gray pair
        /// chosen by the default-route flag, and only RB also depends on the line type. Corner
        /// values not listed return Undefined.
        /// </summary>
        private ImagesEnum GetImagesEnumForCorner(CornerType corner, LineType line, bool isDefaultRouteToInternet)
        {
            ImagesEnum imag = ImagesEnum.Undefined;

            switch (corner)
            {
                case CornerType.LT:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_ol : ImagesEnum.kachel_ol_gray;
                    break;
                case CornerType.RT:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_or : ImagesEnum.kachel_or_gray;
                    break;
                case CornerType.LB:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_ul : ImagesEnum.kachel_ul_gray;
                    break;
                case CornerType.RB:

                    // On the default route, Wire or Wireless gives kachel_ur, HybridBonding gives
                    // kachel_hybrid_ur and HybridDSL gives kachel_hybrid_ur_gray_blue. Off the
                    // default route, every hybrid type gives kachel_hybrid_ur_gray.
                    switch (line)
                    {
                        case LineType.Wire:
                        case LineType.Wireless:
                            imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_ur : ImagesEnum.kachel_ur_gray;
                            break;
                        case LineType.HybridBonding:
                            imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hybrid_ur : ImagesEnum.kachel_hybrid_ur_gray;
                            break;
                        case LineType.HybridDSL:
                            imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hybrid_ur_gray_blue : ImagesEnum.kachel_hybrid_ur_gray;
                            break;
                        case LineType.HybridLTE:
                            imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hybrid_ur_blue_gray : ImagesEnum.kachel_hybrid_ur_gray;
                            break;
                        // HybridOffline is gray whatever the default-route flag says.
                        case LineType.HybridOffline:
                            imag = ImagesEnum.kachel_hybrid_ur_gray;
                            break;
                        // A line type not listed leaves an RB corner as Undefined.
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            return imag;
        }

        /// <summary>
        /// Maps a line segment to its tile. Wire and Wireless share the same images. The hybrid
        /// cases follow the same colored and gray pattern as the RB corner in
        /// GetImagesEnumForCorner, and line types not listed give Undefined.
        /// </summary>
        private ImagesEnum GetImagesEnumLineType(LineType line, bool isDefaultRouteToInternet)
        {
            ImagesEnum imag = ImagesEnum.Undefined;

            switch (line)
            {
                case LineType.Wire:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hor : ImagesEnum.kachel_hor_gray;
                    break;
                case LineType.Wireless:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hor : ImagesEnum.kachel_hor_gray;
                    break;
                case LineType.HybridBonding:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hybrid : ImagesEnum.kachel_hybrid_gray;
                    break;
                case LineType.HybridDSL:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hybrid_gray_blue : ImagesEnum.kachel_hybrid_gray;
                    break;
                case LineType.HybridLTE:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hybrid_blue_gray : ImagesEnum.kachel_hybrid_gray;
                    break;
                case LineType.HybridOffline:
                    imag = ImagesEnum.kachel_hybrid_gray;
                    break;
                default:
                    break;
            }

            return imag;
        }

        /// <summary>
        /// Chooses the overlay image for the back line. Connected and LTEHybrid give
        /// ImagesEnum.None, which differs from the Undefined returned for states not listed.
        /// Disconnected always gives singleXdisconnected, and LimitedConnectivity gives Hinweis_82a
        /// only on the default route.
        /// </summary>
        private ImagesEnum GetImagesConnectionState(ConnState state, bool isDefaultRouteToInternet)
        {
            ImagesEnum imag = ImagesEnum.Undefined;

            switch (state)
            {
                case ConnState.Connected:
                case ConnState.LTEHybrid:
                    imag = ImagesEnum.None;
                    break;
                case ConnState.Disconnected:
                    imag = ImagesEnum.singleXdisconnected;
                    break;
                case ConnState.LimitedConnectivity:
                    // Example: a LimitedConnectivity row off the default route gets None here, and
                    // IsConnectionStateOverlayClickable returns false for it.
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.Hinweis_82a : ImagesEnum.None;
                    break;
                default:
                    break;
            }

            return imag;
        }

        /// <summary>
        /// Uses the same state cases as GetImagesConnectionState to decide whether the overlay
        /// reacts to clicks. LimitedConnectivity is clickable exactly when its Hinweis_82a image is
        /// chosen. Connected, LTEHybrid and states not listed are never clickable.
        /// </summary>
        private bool IsConnectionStateOverlayClickable(ConnState state, bool isDefaultRouteToInternet, bool isOnline)
        {
            bool clickable = false;

            switch (state)
            {
                case ConnState.Connected:
                case ConnState.LTEHybrid:
                    clickable = false;
                    break;
                case ConnState.Disconnected:
                    // A Disconnected row with isOnline false is clickable. Once isOnline is true,
                    // the same singleXdisconnected image is still chosen but is not clickable.
                    clickable = !isOnline;
                    break;
                case ConnState.LimitedConnectivity:
                    clickable = isDefaultRouteToInternet;
                    break;
                default:
                    break;
            }

            return clickable;
        }

        /// <summary>
        /// Maps each device kind to a tile. Some kinds share an image: PPPoE and RAS, FritzBox3170
        /// and 7170, FritzBox3270 and 7270, and FritzBox3370 and 7390. Only ConnectionDown,
        /// ConnectionUp and WireConnected depend on the default-route flag. Kinds not listed give
        /// Undefined.
        /// </summary>
        private ImagesEnum GetImagesEnumNetworkDeviceType(NetWorkDevType type, bool isDefaultRouteToInternet)
        {
            ImagesEnum imag = ImagesEnum.Undefined;

            switch (type)
            {
                case NetWorkDevType.HotSpot:
                    imag = ImagesEnum.kachel_hotspot;
                    break;
                case NetWorkDevType.Router:
                    imag = ImagesEnum.kachel_router;
                    break;
                case NetWorkDevType.Router_303v:
                    imag = ImagesEnum.kachel_router_303v;
                    break;
                case NetWorkDevType.Router_503v:
                    imag = ImagesEnum.kachel_router_503v;
                    break;
                case NetWorkDevType.Router_700_701_721v:
                    imag = ImagesEnum.kachel_router_700_701_721v;
                    break;
                case NetWorkDevType.Router_720v:
                    imag = ImagesEnum.kachel_router_720v;
                    break;
                case NetWorkDevType.Router_900v:
                    imag = ImagesEnum.kachel_router_900v;
                    break;
                case NetWorkDevType.Router_920v:
                    imag = ImagesEnum.kachel_router_920v;
                    break;
                case NetWorkDevType.Router_921v:
                    imag = ImagesEnum.kachel_router_921v;
                    break;
                case NetWorkDevType.Router_502v:
                    imag = ImagesEnum.kachel_router_502v;
                    break;
                case NetWorkDevType.Router_700v:
                    imag = ImagesEnum.kachel_router_700v;
                    break;
                case NetWorkDevType.Router_701v:
                    imag = ImagesEnum.kachel_router_701v;
                    break;
                case NetWorkDevType.Router_721v:
                    imag = ImagesEnum.kachel_router_721v;
                    break;
                case NetWorkDevType.Router_722v:
                    imag = ImagesEnum.kachel_router_722v;
                    break;
                case NetWorkDevType.Router_723v:
                    imag = ImagesEnum.kachel_router_723v;
                    break;
                case NetWorkDevType.Router_724v:
                    imag = ImagesEnum.kachel_router_724v;
                    break;
                // FritzBox3170 reuses the 7170 image, just as FritzBox3270 below reuses the 7270
                // image.
                case NetWorkDevType.FritzBox3170:
                    imag = ImagesEnum.AVMRouter_48_7170;
                    break;
                case NetWorkDevType.FritzBox3270:
                    imag = ImagesEnum.AVMRouter_48_7270;
                    break;
                case NetWorkDevType.FritzBox7170:
                    imag = ImagesEnum.AVMRouter_48_7170;
                    break;
                case NetWorkDevType.FritzBox7270:
                    imag = ImagesEnum.AVMRouter_48_7270;
                    break;
                case NetWorkDevType.FritzBox7390:
                    imag = ImagesEnum.kachel_router_avm_7390;
                    break;
                case NetWorkDevType.FritzBox3370:
                    imag = ImagesEnum.kachel_router_avm_7390;
                    break;

                // LTE devives
                case NetWorkDevType.Router_LTE:
                    imag = ImagesEnum.Router_48_LTE;
                    break;
                case NetWorkDevType.Router_LTE2:
                    imag = ImagesEnum.Router_48_LTE2;
                    break;

                case NetWorkDevType.PPPoE:
                    imag = ImagesEnum.kachel_einwahlverbindung;
                    break;
                case NetWorkDevType.RAS:
                    imag = ImagesEnum.kachel_einwahlverbindung;
                    break;
                // ConnectionDown uses the same tiles as the RT corner, ConnectionUp those of the
                // Wire RB corner, and WireConnected those of a Wire line.
                case NetWorkDevType.ConnectionDown:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_or : ImagesEnum.kachel_or_gray;
                    break;
                case NetWorkDevType.ConnectionUp:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_ur : ImagesEnum.kachel_ur_gray;
                    break;
                case NetWorkDevType.WireConnected:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_hor : ImagesEnum.kachel_hor_gray;
                    break;

                case NetWorkDevType.Proxy:
                    imag = ImagesEnum.kachel_pcproxy;
                    break;
                default:
                    break;
            }

            return imag;
        }

        /// <summary>
        /// Maps the connection kind to its tile. Nothing has a single image regardless of route,
        /// and kinds not listed give Undefined.
        /// </summary>
        private ImagesEnum GetImagesEnumConnectionDeviceType(ConnType type, bool isDefaultRouteToInternet)
        {
            ImagesEnum imag = ImagesEnum.Undefined;

            switch (type)
            {
                case ConnType.LAN:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_connLAN : ImagesEnum.kachel_connLAN_gray;
                    break;
                case ConnType.WLAN:
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_connWLAN : ImagesEnum.kachel_connWLAN_gray;
                    break;
                case ConnType.RAS:
                    // Off the default route, RAS shows the gray LAN tile, the same one LAN uses.
                    imag = (isDefaultRouteToInternet) ? ImagesEnum.kachel_connEinwahl : ImagesEnum.kachel_connLAN_gray;
                    break;
                case ConnType.Nothing:
                    imag = ImagesEnum.kachel_connNothing;
                    break;
                default:
                    break;
            }

            return imag;
        }

        #endregion private Methods

        /// <summary>
        /// Reset All Enums to initial values
        /// </summary>
        public void Reset()
        {
            // One empty container is reused for all three rows. Every enum field is null and
            // IsDefaultRouteToInternet is false, so only the null texts and the defaults of a new
            // LineContainerImagesStrings reach each row. The boolean results are ignored.
            LineContainerEnums noInit = new LineContainerEnums();
            this.SetSingleLineEnumsContainer(noInit, 0, false);
            this.SetSingleLineEnumsContainer(noInit, 1, false);
            this.SetSingleLineEnumsContainer(noInit, 2, false);
        }

        public bool IsClickable
        {
            // Reads and writes go straight to the view model's IsClickable value, and this class
            // keeps no copy of its own.
            get { return this._vmConnectionsCtrl.IsClickable.Value; }
            set { this._vmConnectionsCtrl.IsClickable.Value = value; }
        }

        public bool IsLine2NetworkDeviceClickable
        {
            get { return this._vmConnectionsCtrl.IsLine2NetworkDeviceClickable.Value; }
            set { this._vmConnectionsCtrl.IsLine2NetworkDeviceClickable.Value = value; }
        }

        /// <summary>
        /// Enable/Disable Overlay Disconnect Symbol for LineBack/LineFront
        /// </summary>
        public bool IsLine0DisconnectOverlayEnabled
        {
            // Like the other flag properties, this forwards to the view model value of the same
            // name, so changes are visible there at once.
            get { return this._vmConnectionsCtrl.IsLine0DisconnectOverlayEnabled.Value; }
            set { this._vmConnectionsCtrl.IsLine0DisconnectOverlayEnabled.Value = value; }
        }

        /// <summary>
        /// Disable Overlay Disconnect Symbol
        /// </summary>
        public bool IsLine1DisconnectOverlayEnabled
        {
            get { return this._vmConnectionsCtrl.IsLine1DisconnectOverlayEnabled.Value; }
            set { this._vmConnectionsCtrl.IsLine1DisconnectOverlayEnabled.Value = value; }
        }

        /// <summary>
        /// Disable or Enable Overlay Disconnect Symbol for Line3
        /// </summary>
        public bool IsLine2DisconnectOverlayEnabled
        {
            get { return this._vmConnectionsCtrl.IsLine2DisconnectOverlayEnabled.Value; }
            set { this._vmConnectionsCtrl.IsLine2DisconnectOverlayEnabled.Value = value; }
        }
    }
}
