using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

/// <summary>
/// FENLENOR.WANDevice.WANDSLConnectionManagement.GetWANConnectionServiceNumberOfEntriesResponse.
/// </summary>
namespace FENLENOR.WANDevice.WANDSLConnectionManagement
{
    /// <summary>
    /// arg_GetWANConnectionServiceNumberOfEntriesResponse 
    /// </summary>
    public sealed class GetWANConnectionServiceNumberOfEntriesResponse
      : IDisposable
    {
        /// <summary>
        /// NewWANConnectionServiceNumberOfEntries 
        /// </summary>
        [Category("NewPortMappingEntry")]
        [DefaultValue("")]
        public UInt32 NewWANConnectionServiceNumberOfEntries;

        /// <summary>
        /// FENLENOR.WANDevice.WANDSLConnectionManagement.GetWANConnectionServiceNumberOfEntriesResponse.GetWANConnectionServiceNumberOfEntriesResponse().
        /// </summary>
        public GetWANConnectionServiceNumberOfEntriesResponse()
          : base()
        {
        }

        /// <summary>
        /// FENLENOR.WANDevice.WANDSLConnectionManagement.GetWANConnectionServiceNumberOfEntriesResponse.Dispose(bool disposing).
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// FENLENOR.WANDevice.WANDSLConnectionManagement.GetWANConnectionServiceNumberOfEntriesResponse.Dispose().
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) does no work and the class declares no finalizer, so Dispose()
            // releases nothing and can be called any number of times without effect.
            Dispose(true);
            // This call does nothing for this sealed class, which has no finalizer.
            GC.SuppressFinalize(this);
        }
    }
}
