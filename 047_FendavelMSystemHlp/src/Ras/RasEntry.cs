namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// The properties of a phone-book entry that the program reads and sets (of RASENTRY).
    /// </summary>
    public struct RasEntry
    {
        public RasEntry(string deviceType, string deviceName, string localPhoneNumber, string customDialDll)
        {
            szDeviceType = deviceType;
            szDeviceName = deviceName;
            szLocalPhoneNumber = localPhoneNumber;
            szCustomDialDll = customDialDll;
            dwType = RasEntryTypes.RASET_Phone;
            dwfOptions = RasEntryOptions.None;
        }

        public string szDeviceType;
        public string szDeviceName;
        public string szLocalPhoneNumber;
        public string szCustomDialDll;
        public RasEntryTypes dwType;
        public RasEntryOptions dwfOptions;
    }
}
