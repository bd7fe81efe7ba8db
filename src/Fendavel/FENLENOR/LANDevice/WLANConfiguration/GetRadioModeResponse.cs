/*
 * Keeps one boolean radio state behind a get/set property; it is false until set, so an unfilled
 * response looks the same as a disabled radio. Dispose forwards to Dispose(true) and suppresses
 * finalization.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.WLANConfiguration {
    public sealed class GetRadioModeResponse : IDisposable {
		private bool mNewRadioEnabled;

		[Category("WLANConfiguration")]
		[DefaultValue("")]
		public bool NewRadioEnabled {
			get { return( mNewRadioEnabled ); }
			set { mNewRadioEnabled = value; }
		}
        protected void Dispose ( [MarshalAs (UnmanagedType . U1)] bool disposing ) 
        {
      }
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
