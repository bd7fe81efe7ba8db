/*
 * Carries a PPP user name in a public string field with no accessor, so null or any text is stored
 * as given; Dispose forwards to Dispose(true) and then suppresses finalization.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection {
    public sealed class GetUserNameResponse : IDisposable {
		[Category("WANPPPConnection")]
		[DefaultValue("")]
		public string NewUserName;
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
