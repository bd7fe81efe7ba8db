/*
 * Wraps a single trigger string in a get/set property, filed under the NewStatusInfo category like
 * the status holders, and offers a Dispose whose release step does nothing.
 */
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	public sealed class GetConnectionTriggerResponse : System.IDisposable
	{
		/// <summary>
		/// Null on a new instance until the setter runs.
		/// </summary>
		private string connectionTrigger;
		public GetConnectionTriggerResponse()
		{
		}

		[System.ComponentModel.Category("NewStatusInfo"), System.ComponentModel.DefaultValue("")]
		public string NewConnectionTrigger
		{
			get
			{
				return this.connectionTrigger;
			}
			set
			{
				this.connectionTrigger = value;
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
			System.GC.SuppressFinalize(this);
		}
	}
}
