namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices
{
    /// <summary>
    /// Selects which detail view the devices settings card shows.
    /// </summary>
    enum Settings_General_Detail_CardState
    {
        ApplikationStart,
        BrowserStart
    }
}
