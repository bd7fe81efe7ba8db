/*
 * Holds two unsigned counters, packets sent and packets received, each set and read on its own
 * through a property; both start at zero.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.WLANConfiguration
{
	public sealed class CGetStatistics : IDisposable
	{
		/// <summary>
		/// The uint range is 0 to 4294967295, so negative counts cannot be stored.
		/// </summary>
		private uint totalPacketsSent;

		private uint totalPacketsReceived;

		public CGetStatistics()
		{
		}

		[Category("NewStatistics"), DefaultValue("")]
		public uint NewTotalPacketsSent
		{
			get
			{
				return this.totalPacketsSent;
			}
			set
			{
				this.totalPacketsSent = value;
			}
		}

		[Category("NewStatistics"), DefaultValue("")]
		public uint NewTotalPacketsReceived
		{
			get
			{
				return this.totalPacketsReceived;
			}
			set
			{
				this.totalPacketsReceived = value;
			}
		}

		/// <summary>
		/// Empty; there is nothing to release.
		/// </summary>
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
