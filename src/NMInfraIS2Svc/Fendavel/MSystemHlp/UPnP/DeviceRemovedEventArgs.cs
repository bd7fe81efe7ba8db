using System;

namespace Fendavel.MSystemHlp.UPnP
{
    /// <summary>A UPnP device has not answered within the time its announcement was valid (max-age).</summary>
    public class DeviceRemovedEventArgs : EventArgs
    {
        public DeviceRemovedEventArgs(UPnPScanTarget.DeviceEventArgs device)
        {
            Device = device;
        }

        /// <summary>The device's last answer.</summary>
        public UPnPScanTarget.DeviceEventArgs Device { get; private set; }
    }
}
