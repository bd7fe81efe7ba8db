namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// Which of the devices of the type mask RasHelper.RasEnumDevicesEx lists.
    /// </summary>
    public enum RasDeviceNameFilterOption
    {
        noFilter = 0,
        ENUM_DEVMOD_UpAndWorking = 1,
        Direct = 2,
        FilterRASDT_PPPoEOnly = 3,
        FilterRASDT_ModemAndIsdnOnly = 4,
        startsWithPPPoE = 5
    }
}
