namespace BELVOLIA
{
    /// <summary>
    /// Names the start checks look up.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Windows service name of the program's update service, whose state the start checks through WMI
        /// (a service that is not installed lets the start go on).
        /// </summary>
        public const string GetNMUpdateService = "NMUpdateSvc";
    }
}
