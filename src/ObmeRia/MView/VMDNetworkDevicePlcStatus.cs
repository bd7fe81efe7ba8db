namespace ObmeRia.MView
{
    /// <summary>
    /// Position of a powerline (PLC) device.
    /// </summary>
    public enum VMDNetworkDevicePlcStatus
    {
        LocalDevice = 0,
        RemoteDevice,
        UnreachableDevice
    }
}
