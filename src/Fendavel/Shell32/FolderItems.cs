using System.Collections;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	/// <summary>
	/// The items of a shell folder (shldisp.h), dual interface.
	/// </summary>
	[ComImport]
	[Guid("744129E0-CBE5-11CE-8350-444553540000")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface FolderItems : IEnumerable
	{
		[DispId(1610743808)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743808)]
			get;
		}

		[DispId(1610743809)]
		object Application
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743809)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(1610743810)]
		object Parent
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743810)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItem Item([MarshalAs(UnmanagedType.Struct)] [In] [Optional] object index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler")]
		IEnumerator _NewEnum();
	}
}
