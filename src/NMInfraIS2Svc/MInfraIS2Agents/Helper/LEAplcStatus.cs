/*
 * Four named device states; values follow declaration order from zero.
 */
namespace MInfraIS2Agents.Helper
{
    public enum LEAPlcStatus
    {
        UnreachableDevice,
        LocalDevice,
        RemoteDevice,
        Bootloader
    }
}
