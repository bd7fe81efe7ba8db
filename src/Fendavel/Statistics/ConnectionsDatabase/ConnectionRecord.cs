using System;
using Fendavel.Transferrate;

namespace Fendavel.Statistics.ConnectionsDatabase
{
    /// <summary>One connection of the statistics database: kind, time span (ticks of ISystem.GetCurrentTime) and volumes.</summary>
    [Serializable]
    public class ConnectionRecord
    {
        public Guid Id { get; set; }

        /// <summary>ISystem.GetSessionNo of the program run that recorded it.</summary>
        public ulong SessionNo { get; set; }

        public string UserName { get; set; }

        public WideAreaNetworkType WideConnectionType { get; set; }

        public LocalAreaNetworkType LocalConnectionType { get; set; }

        public long StartTime { get; set; }

        public long EndTime { get; set; }

        /// <summary>EndTime - StartTime.</summary>
        public long Duration
        {
            get { return EndTime - StartTime; }
        }

        public long DownloadVolumeInBytes { get; set; }

        public long UploadedVolumeInBytes { get; set; }
    }
}
