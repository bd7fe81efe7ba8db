namespace ObmeRia.MView
{
    /// <summary>
    /// State of the program's update check and update.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum ApplicationUpdateSessionState
    {
        None = 0,
        Off,
        NotAvailable,
        Check_Running,
        UpdateCheckError,
        Success,
        Pending_Manual,
        AutomaticUpdateRequired,
        Uninitialized = None,
        UpdateCheckRunning = Check_Running,
        UpdateCheckFinished = Success,
        UpdateCheckFinishedOk = Success,
        AutomaticUpdateCheckFinished = Success
    }
}
