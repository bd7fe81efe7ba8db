/*
 * Holds the state of one network connection as OMConnectionCtrlDataModel builds it up: adapter
 * identity, route flags, gateway, WAN status and access type. It also records through which path
 * the connection was reached: a BSSID, a TR-64 router, a visible IP/MAC entry or a hotspot.
 */
using Fendavel.MSystemHlp.Container;
using System;

namespace ObmeRia.View.Helper.OMConnectionControl
{
    public class OMConnection
    {
        #region Constructor

        /// <summary>
        /// The constructor is internal, so instances come only from this assembly. The defaults
        /// mean not established, no route role, unknown WAN state and unknown access type.
        /// </summary>
        internal OMConnection()
        {
            this.AdapterGUID = System.Guid.Empty;
            this.IsEstablished = false;
            this.IsBestRoute = false;
            this.IsBestProxyRoute = false;
            this.IsDefaultRoute = false;
            this.DefaultGatewayIPv4 = null;
            this.IsWANConnected = null;
            this.WANAccessType = OMWANAccessType.Unknown;
            this.ViaBSSID = null;
            this.ViaTR64Rtr = false;
            this.ViaVisibleIPMac = false;
            this.ViaHotspot = false;

        }

        #endregion

        #region Properties

        public Guid AdapterGUID { get; set;}

        public string DeviceID
        {
            // Guid.ToString() gives the hyphenated 36-character form. Upper-casing it gives the
            // key compared against adapter, BSSID and router device IDs.
            get { return this.AdapterGUID.ToString().ToUpper(); }
        }

        public bool IsEstablished { get; set; }

        public bool IsBestRoute { get; set; }

        public bool IsBestProxyRoute { get; set; }

        public bool IsDefaultRoute { get; set; }

        public string DefaultGatewayIPv4 { get; set; }

        /// <summary>
        /// Null means no WAN state is known. It is set only from a router that reports online
        /// state, or for the default route.
        /// </summary>
        public Nullable<bool> IsWANConnected { get; set; }

        public OMWANAccessType WANAccessType { get; set; }

        public MACAddress ViaBSSID { get; set; }

        public bool ViaTR64Rtr { get; set; }

        public bool ViaVisibleIPMac { get; set; }

        public bool ViaHotspot { get; set; }

        #endregion

    }
}
