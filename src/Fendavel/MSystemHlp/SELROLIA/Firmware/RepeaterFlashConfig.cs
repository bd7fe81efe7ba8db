using System;
using System.Collections.Concurrent;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// How a repeater is flashed over its web interface: start uploads the firmware file to the repeater
    /// (address, serial number, file) and checkFinish looks for the repeater after its restart (address,
    /// serial number). Both report their result through FireUpdateProgress and FireCheckFinishProgress.
    /// </summary>
    public class RepeaterFlashConfig
    {
        private readonly Action<string, string, string> _start;
        private readonly Action<string, string> _checkFinish;
        private readonly BlockingCollection<RepeaterUpgradeResult> _upload = new BlockingCollection<RepeaterUpgradeResult>();
        private readonly BlockingCollection<RepeaterUpgradeResult> _finish = new BlockingCollection<RepeaterUpgradeResult>();

        public RepeaterFlashConfig(Action<string, string, string> start, string ipAddress, string serialNumber, Action<string, string> checkFinish)
        {
            _start = start;
            _checkFinish = checkFinish;
            IPAddress = ipAddress;
            SerialNumber = serialNumber;
        }

        public string IPAddress { get; private set; }
        public string SerialNumber { get; private set; }

        public void FireUpdateProgress(RepeaterUpgradeResult result)
        {
            _upload.Add(result);
        }

        public void FireCheckFinishProgress(RepeaterUpgradeResult result)
        {
            _finish.Add(result);
        }

        /// <summary>Starts the upload and waits for its result; NetworkTimeout when none comes.</summary>
        internal RepeaterUpgradeResult Upload(string firmwareFile, TimeSpan timeout)
        {
            _start(IPAddress, SerialNumber, firmwareFile);
            RepeaterUpgradeResult result;
            return _upload.TryTake(out result, timeout) ? result : RepeaterUpgradeResult.NetworkTimeout;
        }

        /// <summary>Starts the search for the restarted repeater and waits for its result.</summary>
        internal RepeaterUpgradeResult CheckFinish(TimeSpan timeout)
        {
            _checkFinish(IPAddress, SerialNumber);
            RepeaterUpgradeResult result;
            return _finish.TryTake(out result, timeout) ? result : RepeaterUpgradeResult.NetworkTimeout;
        }
    }
}
