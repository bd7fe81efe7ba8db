/*
 * Wraps one string value, NewVoIPDTMF, in a property with no checks, so any text, including null
 * or empty, is stored as given.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetVoIPDTMFResponse : IDisposable
	{
		private string voipDtmf;

		public GetVoIPDTMFResponse()
		{
		}

		[Category("X_VoIP"), DefaultValue("")]
		public string NewVoIPDTMF
		{
			get
			{
				return this.voipDtmf;
			}
			set
			{
				this.voipDtmf = value;
			}
		}

		/// <summary>
		/// Empty, because the class owns no resources.
		/// </summary>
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
