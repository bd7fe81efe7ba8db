namespace FENLENOR.InternetGatewayDevice.DeviceConfig
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetConfigurationResponse : System.IDisposable
	{
		string m_NewConfigurationFilename;

		public GetConfigurationResponse()
		{
		}

		[Category("DeviceConfig")]
		[DefaultValue("")]
		public string NewConfigurationFilename
		{
			get
			{
				return m_NewConfigurationFilename;
			}
			set
			{
				m_NewConfigurationFilename = value;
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
