/*
 * Exposes one public string field, NewUsableNumber, which callers write and read directly; Dispose
 * has no resources to release.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetUsableOutboundResponse : IDisposable
	{
		/// <summary>
		/// Null until assigned, because DefaultValue is descriptive metadata only.
		/// </summary>
		[Category("X_VoIP"), DefaultValue("")]
		public string NewUsableNumber;

		public GetUsableOutboundResponse()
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
