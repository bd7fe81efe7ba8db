/*
 * Possible upgrade outcomes; numeric values follow member order, starting at zero.
 */
namespace MInfraIS2Agents.Helper
{
    public enum UpgradeResult
    {
        Success,
        Canceled,
        NetworkError,
        NetworkTimeout,
        NmkMismatch,
        MacMismatch,
        DakMismatch,
        VersionMismatch,
        UnknownError
    }
}
