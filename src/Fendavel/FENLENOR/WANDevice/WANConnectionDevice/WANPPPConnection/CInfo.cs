/*
 * Holds one snapshot of a connection's settings and state as plain values: each public property
 * reads or writes exactly one private field, with no checks, conversions or links between
 * properties. Nothing in the class fills the fields, so every value comes from whoever sets the
 * properties, in any order. The attributes are metadata only: Category groups the properties for
 * designer tools, and MarshalAs shapes how the bool accessors cross into unmanaged code. Dispose
 * follows the usual two-step pattern but releases nothing, since the release step is empty.
 */
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	public sealed class CInfo : System.IDisposable
	{
		/// <summary>
		/// Backing fields start at the language defaults of false, 0 or null until a setter runs,
		/// so a string property on a fresh instance returns null, not an empty string.
		/// </summary>
		private bool enable;
		private string connectionType;
		private string possibleConnectionTypes;
		private string connectionStatus;
		private string name;
		/// <summary>
		/// Unsigned fields hold 0 to 4294967295, so a negative value cannot be stored, and a long
		/// or int must be cast explicitly by the caller before assignment.
		/// </summary>
		private uint uptime;
		private uint upstreamMaxBitRate;
		private uint downstreamMaxBitRate;
		private string lastConnectionError;
		private string lastAuthErrorInfo;
		private string connectionTrigger;
		private bool rsipAvailable;
		private bool natEnabled;
		private string userName;
		private string externalIPAddress;
		private string macAddress;
		private bool dnsEnabled;
		private bool dnsOverrideAllowed;
		private string dnsServers;
		private string transportType;
		private string pppoeACName;
		private string pppoeServiceName;
		private string routeProtocolRx;
		/// <summary>
		/// The four length limits are stored independently and nothing compares a minimum with its
		/// maximum, so a minimum of 8 with a maximum of 4 is kept exactly as given.
		/// </summary>
		private uint maxCharsUsername;
		private uint minCharsUsername;
		private string allowedCharsUsername;
		private uint minCharsPassword;
		private uint maxCharsPassword;
		private string allowedCharsPassword;
		/// <summary>
		/// Leaves every field at its default; the object can be used at once and is filled only
		/// through the property setters.
		/// </summary>
		public CInfo()
		{
		}

		/// <summary>
		/// DefaultValue is descriptive metadata for designer and serialization tools and does not
		/// set the field, which starts as false until the setter runs.
		/// </summary>
		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public bool NewEnable
		{
			// MarshalAs U1 makes the returned bool cross into unmanaged code as a single byte;
			// managed callers see an ordinary bool.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.enable;
			}
			// The incoming value is marshalled as one byte in the same way, and the setter stores
			// it unchanged.
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.enable = value;
			}
		}

		/// <summary>
		/// Category puts this and every other property of the class under the same NewDeviceInfo
		/// heading in tools such as a property grid.
		/// </summary>
		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewConnectionType
		{
			get
			{
				return this.connectionType;
			}
			// Stores whatever string is passed, including null or an empty string; no trimming or
			// validation happens on either side.
			set
			{
				this.connectionType = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewPossibleConnectionTypes
		{
			get
			{
				return this.possibleConnectionTypes;
			}
			set
			{
				this.possibleConnectionTypes = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewConnectionStatus
		{
			get
			{
				return this.connectionStatus;
			}
			set
			{
				this.connectionStatus = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Uptime is a raw unsigned number with no unit conversion, and nothing updates it over
		/// time, so two reads return the same value until the setter runs again.
		/// </summary>
		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewUptime
		{
			get
			{
				return this.uptime;
			}
			set
			{
				this.uptime = value;
			}
		}

		/// <summary>
		/// Upstream and downstream rates are separate fields; setting one leaves the other
		/// unchanged.
		/// </summary>
		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewUpstreamMaxBitRate
		{
			get
			{
				return this.upstreamMaxBitRate;
			}
			set
			{
				this.upstreamMaxBitRate = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewDownstreamMaxBitRate
		{
			get
			{
				return this.downstreamMaxBitRate;
			}
			set
			{
				this.downstreamMaxBitRate = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewLastConnectionError
		{
			get
			{
				return this.lastConnectionError;
			}
			set
			{
				this.lastConnectionError = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewLastAuthErrorInfo
		{
			get
			{
				return this.lastAuthErrorInfo;
			}
			set
			{
				this.lastAuthErrorInfo = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewConnectionTrigger
		{
			get
			{
				return this.connectionTrigger;
			}
			set
			{
				this.connectionTrigger = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public bool NewRSIPAvailable
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.rsipAvailable;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.rsipAvailable = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public bool NewNATEnabled
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.natEnabled;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.natEnabled = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewUserName
		{
			get
			{
				return this.userName;
			}
			set
			{
				this.userName = value;
			}
		}

		/// <summary>
		/// The address is kept as text and never parsed, so any string, whether a valid address or
		/// not, comes back exactly as set.
		/// </summary>
		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewExternalIPAddress
		{
			get
			{
				return this.externalIPAddress;
			}
			set
			{
				this.externalIPAddress = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewMACAddress
		{
			get
			{
				return this.macAddress;
			}
			set
			{
				this.macAddress = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public bool NewDNSEnabled
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.dnsEnabled;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.dnsEnabled = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public bool NewDNSOverrideAllowed
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.dnsOverrideAllowed;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.dnsOverrideAllowed = value;
			}
		}

		/// <summary>
		/// The server list is one string that the class never splits, so any separator inside it is
		/// the caller's concern.
		/// </summary>
		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewDNSServers
		{
			get
			{
				return this.dnsServers;
			}
			set
			{
				this.dnsServers = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewTransportType
		{
			get
			{
				return this.transportType;
			}
			set
			{
				this.transportType = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewPPPoEACName
		{
			get
			{
				return this.pppoeACName;
			}
			set
			{
				this.pppoeACName = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewPPPoEServiceName
		{
			get
			{
				return this.pppoeServiceName;
			}
			set
			{
				this.pppoeServiceName = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewRouteProtocolRx
		{
			get
			{
				return this.routeProtocolRx;
			}
			set
			{
				this.routeProtocolRx = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewMaxCharsUsername
		{
			get
			{
				return this.maxCharsUsername;
			}
			set
			{
				this.maxCharsUsername = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewMinCharsUsername
		{
			get
			{
				return this.minCharsUsername;
			}
			set
			{
				this.minCharsUsername = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewAllowedCharsUsername
		{
			get
			{
				return this.allowedCharsUsername;
			}
			set
			{
				this.allowedCharsUsername = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewMinCharsPassword
		{
			get
			{
				return this.minCharsPassword;
			}
			set
			{
				this.minCharsPassword = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public uint NewMaxCharsPassword
		{
			get
			{
				return this.maxCharsPassword;
			}
			set
			{
				this.maxCharsPassword = value;
			}
		}

		[System.ComponentModel.Category("NewDeviceInfo"), System.ComponentModel.DefaultValue("")]
		public string NewAllowedCharsPassword
		{
			get
			{
				return this.allowedCharsPassword;
			}
			set
			{
				this.allowedCharsPassword = value;
			}
		}

		/// <summary>
		/// Has an empty body, so disposing frees nothing and all properties stay readable and
		/// writable afterwards.
		/// </summary>
		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Runs the release step only when called with true; a call with false does nothing.
		/// </summary>
		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseResources();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			// SuppressFinalize tells the garbage collector not to finalize this instance; calling
			// Dispose again just repeats the same steps, which change nothing.
			System.GC.SuppressFinalize(this);
		}
	}
}
