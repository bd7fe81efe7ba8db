namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class CSetVoIPEntryEx : System.IDisposable
	{
		uint m_NewVoIPTableIndex;
		string m_NewVoIPNumber;
		string m_NewVoIPUsername;
		string m_NewVoIPPassword;
		string m_NewVoIPRegistrar;
		uint m_NewVoIPRegistrarPort;
		string m_NewVoIPSTUNServer;
		string m_NewVoIPProvider;

		public CSetVoIPEntryEx()
		{
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPTableIndex
		{
			get
			{
				return m_NewVoIPTableIndex;
			}
			set
			{
				m_NewVoIPTableIndex = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPNumber
		{
			get
			{
				return m_NewVoIPNumber;
			}
			set
			{
				m_NewVoIPNumber = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPUsername
		{
			get
			{
				return m_NewVoIPUsername;
			}
			set
			{
				m_NewVoIPUsername = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPPassword
		{
			get
			{
				return m_NewVoIPPassword;
			}
			set
			{
				m_NewVoIPPassword = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPRegistrar
		{
			get
			{
				return m_NewVoIPRegistrar;
			}
			set
			{
				m_NewVoIPRegistrar = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPRegistrarPort
		{
			get
			{
				return m_NewVoIPRegistrarPort;
			}
			set
			{
				m_NewVoIPRegistrarPort = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPSTUNServer
		{
			get
			{
				return m_NewVoIPSTUNServer;
			}
			set
			{
				m_NewVoIPSTUNServer = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPProvider
		{
			get
			{
				return m_NewVoIPProvider;
			}
			set
			{
				m_NewVoIPProvider = value;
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
