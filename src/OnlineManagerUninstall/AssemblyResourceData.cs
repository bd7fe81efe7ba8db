/*
 * Reads the bytes of one manifest resource of the executing assembly into AssemblyBytes when the
 * type first initializes, and turns string ids into text through GetString.
 */
using System;
using System.IO;
using System.Reflection;

namespace OnlineManager.Uninstall
{

  /// <exclude />
  internal class AssemblyResourceData
  {

    /// <summary>
    /// Stays null when no resource of that name exists, because ReadAllBytes returns null for a
    /// null stream.
    /// </summary>
    static internal readonly byte[] AssemblyBytes;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline"), global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String")]
    static AssemblyResourceData ()
    {
      if (AssemblyResourceData.AssemblyBytes != null)
        return;
      Assembly assembly;
      assembly = System.Reflection.Assembly.GetExecutingAssembly ();
      Stream manifestResourceStream;
      // The resource name is the assembly's simple name written twice, so for an assembly named
      // App the lookup is for AppApp.
      manifestResourceStream = assembly.GetManifestResourceStream (assembly.GetName ().Name + assembly.GetName ().Name);
      AssemblyResourceData.AssemblyBytes = StreamHelper.ReadAllBytes (manifestResourceStream);
    }

    #pragma warning disable 1591

    public AssemblyResourceData ()
    {
    }

    /// <summary>
    /// Stand-in for the hidden string table: decodes nothing and gives "#" and the id.
    /// </summary>
    internal static string GetString (int id)
    {
      // For id 2105 this yields #2105, and a negative id keeps its sign, as in #-3.
      return "#" + id;
    }
  }
}
