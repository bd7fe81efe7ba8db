/*
 * Carries one public string field, NewVoIPProvider, which is set and read directly; it is null
 * until assigned, and Dispose releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetVoIPProviderResponse : IDisposable
	{
		[Category("X_VoIP"), DefaultValue("")]
		public string NewVoIPProvider;

		public GetVoIPProviderResponse()
		{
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
