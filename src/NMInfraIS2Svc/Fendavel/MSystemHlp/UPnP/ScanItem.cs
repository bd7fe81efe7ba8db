using MInfraIS2Agents.Scan;

namespace Fendavel.MSystemHlp.UPnP
{
    /// <summary>What the UPnP scanner searches for (SSDP search target) and how often.</summary>
    public class ScanItem : ThreadScannerStartParams
    {
        public const string AllDevices = "ssdp:all";

        public ScanItem(string label, IThreadScannerSignals scannerSignals)
            : this(label, scannerSignals, AllDevices, 60000)
        {
        }

        public ScanItem(string label, IThreadScannerSignals scannerSignals, string searchTarget, int searchIntervalMs)
            : base(label, scannerSignals)
        {
            SearchTarget = searchTarget;
            SearchIntervalMs = searchIntervalMs;
        }

        /// <summary>The ST of the M-SEARCH ("ssdp:all", "upnp:rootdevice", a device or service type).</summary>
        public string SearchTarget { get; private set; }

        /// <summary>Time between two searches in milliseconds.</summary>
        public int SearchIntervalMs { get; private set; }
    }
}
