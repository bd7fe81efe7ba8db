using System;
using System.Collections.Concurrent;
using Fendavel.MSystemHlp.Container;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// How a powerline adapter is flashed: the service starts the upgrade (start: adapter MAC, MAC of
    /// the adapter's Ethernet side, firmware path) and reports its progress, which the caller hands in
    /// through FireUpdateProgress.
    /// </summary>
    public class LeaFlashConfig
    {
        private readonly Action<MACAddress, MACAddress, string> _start;
        private readonly BlockingCollection<LEASpeedportFWUpgradeEventArgs> _progress = new BlockingCollection<LEASpeedportFWUpgradeEventArgs>();

        public LeaFlashConfig(Action<MACAddress, MACAddress, string> start, MACAddress adapterMac, MACAddress ethernetMac)
        {
            _start = start;
            AdapterMac = adapterMac;
            EthernetMac = ethernetMac;
        }

        public MACAddress AdapterMac { get; private set; }
        public MACAddress EthernetMac { get; private set; }

        /// <summary>
        /// Progress of an upgrade; reports of other adapters are dropped.
        /// </summary>
        public void FireUpdateProgress(object sender, LEASpeedportFWUpgradeEventArgs e)
        {
            if (e != null && (e.Mac == null || AdapterMac == null || e.Mac.Equals(AdapterMac) || e.Mac.Equals(EthernetMac)))
            {
                _progress.Add(e);
            }
        }

        internal void Start(string firmwarePath)
        {
            _start(AdapterMac, EthernetMac, firmwarePath);
        }

        /// <summary>The next progress report, or null when none came within the timeout.</summary>
        internal LEASpeedportFWUpgradeEventArgs NextProgress(TimeSpan timeout)
        {
            LEASpeedportFWUpgradeEventArgs e;
            return _progress.TryTake(out e, timeout) ? e : null;
        }
    }
}
