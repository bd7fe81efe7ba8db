namespace Fendavel.RtrAgent
{
    /// <summary>
    /// Whether a TR-064 action must go over HTTPS (the secure port the router reports).
    /// </summary>
    enum SecureMode
    {
        HTTPS_NEEDED,
        NO_HTTPS_NEEDED,
    }
}
