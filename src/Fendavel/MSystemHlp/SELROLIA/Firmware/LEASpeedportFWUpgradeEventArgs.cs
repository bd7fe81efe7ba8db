using System;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Progress of a powerline adapter upgrade as the service reports it to the program.
    /// </summary>
    public class LEASpeedportFWUpgradeEventArgs : EventArgs
    {
        public LEASpeedportFWUpgradeEventArgs(HomeplugUpgradeProgress progress, SystemErrorCodes errorCode, LEAUpgradeResult result, MACAddress mac)
        {
            Progress = progress;
            ErrorCode = errorCode;
            Result = result;
            Mac = mac;
        }

        public HomeplugUpgradeProgress Progress { get; private set; }
        public SystemErrorCodes ErrorCode { get; private set; }
        public LEAUpgradeResult Result { get; private set; }
        public MACAddress Mac { get; private set; }
    }
}
