/*
 * Declares a COM dual interface for a folder item, exposing its verb collection and a call that
 * invokes a verb, both implemented by the runtime over the COM object.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[DefaultMember("Name")]
	public interface FolderItem
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743823)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItemVerbs Verbs();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743824)]
		void InvokeVerb([MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vVerb);
	}
}
