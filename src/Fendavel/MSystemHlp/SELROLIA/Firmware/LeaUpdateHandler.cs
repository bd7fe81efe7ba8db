using System;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Update handler of the powerline adapters: the service flashes the downloaded firmware
    /// (LeaFlashConfig) and reports its progress until the adapter is finished or fails.
    /// </summary>
    public class LeaUpdateHandler : UpdateHandlerBase
    {
        /// <summary>How long a step of the service may take without a report.</summary>
        internal static TimeSpan ProgressTimeout = TimeSpan.FromMinutes(5);

        public LeaUpdateHandler(IFirmwareDescriptor device)
            : base(device)
        {
        }

        public override string Name
        {
            get { return "LEA"; }
        }

        public override IFlashResult FlashFirmware<TConfig>(TConfig config, IDownloadResult download,
            Action<PreFlashProgress> preFlash, Action<FlashProgress> flash, Action<PostFlashProgress> postFlash)
        {
            LeaFlashConfig lea = ConfigAs<LeaFlashConfig>(config);
            preFlash?.Invoke(PreFlashProgress.STARTED);
            if (!IsDownloaded(download))
            {
                return new FlashResult(FlashResultCodes.NOT_FOUND);
            }
            preFlash?.Invoke(PreFlashProgress.END);

            flash?.Invoke(FlashProgress.ACTIVATION_IN_PROGRESS);
            lea.Start(download.FirmwarePath);
            flash?.Invoke(FlashProgress.ACTIVATION_SUCCESSFUL);
            while (true)
            {
                LEASpeedportFWUpgradeEventArgs e = lea.NextProgress(ProgressTimeout);
                if (e == null)
                {
                    return new FlashResult(FlashResultCodes.TIMEOUT);
                }
                if (e.Result != LEAUpgradeResult.Success && e.Result != LEAUpgradeResult.Pending)
                {
                    return new FlashResult(ToFlashResult(e.Result));
                }
                switch (e.Progress)
                {
                    case HomeplugUpgradeProgress.Uploading:
                        flash?.Invoke(FlashProgress.FLASH_IN_PROGRESS);
                        break;
                    case HomeplugUpgradeProgress.Flashing:
                        flash?.Invoke(FlashProgress.IP_FLASH_PROGRESSING);
                        break;
                    case HomeplugUpgradeProgress.Restarting:
                        flash?.Invoke(FlashProgress.POST_FLASH);
                        break;
                    case HomeplugUpgradeProgress.Finished:
                        flash?.Invoke(FlashProgress.END);
                        postFlash?.Invoke(PostFlashProgress.STARTED);
                        postFlash?.Invoke(PostFlashProgress.END);
                        return new FlashResult(FlashResultCodes.SUCCESS);
                }
            }
        }

        private static FlashResultCodes ToFlashResult(LEAUpgradeResult result)
        {
            switch (result)
            {
                case LEAUpgradeResult.AdapterNotFound: return FlashResultCodes.NOT_FOUND;
                case LEAUpgradeResult.ConnectionFailed: return FlashResultCodes.CONNECTION;
                case LEAUpgradeResult.Timeout: return FlashResultCodes.TIMEOUT;
                case LEAUpgradeResult.FirmwareRejected: return FlashResultCodes.FIRMWARE_VERSION;
                case LEAUpgradeResult.Busy: return FlashResultCodes.BUSY;
                case LEAUpgradeResult.Off: return FlashResultCodes.OFF;
                default: return FlashResultCodes.PROTOCOL;
            }
        }
    }
}
