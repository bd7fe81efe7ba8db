namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetHideNumberResponse : System.IDisposable
	{
		/// <summary>
		/// False until the setter runs, so an unset object reads the same as a reply with hiding
		/// turned off.
		/// </summary>
		bool hideNumber;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetHideNumberResponse()
		{
		}

		[System.ComponentModel.Category("X_VoIP")]
		[System.ComponentModel.DefaultValue("")]
		public bool NewHideNumber
		{
			// Marshalled as a one-byte value if passed to native code.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.hideNumber;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.hideNumber = value;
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
			// Releases nothing; repeat calls have no effect.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
