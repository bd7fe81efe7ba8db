namespace FENLENOR.InternetGatewayDevice.DeviceConfig
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class X_GenerateUUIDResponse : System.IDisposable
	{
		string m_NewUUID;

		public X_GenerateUUIDResponse()
		{
		}

		[Category("DeviceConfig")]
		[DefaultValue("")]
		public string NewUUID
		{
			get
			{
				return m_NewUUID;
			}
			set
			{
				m_NewUUID = value;
			}
		}

		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
