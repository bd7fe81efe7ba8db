using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// The union of a TYPEDESC; tagTYPEDESC.vt says which member applies.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 4)]
    public struct __MIDL_IOleAutomationTypes_0005
    {
        [FieldOffset(0)]
        public nint lptdesc;

        [FieldOffset(0)]
        public nint lpadesc;

        [FieldOffset(0)]
        public uint hreftype;
    }
}
