namespace ObmeRia.Model
{
    /// <summary>
    /// Result of starting the browser, with the dial-up that may come first.
    /// </summary>
    public enum BrowserStartCodes
    {
        success = 0,
        ImmediateBrowse,
        isDialingStarted,
        unkwnownResult,
        ErrorBrowserStart,
        LoginError,
        TimeOut,
        UserCancel,
        errorDialPrecondition,
        errorNoInetConnect,
        cancelImplRasCreate,
        Error
    }
}
