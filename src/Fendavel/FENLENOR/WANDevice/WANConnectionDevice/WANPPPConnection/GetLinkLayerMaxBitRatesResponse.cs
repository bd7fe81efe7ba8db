namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetLinkLayerMaxBitRatesResponse : System.IDisposable
	{
		/// <summary>
		/// Both rates start at 0 until set and are stored as given, up to the uint maximum of
		/// 4294967295.
		/// </summary>
		uint upstreamMaxBitRate;

		uint downstreamMaxBitRate;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetLinkLayerMaxBitRatesResponse()
		{
		}

		/// <summary>
		/// Both rates sit under WANDSLLinkConfig in the grid, not under the WANPPPConnection name
		/// of the namespace.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("WANDSLLinkConfig")]
		public uint NewUpstreamMaxBitRate
		{
			get
			{
				return this.upstreamMaxBitRate;
			}
			set
			{
				this.upstreamMaxBitRate = value;
			}
		}

		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("WANDSLLinkConfig")]
		public uint NewDownstreamMaxBitRate
		{
			get
			{
				return this.downstreamMaxBitRate;
			}
			set
			{
				this.downstreamMaxBitRate = value;
			}
		}

		/// <summary>
		/// Releases resources held by the object.
		/// </summary>
		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Releases the object and suppresses its finalization.
		/// </summary>
		public void Dispose()
		{
			// Releases nothing; the rates stay readable after disposal.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
