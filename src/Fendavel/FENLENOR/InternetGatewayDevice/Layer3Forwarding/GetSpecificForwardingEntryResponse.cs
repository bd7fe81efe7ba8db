/*
 * Holds the values returned for one forwarding entry: gateway address, interface, type, metric,
 * status and an enable flag. Each value sits behind a get/set property over a private field with
 * no checks, so callers fill and read the properties in any order and nothing is validated or
 * converted. Dispose runs the Dispose(bool) overload with true and then tells the garbage
 * collector to skip finalization for the instance.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.Layer3Forwarding {
    public sealed class GetSpecificForwardingEntryResponse : IDisposable {
		private string mNewGatewayIPAddress;
		private string mNewInterface;
		private string mNewType;
		/// <summary>
		/// Holds any int, negative values included, and stays 0 until set; no range is enforced.
		/// </summary>
		private int mNewForwardMetric;
		private string mNewStatus;
		private bool mNewEnable;

		[Category("Layer3Forwarding")]
		[DefaultValue("")]
		public string NewGatewayIPAddress {
			get { return( mNewGatewayIPAddress ); }
			set { mNewGatewayIPAddress = value; }
		}
		[Category("Layer3Forwarding")]
		[DefaultValue("")]
		public string NewInterface {
			get { return( mNewInterface ); }
			set { mNewInterface = value; }
		}
		[Category("Layer3Forwarding")]
		[DefaultValue("")]
		public string NewType {
			get { return( mNewType ); }
			set { mNewType = value; }
		}
		[Category("Layer3Forwarding")]
		[DefaultValue("")]
		public int NewForwardMetric {
			get { return( mNewForwardMetric ); }
			set { mNewForwardMetric = value; }
		}
		[Category("Layer3Forwarding")]
		[DefaultValue("")]
		public string NewStatus {
			get { return( mNewStatus ); }
			set { mNewStatus = value; }
		}
		[Category("Layer3Forwarding")]
		[DefaultValue("")]
		public bool NewEnable {
			get { return( mNewEnable ); }
			set { mNewEnable = value; }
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
