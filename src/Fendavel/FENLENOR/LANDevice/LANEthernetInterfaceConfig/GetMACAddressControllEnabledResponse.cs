using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

/// <summary>
/// FENLENOR.LANDevice.LANEthernetInterfaceConfig.GetMACAddressControllEnabledResponse.
/// </summary>
namespace FENLENOR.LANDevice.LANEthernetInterfaceConfig
{
    /// <summary>
    /// arg_GetMACAddressControllEnabledResponse 
    /// </summary>
    public sealed class GetMACAddressControllEnabledResponse
      : IDisposable
    {
        /// <summary>
        /// Starts false until the setter assigns it.
        /// </summary>
        private bool newMACAddressControllEnabled;

        /// <summary>
        /// FENLENOR.LANDevice.LANEthernetInterfaceConfig.GetMACAddressControllEnabledResponse.GetMACAddressControllEnabledResponse().
        /// </summary>
        public GetMACAddressControllEnabledResponse()
          : base()
        {
        }

        /// <summary>
        /// NewMACAddressControllEnabled 
        /// </summary>
        [Category("LANEthernetInterfaceConfig")]
        [DefaultValue("")]
        public bool NewMACAddressControllEnabled
        {
            // Marshals the value as a single byte when passed to native code.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return newMACAddressControllEnabled;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                newMACAddressControllEnabled = value;
            }
        }

        /// <summary>
        /// FENLENOR.LANDevice.LANEthernetInterfaceConfig.GetMACAddressControllEnabledResponse.Dispose(bool disposing).
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// FENLENOR.LANDevice.LANEthernetInterfaceConfig.GetMACAddressControllEnabledResponse.Dispose().
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) is empty and the class has no finalizer, so calling this releases
            // nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
