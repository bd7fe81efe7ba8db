/*
 * Declares managed mirrors of COM and OLE Automation structures and enums, plus one creatable COM
 * class, so that property data can cross into native code with a fixed memory layout. Most structs
 * pair a 32-bit count with a raw nint pointer. The runtime never follows that pointer, so callers
 * read or write the elements themselves, for example with Marshal.PtrToStructure, and they own the
 * native memory. Some structs nest others inline: tagELEMDESC holds tagTYPEDESC and tagPARAMDESC,
 * and tagVARDESC holds tagELEMDESC. Fields typed as an interface, object or string make a struct
 * non-blittable, so the marshaler copies it rather than pinning it. PropertyStoreCollectionClass
 * creates the native collection, and its methods pass PropertyStore objects in and out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable

namespace FunctionDiscovery.Interop
{
    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _BYTE_SIZEDARR
    {
        /// <summary>
        /// Number of elements pData points to. With Pack = 4 the count sits at offset 0 and pData
        /// at offset 4 in both 32-bit and 64-bit processes, giving a struct of 8 or 12 bytes.
        /// </summary>
        public uint clSize;

        /// <summary>
        /// Raw address of clSize bytes. Because it is an nint, the garbage collector neither
        /// follows nor frees it, so whoever allocated the block must release it.
        /// </summary>
        [ComConversionLossAttribute()]
        public nint pData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _FLAGGED_WORD_BLOB
    {
        public uint fFlags;

        /// <summary>
        /// Same count-then-pointer shape as _BYTE_SIZEDARR, but fFlags in front moves the count to
        /// offset 4 and asData to offset 8.
        /// </summary>
        public uint clSize;

        [ComConversionLossAttribute()]
        public nint asData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _HYPER_SIZEDARR
    {
        /// <summary>
        /// The elements behind pData are 64-bit, so clSize of them span clSize * 8 bytes; for
        /// clSize = 3 that is 24 bytes.
        /// </summary>
        public uint clSize;

        [ComConversionLossAttribute()]
        public nint pData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 8)]
    public struct _LARGE_INTEGER
    {
        /// <summary>
        /// A single long carries the whole signed 64-bit value, and Pack = 8 lets it align on an
        /// 8-byte boundary when nested in another struct.
        /// </summary>
        public long QuadPart;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _LONG_SIZEDARR
    {
        /// <summary>
        /// clSize counts 32-bit elements, so the block behind pData spans clSize * 4 bytes.
        /// </summary>
        public uint clSize;

        [ComConversionLossAttribute()]
        public nint pData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _SHORT_SIZEDARR
    {
        /// <summary>
        /// clSize counts 16-bit elements, so clSize = 5 spans 10 bytes.
        /// </summary>
        public uint clSize;

        [ComConversionLossAttribute()]
        public nint pData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct _FILETIME
    {
        /// <summary>
        /// Low half of a 64-bit count of 100-nanosecond intervals since 1601 UTC. Combine the
        /// halves as ((ulong)dwHighDateTime &lt;&lt; 32) | dwLowDateTime, so high 1 and low 0 give
        /// 4294967296, a value DateTime.FromFileTimeUtc accepts once cast to long.
        /// </summary>
        public uint dwLowDateTime;

        public uint dwHighDateTime;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 8)]
    public struct _ULARGE_INTEGER
    {
        /// <summary>
        /// Unsigned counterpart of _LARGE_INTEGER. Values above long.MaxValue stay exact here but
        /// turn negative if cast to long.
        /// </summary>
        public ulong QuadPart;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct _tagpropertykey
    {
        /// <summary>
        /// Format ID naming a property set. Together with pid it identifies one property, and the
        /// struct takes 20 bytes with no padding.
        /// </summary>
        public Guid fmtid;

        public uint pid;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagELEMDESC
    {
        /// <summary>
        /// The element's type and its parameter details are both stored inline rather than behind
        /// pointers, so copying this struct copies both.
        /// </summary>
        public tagTYPEDESC tdesc;

        public tagPARAMDESC paramdesc;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagTYPEDESC
    {
        /// <summary>
        /// Union whose meaning depends on vt, so read vt before interpreting it.
        /// </summary>
        public __MIDL_IOleAutomationTypes_0005 DUMMYUNIONNAME;

        public ushort vt;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagTLIBATTR
    {
        /// <summary>
        /// The 16-byte Guid, lcid, the int-sized syskind and three ushorts total 30 bytes, which
        /// Pack = 4 rounds up to 32.
        /// </summary>
        public Guid guid;

        public uint lcid;

        public tagSYSKIND syskind;

        public ushort wMajorVerNum;

        public ushort wMinorVerNum;

        public ushort wLibFlags;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCABSTR
    {
        /// <summary>
        /// Counted-array pattern shared by every tagCA* struct below. cElems elements of the named
        /// element type start at pElems, a reader visits pElems + i * elementSize for i from 0 to
        /// cElems - 1, and nothing is read when cElems is 0.
        /// </summary>
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCABSTRBLOB
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCABOOL
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAC
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCACLIPDATA
    {
        /// <summary>
        /// Each element is a whole tagCLIPDATA, so the step between elements is that struct's size,
        /// not a pointer size.
        /// </summary>
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCACLSID
    {
        /// <summary>
        /// Elements are 16-byte GUIDs, so element i starts at pElems + i * 16.
        /// </summary>
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCACY
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCADATE
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCADBL
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAFILETIME
    {
        /// <summary>
        /// Elements are 8-byte _FILETIME values, so element i starts at pElems + i * 8.
        /// </summary>
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAFLT
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAH
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAI
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAL
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCALPSTR
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCALPWSTR
    {
        /// <summary>
        /// Elements are string pointers, so the step is IntPtr.Size, and each pointer must be read
        /// again to reach its characters.
        /// </summary>
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAPROPVARIANT
    {
        /// <summary>
        /// Elements are PROPVARIANTs, which can themselves hold counted arrays, so reading them may
        /// need to recurse.
        /// </summary>
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCASCODE
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAUB
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAUH
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAUI
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCAUL
    {
        public uint cElems;

        [ComConversionLossAttribute()]
        public nint pElems;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARRAY
    {
        /// <summary>
        /// cDims is the number of tagSAFEARRAYBOUND entries behind rgsabound. The element count is
        /// the product of their cElements, so bounds of 3 and 4 give 12 elements of cbElements
        /// bytes each.
        /// </summary>
        public ushort cDims;

        public ushort fFeatures;

        public uint cbElements;

        public uint cLocks;

        /// <summary>
        /// Inline union describing the element storage; its sfType selects which member of u is in
        /// use.
        /// </summary>
        public _wireSAFEARRAY_UNION uArrayStructs;

        [ComConversionLossAttribute()]
        public nint rgsabound;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagCLIPDATA
    {
        public uint cbSize;

        public int ulClipFmt;

        [ComConversionLossAttribute()]
        public nint pClipData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireBRECORD
    {
        public uint fFlags;

        public uint clSize;

        /// <summary>
        /// This interface field makes the struct non-blittable, so the marshaler must convert it
        /// and it cannot be pinned and handed to native code as raw memory.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.Interface)]
        public IRecordInfo pRecInfo;

        [ComConversionLossAttribute()]
        public nint pRecord;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARR_BSTR
    {
        public uint Size;

        [ComConversionLossAttribute()]
        public nint aBstr;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARR_UNKNOWN
    {
        public uint Size;

        [ComConversionLossAttribute()]
        public nint apUnknown;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARR_DISPATCH
    {
        public uint Size;

        [ComConversionLossAttribute()]
        public nint apDispatch;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARR_VARIANT
    {
        public uint Size;

        [ComConversionLossAttribute()]
        public nint aVariant;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARR_BRECORD
    {
        public uint Size;

        [ComConversionLossAttribute()]
        public nint aRecord;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct _wireSAFEARR_HAVEIID
    {
        public uint Size;

        [ComConversionLossAttribute()]
        public nint apUnknown;

        /// <summary>
        /// With Pack = 4 in a 64-bit process, apUnknown lands at offset 4 and iid at offset 12, for
        /// 28 bytes in all; in a 32-bit process iid sits at offset 8.
        /// </summary>
        public Guid iid;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagBSTRBLOB
    {
        public uint cbSize;

        [ComConversionLossAttribute()]
        public nint pData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagBLOB
    {
        /// <summary>
        /// cbSize is in bytes, unlike the element counts of the tagCA* structs, so Marshal.Copy of
        /// cbSize bytes from pBlobData reads the whole payload.
        /// </summary>
        public uint cbSize;

        [ComConversionLossAttribute()]
        public nint pBlobData;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagVersionedStream
    {
        public Guid guidVersion;

        /// <summary>
        /// The non-blittable rule from _wireBRECORD.pRecInfo applies here too, because of this
        /// interface field.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.Interface)]
        public IStream pStream;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct _wireSAFEARRAY_UNION
    {
        public uint sfType;

        public __MIDL_IOleAutomationTypes_0001 u;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagRemSNB
    {
        public uint ulCntStr;

        public uint ulCntChar;

        [ComConversionLossAttribute()]
        public nint rgString;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagARRAYDESC
    {
        public tagTYPEDESC tdescElem;

        /// <summary>
        /// cDims gives how many bounds follow at rgbounds; as a ushort it cannot exceed 65535.
        /// </summary>
        public ushort cDims;

        [ComConversionLossAttribute()]
        public nint rgbounds;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    [ComConversionLossAttribute()]
    public struct tagPARAMDESC
    {
        /// <summary>
        /// Raw address of a tagPARAMDESCEX; read it with Marshal.PtrToStructure only when it is
        /// nonzero.
        /// </summary>
        [ComConversionLossAttribute()]
        public nint pparamdescex;

        public ushort wParamFlags;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagSAFEARRAYBOUND
    {
        /// <summary>
        /// lLbound is signed, so a dimension covers indexes lLbound through lLbound + cElements -
        /// 1; lLbound = -1 with cElements = 3 covers -1, 0 and 1.
        /// </summary>
        public uint cElements;

        public int lLbound;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagIDLDESC
    {
        [ComAliasNameAttribute("FunctionDiscovery.Interop.ULONG_PTR")]
        public uint dwReserved;

        public ushort wIDLFlags;
    }

    /// <summary>
    /// The Guid is the class ID. new PropertyStoreCollectionClass() asks COM to create that class
    /// and throws a COMException if it is not registered. With ClassInterfaceType.None, callers
    /// reach the methods through the implemented interfaces.
    /// </summary>
    [ComImport()]
    [Guid("EDD36029-D753-4862-AA5B-5BCCAD2A4D29")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class PropertyStoreCollectionClass : PropertyStoreCollection, IPropertyStoreCollection
    {

        // Methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern uint GetCount();

        /// <summary>
        /// Returns a store for the identity string, which is passed as a null-terminated UTF-16
        /// copy, and reports a position through pdwIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern PropertyStore Get([MarshalAs(UnmanagedType.LPWStr)] [InAttribute()] string pszInstanceIdentity, out uint pdwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern PropertyStore Item([In()] uint dwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern void Add([In()] [MarshalAs(UnmanagedType.Interface)] PropertyStore pIPropertyStore);

        /// <summary>
        /// Unlike Delete at the same index, this returns a PropertyStore to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern PropertyStore Remove([In()] uint dwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern void Delete([In()] uint dwIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern void DeleteAll();
    }

    // Enums
    public enum tagVARKIND
    {
        /// <summary>
        /// Enum values cross to native code as their int value, so renumbering any member changes
        /// what native code reads.
        /// </summary>
        VAR_PERINSTANCE = 0,
        VAR_STATIC = 1,
        VAR_CONST = 2,
        VAR_DISPATCH = 3,
    }

    // Enums
    public enum tagFUNCKIND
    {
        FUNC_VIRTUAL = 0,
        FUNC_PUREVIRTUAL = 1,
        FUNC_NONVIRTUAL = 2,
        FUNC_STATIC = 3,
        FUNC_DISPATCH = 4,
    }

    // Enums
    public enum tagINVOKEKIND
    {
        /// <summary>
        /// Members are distinct bits, so they can be OR-ed: INVOKE_PROPERTYGET | INVOKE_PROPERTYPUT
        /// = 6, and each bit can be tested back out.
        /// </summary>
        INVOKE_FUNC = 1,
        INVOKE_PROPERTYGET = 2,
        INVOKE_PROPERTYPUT = 4,
        INVOKE_PROPERTYPUTREF = 8,
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
    public struct tagVARDESC
    {
        public int memid;

        /// <summary>
        /// Marshaled as a pointer to a UTF-16 string, which makes this struct non-blittable.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.LPWStr)]
        public string lpstrSchema;

        /// <summary>
        /// Union interpreted according to varkind, so read varkind first.
        /// </summary>
        public __MIDL_IOleAutomationTypes_0006 DUMMYUNIONNAME;

        public tagELEMDESC elemdescVar;

        public ushort wVarFlags;

        public tagVARKIND varkind;
    }

    // StructLayout attributes
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 8)]
    public struct tagPARAMDESCEX
    {
        public uint cBytes;

        /// <summary>
        /// UnmanagedType.Struct on an object field marshals it as a native VARIANT. Pack = 8 lets
        /// that VARIANT align at offset 8 after cBytes rather than at offset 4.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.Struct)]
        public object varDefaultValue;
    }

    // Enums
    public enum tagSystemVisibilityFlags
    {
        SVF_SYSTEM = 0,
        SVF_USER = 1,
    }

    // Enums
    public enum tagSYSKIND
    {
        SYS_WIN16 = 0,
        SYS_WIN32 = 1,
        SYS_MAC = 2,
        /// <summary>
        /// tagTLIBATTR.syskind carries one of these values, telling which platform a type library
        /// describes.
        /// </summary>
        SYS_WIN64 = 3,
    }

    // Enums
    public enum tagQueryUpdateAction
    {
        QUA_ADD = 0,
        QUA_REMOVE = 1,
        QUA_CHANGE = 2,
    }

    // Enums
    public enum tagPropertyConstraint
    {
        /// <summary>
        /// Sequential values from 0 to 9 that are matched exactly, not combined as flags:
        /// QC_NOTEQUAL | QC_LESSTHAN = 3 would read as QC_LESSTHANOREQUAL.
        /// </summary>
        QC_EQUALS = 0,
        QC_NOTEQUAL = 1,
        QC_LESSTHAN = 2,
        QC_LESSTHANOREQUAL = 3,
        QC_GREATERTHAN = 4,
        QC_GREATERTHANOREQUAL = 5,
        QC_STARTSWITH = 6,
        QC_EXISTS = 7,
        QC_DOESNOTEXIST = 8,
        QC_CONTAINS = 9,
    }
}
