using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// The union of a VARDESC; tagVARDESC.varkind says which member applies.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 4)]
    public struct __MIDL_IOleAutomationTypes_0006
    {
        [FieldOffset(0)]
        public uint oInst;

        [FieldOffset(0)]
        public nint lpvarValue;
    }
}
