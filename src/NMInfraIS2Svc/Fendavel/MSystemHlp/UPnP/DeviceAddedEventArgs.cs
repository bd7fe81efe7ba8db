using System;

namespace Fendavel.MSystemHlp.UPnP
{
    /// <summary>A UPnP device (USN) answered for the first time.</summary>
    public class DeviceAddedEventArgs : EventArgs
    {
        public DeviceAddedEventArgs(UPnPScanTarget.DeviceEventArgs device)
        {
            Device = device;
        }

        public UPnPScanTarget.DeviceEventArgs Device { get; private set; }
    }
}
