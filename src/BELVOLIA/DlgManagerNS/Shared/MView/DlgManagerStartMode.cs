/*
 * Lists the modes the dialog manager can start in: one per dialog, plus New at -1. The numbers are
 * explicit, and 17 to 22 are unused before DlgOM_om_exit_overlay at 23.
 */
namespace DlgManagerNS.Shared.MView
{
    public enum DlgManagerStartMode
    {
        New = -1,
        DlgErrorMessage = 0,
        DlgPassword = 1,
        DlgTemplate = 2,
        DlgCreatePathShare = 3,
        DlgCreateDeviceShare = 4,
        DlgSolveWlanProblems = 5,
        DlgSolveOwnSharesProblems = 6,
        DlgCreateOwnShare = 7,
        DlgEditNetworkDevice = 8,
        DlgDialConnection = 9,
        DlgHotSpotSettings = 10,
        DlgMessageRouterCnfWLAN = 11,
        DlgMiniNM = 12,
        DlgNotificationSystem = 13,
        DlgConnectionStatistics = 14,
        DlgRouterWiringSelector = 15,
        DlgRouterWiringImages = 16,
        DlgOM_om_exit_overlay = 23,
    }
}
