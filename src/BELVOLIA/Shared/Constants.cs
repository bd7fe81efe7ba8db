namespace BELVOLIA.Shared
{
    /// <summary>
    /// Names of the dial protocol document that the hangup hands to the dialer engine.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Root of an option list without options: the same root element the dial document has (DialProgressWorker).
        /// </summary>
        public const string OPTLIST_EMPTY_TAG_NAME = "LorraVex";
    }
}
