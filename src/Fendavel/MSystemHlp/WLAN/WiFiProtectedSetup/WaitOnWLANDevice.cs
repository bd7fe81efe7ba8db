using System;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup
{
    /// <summary>
    /// Waits for a WLAN adapter to come (back): the WLAN API's interface arrival notification of the
    /// adapter calls the handler with its GUID, until the wait is disposed.
    /// </summary>
    public class WaitOnWLANDevice : IDisposable
    {
        private const uint AcmInterfaceArrival = 13;

        private readonly Action<Guid> _deviceFound;
        private readonly Guid _adapterGuid;
        private WlanApiHelper _wlan = new WlanApiHelper();

        private WaitOnWLANDevice(Action<Guid> deviceFound, Guid adapterGuid)
        {
            _deviceFound = deviceFound;
            _adapterGuid = adapterGuid;
        }

        public static WaitOnWLANDevice StartWaitingOnDevice(Action<Guid> deviceFound, Guid adapterGuid)
        {
            WaitOnWLANDevice wait = new WaitOnWLANDevice(deviceFound, adapterGuid);
            wait._wlan.WlanConnectionNotificationVistaExEvent += wait.OnNotification;
            SystemErrorCodes ret = wait._wlan.WlanOpen();
            if (ret != SystemErrorCodes.ERROR_SUCCESS)
            {
                OutputHelper.WriteLine("WaitOnWLANDevice: WlanOpen failed: " + ret);
            }
            return wait;
        }

        private void OnNotification(object sender, WlanConnectionNotificationVistaExEventArgs e)
        {
            if (e.NotificationSource == WLanNotificationDecoder.SourceAcm && e.NotificationCode == AcmInterfaceArrival && e.InterfaceGuid == _adapterGuid)
            {
                _deviceFound?.Invoke(e.InterfaceGuid);
            }
        }

        public void Dispose()
        {
            WlanApiHelper wlan = _wlan;
            _wlan = null;
            if (wlan != null)
            {
                wlan.WlanConnectionNotificationVistaExEvent -= OnNotification;
                if (wlan.IsWlanOpen)
                {
                    wlan.WlanClose();
                }
            }
        }
    }
}
