using System;
using System.ComponentModel;
using System.Threading;

using Fendavel.MSystemHlp.SELROLIA.Firmware;

namespace WizFWUpdateNS.Shared.Model
{
    /// <summary>
    /// Flashes a repeater over its web interface for the repeater update handler (RepeaterFlashConfig):
    /// the start uploads the firmware file after the repeater has answered with the expected serial
    /// number, the finish check waits until the restarted repeater answers with that serial number
    /// again. Each step runs on its own thread and reports its result through its event; the
    /// wizard's worker can cancel the waits.
    /// </summary>
    public class RepeaterFWUpgradeHandler
    {
        /// <summary>How long the restarted repeater may take to answer again.</summary>
        internal static TimeSpan RestartTimeout = TimeSpan.FromMinutes(5);

        /// <summary>The pause before the first question after the upload, while the repeater writes the firmware and restarts.</summary>
        internal static TimeSpan RestartDelay = TimeSpan.FromSeconds(30);

        /// <summary>The pause between two questions to a repeater that does not answer yet.</summary>
        internal static TimeSpan RetryInterval = TimeSpan.FromSeconds(5);

        private readonly BackgroundWorker _worker;

        public event Action<RepeaterUpgradeResult> RepeaterSpeedportFWUpgrade_Changed;

        public event Action<RepeaterUpgradeResult> RepeaterSpeedportFWCheckFinish_Changed;

        public RepeaterFWUpgradeHandler(BackgroundWorker worker)
        {
            _worker = worker;
        }

        public void StartRepeaterSpeedportFWUpgrade(string ip, string serial, string file)
        {
            Run(() => Upgrade(ip, serial, file), () => RepeaterSpeedportFWUpgrade_Changed);
        }

        public void CheckFinishRepeaterSpeedportFWUpgrade(string ip, string serial)
        {
            Run(() => CheckFinish(ip, serial), () => RepeaterSpeedportFWCheckFinish_Changed);
        }

        private static void Run(Func<RepeaterUpgradeResult> step, Func<Action<RepeaterUpgradeResult>> report)
        {
            Thread thread = new Thread(() =>
            {
                RepeaterUpgradeResult result;
                try
                {
                    result = step();
                }
                catch (Exception)
                {
                    result = RepeaterUpgradeResult.UnknownError;
                }
                Action<RepeaterUpgradeResult> handler = report();
                if (handler != null)
                {
                    handler(result);
                }
            });
            thread.IsBackground = true;
            thread.Name = "RepeaterFWUpgrade";
            thread.Start();
        }

        private bool Cancelled
        {
            get { return _worker != null && _worker.CancellationPending; }
        }

        private RepeaterUpgradeResult Upgrade(string ip, string serial, string file)
        {
            SPW100RepeaterHelper helper = new SPW100RepeaterHelper(ip);
            RepeaterUpgradeResult result = Check(helper, serial);
            if (result != RepeaterUpgradeResult.Success)
            {
                return result;
            }
            if (Cancelled)
            {
                return RepeaterUpgradeResult.Canceled;
            }
            return helper.RepeaterUpdgrade(file);
        }

        private RepeaterUpgradeResult CheckFinish(string ip, string serial)
        {
            DateTime end = DateTime.UtcNow + RestartDelay + RestartTimeout;
            if (Wait(RestartDelay))
            {
                return RepeaterUpgradeResult.Canceled;
            }
            SPW100RepeaterHelper helper = new SPW100RepeaterHelper(ip);
            RepeaterUpgradeResult result;
            while (true)
            {
                result = Check(helper, serial);
                // A repeater that answers, with this serial number or another one, is back.
                if (result == RepeaterUpgradeResult.Success || result == RepeaterUpgradeResult.DeviceIsNotSPW100
                    || result == RepeaterUpgradeResult.Canceled || DateTime.UtcNow >= end)
                {
                    return result;
                }
                if (Wait(RetryInterval))
                {
                    return RepeaterUpgradeResult.Canceled;
                }
            }
        }

        /// <summary>The serial check, cancelled with the worker when there is one.</summary>
        private RepeaterUpgradeResult Check(SPW100RepeaterHelper helper, string serial)
        {
            return _worker != null ? helper.RepeaterCheckSerial(_worker, serial) : helper.RepeaterCheckSerial(60000, serial);
        }

        /// <summary>Waits, and tells whether the worker was cancelled meanwhile.</summary>
        private bool Wait(TimeSpan time)
        {
            DateTime end = DateTime.UtcNow + time;
            while (DateTime.UtcNow < end)
            {
                if (Cancelled)
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return Cancelled;
        }
    }
}
