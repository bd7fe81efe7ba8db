namespace ObmeRia.View.Helper
{
    using ObmeRia.View.Controls;
    using System;
    using System.Text;

    /// <summary>
    /// A container containing all information to display three lines
    /// between Elements Corner-Line-Corner.<br />
    /// To gather all information about one line in the UI and put class <see cref="LineContainerEnums"/> to the <see cref="ObmeRia.View.Controls.VMConnectionCtrl"/>
    /// is the responsibility of the <see cref="ConnectionsCtrlAPI"/>. So the API works between MV classes and Core classes and has access
    /// to both assemblies.<br />
    /// So, this class <see cref="LineContainerEnums"/> inside ObmeRia us used by the <see cref="ConnectionsCtrlAPI"/> to
    /// fill all three lines with enumerated symbols like "kachel_hor_black" and so on. The class <see cref="ConnectionsCtrlAPI"/>
    /// maps the enums to <see cref="ImagesEnum"/> within ObmeRia.
    /// </summary>
    /// <example>
    /// The following example initializes an instance of the <see cref="LineContainerEnums"/> type
    /// with line and font information.
    /// <code>
    /// <![CDATA[LineContainerEnums lineInfo = new LineContainerEnums();
    /// lineInfo.CornerFront = CornerType.LT;
    /// lineInfo.LineFront = LineType.Wire;
    /// lineInfo.TextFront ="Hallo";
    /// 
    /// lineInfo.NetworkDevice = NetWorkDevType.Router;
    /// lineInfo.TextMiddle = "Fritz Box";
    /// 
    /// lineInfo.ConnectionType = ConnType.WLAN;
    /// lineInfo.LineBack = LineType.Wireless;
    /// lineInfo.TextConnectionTypeAndDuration = "39.0";
    /// lineInfo.TextConnTypeBackUpper = "WLAN";
    /// lineInfo.TextConnTypeBackLower = "RSSI -80";
    /// lineInfo.CornerBack = CornerType.RT;
    /// lineInfo.TextBack = "Fritz Box";
    /// 
    /// ConnectionsCtrlAPI ctrlApi = new ConnectionsCtrlAPI(this.DataContext as VMConnectionCtrl);
    /// isSet = ctrlApi.SetSingleLineEnumsContainer(lineInfo, 0, isApplicationOnline);
    /// ]]>
    /// </code>
    /// </example>
    public class LineContainerEnums
    {
        /// <summary>
        /// Initialisiert neue Instanz der LineContainerEnums Klasse.
        /// </summary>
        public LineContainerEnums()
        {
            // Paths default to not being the default route, so any image with a grey variant is
            // drawn grey unless this flag is set.
            this.IsDefaultRouteToInternet = false;
        }

        /// <summary>
        /// Gets or sets corner for left or right end of front (source) line.
        /// </summary>
        public CornerType? CornerFront { get; set; }

        /// <summary>
        /// Gets or sets corner for left or right end of back (destination) line.
        /// </summary>
        public CornerType? CornerBack { get; set; }

        /// <summary>
        /// Gets or sets the line between front end side and network device
        /// </summary>
        public LineType? LineFront { get; set; }
        
        /// <summary>
        /// Gets or sets the line between front and back network device
        /// </summary>
        public LineType? LineMiddle { get; set; }

        /// <summary>
        /// Gets or sets the line between back network device and back end side
        /// </summary>
        public LineType? LineBack { get; set; }

        /// <summary>
        /// Gets or sets the Overlay of line between back network device and back end side
        /// </summary>
        public ConnState? LineBackStateOverlayX { get; set; }

        /// <summary>
        /// Gets or sets the LineBackUpper Upper type of connection e.g. WLAN or LAN
        /// </summary>
        public ConnType? ConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the network device e.g. FritzBox box
        /// </summary>
        public NetWorkDevType? NetworkDevice { get; set; }

        /// <summary>
        /// Gets or sets the properties for left upper corder of connection. <br />
        /// there's no change, if NULL is passed
        /// </summary>
        /// <example>
        /// Wrong:<br />
        /// ImageFront = StartEndpointType.LocalHost;<br />
        /// ImageFront = StartEndpointType.Internet;<br />
        /// ImageFront = StartEndpointType.Undefined;<br />
        /// Right:<br />
        /// ImageFront = StartEndpointType.LocalHost;<br />
        /// ImageFront = null;<br />
        /// </example>
        public StartEndpointType? ImageFront { get; set; }

        /// <summary>
        /// Gets or sets the properties for right borrom corder of connection. <br />
        /// there's no change, if NULL is passed
        /// </summary>
        /// <example>
        /// Wrong:<br />
        /// ImageBack = StartEndpointType.LocalHost;<br />
        /// ImageBack = StartEndpointType.Internet;<br />
        /// ImageBack = StartEndpointType.Undefined;<br />
        /// Right:<br />
        /// ImageBack = StartEndpointType.LocalHost;<br />
        /// ImageBack = null;<br />
        /// </example>
        public StartEndpointType? ImageBack { get; set; }

        /// <summary>
        /// Gets or sets a description of the start point e.g. "My PC"
        /// </summary>
        public string TextFront { get; set; }

        /// <summary>
        /// Gets or sets the text above middle network device to be display e.g. "Fritz Box"
        /// </summary>
        public string TextConnectionTypeAndDuration { get; set; }

        /// <summary>
        /// Gets or sets the text above middle network device to be display e.g. "Fritz Box"
        /// </summary>
        public string TextMiddle { get; set; }

        /// <summary>
        /// Gets or sets The upper part of the info string on the line to the right of the VirtualConnectionNode, e.g. WLAN
        /// </summary>
        public string TextConnTypeBackUpper { get; set; }
        
        /// <summary>
        /// Gets or sets The lower part of the info string on the line to the right of the VirtualConnectionNode, e.g. Strength
        /// </summary>
        public string TextConnTypeBackLower { get; set; }

        /// <summary>
        /// Gets or sets the text right of back network device to be display e.g. "InternetProvider"
        /// </summary>
        public string TextBack { get; set; }
      
        /// <summary>
        /// Gets or sets a value indicating whether this route is the top route
        /// of the operating system. This route is always selected for inlands connections.
        /// </summary>
        public bool IsDefaultRouteToInternet { get; set; }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns>true if this instance and obj are equal; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // An exact type match is required, so an instance of a subclass never equals a base
            // instance, even when all fields match.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            LineContainerEnums lvd = (LineContainerEnums)obj;

            // Strings are compared ordinally and case-sensitively, and two nulls count as equal.
            // TextConnectionTypeAndDuration is not compared, so two containers that differ only in
            // that text are treated as equal.
            if (!string.Equals(this.TextFront, lvd.TextFront))
            {
                return false;
            }

            if (!string.Equals(this.TextMiddle, lvd.TextMiddle))
            {
                return false;
            }

            if (!string.Equals(this.TextBack, lvd.TextBack))
            {
                return false;
            }

            if (!string.Equals(this.TextConnTypeBackUpper, lvd.TextConnTypeBackUpper))
            {
                return false;
            }

            if (!string.Equals(this.TextConnTypeBackLower, lvd.TextConnTypeBackLower))
            {
                return false;
            }

            // Nullable comparisons treat two nulls as equal, and treat null as different from any
            // value.
            if (this.CornerFront != lvd.CornerFront)
            {
                return false;
            }

            if (this.CornerBack != lvd.CornerBack)
            {
                return false;
            }

            if (this.LineFront != lvd.LineFront)
            {
                return false;
            }

            if (this.LineMiddle != lvd.LineMiddle)
            {
                return false;
            }

            if (this.LineBack != lvd.LineBack)
            {
                return false;
            }

            if (this.LineBackStateOverlayX != lvd.LineBackStateOverlayX)
            {
                return false;
            }

            if (this.ConnectionType != lvd.ConnectionType)
            {
                return false;
            }

            if (this.NetworkDevice != lvd.NetworkDevice)
            {
                return false;
            }

            if (this.ImageFront != lvd.ImageFront)
            {
                return false;
            }

            if (this.ImageBack != lvd.ImageBack)
            {
                return false;
            }

            if (this.IsDefaultRouteToInternet != lvd.IsDefaultRouteToInternet)
            {
                return false;
            }

            return true;
        }

        /// <summary>Returns the hash ocde for this instance.</summary>
        /// <returns>int</returns>
        public override int GetHashCode()
        {
            // Every instance returns the same hash, so hash-based collections always place entries
            // in one bucket and fall back to Equals.
            return 0;
        }

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override String ToString()
        {
            // Lists the enum values, the route flag and three of the texts, one per line.
            // TextConnectionTypeAndDuration and the two connection-type texts are left out.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("CornerFront: {0}\n", this.CornerFront);
            sb.AppendFormat("CornerBack: {0}\n", this.CornerBack);
            sb.AppendFormat("LineFront: {0}\n", this.LineFront);
            sb.AppendFormat("LineMiddle: {0}\n", this.LineMiddle);
            sb.AppendFormat("LineBack: {0}\n", this.LineBack);
            sb.AppendFormat("LineBackStateOverlayX: {0}\n", this.LineBackStateOverlayX);
            sb.AppendFormat("ConnectionType: {0}\n", this.ConnectionType);
            sb.AppendFormat("NetworkDevice: {0}\n", this.NetworkDevice);
            sb.AppendFormat("ImageFront: {0}\n", this.ImageFront);
            sb.AppendFormat("ImageBack: {0}\n", this.ImageBack);
            sb.AppendFormat("IsDefaultRouteToInternet: {0}\n", this.IsDefaultRouteToInternet);
            sb.AppendFormat("TextFront: {0}\n", this.TextFront);
            sb.AppendFormat("TextMiddle: {0}\n", this.TextMiddle);
            sb.AppendFormat("TextBack: {0}\n", this.TextBack);
            return sb.ToString();
        }
    }
}
