using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.WLANConfiguration
{
	/// <summary>
	/// Exposes NewSSID as a public string field that is set and read directly, with no length or
	/// content checks; it is null until assigned.
	/// </summary>
	public sealed class GetSSIDResponse : IDisposable
	{
		[Category("WLANConfiguration"), DefaultValue("")]
		public string NewSSID;

		public GetSSIDResponse()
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
