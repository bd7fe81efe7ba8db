/*
 * Carries one unsigned received-packet count in the public field NewTotalPacketsReceived; it
 * starts at zero and spans 0 to 4294967295.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.WANDevice.WANCommonInterfaceConfig
{
	public sealed class GetTotalPacketsReceivedResponse : IDisposable
	{
		[Category("WANCommonInterfaceConfig"), DefaultValue("")]
		public uint NewTotalPacketsReceived;

		public GetTotalPacketsReceivedResponse()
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
