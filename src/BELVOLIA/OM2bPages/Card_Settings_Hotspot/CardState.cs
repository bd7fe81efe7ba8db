namespace BELVOLIA.OM2bPages.Card_Settings_Hotspot
{
    /// <summary>
    /// Selects which view the hotspot settings card shows.
    /// </summary>
    public enum CardState
    {
        HotSpotalvoZo,
        HotSpotLandLine,
        HotSpotPass,
        HotSpotSwitchON,
        HotSpotSwitchOFF
    }
}
