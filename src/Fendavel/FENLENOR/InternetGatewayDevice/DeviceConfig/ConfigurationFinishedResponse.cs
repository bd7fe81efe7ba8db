namespace FENLENOR.InternetGatewayDevice.DeviceConfig
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class ConfigurationFinishedResponse : System.IDisposable
	{
		string m_NewStatus;

		public ConfigurationFinishedResponse()
		{
		}

		[Category("DeviceConfig")]
		[DefaultValue("")]
		public string NewStatus
		{
			get
			{
				return m_NewStatus;
			}
			set
			{
				m_NewStatus = value;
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
