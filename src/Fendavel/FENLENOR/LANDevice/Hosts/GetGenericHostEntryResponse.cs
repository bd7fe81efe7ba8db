/*
 * Holds the output of one host-entry action as seven properties, each a direct get and set over
 * its own private field, all grouped under the Hosts category. No value is parsed or validated, so
 * an address or host name is stored exactly as the caller passes it. Dispose does no cleanup
 * beyond suppressing finalization.
 */
namespace FENLENOR.LANDevice.Hosts
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetGenericHostEntryResponse : System.IDisposable
	{
		/// <summary>
		/// Until set, the string fields read as null, the lease time as 0 and the active flag as
		/// false, whatever DefaultValue states.
		/// </summary>
		string macAddress;

		string ipAddress;

		string addressSource;

		/// <summary>
		/// Signed int with no check, so a negative remaining time is kept as given.
		/// </summary>
		int leaseTimeRemaining;

		string interfaceType;

		bool active;

		string hostName;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetGenericHostEntryResponse()
		{
		}

		/// <summary>
		/// DefaultValue and Category are metadata for designer tools; they do not initialize the
		/// field.
		/// </summary>
		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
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

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public string NewIPAddress
		{
			get
			{
				return this.ipAddress;
			}
			set
			{
				this.ipAddress = value;
			}
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public string NewAddressSource
		{
			get
			{
				return this.addressSource;
			}
			set
			{
				this.addressSource = value;
			}
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public int NewLeaseTimeRemaining
		{
			get
			{
				return this.leaseTimeRemaining;
			}
			set
			{
				this.leaseTimeRemaining = value;
			}
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public string NewInterfaceType
		{
			get
			{
				return this.interfaceType;
			}
			set
			{
				this.interfaceType = value;
			}
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public bool NewActive
		{
			// MarshalAs U1 applies only when the bool is marshalled to unmanaged code, where it is
			// passed as one byte.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.active;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.active = value;
			}
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public string NewHostName
		{
			get
			{
				return this.hostName;
			}
			set
			{
				this.hostName = value;
			}
		}

		/// <summary>
		/// Releases resources held by the object.
		/// </summary>
		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Releases the object and suppresses its finalization.
		/// </summary>
		public void Dispose()
		{
			// Dispose(bool) is empty, so repeated Dispose calls are harmless and release nothing.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
