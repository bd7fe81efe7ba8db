using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup
{
    /// <summary>
    /// Waits until the WPS button of the access point is pressed: the adapter scans every second and
    /// looks in the beacons of the SSID for a WPS element whose registrar is selected with the push
    /// button password. ButtonActivated is raised once, when that is seen (LastResult Ok), when the
    /// adapter goes away (DeviceRemoved) or when the WLAN API fails (WlanAPIError).
    /// </summary>
    public class PushButtonWait : IDisposable
    {
        public enum Result
        {
            Ok,
            DeviceRemoved,
            WlanAPIError
        }

        private const uint ERROR_NOT_FOUND = 1168;
        private const uint ERROR_DEVICE_NOT_AVAILABLE = 4319;
        private const uint ERROR_INVALID_PARAMETER = 87;
        private const int ScanInterval = 1000;

        private readonly Guid _adapterGuid;
        private readonly string _ssid;
        private readonly OutputHelper.DebugOut _debugOut;
        private readonly ManualResetEvent _stop = new ManualResetEvent(false);
        private EventWaitHandle _done;
        private Thread _thread;

        public event Action ButtonActivated;

        public Result LastResult { get; private set; }

        private PushButtonWait(Guid adapterGuid, string ssid, OutputHelper.DebugOut debugOut)
        {
            _adapterGuid = adapterGuid;
            _ssid = ssid ?? string.Empty;
            _debugOut = debugOut ?? delegate { };
        }

        public static PushButtonWait CreatePushButtonWait(Guid adapterGuid, string ssid, OutputHelper.DebugOut debugOut)
        {
            return new PushButtonWait(adapterGuid, ssid, debugOut);
        }

        public bool Alive()
        {
            Thread thread = _thread;
            return thread != null && thread.IsAlive;
        }

        /// <summary>
        /// Starts the scanning; the handle is set when the wait has ended.
        /// </summary>
        public EventWaitHandle StartWaitingForButton()
        {
            _stop.Reset();
            _done = new ManualResetEvent(false);
            EventWaitHandle done = _done;
            _thread = new Thread(() => Wait(done)) { IsBackground = true, Name = "PushButtonWait" };
            _thread.Start();
            return done;
        }

        public void Close()
        {
            _stop.Set();
            Thread thread = _thread;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(2 * ScanInterval);
            }
            _thread = null;
        }

        public void Dispose()
        {
            Close();
        }

        private void Wait(EventWaitHandle done)
        {
            Result result = Result.WlanAPIError;
            IntPtr handle = IntPtr.Zero;
            try
            {
                uint version;
                uint ret = NativeMethods.WlanOpenHandle(2, IntPtr.Zero, out version, out handle);
                while (ret == 0)
                {
                    bool pressed;
                    ret = ScanOnce(handle, out pressed);
                    if (ret == 0 && pressed)
                    {
                        result = Result.Ok;
                        break;
                    }
                    if (_stop.WaitOne(ScanInterval))
                    {
                        return;
                    }
                }
                if (ret == ERROR_NOT_FOUND || ret == ERROR_DEVICE_NOT_AVAILABLE || ret == ERROR_INVALID_PARAMETER)
                {
                    result = Result.DeviceRemoved;
                }
                _debugOut(string.Format("PushButtonWait for '{0}' ended: {1} ({2})", _ssid, result, ret));
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                _debugOut("PushButtonWait: WLAN API not available");
            }
            finally
            {
                if (handle != IntPtr.Zero)
                {
                    NativeMethods.WlanCloseHandle(handle, IntPtr.Zero);
                }
                done.Set();
            }
            LastResult = result;
            ButtonActivated?.Invoke();
        }

        private uint ScanOnce(IntPtr handle, out bool pressed)
        {
            pressed = false;
            Guid guid = _adapterGuid;
            byte[] ssidBytes = Encoding.UTF8.GetBytes(_ssid);
            IntPtr ssid = Marshal.AllocHGlobal(36);
            try
            {
                Marshal.WriteInt32(ssid, Math.Min(32, ssidBytes.Length));
                Marshal.Copy(ssidBytes, 0, ssid + 4, Math.Min(32, ssidBytes.Length));
                uint ret = NativeMethods.WlanScan(handle, ref guid, ssid, IntPtr.Zero, IntPtr.Zero);
                if (ret != 0)
                {
                    return ret;
                }
                IntPtr list;
                ret = NativeMethods.WlanGetNetworkBssList(handle, ref guid, ssid, 1, true, IntPtr.Zero, out list);
                if (ret != 0)
                {
                    return ret;
                }
                try
                {
                    int count = Marshal.ReadInt32(list, 4);
                    for (int i = 0; i < count && !pressed; i++)
                    {
                        IntPtr entry = list + 8 + i * 360;
                        int ieOffset = Marshal.ReadInt32(entry, 352);
                        int ieSize = Marshal.ReadInt32(entry, 356);
                        byte[] ies = new byte[ieSize];
                        Marshal.Copy(entry + ieOffset, ies, 0, ieSize);
                        pressed = IsPushButtonActive(ies);
                    }
                }
                finally
                {
                    NativeMethods.WlanFreeMemory(list);
                }
                return 0;
            }
            finally
            {
                Marshal.FreeHGlobal(ssid);
            }
        }

        /// <summary>
        /// True when the information elements hold a WPS element (vendor specific, OUI 00:50:F2 type 4)
        /// with Selected Registrar set and Device Password ID "push button" (0x0004).
        /// </summary>
        private static bool IsPushButtonActive(byte[] ies)
        {
            int i = 0;
            while (i + 2 <= ies.Length)
            {
                int id = ies[i];
                int len = ies[i + 1];
                if (i + 2 + len > ies.Length)
                {
                    break;
                }
                if (id == 221 && len >= 4 && ies[i + 2] == 0x00 && ies[i + 3] == 0x50 && ies[i + 4] == 0xF2 && ies[i + 5] == 0x04)
                {
                    bool selected = false;
                    int passwordId = -1;
                    int a = i + 6;
                    int end = i + 2 + len;
                    while (a + 4 <= end)
                    {
                        int type = (ies[a] << 8) | ies[a + 1];
                        int alen = (ies[a + 2] << 8) | ies[a + 3];
                        if (a + 4 + alen > end)
                        {
                            break;
                        }
                        if (type == 0x1041 && alen >= 1)
                        {
                            selected = ies[a + 4] != 0;
                        }
                        else if (type == 0x1012 && alen >= 2)
                        {
                            passwordId = (ies[a + 4] << 8) | ies[a + 5];
                        }
                        a += 4 + alen;
                    }
                    if (selected && passwordId == 0x0004)
                    {
                        return true;
                    }
                }
                i += 2 + len;
            }
            return false;
        }

        private static class NativeMethods
        {
            [DllImport("wlanapi.dll")]
            internal static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanScan(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, IntPtr pIeData, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanGetNetworkBssList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, int dot11BssType, bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList);

            [DllImport("wlanapi.dll")]
            internal static extern void WlanFreeMemory(IntPtr pMemory);
        }
    }
}
