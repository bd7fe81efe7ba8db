namespace UPnPAgentCore
  {
  internal sealed partial class EmbeddedResources
    {
    /// <summary>
    /// Stand-in for the hidden strings of the UPnP agent: decodes nothing, each id gives "#" + id.
    /// </summary>
    internal static string GetValue(int id)
      {
      return "#" + id;
      }
    }
  }
