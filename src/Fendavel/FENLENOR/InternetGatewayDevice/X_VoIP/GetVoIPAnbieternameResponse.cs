/*
 * Holds one string, exposed as NewVoIPAnbietername, which the setter stores unchanged and the
 * getter returns; no validation or trimming is applied.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetVoIPAnbieternameResponse : IDisposable
	{
		/// <summary>
		/// Null until the setter is called.
		/// </summary>
		private string voipAnbietername;

		public GetVoIPAnbieternameResponse()
		{
		}

		[Category("X_VoIP"), DefaultValue("")]
		public string NewVoIPAnbietername
		{
			get
			{
				return this.voipAnbietername;
			}
			set
			{
				this.voipAnbietername = value;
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
