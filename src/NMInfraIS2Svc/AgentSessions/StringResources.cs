using System.IO;
using System.Reflection;

namespace AgentSessions
{
	/// <summary>
	/// Holds the string resource data of the assembly.
	/// </summary>
	internal sealed class StringResources
	{
		internal static readonly byte[] resourceBytes;

		static StringResources()
		{
			if (null == resourceBytes)
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The resource name is the assembly name written twice in a row, for example
				// "Agent" gives "AgentAgent".
				Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + assembly.GetName().Name);
				// The whole resource is read into memory once, when the type is first used.
				resourceBytes = Utilities.ReadStream(stream);
			}
		}

		/// <summary>
		/// Stand-in for the hidden strings (not decoded): "#" + id.
		/// </summary>
		internal static string GetString(int id)
		{
			return "#" + id;
		}
	}
}
