namespace FENLENOR.InternetGatewayDevice.DeviceInfo
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetInfoResponse : System.IDisposable
	{
		string m_NewManufacturerName;
		string m_NewManufacturerOUI;
		string m_NewModelName;
		string m_NewDescription;
		string m_NewSerialNumber;
		string m_NewSoftwareVersion;
		string m_NewHardwareVersion;
		string m_NewSpecVersion;
		string m_NewProvisioningCode;
		uint m_NewUpTime;

		public GetInfoResponse()
		{
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewManufacturerName
		{
			get
			{
				return m_NewManufacturerName;
			}
			set
			{
				m_NewManufacturerName = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewManufacturerOUI
		{
			get
			{
				return m_NewManufacturerOUI;
			}
			set
			{
				m_NewManufacturerOUI = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewModelName
		{
			get
			{
				return m_NewModelName;
			}
			set
			{
				m_NewModelName = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewDescription
		{
			get
			{
				return m_NewDescription;
			}
			set
			{
				m_NewDescription = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewSerialNumber
		{
			get
			{
				return m_NewSerialNumber;
			}
			set
			{
				m_NewSerialNumber = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewSoftwareVersion
		{
			get
			{
				return m_NewSoftwareVersion;
			}
			set
			{
				m_NewSoftwareVersion = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewHardwareVersion
		{
			get
			{
				return m_NewHardwareVersion;
			}
			set
			{
				m_NewHardwareVersion = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewSpecVersion
		{
			get
			{
				return m_NewSpecVersion;
			}
			set
			{
				m_NewSpecVersion = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public string NewProvisioningCode
		{
			get
			{
				return m_NewProvisioningCode;
			}
			set
			{
				m_NewProvisioningCode = value;
			}
		}

		[Category("DeviceInfo")]
		[DefaultValue("")]
		public uint NewUpTime
		{
			get
			{
				return m_NewUpTime;
			}
			set
			{
				m_NewUpTime = value;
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
