namespace FENLENOR.LANDevice.WLANConfiguration
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetSpecificAssociatedDeviceInfoResponse : System.IDisposable
	{
		string m_NewAssociatedDeviceIPAddress;
		bool m_NewAssociatedDeviceAuthState;

		public GetSpecificAssociatedDeviceInfoResponse()
		{
		}

		[Category("WLANConfiguration")]
		[DefaultValue("")]
		public string NewAssociatedDeviceIPAddress
		{
			get
			{
				return m_NewAssociatedDeviceIPAddress;
			}
			set
			{
				m_NewAssociatedDeviceIPAddress = value;
			}
		}

		[Category("WLANConfiguration")]
		[DefaultValue("")]
		public bool NewAssociatedDeviceAuthState
		{
			get
			{
				return m_NewAssociatedDeviceAuthState;
			}
			set
			{
				m_NewAssociatedDeviceAuthState = value;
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
