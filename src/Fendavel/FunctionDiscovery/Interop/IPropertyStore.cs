using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// A store of property values keyed by PROPERTYKEY (propsys.h); the values are PROPVARIANTs the caller provides.
    /// </summary>
    [ComImport]
    [Guid("886D8EEB-8CF2-4446-8D02-CDBA1DBDCF99")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyStore
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        _tagpropertykey GetAt([In] uint iProp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetValue([In] ref _tagpropertykey key, [Out] nint pv);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In] ref _tagpropertykey key, [In] nint propvar);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Commit();
    }
}
