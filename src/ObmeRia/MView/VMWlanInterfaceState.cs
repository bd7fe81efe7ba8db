namespace ObmeRia.MView
{
    /// <summary>
    /// State of a WLAN interface.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMWlanInterfaceState
    {
        NotReady = 0,
        wlan_interface_state_disconnected,
        MVWLAN_INTERFACE_STATE_DISCONNECTED = wlan_interface_state_disconnected
    }
}
