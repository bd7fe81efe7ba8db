/*
 * Exposes the received-byte total as a public uint field rather than a property, so callers read
 * and write it directly; it starts at 0, and Dispose forwards to Dispose(true).
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.WANDevice.WANCommonInterfaceConfig {
    public sealed class GetTotalBytesReceivedResponse : IDisposable {
		[Category("WANCommonInterfaceConfig")]
		[DefaultValue("")]
		public uint NewTotalBytesreceived;
        private void _ClearStrings (  ) 
        {
        } 
        protected void Dispose ( [MarshalAs (UnmanagedType . U1)] bool disposing ) 
        {
      }
        public void Dispose (  ) 
        {
            Dispose ( true ) ; 
            GC . SuppressFinalize ( this ) ; 
        } 
}
}
