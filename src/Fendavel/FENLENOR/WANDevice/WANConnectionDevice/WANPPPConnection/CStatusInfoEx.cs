/*
 * Carries the same three status values as CStatusInfo plus a fourth string for authentication
 * error detail, each stored through a plain get/set property under NewStatusInfo. Nothing copies
 * values between the two classes, so filling one leaves the other untouched. Dispose calls an
 * empty release step and suppresses finalization.
 */
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	public sealed class CStatusInfoEx : System.IDisposable
	{
		private string connectionStatus;
		private string lastConnectionError;
		private uint upTime;
		/// <summary>
		/// Null until set, like the other strings; setting it changes no other property.
		/// </summary>
		private string lastAuthErrorInfo;
		public CStatusInfoEx()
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

		[System.ComponentModel.Category("NewStatusInfo"), System.ComponentModel.DefaultValue("")]
		public string NewLastAuthErrorInfo
		{
			get
			{
				return this.lastAuthErrorInfo;
			}
			set
			{
				this.lastAuthErrorInfo = value;
			}
		}

		/// <summary>
		/// Empty, so Dispose changes no state.
		/// </summary>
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
			System.GC.SuppressFinalize(this);
		}
	}
}
