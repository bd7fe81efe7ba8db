namespace InetAvailability.Agent
{
    /// <summary>
    /// Stand-in for the hidden texts of the internet availability agent: decodes nothing, each id
    /// gives "#" + id.
    /// </summary>
    internal static class StringTable
    {
        internal static string ff(int id)
        {
            return "#" + id;
        }
    }
}
