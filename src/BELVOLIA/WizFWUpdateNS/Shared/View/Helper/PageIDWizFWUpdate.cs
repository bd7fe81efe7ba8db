/*
 * Page and command IDs for the wizard. Negative values are navigation commands and zero means
 * none. Small positive values are the navigation bars and the main window, and 6 to 13 are the
 * result and info pages.
 */
namespace WizFWUpdateNS.Shared.View.Helper
{
	public enum PageIDWizFWUpdate
	{
    CloseWindow = -11,
    NavTopBack = -5,
    NavAbort = -6,
    NavFinish = -7,
    NavNext = -8,
    NavPrev = -9,
    NavCommit = -10,

    nothing = 0,
    NavigTop =  3,
    NavigBottom = 4,
    WinMain = 5,
          
    PageHomePlugDownloadError = 6,
    PageHomePlugInfo = 7,
    PageHomePlugSuccess = 8,
    PageHomePlugUpdateError = 9,
          
    PageRepeaterDownloadError = 10,
    PageRepeaterInfo = 11,
    PageRepeaterSuccess = 12,
    PageRepeaterUpdateError = 13,

	}
}
