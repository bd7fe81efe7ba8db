/*
 * Holds the output values of one forwarding-entry action as ten settable properties, each reading
 * and writing its own private field with no checks or conversion. Callers fill the properties
 * after an action and read them back. Nothing is shared between instances, and no call order is
 * needed. Dispose runs the empty Dispose(bool), so disposing releases nothing.
 */
namespace FENLENOR.InternetGatewayDevice.Layer3Forwarding
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class GetGenericForwardingEntryResponse : System.IDisposable
	{
		/// <summary>
		/// String fields start as null, not as the empty string named in DefaultValue, and stay
		/// null until a setter runs.
		/// </summary>
		string destIPAddress;

		string destSubnetMask;

		string sourceIPAddress;

		string sourceSubnetMask;

		string gatewayIPAddress;

		string interfaceName;

		string type;

		/// <summary>
		/// Plain int with no range check, so a negative metric is kept exactly as given.
		/// </summary>
		int forwardingMetric;

		string status;

		bool enable;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GetGenericForwardingEntryResponse()
		{
		}

		/// <summary>
		/// Category groups this property under NewForwardingEntry in tools such as a property grid.
		/// DefaultValue only tells such tools which value counts as the default. Neither attribute
		/// sets the field.
		/// </summary>
		[System.ComponentModel.Category("NewForwardingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public string NewDestIPAddress
		{
			get
			{
				return this.destIPAddress;
			}
			set
			{
				this.destIPAddress = value;
			}
		}

		[System.ComponentModel.Category("NewForwardingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public string NewDestSubnetMask
		{
			get
			{
				return this.destSubnetMask;
			}
			set
			{
				this.destSubnetMask = value;
			}
		}

		[System.ComponentModel.Category("NewForwardingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public string NewSourceIPAddress
		{
			get
			{
				return this.sourceIPAddress;
			}
			set
			{
				this.sourceIPAddress = value;
			}
		}

		[System.ComponentModel.Category("NewForwardingEntry")]
		[System.ComponentModel.DefaultValue("")]
		public string NewSourceSubnetMask
		{
			get
			{
				return this.sourceSubnetMask;
			}
			set
			{
				this.sourceSubnetMask = value;
			}
		}

		/// <summary>
		/// From here on the properties are grouped under Layer3Forwarding rather than
		/// NewForwardingEntry.
		/// </summary>
		[System.ComponentModel.Category("Layer3Forwarding")]
		[System.ComponentModel.DefaultValue("")]
		public string NewGatewayIPAddress
		{
			get
			{
				return this.gatewayIPAddress;
			}
			set
			{
				this.gatewayIPAddress = value;
			}
		}

		[System.ComponentModel.Category("Layer3Forwarding")]
		[System.ComponentModel.DefaultValue("")]
		public string NewInterface
		{
			get
			{
				return this.interfaceName;
			}
			set
			{
				this.interfaceName = value;
			}
		}

		[System.ComponentModel.Category("Layer3Forwarding")]
		[System.ComponentModel.DefaultValue("")]
		public string NewType
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		[System.ComponentModel.Category("Layer3Forwarding")]
		[System.ComponentModel.DefaultValue("")]
		public int NewForwardingMetric
		{
			get
			{
				return this.forwardingMetric;
			}
			set
			{
				this.forwardingMetric = value;
			}
		}

		[System.ComponentModel.Category("Layer3Forwarding")]
		[System.ComponentModel.DefaultValue("")]
		public string NewStatus
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		[System.ComponentModel.Category("Layer3Forwarding")]
		[System.ComponentModel.DefaultValue("")]
		public bool NewEnable
		{
			// MarshalAs U1 marks the bool as a one-byte value when it is marshalled to unmanaged
			// code; managed callers see an ordinary bool.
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
			// Calls the empty overload, so only the finalization suppression on the next line has
			// any effect.
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
