/*
 * Exposes NewTotalAssociations as a public uint field that is read and written directly; it starts
 * at zero and cannot hold a negative count.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.WLANConfiguration
{
	public sealed class GetTotalAssociationsResponse : IDisposable
	{
		[Category("NewPortMappingEntry"), DefaultValue("")]
		public uint NewTotalAssociations;

		public GetTotalAssociationsResponse()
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
