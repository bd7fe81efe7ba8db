/*
 * Wraps one SOAP service on a device. The constructor stores the service type and control URL for
 * the shared proxy held by the base class. GetEthernetLinkStatus sends an action with no arguments
 * through that proxy and copies the single returned value into a new response object. Any
 * exception inside the call comes back as a result object instead of being thrown. The second
 * namespace holds CPortMappingEntry, a plain holder of five port-mapping values whose Dispose
 * changes no state.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANEthernetLinkConfig
{
	public sealed class CWANEthernetLinkConfig : CDeviceService
	{
		/// <summary>
		/// If either assignment throws, done stays false and the finally calls base.Dispose(true)
		/// before the exception leaves the constructor, so no half-built instance keeps its base
		/// alive.
		/// </summary>
		public CWANEthernetLinkConfig(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
		{
			bool done = false;

			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;

				done = true;
			}
			finally
			{
				if (!done)
				{
					base.Dispose(true);
				}
			}
		}
		
		private void DisposeManaged()
		{
		}
		
		/// <summary>
		/// The ref argument is replaced only when the action returns ACTIONRESULT_OK. On any other
		/// result, or on an exception, the caller's object is left as it was.
		/// </summary>
		public CTOTR64ActionResult GetEthernetLinkStatus([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.Out()]ref GetEthernetLinkStatusResponse pGetEthernetLinkStatusResponse)
		{
			StringCollection pstrListResponseParameterValues;

			StringCollection pstrListResponseParameterNames;

			CTOTR64ActionResult pActionResult;
			pActionResult = null;

			try
			{
				pstrListResponseParameterNames = new StringCollection();

				// Values are read back by position, so the name at index 0 pairs with index 0 of
				// the values collection.
				pstrListResponseParameterNames.Insert(0, "NewEthernetLinkStatus");

				pstrListResponseParameterValues = new StringCollection();

				// The two empty collections mean the action sends no input arguments. Only the
				// response lists carry data.
				pActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetEthernetLinkStatus", new StringCollection(), new StringCollection(), pstrListResponseParameterNames, pstrListResponseParameterValues);

				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
				{
					pGetEthernetLinkStatusResponse = new GetEthernetLinkStatusResponse();

					pGetEthernetLinkStatusResponse.NewEthernetLinkStatus = pstrListResponseParameterValues[0];
				}
			}
			catch (System.Exception exception)
			{
				// Any exception becomes ACTIONRESULT_CLIENTEXCEPTION with the full exception text
				// as the fault string. This includes an index error raised when no value comes
				// back. Callers check eResult rather than catching.
				pActionResult = new CTOTR64ActionResult();

				pActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pActionResult.strSOAPFaultstring = exception.ToString();
			}

			return pActionResult;
		}
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool bDisposing)
		{
			// With bDisposing true, managed cleanup runs first, and base.Dispose(true) sits in a
			// finally so the base is still disposed if DisposeManaged throws. The false path only
			// forwards to the base.
			if (bDisposing)
			{
				try
				{
					this.DisposeManaged();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}

namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	/// <summary>
	/// Holds one port-mapping entry as five independent values with no validation. The shared
	/// Category attribute groups the properties together in a property grid.
	/// </summary>
	public sealed class CPortMappingEntry : System.IDisposable
	{
			[Category("NewPortMappingEntry")]
			[DefaultValueAttribute("")]
		public uint NewInternalPort
		{
			get
			{
				return uNewInternalPort;
			}
			set
			{
				uNewInternalPort = value;
			}
		}
		
			[Category("NewPortMappingEntry")]
			[DefaultValueAttribute("")]
		public string NewInternalClient
		{
			get
			{
				return strNewInternalClient;
			}
			set
			{
				strNewInternalClient = value;
			}
		}
		
			[Category("NewPortMappingEntry")]
			[DefaultValueAttribute("")]
		public bool NewEnabled
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return bNewEnabled;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				bNewEnabled = value;
			}
		}
		
			[Category("NewPortMappingEntry")]
			[DefaultValueAttribute("")]
		public string NewPortMappingDescription
		{
			get
			{
				return strNewPortMappingDescription;
			}
			set
			{
				strNewPortMappingDescription = value;
			}
		}
		
			[Category("NewPortMappingEntry")]
			[DefaultValueAttribute("")]
		public uint NewLeaseDuration
		{
			get
			{
				return uNewLeaseDuration;
			}
			set
			{
				uNewLeaseDuration = value;
			}
		}

		private uint uNewInternalPort;

		private string strNewInternalClient;

		private bool bNewEnabled;

		private string strNewPortMappingDescription;

		private uint uNewLeaseDuration;
		
		public CPortMappingEntry()
		{
		}
		
		private void DisposeManaged()
		{
		}
		
		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool bDisposing)
		{
			if (bDisposing)
			{
				this.DisposeManaged();
			}
		}
		
		/// <summary>
		/// DisposeManaged is empty, so Dispose does nothing beyond suppressing finalization.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
