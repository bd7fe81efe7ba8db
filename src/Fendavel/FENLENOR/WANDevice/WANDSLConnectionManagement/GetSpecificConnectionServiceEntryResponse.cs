/*
 * Pairs a WAN connection device string with a name for one connection service entry, each behind a
 * get/set property over a private field with no validation; both stay null until assigned.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.WANDevice.WANDSLConnectionManagement {
    public sealed class GetSpecificConnectionServiceEntryResponse : IDisposable {
		private string mNewWANConnectionDevice;
		private string mNewName;

		[Category("WANDSLConnectionManagement")]
		[DefaultValue("")]
		public string NewWANConnectionDevice {
			get { return( mNewWANConnectionDevice ); }
			set { mNewWANConnectionDevice = value; }
		}
		[Category("WANDSLConnectionManagement")]
		[DefaultValue("")]
		public string NewName {
			get { return( mNewName ); }
			set { mNewName = value; }
		}
        protected void Dispose ( [MarshalAs (UnmanagedType . U1)] bool disposing ) 
        {
      }
        /// <summary>
        /// Runs Dispose(true) first and then suppresses finalization, the same two steps used by
        /// the other response types.
        /// </summary>
        public void Dispose (  ) 
        {
            Dispose ( true ) ; 
            GC . SuppressFinalize ( this ) ; 
        } 
        private void _ClearStrings (  ) 
        {
        } 
}
}
