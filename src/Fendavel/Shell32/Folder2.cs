using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	/// <summary>
	/// Folder with its own item, offline status and synchronization (shldisp.h), dual interface.
	/// </summary>
	[ComImport]
	[Guid("F0D2D8EF-3890-11D2-BF8B-00C04FB93661")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[DefaultMember("Title")]
	public interface Folder2 : Folder
	{
		/// <summary>
		/// DispId 0 makes Title the default member, so late-bound reads of the object itself return
		/// this string.
		/// </summary>
		[DispId(0)]
		string Title
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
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

		[DispId(1610743811)]
		Folder ParentFolder
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743811)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItems Items();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItem ParseName([MarshalAs(UnmanagedType.BStr)] [In] string bName);

		/// <summary>
		/// vOptions is passed as a VARIANT; omitting it sends a missing value rather than zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		void NewFolder([MarshalAs(UnmanagedType.BStr)] [In] string bName, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vOptions);

		/// <summary>
		/// vItem is a VARIANT, so it can carry a path string or a FolderItem object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743815)]
		void MoveHere([MarshalAs(UnmanagedType.Struct)] [In] object vItem, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vOptions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743816)]
		void CopyHere([MarshalAs(UnmanagedType.Struct)] [In] object vItem, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object vOptions);

		/// <summary>
		/// iColumn selects a detail column; each column index maps to a different detail.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDetailsOf([MarshalAs(UnmanagedType.Struct)] [In] object vItem, [In] int iColumn);

		/// <summary>
		/// Self and the members after it use the 1610809344 id range, which sets them apart from
		/// the base Folder members.
		/// </summary>
		[DispId(1610809344)]
		FolderItem Self
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809344)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1610809345)]
		int OfflineStatus
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809345)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		void Synchronize();

		/// <summary>
		/// HaveToShowWebViewBarricade and ShowWebViewBarricade use small DispIds 1 and 2, unlike
		/// the rest of the interface.
		/// </summary>
	}
}
