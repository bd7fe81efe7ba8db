using System.IO;
using System.Reflection;

namespace AgentSessions
{
	/// <summary>
	/// Loads an assembly embedded as a manifest resource named like the executing assembly.
	/// </summary>
	internal sealed class EmbeddedAssemblyLoader
	{
		private static readonly Assembly loadedAssembly;

		static EmbeddedAssemblyLoader()
		{
			// A static constructor runs once per type, so this guard only matters if the field was
			// already set.
			if (null != loadedAssembly)
				return;

			Assembly assembly = Assembly.GetExecutingAssembly();
			string name = assembly.GetName().Name;
			// Only a resource named exactly like the assembly is loaded; if none matches,
			// loadedAssembly stays null.
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				if (name == resourceName)
				{
					Stream stream = assembly.GetManifestResourceStream(name);
					byte[] data = Utilities.ReadStream(stream);
					// Loading from a byte array gives the assembly no file location.
					loadedAssembly = Assembly.Load(data);
					return;
				}
			}
		}
	}
}
