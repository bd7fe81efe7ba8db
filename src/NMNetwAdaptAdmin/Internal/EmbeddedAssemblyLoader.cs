using System.IO;
using System.Reflection;

namespace NMNetwAdaptAdmin.Internal
{
	/// <summary>
	/// Holds an assembly stored as a manifest resource named exactly like the executing assembly.
	/// It is loaded once, the first time this type is touched.
	/// </summary>
	internal class EmbeddedAssemblyLoader
	{
		private static readonly Assembly embeddedAssembly;

		static EmbeddedAssemblyLoader()
		{
			if (EmbeddedAssemblyLoader.embeddedAssembly == null)
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				string name = executingAssembly.GetName().Name;
				string[] manifestResourceNames = executingAssembly.GetManifestResourceNames();
				checked
				{
					for (int i = 0; i < manifestResourceNames.Length; i++)
					{
						string resourceName = manifestResourceNames[i];
						// Only an exact, case-sensitive name match loads the resource. If none
						// matches, the field stays null.
						if (name == resourceName)
						{
							Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(name);
							byte[] rawAssembly = StreamHelper.ReadAll(manifestResourceStream);
							EmbeddedAssemblyLoader.embeddedAssembly = Assembly.Load(rawAssembly);
							break;
						}
					}
				}
			}
		}
	}
}
