namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>The automatic update setting of Windows (AUOptions: 1 off, 2 notify, 3 download, 4 install automatically).</summary>
    public class WinAutoUpdateSettings
    {
        public int AUOptions;
    }
}
