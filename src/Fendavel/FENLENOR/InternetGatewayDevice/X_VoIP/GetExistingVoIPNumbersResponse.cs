namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetExistingVoIPNumbersResponse : System.IDisposable
	{
		/// <summary>
		/// Stays 0 until the setter runs, so a fresh object cannot be told apart from a reply that
		/// reports zero numbers.
		/// </summary>
		uint existingVoIPNumbers;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetExistingVoIPNumbersResponse()
		{
		}

		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("X_VoIP")]
		public uint NewExistingVoIPNumbers
		{
			get
			{
				return this.existingVoIPNumbers;
			}
			set
			{
				this.existingVoIPNumbers = value;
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
			// Dispose(true) has an empty body, so the count stays readable after disposal and
			// repeat calls do nothing.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
