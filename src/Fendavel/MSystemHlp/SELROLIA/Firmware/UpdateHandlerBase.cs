using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// The download that all update handlers share: old files are deleted, the firmware is fetched over
    /// HTTP into the download folder and a zip archive is unpacked into the extract folder. Errors of the
    /// file system reach the caller; errors of the download end in the code of the step that failed.
    /// </summary>
    public abstract class UpdateHandlerBase : IUpdateHandler
    {
        protected UpdateHandlerBase(IFirmwareDescriptor device)
        {
            Device = device;
        }

        public IFirmwareDescriptor Device { get; private set; }

        public abstract string Name { get; }

        public abstract IFlashResult FlashFirmware<TConfig>(TConfig config, IDownloadResult download,
            Action<PreFlashProgress> preFlash, Action<FlashProgress> flash, Action<PostFlashProgress> postFlash);

        public IDownloadResult DownloadFirmware(DownloadConfig config, Firmware firmware,
            Action<PreDownloadProgress> preDownload, Action<DownloadProgress> download, Action<PostDownloadProgress> postDownload)
        {
            if (config == null || firmware == null)
            {
                return new Result(DownloadResultCode.NO_INTIZIALIZED, null);
            }
            preDownload?.Invoke(PreDownloadProgress.STARTED);
            preDownload?.Invoke(PreDownloadProgress.OLD_DATA_DELETION);
            Directory.CreateDirectory(config.DownloadDirectory);
            Directory.CreateDirectory(config.ExtractDirectory);
            foreach (string file in Directory.GetFiles(config.DownloadDirectory))
            {
                File.Delete(file);
            }
            foreach (string dir in Directory.GetDirectories(config.ExtractDirectory))
            {
                Directory.Delete(dir, true);
            }
            foreach (string file in Directory.GetFiles(config.ExtractDirectory))
            {
                File.Delete(file);
            }
            preDownload?.Invoke(PreDownloadProgress.END);

            download?.Invoke(DownloadProgress.STARTED);
            string fileName = !string.IsNullOrEmpty(firmware.FileName) ? firmware.FileName : Path.GetFileName(new Uri(firmware.Url).AbsolutePath);
            string localFile = Path.Combine(config.DownloadDirectory, fileName);
            DownloadResultCode code = Fetch(firmware.Url, localFile);
            if (code != DownloadResultCode.SUCCESS)
            {
                return new Result(code, null);
            }
            download?.Invoke(DownloadProgress.END);

            postDownload?.Invoke(PostDownloadProgress.STARTED);
            string firmwarePath = localFile;
            if (string.Equals(Path.GetExtension(localFile), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                postDownload?.Invoke(PostDownloadProgress.UNZIP_STARTED);
                try
                {
                    using (ZipArchive archive = new ZipArchive(File.OpenRead(localFile), ZipArchiveMode.Read))
                    {
                        string root = Path.GetFullPath(config.ExtractDirectory);
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                            if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(entry.Name))
                            {
                                continue;
                            }
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            using (Stream input = entry.Open())
                            using (Stream output = File.Create(target))
                            {
                                input.CopyTo(output);
                            }
                        }
                    }
                }
                catch (InvalidDataException)
                {
                    return new Result(DownloadResultCode.EXTRACT, null);
                }
                firmwarePath = config.ExtractDirectory;
                postDownload?.Invoke(PostDownloadProgress.UNZIP_END);
            }
            postDownload?.Invoke(PostDownloadProgress.END);
            return new Result(DownloadResultCode.SUCCESS, firmwarePath);
        }

        /// <summary>
        /// GET of the url into the file: OPEN when no request can be made, BEGIN when the server does not
        /// answer with the file, DATA when the transfer breaks, END when nothing arrived.
        /// </summary>
        private static DownloadResultCode Fetch(string url, string localFile)
        {
            HttpWebRequest request;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
            }
            catch (Exception ex) when (ex is UriFormatException || ex is NotSupportedException || ex is ArgumentNullException || ex is InvalidCastException)
            {
                return DownloadResultCode.OPEN;
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException)
            {
                return DownloadResultCode.BEGIN;
            }
            long length;
            using (response)
            {
                try
                {
                    using (Stream input = response.GetResponseStream())
                    using (Stream output = File.Create(localFile))
                    {
                        input.CopyTo(output);
                        length = output.Length;
                    }
                }
                catch (WebException)
                {
                    return DownloadResultCode.DATA;
                }
                catch (IOException) when (File.Exists(localFile))
                {
                    return DownloadResultCode.DATA;
                }
            }
            return length > 0 ? DownloadResultCode.SUCCESS : DownloadResultCode.END;
        }

        /// <summary>
        /// The config as the handler's type; ArgumentException for another kind of config.
        /// </summary>
        protected static T ConfigAs<T>(object config) where T : class
        {
            T typed = config as T;
            if (typed == null)
            {
                throw new ArgumentException("Flash configuration must be a " + typeof(T).Name, "config");
            }
            return typed;
        }

        protected static bool IsDownloaded(IDownloadResult download)
        {
            return download != null && download.ResultCode == DownloadResultCode.SUCCESS &&
                (File.Exists(download.FirmwarePath) || Directory.Exists(download.FirmwarePath));
        }

        protected sealed class Result : IDownloadResult
        {
            public Result(DownloadResultCode code, string firmwarePath)
            {
                ResultCode = code;
                FirmwarePath = firmwarePath;
            }

            public DownloadResultCode ResultCode { get; private set; }
            public string FirmwarePath { get; private set; }
        }

        protected sealed class FlashResult : IFlashResult
        {
            public FlashResult(FlashResultCodes code)
            {
                ResultCode = code;
            }

            public FlashResultCodes ResultCode { get; private set; }
        }
    }
}
