namespace BELVOLIA.Pages.PageShares
{
    /// <summary>
    /// Access rights of a share of the own PC
    /// </summary>
    public enum OwnPCShareRights
    {
        /// <summary>
        /// The nothing member comes first in both enums, so it is their default value, standing for
        /// no rights or no share type.
        /// </summary>
        nothing,
        R,
        RW
    }

    /// <summary>
    /// Type of a share of the own PC
    /// </summary>
    public enum OwnPCShareType
    {
        nothing,
        Disk,
        Print
    }
}
