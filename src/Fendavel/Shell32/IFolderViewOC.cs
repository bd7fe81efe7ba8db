/*
 * Declares a hidden COM dual interface with one call that hands it a folder view, which the
 * runtime marshals as an IDispatch pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[Guid("9BA05970-F6A8-11CF-A442-00A0C90A8F39")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
	public interface IFolderViewOC
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		void SetFolderView([MarshalAs(UnmanagedType.IDispatch)] [In] object pdisp);
	}
}
