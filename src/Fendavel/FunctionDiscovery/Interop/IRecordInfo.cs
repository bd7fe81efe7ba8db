using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// Describes a user-defined type (record) stored in a VARIANT or SAFEARRAY (oaidl.h).
    /// </summary>
    [ComImport]
    [Guid("0000002F-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRecordInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RecordInit([Out] nint pvNew);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RecordClear([In] nint pvExisting);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RecordCopy([In] nint pvExisting, [Out] nint pvNew);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGuid(out Guid pguid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetName([MarshalAs(UnmanagedType.BStr)] out string pbstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSize(out uint pcbSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTypeInfo([MarshalAs(UnmanagedType.Interface)] out object ppTypeInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetField([In] nint pvData, [In] [MarshalAs(UnmanagedType.LPWStr)] string szFieldName, [MarshalAs(UnmanagedType.Struct)] out object pvarField);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFieldNoCopy([In] nint pvData, [In] [MarshalAs(UnmanagedType.LPWStr)] string szFieldName, [MarshalAs(UnmanagedType.Struct)] out object pvarField, out nint ppvDataCArray);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PutField([In] uint wFlags, [In] [Out] nint pvData, [In] [MarshalAs(UnmanagedType.LPWStr)] string szFieldName, [In] [MarshalAs(UnmanagedType.Struct)] ref object pvarField);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PutFieldNoCopy([In] uint wFlags, [In] [Out] nint pvData, [In] [MarshalAs(UnmanagedType.LPWStr)] string szFieldName, [In] [MarshalAs(UnmanagedType.Struct)] ref object pvarField);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFieldNames([In] [Out] ref uint pcNames, [In] nint rgBstrNames);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig] int IsMatchingType([In] [MarshalAs(UnmanagedType.Interface)] IRecordInfo pRecordInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig] nint RecordCreate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RecordCreateCopy([In] nint pvSource, out nint ppvDest);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RecordDestroy([In] nint pvRecord);
    }
}
