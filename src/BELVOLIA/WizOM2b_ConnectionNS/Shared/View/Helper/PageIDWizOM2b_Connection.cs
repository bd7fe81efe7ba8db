/*
 * Wizard identifiers: negative values are navigation actions, zero is none, and positive values
 * identify views such as the pages.
 */
namespace WizOM2b_ConnectionNS.Shared.View.Helper
{
    public enum PageIDWizOM2b_Connection 
    {
        CloseWindow = -11,
        NavTopBack = -5,
        NavAbort = -6,
        NavFinish = -7,
        NavNext = -8,
        NavPrev = -9,
        NavCommit = -10,
        nothing = 0,
        NavigBottom = 4,
        WinMain = 5,
        PageWLAN_SSID = 6,
        PageWLAN_Password = 7,
    }
}
