namespace App.Infrastructure
{
    /// <summary>
    /// Stand-in for the hidden trace texts of the agent base classes: decodes nothing, each id
    /// gives "#" + id.
    /// </summary>
    internal static class ResourceBytes
    {
        internal static string bf(int id)
        {
            return "#" + id;
        }
    }
}
