/*
 * Holds one string value exposed through NewTelephoneNetworkMode. The setter stores it as given,
 * the getter returns it, and Dispose releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetTelephoneNetworkModeResponse : IDisposable
	{
		/// <summary>
		/// Null until assigned, because DefaultValue("") is metadata and does not initialize the
		/// field.
		/// </summary>
		private string telephoneNetworkMode;

		public GetTelephoneNetworkModeResponse()
		{
		}

		[Category("X_VoIP"), DefaultValue("")]
		public string NewTelephoneNetworkMode
		{
			get
			{
				return this.telephoneNetworkMode;
			}
			set
			{
				this.telephoneNetworkMode = value;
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
