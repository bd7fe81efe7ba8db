namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Progress of a powerline adapter upgrade that the service reports.
    /// </summary>
    public enum HomeplugUpgradeProgress
    {
        Started = 0,
        Uploading = 1,
        Flashing = 2,
        Restarting = 3,
        Finished = 4
    }
}
