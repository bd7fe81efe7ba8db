namespace ObmeRia.View.Helper.OMConnectionControl
{
    /// <summary>
    /// Defines the connection device types.
    /// <para>
    /// Repräsentiert den technischen Zugang auf oberster Ebene
    /// wir gehen vom WAN-Link auf Ipv4-Ebene aus.
    /// </para>
    /// </summary>
    public enum OMConnectionType
    {
        /// <summary>
        /// Wir wissen, das es ein WAN-Zugang ist, aber der Technik können wir nicht zuordnen
        /// </summary>
        Other = 0,
        /// <summary>
        /// Wir gehen über WLAN ins WAN 
        /// </summary>
        WLAN,
        /// <summary>
        /// Die Verbindung ist eine direkte LAN-Verbindung von PC auf Router
        /// </summary>
        LAN,
        /// <summary>
        /// Mobile is 3 and RAS is 4 by implicit numbering, so insert new kinds only at the end.
        /// </summary>
        Mobile,

        RAS,
    }
}
