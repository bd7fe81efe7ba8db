using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// The Function Discovery property store coclass (CLSID E4796550-DF61-448B-9193-13FC1341B163) seen
    /// through its default interface IPropertyStore.
    /// </summary>
    [ComImport]
    [Guid("886D8EEB-8CF2-4446-8D02-CDBA1DBDCF99")]
    public interface PropertyStore : IPropertyStore
    {
    }
}
