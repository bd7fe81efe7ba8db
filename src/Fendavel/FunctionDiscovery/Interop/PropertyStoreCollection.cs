using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FunctionDiscovery.Interop
{
    /// <summary>
    /// The property store collection coclass seen through its default interface
    /// IPropertyStoreCollection; new PropertyStoreCollection() creates PropertyStoreCollectionClass.
    /// </summary>
    [ComImport]
    [Guid("D14D9C30-12D2-42D8-BCE4-C60C2BB226FA")]
    [CoClass(typeof(PropertyStoreCollectionClass))]
    public interface PropertyStoreCollection : IPropertyStoreCollection
    {
    }
}
