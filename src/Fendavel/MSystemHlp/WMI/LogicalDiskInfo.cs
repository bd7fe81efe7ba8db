namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A drive (partition with a letter) of a disk: letter, size and free space in bytes, as text.</summary>
    public class LogicalDiskInfo
    {
        public string _sDeviceID;
        public string _sSize;
        public string _sFreeSpace;
    }
}
