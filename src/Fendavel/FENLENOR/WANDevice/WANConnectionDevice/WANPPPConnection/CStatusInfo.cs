/*
 * Carries three status values, a status string, the last error string and an unsigned uptime, each
 * in a private field behind a plain get/set property under the NewStatusInfo category. Dispose
 * follows the same two-step pattern, with a release step that is empty.
 */
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	public sealed class CStatusInfo : System.IDisposable
	{
		private string connectionStatus;
		private string lastConnectionError;
		private uint upTime;
		/// <summary>
		/// Leaves the fields as null, null and 0 until the setters run.
		/// </summary>
		public CStatusInfo()
		{
		}

		[System.ComponentModel.Category("NewStatusInfo"), System.ComponentModel.DefaultValue("")]
		public string NewConnectionStatus
		{
			get
			{
				return this.connectionStatus;
			}
			set
			{
				this.connectionStatus = value;
			}
		}

		[System.ComponentModel.Category("NewStatusInfo"), System.ComponentModel.DefaultValue("")]
		public string NewLastConnectionError
		{
			get
			{
				return this.lastConnectionError;
			}
			set
			{
				this.lastConnectionError = value;
			}
		}

		[System.ComponentModel.Category("NewStatusInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewUpTime
		{
			get
			{
				return this.upTime;
			}
			set
			{
				this.upTime = value;
			}
		}

		private void ReleaseResources()
		{
		}

		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseResources();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Finalization is suppressed after the release step, which itself does nothing.
			System.GC.SuppressFinalize(this);
		}
	}
}
