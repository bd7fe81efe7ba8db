using System;
using System.Collections.Generic;
using System.Linq;
using Fendavel.MInfraIS2.HomePlug;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using MInfraIS2Agents.Helper;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The scanner thread of the powerline agent: searches the devices behind the adapter through
    /// the driver library (SoftPlugDriver) every SearchInterval and on each forced refresh, writes
    /// the devices as powerline nodes of the adapter (CMIOB_IPMac), tells the client each device
    /// not in the last list and the list whenever it changed.
    /// </summary>
    public sealed class HomePlugScanner : ThreadScannerBase
    {
        internal const int SearchInterval = 60000;

        protected override int StartScan(ThreadScannerStartParams startParams)
        {
            HomePlugScanStartParams p = (HomePlugScanStartParams)startParams;
            while (true)
            {
                List<KeyValuePair<ulong, LEAPlcStatus>> found;
                try
                {
                    found = Search(p);
                }
                catch (Exception ex) when (SoftPlugDriver.IsMissing(ex))
                {
                    p.Status = "driver missing: " + ex.Message;
                    return (int)SystemErrorCodes.ERROR_NOT_SUPPORTED;
                }
                if (found != null)
                {
                    HomePlugResult result = BuildResult(p.AdapterID, p.AdapterMac, found);
                    Publish(p, result);
                    p.Status = "searched " + DateTime.Now.ToString("HH:mm:ss") + ", " + result.devices.Count + " devices";
                }
                if (WaitForMessage(SearchInterval, null) == ScannerMsg.Abort)
                {
                    p.Status = "stopped";
                    return 0;
                }
            }
        }

        /// <summary>
        /// One search: the devices the driver lists behind the adapter with the status each one
        /// answers; null when the driver could not open the adapter.
        /// </summary>
        private static List<KeyValuePair<ulong, LEAPlcStatus>> Search(HomePlugScanStartParams p)
        {
            string adapterMac = p.AdapterMac.ToString();
            IntPtr session = IntPtr.Zero;
            if (SoftPlugDriver.OpenHandle(ref session) != 0)
            {
                p.Status = "open handle failed: " + SoftPlugDriver.GetLastError();
                return null;
            }
            try
            {
                ulong count = 0;
                if (SoftPlugDriver.OpenNamedDevice(adapterMac, ref session, ref count) != 0)
                {
                    p.Status = "open adapter failed: " + SoftPlugDriver.GetLastError();
                    return null;
                }
                List<KeyValuePair<ulong, LEAPlcStatus>> found = new List<KeyValuePair<ulong, LEAPlcStatus>>();
                IntPtr cursor = session;
                ulong deviceMac = 0;
                for (ulong i = 0; i < count && SoftPlugDriver.NextDevice(ref cursor, ref deviceMac) == 0; i++)
                {
                    IntPtr channel = IntPtr.Zero;
                    int status = SoftPlugDriver.OpenChannel(adapterMac, ToMac(deviceMac).ToString(), ref channel);
                    found.Add(new KeyValuePair<ulong, LEAPlcStatus>(deviceMac, Enum.IsDefined(typeof(LEAPlcStatus), status) ? (LEAPlcStatus)status : LEAPlcStatus.UnreachableDevice));
                }
                return found;
            }
            finally
            {
                SoftPlugDriver.Release();
            }
        }

        /// <summary>
        /// Writes the devices, tells the client those not in the last list, then the list when it
        /// differs from the last one (always the first time), and keeps it as the session's last list.
        /// </summary>
        internal static void Publish(HomePlugScanStartParams p, HomePlugResult result)
        {
            HomePlugResult last = p.Session.LastResult;
            List<HomePlugDevice> before = last != null ? last.devices : new List<HomePlugDevice>();
            Write(p, result, before);
            foreach (HomePlugDevice device in result.devices.Where(d => !before.Any(b => b.PlcMac == d.PlcMac)))
            {
                p.Callback.FoundHomePlugDevice(device);
            }
            bool changed = last == null || before.Count != result.devices.Count
                || result.devices.Any(d => !before.Any(b => b.PlcMac == d.PlcMac && b.PlcVersion.status == d.PlcVersion.status));
            p.Session.LastResult = result;
            if (changed)
            {
                p.Callback.HomePlugListComplete(result);
            }
        }

        /// <summary>
        /// Each device of the list becomes a detected powerline node of the adapter (CMIOB_IPMac of
        /// type HomePlug, keyed by its MAC, the driver's LEA model); each device of the last list no
        /// longer found is not detected there any more.
        /// </summary>
        private static void Write(HomePlugScanStartParams p, HomePlugResult result, List<HomePlugDevice> before)
        {
            DBCMIOBWorker db = p.Session.Database;
            DateTime now = DateTime.Now;
            string adapterMac = p.AdapterMac.ToString();
            foreach (HomePlugDevice device in result.devices)
            {
                db.TA_IPMacCreateWriteData(device.PlcMac, MACAddress.Null, p.Label, delegate (ref CMIOB_IPMac o)
                {
                    o.NodeTyp = IPMacType.HomePlug;
                    o.HomePlugInfo = new HomePlugInfo { HomePlugModel = HomePlugModel.LEAPowerline, PlcInfo = device.PlcInfo, PlcVersion = device.PlcVersion, PlcPhyRates = device.PlcPhyRates };
                    o.Adapter_RefList.Add(p.AdapterID, now, Visibility.Detected, string.Empty, true, adapterMac, null, null);
                    o.ChangeLastVisibleState2Detected(now, string.Empty, true);
                    o.Visibility = Visibility.Detected;
                    return true;
                });
            }
            foreach (HomePlugDevice gone in before.Where(b => !result.devices.Any(d => d.PlcMac == b.PlcMac)))
            {
                db.TA_IPMacFindWriteData(gone.PlcMac, MACAddress.Null, p.Label, delegate (ref CMIOB_IPMac o)
                {
                    o.Adapter_RefList.Add(p.AdapterID, now, Visibility.NotDetected, string.Empty, true, adapterMac, null, null);
                    o.ChangeLastVisibleState2NotDetect(now, string.Empty, false);
                    if (!o.Adapter_RefList.IsDetectedStillInList(p.AdapterID))
                    {
                        o.Visibility = Visibility.NotDetected;
                    }
                    return true;
                });
            }
        }

        /// <summary>
        /// The list of the adapter from the devices the driver found (MAC in the low 48 bits, first
        /// byte highest): no empty, repeated or the adapter's own address, local devices first,
        /// each with its status.
        /// </summary>
        internal static HomePlugResult BuildResult(string adapterID, MACAddress adapterMac, IEnumerable<KeyValuePair<ulong, LEAPlcStatus>> found)
        {
            HomePlugResult result = new HomePlugResult { AdapterMac = adapterMac.ToString(), devices = new List<HomePlugDevice>() };
            DateTime now = DateTime.Now;
            foreach (KeyValuePair<ulong, LEAPlcStatus> entry in found.OrderBy(e => e.Value == LEAPlcStatus.LocalDevice ? 0 : 1))
            {
                MACAddress plcMac = ToMac(entry.Key);
                if (plcMac.IsNull() || plcMac == adapterMac || result.devices.Any(d => d.PlcMac == plcMac))
                {
                    continue;
                }
                result.devices.Add(new HomePlugDevice
                {
                    AdapterID = adapterID,
                    AdapterMac = adapterMac,
                    PlcMac = plcMac,
                    PlcVersion = new PlcVersion { status = (PlcStatus)(int)entry.Value, LastRead = now },
                });
            }
            return result;
        }

        internal static MACAddress ToMac(ulong value)
        {
            byte[] mac = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                mac[i] = (byte)(value >> (8 * (5 - i)));
            }
            return new MACAddress(mac);
        }
    }
}
