namespace ObmeRia.MView
{
    /// <summary>
    /// Group of a network device in the device lists.
    /// NONE and None name the same state.
    /// </summary>
    public enum MVNetworkDeviceListViewGroupHelper
    {
        None = 0,
        Active,
        Validated,
        NotValidated,
        FirstGroup,
        SecondGroup,
        ThirdGroup,
        NetworkDevice,
        SignalStrength,
        ProblemReporter,
        NONE = None
    }
}
