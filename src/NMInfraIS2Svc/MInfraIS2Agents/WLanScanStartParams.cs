using System;
using System.Collections.Generic;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// What the WLAN scanner thread works on: the interface, the object database worker of the
    /// agent, the profiles asked to be read again, and the counters the footprint shows.
    /// </summary>
    public sealed class WLanScanStartParams : ThreadScannerStartParams
    {
        public readonly Guid InterfaceGuid;
        public readonly bool Vista;
        public readonly string DeviceID;
        public readonly string DeviceName;
        public readonly DBCMIOBWorker Database;

        /// <summary>Profile names to read again; an empty name stands for all profiles.</summary>
        public readonly Queue<string> ProfileRefresh = new Queue<string>();

        public volatile string Status = "started";
        public volatile int BssCount;
        public volatile int ProfileCount;

        public WLanScanStartParams(string label, IThreadScannerSignals signals, Guid interfaceGuid, bool vista, string deviceID, string deviceName, DBCMIOBWorker database)
            : base(label, signals)
        {
            InterfaceGuid = interfaceGuid;
            Vista = vista;
            DeviceID = deviceID;
            DeviceName = deviceName;
            Database = database;
        }
    }
}
