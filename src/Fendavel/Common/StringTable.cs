/*
 * Loads an embedded resource of the running assembly once per process and keeps its bytes in
 * ResourceBytes. The resource name is the assembly's simple name written twice.
 */
using System.IO;
using System.Reflection;

namespace Common
{
	internal sealed partial class StringTable
	{
		internal static readonly byte[] ResourceBytes;

		static StringTable()
		{
			if (ResourceBytes != null)
			{
				return;
			}
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + executingAssembly.GetName().Name);
			byte[] array = StreamHelper.av(manifestResourceStream);
			ResourceBytes = array;
		}
	}

	internal sealed partial class StreamHelper
	{
	}
}
