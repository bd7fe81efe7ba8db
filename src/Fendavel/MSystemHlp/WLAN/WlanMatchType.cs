namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// How a visible network was matched to a stored WLAN profile.
    /// </summary>
    public enum WlanMatchType
    {
        None = 0,
        NoMatch = 1,
        NoProfileExists = 2,
        HotspotSSID = 3,
        UseBssidSsid = 4,
        UseProfileName = 5,
        UseMatching = 6,
        UseProfileSsid = 7
    }
}
