using System.Collections.Generic;

namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A disk with its drives.</summary>
    public class DiskDriveInfo
    {
        public string _strCaption;
        public List<LogicalDiskInfo> _logicalInfoList = new List<LogicalDiskInfo>();
    }
}
