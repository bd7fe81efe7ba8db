namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_WLAN
{
    /// <summary>
    /// Selects which detail view the WLAN settings card shows; unknown is the fallback when no view
    /// matches.
    /// </summary>
    enum Settings_General_Detail_CardState
    {
        WLAN_Settings,
        WLAN_Share,
        unknown
    }
}
