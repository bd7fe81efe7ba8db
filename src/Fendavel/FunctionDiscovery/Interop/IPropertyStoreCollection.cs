using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// A collection of property stores (functiondiscoveryapi.h).
    /// </summary>
    [ComImport]
    [Guid("D14D9C30-12D2-42D8-BCE4-C60C2BB226FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyStoreCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)] PropertyStore Get([MarshalAs(UnmanagedType.LPWStr)] [In] string pszInstanceIdentity, out uint pdwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)] PropertyStore Item([In] uint dwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In] [MarshalAs(UnmanagedType.Interface)] PropertyStore pIPropertyStore);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)] PropertyStore Remove([In] uint dwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In] uint dwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteAll();
    }
}
