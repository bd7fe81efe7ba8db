namespace FENLENOR.LANDevice.Hosts
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetHostNumberOfEntriesResponse : System.IDisposable
	{
		/// <summary>
		/// 0 until set, which reads the same as a reply reporting no hosts.
		/// </summary>
		uint hostNumberOfEntries;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetHostNumberOfEntriesResponse()
		{
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public uint NewHostNumberOfEntries
		{
			get
			{
				return this.hostNumberOfEntries;
			}
			set
			{
				this.hostNumberOfEntries = value;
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
			// Releases nothing, so the count stays readable after disposal.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
