/*
 * Holds a pair of unsigned packet counts, sent and received, behind plain properties that store
 * values unchanged; both start at zero and are independent of each other.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.WLANConfiguration
{
	public sealed class GetPacketStatisticsResponse : IDisposable
	{
		/// <summary>
		/// Unsigned 32-bit, holding 0 through 4294967295.
		/// </summary>
		private uint totalPacketSent;

		private uint totalPacketReceived;

		public GetPacketStatisticsResponse()
		{
		}

		[Category("WLANConfiguration"), DefaultValue("")]
		public uint NewTotalPacketSent
		{
			get
			{
				return this.totalPacketSent;
			}
			set
			{
				this.totalPacketSent = value;
			}
		}

		[Category("WLANConfiguration"), DefaultValue("")]
		public uint NewTotalPacketReceived
		{
			get
			{
				return this.totalPacketReceived;
			}
			set
			{
				this.totalPacketReceived = value;
			}
		}

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Calls the empty cleanup hook, then suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
