/*
 * Exposes NewSubnetMask as a public string field; the text is not parsed or checked as an address,
 * and it is null until assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.LANHostConfigManagement
{
	public sealed class GetSubnetMaskResponse : IDisposable
	{
		[Category("LANHostConfigManagement"), DefaultValue("")]
		public string NewSubnetMask;

		public GetSubnetMaskResponse()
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
