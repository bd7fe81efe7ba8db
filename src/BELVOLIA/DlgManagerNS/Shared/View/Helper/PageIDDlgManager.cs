/*
 * Identifies pages and navigation actions. Negative values name navigation commands and window
 * closing, 0 is nothing, and positive values name layout parts, the main window and the dialog
 * pages.
 */
namespace DlgManagerNS.Shared.View.Helper
{
    public enum PageIDDlgManager
    {
        CloseWindow = -11,
        NavTopBack = -5,
        NavAbort = -6,
        NavFinish = -7,
        NavNext = -8,
        NavPrev = -9,
        NavCommit = -10,
        nothing = 0,
        NavigTop = 1,
        NavigBottom = 2,
        WinMain = 3,
        /// <summary>
        /// From PageDlgErrorMessage through PageDlgNotificationSystem, each page number is the
        /// matching DlgManagerStartMode value plus 4 (for example, DlgPassword 1 maps to
        /// PageDlgPassword 5). The later entries use offsets of 6 and 5 instead.
        /// </summary>
        PageDlgErrorMessage = 4,
        PageDlgPassword = 5,
        PageDlgTemplate = 6,
        PageDlgCreatePathShare = 7,
        PageDlgCreateDeviceShare = 8,
        PageDlgSolveWlanProblems = 9,
        PageDlgSolveOwnSharesProblems = 10,
        PageDlgCreateOwnShare = 11,
        PageDlgEditNetworkDevice = 12,
        PageDlgDialConnection = 13,
        PageDlgHotSpotSettings = 14,
        PageDlgMessageRouterCnfWLAN = 15,
        PageDlgMiniNM = 16,
        PageDlgNotificationSystem = 17,
        PageDlgMiniNMSettings = 18,
        PageDlgMiniNMOffline = 19,
        PageDlgConnectionStatistics = 20,
        PageDlgRouterWiringSelector = 21,
        PageDlgRouterWiringImages = 22,
        PageDlgOM_om_exit_overlay = 28,
    }
}
