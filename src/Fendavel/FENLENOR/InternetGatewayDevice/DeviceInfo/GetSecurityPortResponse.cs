namespace FENLENOR.InternetGatewayDevice.DeviceInfo
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetSecurityPortResponse : System.IDisposable
	{
		string m_NewSecurityPort;

		public GetSecurityPortResponse()
		{
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewSecurityPort
		{
			get
			{
				return m_NewSecurityPort;
			}
			set
			{
				m_NewSecurityPort = value;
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
