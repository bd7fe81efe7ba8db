/*
 * Reads one manifest resource of the executing assembly into the static ResourceBytes array when
 * the type is first used, passing the resource stream to StreamHelper.ReadAllBytes.
 */
namespace App.Discovery
{
  internal sealed partial class EmbeddedResources
  {
    internal static readonly byte[] ResourceBytes = null;
    static EmbeddedResources()
    {
      // Field initializers run before the static constructor, so this check sees null and the load
      // runs once per type initialization.
      if (ResourceBytes == null)
        {
          System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
          System.Reflection.Assembly ass = assembly;
          System.Reflection.Assembly assm = ass;
          System.Reflection.AssemblyName assemblyName = ass.GetName();
          string name = assemblyName.Name;
          string prefix = name;
          System.Reflection.AssemblyName otherAssemblyName = ass.GetName();
          string otherName = otherAssemblyName.Name;
          string suffix = otherName;
          // The resource name is the assembly's simple name written twice: an assembly named Demo
          // looks up the resource DemoDemo.
          string combined = prefix + suffix;
          string resourceName = combined;
          System.IO.Stream manifestResourceStream = assm.GetManifestResourceStream(resourceName);
          byte[] bytes = StreamHelper.ReadAllBytes(manifestResourceStream);
          EmbeddedResources.ResourceBytes = bytes;
        }

    }

    public EmbeddedResources()
    {
    }
  }


  internal sealed partial class StreamHelper
  {
    public StreamHelper()
    {
    }
  }
}
