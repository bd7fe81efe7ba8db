namespace ArpAgents
{
    /// <summary>
    /// Stand-in for the hidden texts of the ARP agent: decodes nothing, each id gives "#" + id.
    /// </summary>
    internal static class EmbeddedResources
    {
        internal static string bh(int id)
        {
            return "#" + id;
        }
    }
}
