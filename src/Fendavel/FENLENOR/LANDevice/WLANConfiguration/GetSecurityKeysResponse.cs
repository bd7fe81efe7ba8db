/*
 * Holds six strings, four indexed WEP keys, a pre-shared key and a passphrase, each behind its own
 * plain property. Setters store values exactly as given, with no length, format or consistency
 * checks between them, and any key left unset stays null. Dispose does nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.WLANConfiguration
{
	public sealed class GetSecurityKeysResponse : IDisposable
	{
		/// <summary>
		/// Indexes 0 to 3 map one-to-one to NewWEPKey0 through NewWEPKey3.
		/// </summary>
		private string wepKey0;

		private string wepKey1;

		private string wepKey2;

		private string wepKey3;

		private string preSharedKey;

		private string keyPassphrase;

		public GetSecurityKeysResponse()
		{
		}

		[Category("WANPPPConnection"), DefaultValue("")]
		public string NewWEPKey0
		{
			get
			{
				return this.wepKey0;
			}
			set
			{
				this.wepKey0 = value;
			}
		}

		[Category("WANPPPConnection"), DefaultValue("")]
		public string NewWEPKey1
		{
			get
			{
				return this.wepKey1;
			}
			set
			{
				this.wepKey1 = value;
			}
		}

		[Category("WANPPPConnection"), DefaultValue("")]
		public string NewWEPKey2
		{
			get
			{
				return this.wepKey2;
			}
			set
			{
				this.wepKey2 = value;
			}
		}

		[Category("WANPPPConnection"), DefaultValue("")]
		public string NewWEPKey3
		{
			get
			{
				return this.wepKey3;
			}
			set
			{
				this.wepKey3 = value;
			}
		}

		/// <summary>
		/// Independent of the WEP keys; setting it leaves them unchanged.
		/// </summary>
		[Category("WANPPPConnection"), DefaultValue("")]
		public string NewPreSharedKey
		{
			get
			{
				return this.preSharedKey;
			}
			set
			{
				this.preSharedKey = value;
			}
		}

		[Category("WANPPPConnection"), DefaultValue("")]
		public string NewKeyPassphrase
		{
			get
			{
				return this.keyPassphrase;
			}
			set
			{
				this.keyPassphrase = value;
			}
		}

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
