namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class CInfoEx : System.IDisposable
	{
		uint m_NewVoIPNumberMinChars;
		uint m_NewVoIPNumberMaxChars;
		string m_NewVoIPNumberAllowedChars;
		uint m_NewVoIPUsernameMinChars;
		uint m_NewVoIPUsernameMaxChars;
		string m_NewVoIPUsernameAllowedChars;
		uint m_NewVoIPPasswordMinChars;
		uint m_NewVoIPPasswordMaxChars;
		string m_NewVoIPPasswordAllowedChars;
		uint m_NewVoIPRegistrarMinChars;
		uint m_NewVoIPRegistrarMaxChars;
		string m_NewVoIPRegistrarAllowedChars;
		uint m_NewVoIPAreaCodeMinChars;
		uint m_NewVoIPAreaCodeMaxChars;
		string m_NewVoIPAreaCodeAllowedChars;
		uint m_NewVoIPSTUNServerMinChars;
		uint m_NewVoIPSTUNServerMaxChars;
		string m_NewVoIPSTUNServerAllowedChars;
		uint m_NewVoIPProviderMinChars;
		uint m_NewVoIPProviderMaxChars;
		string m_NewVoIPProviderAllowedChars;
		uint m_NewVoIPAnbieternameMinChars;
		uint m_NewVoIPAnbieternameMaxChars;
		string m_NewVoIPAnbieternameAllowedChars;

		public CInfoEx()
		{
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPNumberMinChars
		{
			get
			{
				return m_NewVoIPNumberMinChars;
			}
			set
			{
				m_NewVoIPNumberMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPNumberMaxChars
		{
			get
			{
				return m_NewVoIPNumberMaxChars;
			}
			set
			{
				m_NewVoIPNumberMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPNumberAllowedChars
		{
			get
			{
				return m_NewVoIPNumberAllowedChars;
			}
			set
			{
				m_NewVoIPNumberAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPUsernameMinChars
		{
			get
			{
				return m_NewVoIPUsernameMinChars;
			}
			set
			{
				m_NewVoIPUsernameMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPUsernameMaxChars
		{
			get
			{
				return m_NewVoIPUsernameMaxChars;
			}
			set
			{
				m_NewVoIPUsernameMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPUsernameAllowedChars
		{
			get
			{
				return m_NewVoIPUsernameAllowedChars;
			}
			set
			{
				m_NewVoIPUsernameAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPPasswordMinChars
		{
			get
			{
				return m_NewVoIPPasswordMinChars;
			}
			set
			{
				m_NewVoIPPasswordMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPPasswordMaxChars
		{
			get
			{
				return m_NewVoIPPasswordMaxChars;
			}
			set
			{
				m_NewVoIPPasswordMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPPasswordAllowedChars
		{
			get
			{
				return m_NewVoIPPasswordAllowedChars;
			}
			set
			{
				m_NewVoIPPasswordAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPRegistrarMinChars
		{
			get
			{
				return m_NewVoIPRegistrarMinChars;
			}
			set
			{
				m_NewVoIPRegistrarMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPRegistrarMaxChars
		{
			get
			{
				return m_NewVoIPRegistrarMaxChars;
			}
			set
			{
				m_NewVoIPRegistrarMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPRegistrarAllowedChars
		{
			get
			{
				return m_NewVoIPRegistrarAllowedChars;
			}
			set
			{
				m_NewVoIPRegistrarAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPAreaCodeMinChars
		{
			get
			{
				return m_NewVoIPAreaCodeMinChars;
			}
			set
			{
				m_NewVoIPAreaCodeMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPAreaCodeMaxChars
		{
			get
			{
				return m_NewVoIPAreaCodeMaxChars;
			}
			set
			{
				m_NewVoIPAreaCodeMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPAreaCodeAllowedChars
		{
			get
			{
				return m_NewVoIPAreaCodeAllowedChars;
			}
			set
			{
				m_NewVoIPAreaCodeAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPSTUNServerMinChars
		{
			get
			{
				return m_NewVoIPSTUNServerMinChars;
			}
			set
			{
				m_NewVoIPSTUNServerMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPSTUNServerMaxChars
		{
			get
			{
				return m_NewVoIPSTUNServerMaxChars;
			}
			set
			{
				m_NewVoIPSTUNServerMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPSTUNServerAllowedChars
		{
			get
			{
				return m_NewVoIPSTUNServerAllowedChars;
			}
			set
			{
				m_NewVoIPSTUNServerAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPProviderMinChars
		{
			get
			{
				return m_NewVoIPProviderMinChars;
			}
			set
			{
				m_NewVoIPProviderMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPProviderMaxChars
		{
			get
			{
				return m_NewVoIPProviderMaxChars;
			}
			set
			{
				m_NewVoIPProviderMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPProviderAllowedChars
		{
			get
			{
				return m_NewVoIPProviderAllowedChars;
			}
			set
			{
				m_NewVoIPProviderAllowedChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPAnbieternameMinChars
		{
			get
			{
				return m_NewVoIPAnbieternameMinChars;
			}
			set
			{
				m_NewVoIPAnbieternameMinChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public uint NewVoIPAnbieternameMaxChars
		{
			get
			{
				return m_NewVoIPAnbieternameMaxChars;
			}
			set
			{
				m_NewVoIPAnbieternameMaxChars = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPAnbieternameAllowedChars
		{
			get
			{
				return m_NewVoIPAnbieternameAllowedChars;
			}
			set
			{
				m_NewVoIPAnbieternameAllowedChars = value;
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
