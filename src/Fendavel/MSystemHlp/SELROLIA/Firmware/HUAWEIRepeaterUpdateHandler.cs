using System;
using System.IO;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Update handler of the repeaters: the firmware file is uploaded to the repeater's web interface
    /// (RepeaterFlashConfig), then the repeater is looked for again after its restart.
    /// </summary>
    public class HUAWEIRepeaterUpdateHandler : UpdateHandlerBase
    {
        /// <summary>How long the upload and the search after the restart may take.</summary>
        internal static TimeSpan StepTimeout = TimeSpan.FromMinutes(10);

        public HUAWEIRepeaterUpdateHandler(IFirmwareDescriptor device)
            : base(device)
        {
        }

        public override string Name
        {
            get { return "Repeater"; }
        }

        public override IFlashResult FlashFirmware<TConfig>(TConfig config, IDownloadResult download,
            Action<PreFlashProgress> preFlash, Action<FlashProgress> flash, Action<PostFlashProgress> postFlash)
        {
            RepeaterFlashConfig repeater = ConfigAs<RepeaterFlashConfig>(config);
            preFlash?.Invoke(PreFlashProgress.TransferStart);
            if (!IsDownloaded(download))
            {
                return new FlashResult(FlashResultCodes.UploadStationNotInitialized);
            }
            string file = download.FirmwarePath;
            if (Directory.Exists(file))
            {
                string[] files = Directory.GetFiles(file, "*", SearchOption.AllDirectories);
                if (files.Length == 0)
                {
                    return new FlashResult(FlashResultCodes.UploadStationNotInitialized);
                }
                file = files[0];
            }
            preFlash?.Invoke(PreFlashProgress.TransferFinish);

            flash?.Invoke(FlashProgress.FlashStart);
            flash?.Invoke(FlashProgress.Flashing);
            RepeaterUpgradeResult result = repeater.Upload(file, StepTimeout);
            if (result != RepeaterUpgradeResult.Success)
            {
                return new FlashResult(ToFlashResult(result));
            }
            flash?.Invoke(FlashProgress.FlashFinished);

            postFlash?.Invoke(PostFlashProgress.PostFlashStart);
            postFlash?.Invoke(PostFlashProgress.WaitTillDeviceVisible);
            result = repeater.CheckFinish(StepTimeout);
            if (result != RepeaterUpgradeResult.Success)
            {
                return new FlashResult(ToFlashResult(result));
            }
            postFlash?.Invoke(PostFlashProgress.PostFlashFinished);
            return new FlashResult(FlashResultCodes.SuccessOnline);
        }

        private static FlashResultCodes ToFlashResult(RepeaterUpgradeResult result)
        {
            switch (result)
            {
                case RepeaterUpgradeResult.DeviceNotExist: return FlashResultCodes.DeviceNotFound;
                case RepeaterUpgradeResult.DestinationHostNotReach: return FlashResultCodes.RepeaterNotFound;
                case RepeaterUpgradeResult.NetworkTimeout: return FlashResultCodes.SocketException;
                case RepeaterUpgradeResult.UploadFailed: return FlashResultCodes.UploadStationCouldntStartFlashProcess;
                case RepeaterUpgradeResult.UploadTimeouted: return FlashResultCodes.SocketException;
                case RepeaterUpgradeResult.RepeaterNotDetectedBySerial: return FlashResultCodes.AdapterNotDetectedBySerial;
                case RepeaterUpgradeResult.InvalidSerialNumber: return FlashResultCodes.InvalidSerialNumber;
                case RepeaterUpgradeResult.DeviceIsNotSPW100: return FlashResultCodes.DeviceNotFound;
                default: return FlashResultCodes.UnknownError;
            }
        }
    }
}
