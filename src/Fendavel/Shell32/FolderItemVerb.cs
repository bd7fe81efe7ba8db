/*
 * Declares a COM dual interface for a single verb, exposing its name, IDispatch references to its
 * application and parent, and a call that carries it out.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[Guid("08EC3E00-50B0-11CF-960C-0080C7F4EE85")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[DefaultMember("Name")]
	public interface FolderItemVerb
	{
		[DispId(1610743808)]
		object Application
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743808)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(1610743809)]
		object Parent
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743809)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// DispId 0 makes Name the default value for late-bound callers, which matches
		/// DefaultMember.
		/// </summary>
		[DispId(0)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// A failure HRESULT from the COM object surfaces as a managed exception, because the
		/// signature does not preserve it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		void DoIt();
	}
}
