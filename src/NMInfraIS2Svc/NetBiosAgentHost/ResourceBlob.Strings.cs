namespace NetBiosAgentHost
{
    internal sealed partial class ResourceBlob
    {
        /// <summary>
        /// Stand-in for the hidden strings (not decoded): "#" + id.
        /// </summary>
        internal static string GetString(int id)
        {
            return "#" + id;
        }
    }
}
