/*
 * Holds a module-level integer and an entry point that only returns zero.
 */
using System.Runtime.CompilerServices;

namespace FENLENOR
{
internal sealed class Module
{
	[FixedAddressValueType]
	internal static int moduleValue;

	internal static int _tmain()
	{
		return 0;
	}
}
}
