namespace AgentClients
{
    /// <summary>
    /// Stand-in for the hidden texts of the agent clients: decodes nothing, each id gives "#" + id.
    /// </summary>
    internal static class StringTable
    {
        internal static string da(int id)
        {
            return "#" + id;
        }

        internal static string Get(int id)
        {
            return "#" + id;
        }
    }
}
