namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetExternalIPAddressResponse : System.IDisposable
	{
		/// <summary>
		/// Null until the setter runs; the empty-string default in the attribute below does not
		/// initialize the field.
		/// </summary>
		string externalIPAddress;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetExternalIPAddressResponse()
		{
		}

		[System.ComponentModel.Category("WANPPPConnection")]
		[System.ComponentModel.DefaultValue("")]
		public string NewExternalIPAddress
		{
			get
			{
				return this.externalIPAddress;
			}
			set
			{
				this.externalIPAddress = value;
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
			// Disposal clears nothing, so the address stays readable afterwards and repeat calls
			// have no effect.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
