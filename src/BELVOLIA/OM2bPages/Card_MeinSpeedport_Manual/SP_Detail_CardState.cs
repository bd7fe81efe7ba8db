namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual
{
    /// <summary>
    /// Selects which detail view the manual settings card shows; unknown is the fallback when no
    /// view matches.
    /// </summary>
    enum SP_Detail_CardState
    {
        Firmware ,
        Restart ,
        IPAddress , 
        Manual ,
        RouterPwd ,
        unknown 
    }
}
