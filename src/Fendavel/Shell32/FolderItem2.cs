/*
 * Extends FolderItem with a verb call that takes arguments and a lookup of a property by name.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[Guid("EDC817AA-92B8-11D1-B075-00C04FC33AA5")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[DefaultMember("Name")]
	public interface FolderItem2 : FolderItem
	{
		/// <summary>
		/// Verbs and InvokeVerb are declared again because a ComImport interface's vtable comes
		/// only from its own declarations, in order. They keep the base DispIds and must stay ahead
		/// of the new members.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743823)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItemVerbs Verbs();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743824)]
		void InvokeVerb([MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vVerb);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		void InvokeVerbEx([MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vVerb, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vArgs);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ExtendedProperty([MarshalAs(UnmanagedType.BStr)] [In] string bstrPropName);
	}
}
