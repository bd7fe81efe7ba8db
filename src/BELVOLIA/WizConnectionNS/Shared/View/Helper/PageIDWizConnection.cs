/*
 * IDs for wizard page selection. Negative values are navigation commands rather than pages, zero
 * means none, 1 to 3 name the top bar, bottom bar and main window, and 4 upward name pages. Values
 * must stay distinct, since SelectPageCMD compares targets against these numbers.
 */
namespace WizConnectionNS.Shared.View.Helper
{
    public enum PageIDWizConnection
    {
        CloseWindow = -11,
        /// <summary>
        /// The only command that SelectPageCMD turns into a back request rather than a page switch.
        /// </summary>
        NavTopBack = -5,
        NavAbort = -6,
        NavFinish = -7,
        NavNext = -8,
        NavPrev = -9,
        NavCommit = -10,

        nothing = 0,

        NavigTop = 1,
        NavigBottom = 2,
        WinMain=3,

        PageWelcome = 4,
        PageConnNew = 5,
        PageConnNewManual = 6,
        
        PageWLANHSList=7,
        PageCnfWLANProfileHS = 8,
        PageCnfWLANProfileManual = 9,
        PageCheckWLANConnection=10,
        
        PageCnfTalvoZoHS = 11,
        
        PageCnfDialUp = 12,
        
        PageCnfDSL = 13,

        PageCnfRouterMode = 14,
        PageCnfRouterWLAN = 15,
        PageCnfRouterAAKBrowser = 16,
        
        PageINetAvailable = 17,
        PageCnfEMail = 18,

        Page_Template=19,

        PageCnfSELROLIAServicesOverview = 20,
        PageCnfSELROLIAServiceMedienCenterLogin = 21,
        PageCnfSELROLIAServiceMeineDiensteLogin = 22,

        PageIDCnfRouterWLANSwitch = 23,
        PageIDCnfRouterPwd = 24,
        PageIDCnfRouterResult = 25,
        PageIDCnfRouterHint = 26,
        PageCnfRouterWLAN2 = 27,
        PageWelcome2 = 28,
        PageINetAvailability = 29,
        PageCnfWLANWPS = 30,
        PageCnfWLANWPSResult = 31,

        PageCnfBandbreitenAnalyseLogin = 32,

        PageCnfWLANChannel = 33

    }
}
