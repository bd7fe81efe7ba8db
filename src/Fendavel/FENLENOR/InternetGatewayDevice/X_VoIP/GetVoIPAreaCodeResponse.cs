/*
 * Carries one area-code string in a get/set property with no validation; the value is null until
 * assigned, and Dispose forwards to Dispose(true) before suppressing finalization.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.X_VoIP {
    public sealed class GetVoIPAreaCodeResponse : IDisposable {
		private string mNewVoIPAreaCode;

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPAreaCode {
			// Returns whatever was last assigned, including null or an empty string, unchanged.
			get { return( mNewVoIPAreaCode ); }
			set { mNewVoIPAreaCode = value; }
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
