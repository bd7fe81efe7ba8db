namespace ObmeRia.MView
{
    /// <summary>
    /// Kind of a device of the network overview.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum MVNetworkDeviceType
    {
        Unknown = 0,
        Computer,
        ComputerExtended,
        Computer_ExternalGateway,
        Router,
        TR064Router,
        DefaultGateway,
        GWNotKnown,
        WLanBridge,
        HomePlug,
        DNSName,
        USB,
        Switch,
        Printer,
        NAS,
        LocalUspPrinter,
        LocalDrive,
        FB_Storage,
        DLNAServer,
        Homeplug = HomePlug,
        PC = Computer
    }
}
