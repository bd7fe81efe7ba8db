namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Where a handler puts the downloaded firmware and what it unpacks from it.
    /// </summary>
    public class DownloadConfig
    {
        public DownloadConfig(string downloadDirectory, string extractDirectory)
        {
            DownloadDirectory = downloadDirectory;
            ExtractDirectory = extractDirectory;
        }

        public string DownloadDirectory { get; private set; }
        public string ExtractDirectory { get; private set; }
    }
}
