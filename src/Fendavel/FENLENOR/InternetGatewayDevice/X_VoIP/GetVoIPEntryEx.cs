/*
 * Collects the settings of one VoIP entry: provider, number, user name, e-mail, registrar host and
 * port, STUN server, area code with its enable flag, VAD flag, DTMF string, compression flag and a
 * provider name. Every accessor stores and returns the value exactly as given, so any consistency
 * between fields is left to the caller. Reference fields start as null, the port at 0 and the
 * flags at false until something assigns them.
 */
using System ;
using System.Xml.Schema;
using System.Data.SqlTypes ;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.X_VoIP {
    public sealed class GetVoIPEntryEx : IDisposable {
		private string mNewVoIPProvider;
		private string mNewVoIPNumber;
		private string mNewVoIPUsername;
		private string mNewEmailAddress;
		private string mNewVoIPRegistrar;
		/// <summary>
		/// Being a uint, the port cannot be negative but can hold values up to 4294967295, above
		/// the 65535 a TCP or UDP port can use; no bound is checked, so callers must keep it in
		/// range themselves.
		/// </summary>
		private uint mNewVoIPRegistrarPort;
		private string mNewVoIPSTUNServer;
		private string mNewAreaCode;
		/// <summary>
		/// Stored independently of mNewAreaCode: setting one does not change the other, so the flag
		/// can be true while the area code is still null.
		/// </summary>
		private bool mNewVoIPEnableAreaCode;
		private bool mNewVoIPVAD;
		private string mNewDTMF;
		private bool mNewVoIPBandwOptiCompress;
		private string mNewVoIPAnbietername;

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPProvider {
			get { return( mNewVoIPProvider ); }
			set { mNewVoIPProvider = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPNumber {
			get { return( mNewVoIPNumber ); }
			set { mNewVoIPNumber = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPUsername {
			get { return( mNewVoIPUsername ); }
			set { mNewVoIPUsername = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewEmailAddress {
			get { return( mNewEmailAddress ); }
			set { mNewEmailAddress = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPRegistrar {
			get { return( mNewVoIPRegistrar ); }
			set { mNewVoIPRegistrar = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPRegistrarPort {
			get { return( mNewVoIPRegistrarPort ); }
			set { mNewVoIPRegistrarPort = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPSTUNServer {
			get { return( mNewVoIPSTUNServer ); }
			set { mNewVoIPSTUNServer = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewAreaCode {
			get { return( mNewAreaCode ); }
			set { mNewAreaCode = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public bool NewVoIPEnableAreaCode {
			get { return( mNewVoIPEnableAreaCode ); }
			set { mNewVoIPEnableAreaCode = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public bool NewVoIPVAD {
			get { return( mNewVoIPVAD ); }
			set { mNewVoIPVAD = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewDTMF {
			get { return( mNewDTMF ); }
			set { mNewDTMF = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public bool NewVoIPBandwOptiCompress {
			get { return( mNewVoIPBandwOptiCompress ); }
			set { mNewVoIPBandwOptiCompress = value; }
		}
		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPAnbietername {
			get { return( mNewVoIPAnbietername ); }
			set { mNewVoIPAnbietername = value; }
		}
        private void _ClearStrings (  ) 
        {
        } 
        protected void Dispose ( [MarshalAs (UnmanagedType . U1)] bool disposing ) 
        {
      }
        /// <summary>
        /// Calls the bool overload with true and then asks the garbage collector not to finalize
        /// this object; calling it a second time simply repeats the same two steps.
        /// </summary>
        public void Dispose (  ) 
        {
            Dispose ( true ) ; 
            GC . SuppressFinalize ( this ) ; 
        } 
}
}
