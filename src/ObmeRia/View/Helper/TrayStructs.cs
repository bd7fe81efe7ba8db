namespace ObmeRia.View.Helper
{
    public enum CornerType
    {
        LT, // left top corner
        RT, // right top corner
        LB, // left bottom corner
        RB // right bottom corner
    }

    /// <summary>
    /// Nothing is last, so the first three keep the values 0 to 2.
    /// </summary>
    public enum ConnType
    {
        LAN,
        WLAN,
        RAS,
        Nothing
    }

    public enum ConnState
    {
        Connected,
        Disconnected,
        LimitedConnectivity,
        LTEHybrid
    }

    /// <summary>
    /// parameter carries the data of the menu item that was clicked.
    /// </summary>
    public delegate void CustomMenuItemEventHandler(object sender, object parameter);
}
