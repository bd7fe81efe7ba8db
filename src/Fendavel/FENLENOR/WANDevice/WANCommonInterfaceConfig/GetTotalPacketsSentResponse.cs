/*
 * Carries one unsigned sent-packet count in the public field NewTotalPacketsSent, which is read
 * and written directly and starts at zero.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.WANDevice.WANCommonInterfaceConfig
{
	public sealed class GetTotalPacketsSentResponse : IDisposable
	{
		[Category("WANCommonInterfaceConfig"), DefaultValue("")]
		public uint NewTotalPacketsSent;

		public GetTotalPacketsSentResponse()
		{
		}

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Runs the empty hook, then suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
