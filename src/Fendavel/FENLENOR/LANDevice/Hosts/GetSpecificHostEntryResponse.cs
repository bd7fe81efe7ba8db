/*
 * Holds the fields reported for one LAN host: IP address, address source, remaining lease time,
 * interface type, an active flag and the host name. Each property reads and writes its private
 * field directly, so values arrive and leave exactly as a caller supplied them, with no parsing or
 * validation. Dispose chains to Dispose(true) and then suppresses finalization.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.Hosts {
    public sealed class GetSpecificHostEntryResponse : IDisposable {
		private string mNewIPAddress;
		private string mNewAddressSource;
		/// <summary>
		/// Unsigned, so it cannot go below 0; it stays 0 until assigned, which reads the same as a
		/// reported remaining lease time of zero.
		/// </summary>
		private uint mNewLeaseTimeRemaining;
		private string mNewInterfaceType;
		private bool mNewActive;
		private string mNewHostName;

		[Category("Hosts")]
		[DefaultValue("")]
		public string NewIPAddress {
			get { return( mNewIPAddress ); }
			set { mNewIPAddress = value; }
		}
		[Category("Hosts")]
		[DefaultValue("")]
		public string NewAddressSource {
			get { return( mNewAddressSource ); }
			set { mNewAddressSource = value; }
		}
		[Category("Hosts")]
		[DefaultValue("")]
		public uint NewLeaseTimeRemaining {
			get { return( mNewLeaseTimeRemaining ); }
			set { mNewLeaseTimeRemaining = value; }
		}
		[Category("Hosts")]
		[DefaultValue("")]
		public string NewInterfaceType {
			get { return( mNewInterfaceType ); }
			set { mNewInterfaceType = value; }
		}
		[Category("Hosts")]
		[DefaultValue("")]
		public bool NewActive {
			get { return( mNewActive ); }
			set { mNewActive = value; }
		}
		[Category("Hosts")]
		[DefaultValue("")]
		public string NewHostName {
			get { return( mNewHostName ); }
			set { mNewHostName = value; }
		}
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
