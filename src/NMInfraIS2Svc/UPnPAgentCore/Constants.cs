/*
 * Loads the assembly's manifest resource into a byte array once, in the static constructor, the
 * first time EmbeddedResources is used; GetValue lookups elsewhere read from this array.
 */
namespace UPnPAgentCore
  {
  /// <remarks>
  /// Holds the data embedded as manifest resource of this assembly.
  /// </remarks>
  internal sealed partial class EmbeddedResources
    {
    internal static readonly byte[] embeddedData;

    static EmbeddedResources()
      {
      if (embeddedData == null)
        {
        var tAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        // The resource name is the assembly's simple name written twice.
        var assemblystream = tAssembly.GetManifestResourceStream(
          tAssembly.GetName().Name + tAssembly.GetName().Name);

        embeddedData = StreamBytesReader.ReadStream(assemblystream);
        }
      }
    }

  internal sealed partial class StreamBytesReader
    {
    }
  }
