/*
 * Holds the output of one port-mapping entry action as eight properties, each a direct get and set
 * over its own private field. The first three sit in the WANPPPConnection category and the
 * remaining five in NewPortMappingEntry. The categories only affect how tools such as a property
 * grid group the properties. Nothing is parsed, range-checked or shared between instances, and
 * Dispose frees nothing.
 */
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetGenericPortMappingEntryResponse : System.IDisposable
	{
		/// <summary>
		/// Reads as null until set, like every string field in this class.
		/// </summary>
		string remoteHost;

		string protocol;

		/// <summary>
		/// A uint with no range check, so a value above 65535 is stored as given; for example,
		/// setting 70000 reads back as 70000.
		/// </summary>
		uint externalPort;

		uint internalPort;

		string internalClient;

		bool enabled;

		string portMappingDescription;

		/// <summary>
		/// Starts at 0 until set; any uint value is kept unchanged.
		/// </summary>
		uint leaseDuration;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetGenericPortMappingEntryResponse()
		{
		}

		[System.ComponentModel.Category("WANPPPConnection")]
		[System.ComponentModel.DefaultValue("")]
		public string NewRemoteHost
		{
			get
			{
				return this.remoteHost;
			}
			set
			{
				this.remoteHost = value;
			}
		}

		[System.ComponentModel.Category("WANPPPConnection")]
		[System.ComponentModel.DefaultValue("")]
		public string NewProtocol
		{
			get
			{
				return this.protocol;
			}
			set
			{
				this.protocol = value;
			}
		}

		[System.ComponentModel.Category("WANPPPConnection")]
		[System.ComponentModel.DefaultValue("")]
		public uint NewExternalPort
		{
			get
			{
				return this.externalPort;
			}
			set
			{
				this.externalPort = value;
			}
		}

		[System.ComponentModel.Category("NewPortMappingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public uint NewInternalPort
		{
			get
			{
				return this.internalPort;
			}
			set
			{
				this.internalPort = value;
			}
		}

		[System.ComponentModel.Category("NewPortMappingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public string NewInternalClient
		{
			get
			{
				return this.internalClient;
			}
			set
			{
				this.internalClient = value;
			}
		}

		[System.ComponentModel.Category("NewPortMappingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public bool NewEnabled
		{
			// MarshalAs U1 passes the bool as one byte when it is marshalled to unmanaged code; it
			// has no effect on managed reads and writes.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return this.enabled;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				this.enabled = value;
			}
		}

		[System.ComponentModel.Category("NewPortMappingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public string NewPortMappingDescription
		{
			get
			{
				return this.portMappingDescription;
			}
			set
			{
				this.portMappingDescription = value;
			}
		}

		[System.ComponentModel.Category("NewPortMappingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public uint NewLeaseDuration
		{
			get
			{
				return this.leaseDuration;
			}
			set
			{
				this.leaseDuration = value;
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
			// Runs the empty overload, so calling Dispose repeatedly does no harm and releases
			// nothing.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
