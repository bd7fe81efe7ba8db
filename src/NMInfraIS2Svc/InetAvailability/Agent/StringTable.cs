namespace InetAvailability.Agent
{
    /// <summary>
    /// Stand-in for the hidden texts of the internet availability agent (shared/PLAN.md, hidden
    /// strings): decodes nothing, each id gives "#" + id.
    /// </summary>
    internal static class StringTable
    {
        internal static string ff(int id)
        {
            return "#" + id;
        }
    }
}
