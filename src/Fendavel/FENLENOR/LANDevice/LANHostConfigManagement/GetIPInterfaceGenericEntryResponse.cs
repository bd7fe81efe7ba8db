/*
 * Holds the output of one IP-interface entry action as five properties, each a direct get and set
 * over its own private field with no validation. The first four sit in the NewIPInterface category
 * and the entry count sits in Hosts. The categories only affect how tools such as a property grid
 * group the properties. Disposal releases nothing.
 */
namespace FENLENOR.LANDevice.LANHostConfigManagement
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetIPInterfaceGenericEntryResponse : System.IDisposable
	{
		/// <summary>
		/// Starts false, and the string fields start null until set; DefaultValue does not change
		/// these initial values.
		/// </summary>
		bool enable;

		string ipAddress;

		string subnetMask;

		string ipAddressingType;

		/// <summary>
		/// Unsigned, so the count can't be negative; any uint is stored unchanged.
		/// </summary>
		uint ipInterfaceNumberOfEntries;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetIPInterfaceGenericEntryResponse()
		{
		}

		[System.ComponentModel.Category("NewIPInterface")]
		[System.ComponentModel.DefaultValue("")]
		public bool NewEnable
		{
			// MarshalAs U1 makes the bool travel as a single byte when it is marshalled to
			// unmanaged code.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.enable;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.enable = value;
			}
		}

		[System.ComponentModel.Category("NewIPInterface")]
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

		[System.ComponentModel.Category("NewIPInterface")]
		[System.ComponentModel.DefaultValue("")]
		public string NewSubnetMask
		{
			get
			{
				return this.subnetMask;
			}
			set
			{
				this.subnetMask = value;
			}
		}

		[System.ComponentModel.Category("NewIPInterface")]
		[System.ComponentModel.DefaultValue("")]
		public string NewIPAddressingType
		{
			get
			{
				return this.ipAddressingType;
			}
			set
			{
				this.ipAddressingType = value;
			}
		}

		[System.ComponentModel.Category("Hosts")]
		[System.ComponentModel.DefaultValue("")]
		public uint NewIPInterfaceNumberOfEntries
		{
			get
			{
				return this.ipInterfaceNumberOfEntries;
			}
			set
			{
				this.ipInterfaceNumberOfEntries = value;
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
			// The Dispose(bool) overload is empty; the next line only keeps the runtime from
			// finalizing this instance.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
