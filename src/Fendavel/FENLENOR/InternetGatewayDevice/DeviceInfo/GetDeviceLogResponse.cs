namespace FENLENOR.InternetGatewayDevice.DeviceInfo
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetDeviceLogResponse : System.IDisposable
	{
		string m_NewDeviceLog;

		public GetDeviceLogResponse()
		{
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewDeviceLog
		{
			get
			{
				return m_NewDeviceLog;
			}
			set
			{
				m_NewDeviceLog = value;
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
