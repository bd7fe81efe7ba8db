namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// An active RAS connection (RASCONN): the phone-book entry and the device it runs on.
    /// </summary>
    public class RasConn
    {
        public System.IntPtr hrasconn;
        public string szEntryname;
        public string szDeviceType;
        public string szDeviceName;
        public string szPhonebook;
        public System.Guid guidEntry;
    }
}
