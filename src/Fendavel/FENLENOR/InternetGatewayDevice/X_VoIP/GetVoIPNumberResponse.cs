/*
 * Exposes one public string field, NewVoIPNumber, which is read and written directly without a
 * property, so nothing checks assigned values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetVoIPNumberResponse : IDisposable
	{
		[Category("X_VoIP"), DefaultValue("")]
		public string NewVoIPNumber;

		public GetVoIPNumberResponse()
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
