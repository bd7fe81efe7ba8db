namespace FENLENOR.InternetGatewayDevice.DeviceConfig
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetPersistentDataResponse : System.IDisposable
	{
		string m_NewPersistentData;

		public GetPersistentDataResponse()
		{
		}

		[Category("DeviceConfig")]
		[DefaultValue("")]
		public string NewPersistentData
		{
			get
			{
				return m_NewPersistentData;
			}
			set
			{
				m_NewPersistentData = value;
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
