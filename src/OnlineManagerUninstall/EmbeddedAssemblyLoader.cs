/*
 * When the type first initializes, it searches the executing assembly's manifest resources for one
 * whose name equals the assembly's simple name. It reads that resource with
 * StreamHelper.ReadAllBytes and loads the bytes as an assembly into embeddedAssembly. If no
 * resource has that name, the field stays null.
 */
using System.IO;
using System.Reflection;
using System.Resources;

namespace OnlineManager.Uninstall
{
  /// <exclude />
  internal class EmbeddedAssemblyLoader
  {

    private static readonly global::System.Reflection.Assembly embeddedAssembly;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline"), global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static EmbeddedAssemblyLoader ()
    {
      if (EmbeddedAssemblyLoader.embeddedAssembly != null)
        return;
      Assembly assembly;
      string name;
      assembly = System.Reflection.Assembly.GetExecutingAssembly ();
      name = assembly.GetName ().Name;
      string[] manifestResourceNames;
      manifestResourceNames = assembly.GetManifestResourceNames ();
      int i;
      for (i = 0; i < manifestResourceNames.Length; ++i)
      {
        string @string;
        @string = manifestResourceNames[i];
        // The comparison is ordinal and case-sensitive, so a resource named app does not match an
        // assembly named App.
        if (!(name == @string))
          continue;
        Stream manifestResourceStream;
        manifestResourceStream = assembly.GetManifestResourceStream (name);
        byte[] bStream;
        bStream = StreamHelper.ReadAllBytes (manifestResourceStream);
        // Loading from a byte array gives an assembly with no file location, and the static field
        // keeps it for the rest of the application domain.
        EmbeddedAssemblyLoader.embeddedAssembly = global::System.Reflection.Assembly.Load (bStream);
        return;
      }
    }
    #pragma warning disable 1591

    public EmbeddedAssemblyLoader ()
    {
    }

  }

}
