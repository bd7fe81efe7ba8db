using System;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Downloads the firmware of one kind of device and flashes it; each step reports its progress.
    /// The flash configuration is the one of the handler's device kind (LeaFlashConfig, RepeaterFlashConfig).
    /// </summary>
    public interface IUpdateHandler
    {
        /// <summary>Name of the handler's folder under the firmware directory.</summary>
        string Name { get; }

        IDownloadResult DownloadFirmware(DownloadConfig config, Firmware firmware,
            Action<PreDownloadProgress> preDownload, Action<DownloadProgress> download, Action<PostDownloadProgress> postDownload);

        IFlashResult FlashFirmware<TConfig>(TConfig config, IDownloadResult download,
            Action<PreFlashProgress> preFlash, Action<FlashProgress> flash, Action<PostFlashProgress> postFlash);
    }
}
