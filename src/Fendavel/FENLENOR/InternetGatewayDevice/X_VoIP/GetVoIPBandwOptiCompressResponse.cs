/*
 * Wraps a single boolean compression flag in a get/set property that reads false until set;
 * Dispose calls Dispose(true) and then asks the garbage collector not to finalize the object.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.X_VoIP {
    public sealed class GetVoIPBandwOptiCompressResponse : IDisposable {
		private bool mNewVoIPBandwOptiCompress;

		[Category("X_VoIP")]
		[DefaultValue("")]
		public bool NewVoIPBandwOptiCompress {
			get { return( mNewVoIPBandwOptiCompress ); }
			set { mNewVoIPBandwOptiCompress = value; }
		}
        /// <summary>
        /// The disposing flag carries a one-byte marshaling attribute; Dispose() always passes true
        /// here.
        /// </summary>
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
