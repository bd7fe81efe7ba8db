/*
 * Wraps a single ManualResetEvent in a public, mutable field.
 */
using System.Threading;

namespace DeviceInterop
{
	internal sealed class AllDoneHolder
	{
		public ManualResetEvent AllDone;
	}
}
