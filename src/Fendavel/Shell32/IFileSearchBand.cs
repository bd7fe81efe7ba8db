/*
 * Declares a hidden COM dual interface for a search band with two calls: one gives the band focus
 * and one sets its search parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[Guid("2D91EEA1-9932-11D2-BE86-00A0C9A83DA1")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
	public interface IFileSearchBand
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void SetFocus();

		/// <summary>
		/// The ref parameters are marked In, so values go to the COM side by reference but changes
		/// it makes are not copied back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void SetSearchParameters([MarshalAs(UnmanagedType.BStr)] [In] ref string pbstrSearchID, [In] bool bNavToResults, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] ref object pvarScope, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] ref object pvarQueryFile);
	}
}
