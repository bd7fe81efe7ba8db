using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MInfraIS2Agents.Scan;
using UPnPAgentCore;

namespace Fendavel.MSystemHlp.UPnP
{
    /// <summary>
    /// The UPnP scanner thread: sends an SSDP M-SEARCH to 239.255.255.250:1900 at each interval,
    /// collects the answers and tells its scan context (IUPnPScanEvents) of every answer, of each
    /// device (USN) seen for the first time and of each device whose announcement ran out
    /// (CACHE-CONTROL max-age) without a new answer. Runs until the context aborts it.
    /// </summary>
    public class UPnPScanTarget : ThreadScannerBase
    {
        /// <summary>One SSDP answer.</summary>
        public class DeviceEventArgs : EventArgs
        {
            public string USN { get; internal set; }
            public string SearchTarget { get; internal set; }
            /// <summary>Address of the device description.</summary>
            public Uri Location { get; internal set; }
            public string Server { get; internal set; }
            /// <summary>Where the answer came from.</summary>
            public IPAddress Address { get; internal set; }
            /// <summary>Seconds the answer is valid.</summary>
            public int MaxAge { get; internal set; }
            public DateTime Received { get; internal set; }
        }

        private static readonly IPEndPoint SsdpEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);
        private const int MX = 3;
        private readonly Dictionary<string, DeviceEventArgs> _devices = new Dictionary<string, DeviceEventArgs>(StringComparer.OrdinalIgnoreCase);

        public UPnPScanTarget()
        {
        }

        protected override int StartScan(ThreadScannerStartParams startParams)
        {
            DateTime started = DateTime.Now;
            ScanItem item = startParams as ScanItem;
            IUPnPScanEvents events = startParams.ScannerSignals as IUPnPScanEvents;
            string searchTarget = item != null ? item.SearchTarget : ScanItem.AllDevices;
            int interval = item != null ? item.SearchIntervalMs : 60000;
            while (!PeekAbortMessage())
            {
                foreach (DeviceEventArgs device in Search(searchTarget))
                {
                    if (PeekAbortMessage())
                        break;
                    bool isNew = !_devices.ContainsKey(device.USN);
                    _devices[device.USN] = device;
                    if (events != null)
                    {
                        events.OnDeviceDiscovered(device);
                        if (isNew)
                            events.OnDeviceAdded(new DeviceAddedEventArgs(device));
                    }
                }
                foreach (DeviceEventArgs gone in Expired(DateTime.Now))
                {
                    _devices.Remove(gone.USN);
                    if (events != null)
                        events.OnDeviceRemoved(new DeviceRemovedEventArgs(gone));
                }
                if (WaitForMessage(interval, null) == ScannerMsg.Abort)
                    break;
            }
            return (int)(DateTime.Now - started).TotalMilliseconds;
        }

        private List<DeviceEventArgs> Expired(DateTime now)
        {
            List<DeviceEventArgs> expired = new List<DeviceEventArgs>();
            foreach (DeviceEventArgs device in _devices.Values)
            {
                if (device.Received.AddSeconds(device.MaxAge > 0 ? device.MaxAge : 1800) < now)
                    expired.Add(device);
            }
            return expired;
        }

        /// <summary>One M-SEARCH and the answers that come within MX+1 seconds.</summary>
        private List<DeviceEventArgs> Search(string searchTarget)
        {
            List<DeviceEventArgs> answers = new List<DeviceEventArgs>();
            string request = "M-SEARCH * HTTP/1.1\r\nHOST: 239.255.255.250:1900\r\nMAN: \"ssdp:discover\"\r\nMX: " + MX + "\r\nST: " + searchTarget + "\r\n\r\n";
            try
            {
                using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                {
                    client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 4);
                    byte[] data = Encoding.ASCII.GetBytes(request);
                    client.Send(data, data.Length, SsdpEndPoint);
                    DateTime end = DateTime.Now.AddSeconds(MX + 1);
                    while (DateTime.Now < end && !PeekAbortMessage())
                    {
                        int left = (int)(end - DateTime.Now).TotalMilliseconds;
                        if (left <= 0 || !client.Client.Poll(Math.Min(left, 250) * 1000, SelectMode.SelectRead))
                            continue;
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] answer = client.Receive(ref from);
                        DeviceEventArgs device = Parse(Encoding.ASCII.GetString(answer), from.Address);
                        if (device != null)
                            answers.Add(device);
                    }
                }
            }
            catch (SocketException ex)
            {
                OutputHelper.WriteLine("UPnPScanTarget: " + ex.Message);
            }
            return answers;
        }

        /// <summary>Reads an SSDP answer ("HTTP/1.1 200 OK" with USN and LOCATION); null for anything else.</summary>
        internal static DeviceEventArgs Parse(string text, IPAddress from)
        {
            string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            if (lines.Length == 0 || !lines[0].StartsWith("HTTP/1.1 200", StringComparison.OrdinalIgnoreCase))
                return null;
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            string usn, location;
            Uri locationUri;
            if (!headers.TryGetValue("USN", out usn) || !headers.TryGetValue("LOCATION", out location)
                || !Uri.TryCreate(location, UriKind.Absolute, out locationUri))
            {
                return null;
            }
            DeviceEventArgs device = new DeviceEventArgs { USN = usn, Location = locationUri, Address = from, Received = DateTime.Now };
            string value;
            if (headers.TryGetValue("ST", out value))
                device.SearchTarget = value;
            if (headers.TryGetValue("SERVER", out value))
                device.Server = value;
            if (headers.TryGetValue("CACHE-CONTROL", out value))
            {
                int eq = value.IndexOf("max-age", StringComparison.OrdinalIgnoreCase);
                int maxAge;
                if (eq >= 0 && value.IndexOf('=', eq) > 0
                    && int.TryParse(value.Substring(value.IndexOf('=', eq) + 1).Split(',')[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out maxAge))
                {
                    device.MaxAge = maxAge;
                }
            }
            return device;
        }
    }
}
