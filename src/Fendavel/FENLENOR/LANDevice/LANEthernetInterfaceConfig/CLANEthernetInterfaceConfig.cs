/*
 * Wraps one SOAP service of a LAN Ethernet interface. Each public method builds parallel string
 * collections of argument names and values and passes them, with the stored control URL and
 * service type, to the inherited SOAP proxy. It then maps the reply into a CTOTR64ActionResult and
 * copies the returned strings by position into caller-supplied objects. Booleans travel as "1" or
 * "0" text. No action method throws to its caller: any exception becomes a result with
 * ACTIONRESULT_CLIENTEXCEPTION carrying the exception text.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.LANEthernetInterfaceConfig
{
	public sealed class CLANEthernetInterfaceConfig : CDeviceService
	{
		//Konstruktoren
		public CLANEthernetInterfaceConfig(String pstrServiceType, String pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy)
			: base(phttpsoapproxy)
		{
			// If storing the arguments throws, the object is disposed through the managed path
			// before rethrowing, so base cleanup still runs for a half-built instance.
			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;
			}
			catch
			{
				this.Dispose(true);
				throw;
			}
		}

		//Destruktoren
		protected override void Dispose(bool bCalledFromDispose)
		{
			// The managed path has an empty try so that the finally always reaches
			// base.Dispose(true); the finalizer path forwards false straight to the base.
			if (bCalledFromDispose)
			{
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
		}

		//Methoden

		public CTOTR64ActionResult SetEnable(
			[In][MarshalAs(UnmanagedType.U1)] bool bNewEnable
		)
		{
            bool bTRUE = true;

			CTOTR64ActionResult pactionresult = null;

			try
			{
				//InArgumente der SOAP-Methode instantiieren

				System.Collections.Specialized.StringCollection pcollinargs = new System.Collections.Specialized.StringCollection();

				pcollinargs.Insert(0, "NewEnable");
				System.Collections.Specialized.StringCollection pcollinargs_values = new System.Collections.Specialized.StringCollection();

				// The flag is sent as text, true as "1" and false as "0". It sits at index 0 to
				// pair with the name at index 0 of the names collection.
				if ( bTRUE == bNewEnable)
				{
					pcollinargs_values.Insert(0, "1");
				}
				else
				{
					pcollinargs_values.Insert(0, "0");
				}

				//OutArgumente der SOAP-Methode instantiieren 
                System.Collections.Specialized.StringCollection pcolloutargs = new System.Collections.Specialized.StringCollection();

				// Positional order used by every call here: control URL, service type, action
				// name, in-names, in-values, out-names, out-values. This action expects no
				// outputs, so both output collections are empty.
				pactionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetEnable", pcollinargs, pcollinargs_values, pcolloutargs, new System.Collections.Specialized.StringCollection());
			}
			catch (Exception pexception)
			{
				// Failures in building or sending the request are not rethrown. The caller detects
				// them from eResult, and strSOAPFaultstring holds the full exception text.
				pactionresult = new CTOTR64ActionResult();

				pactionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pactionresult.strSOAPFaultstring = pexception.ToString();
			}

			return pactionresult;
		}

		/// <summary>
		/// Writes into the fields of the caller's existing CInfo instead of replacing it. A null
		/// reference therefore throws inside the try and returns as ACTIONRESULT_CLIENTEXCEPTION.
		/// </summary>
		public CTOTR64ActionResult GetInfo([In][Out] ref CInfo pLANEthernetInterfaceConfigInfo)
		{
            CTOTR64ActionResult pactionresult = null;

			try
			{
				//InArgumente der SOAP-Methode instantiieren 
				System.Collections.Specialized.StringCollection pcollinargs = new System.Collections.Specialized.StringCollection();

                //OutArgumente der SOAP-Methode instantiieren 
                System.Collections.Specialized.StringCollection pcolloutargs = new System.Collections.Specialized.StringCollection();

				// The insertion order fixes the indices 0 to 4 under which the returned values are
				// read back below; reordering these names would shift every field.
				pcolloutargs.Insert(0, "NewEnable");
				pcolloutargs.Insert(1, "NewStatus");
				pcolloutargs.Insert(2, "NewMACAddress");
				pcolloutargs.Insert(3, "NewMaxBitRate");
				pcolloutargs.Insert(4, "NewDuplexMode");

				System.Collections.Specialized.StringCollection pcolloutargsReturn = new System.Collections.Specialized.StringCollection();
				pactionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetInfo", pcollinargs, new System.Collections.Specialized.StringCollection(), pcolloutargs, pcolloutargsReturn);

				// Fields are only written on ACTIONRESULT_OK; on any other result the caller's
				// object keeps its previous values.
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pactionresult.eResult)
				{
					// Only the exact string "0" means disabled; "1" or any other text yields true.
					pLANEthernetInterfaceConfigInfo.NewEnable = (pcolloutargsReturn[0].Equals("0")) ? false : true;
					pLANEthernetInterfaceConfigInfo.NewStatus = pcolloutargsReturn[1];
					pLANEthernetInterfaceConfigInfo.NewMACAddress = pcolloutargsReturn[2];
					pLANEthernetInterfaceConfigInfo.NewMaxBitRate = pcolloutargsReturn[3];
					pLANEthernetInterfaceConfigInfo.NewDuplexMode = pcolloutargsReturn[4];
				}
			}
			catch (Exception pexception)
			{
				pactionresult = new CTOTR64ActionResult();

				pactionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pactionresult.strSOAPFaultstring = pexception.ToString();
			}

			return pactionresult;
		}

		public CTOTR64ActionResult GetStatistics([In][Out] ref CStatistics pLANEthernetInterfaceConfStatistics)
		{
			CTOTR64ActionResult pactionresult = null;

			try
			{
				//InArgumente der SOAP-Methode instantiieren 
				System.Collections.Specialized.StringCollection pcollinargs = new System.Collections.Specialized.StringCollection();

				// These names go into the out-names position of the call, and pcolloutargs
				// receives the matching values, so indices 0 to 3 line up between the two.
				pcollinargs.Insert(0, "NewBytesSent");
				pcollinargs.Insert(1, "NewBytesReceived");
				pcollinargs.Insert(2, "NewPacketsSent");
				pcollinargs.Insert(3, "NewPacketsReceived");

				//OutArgumente der SOAP-Methode instantiieren 
				System.Collections.Specialized.StringCollection pcolloutargs = new System.Collections.Specialized.StringCollection();

				pactionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetStatistics", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), pcollinargs, pcolloutargs);

				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pactionresult.eResult)
				{
					// A new CStatistics replaces the caller's reference before any value is
					// converted. If a later conversion fails, the caller keeps a partly filled
					// object while the result reports a client exception.
					pLANEthernetInterfaceConfStatistics = new CStatistics();

					// Convert.ToUInt32 throws on non-numeric text and on values above 4294967295.
					// For example, if NewBytesSent is "10" and NewBytesReceived is "4294967296",
					// the catch runs with only NewBytesSent set to 10.
					uint unNewBytesSent = Convert.ToUInt32(pcolloutargs[0]);
					pLANEthernetInterfaceConfStatistics.NewBytesSent = unNewBytesSent;

					uint unNewBytesReceived = Convert.ToUInt32(pcolloutargs[1]);
					pLANEthernetInterfaceConfStatistics.NewBytesReceived = unNewBytesReceived;

					uint unNewPacketsSent = Convert.ToUInt32(pcolloutargs[2]);
					pLANEthernetInterfaceConfStatistics.NewPacketsSent = unNewPacketsSent;

					uint unNewPacketsReceived = Convert.ToUInt32(pcolloutargs[3]);
					pLANEthernetInterfaceConfStatistics.NewPacketsReceived = unNewPacketsReceived;
				}
			}
			catch (Exception pexception)
			{
				pactionresult = new CTOTR64ActionResult();

				pactionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pactionresult.strSOAPFaultstring = pexception.ToString();
			}

			return pactionresult;
		}

		public CTOTR64ActionResult SetMACAddressControllEnabled(
			[In][MarshalAs(UnmanagedType.U1)] bool NewMACAddressControllEnabled
		)
		{
            bool bTRUE = true;

			CTOTR64ActionResult pactionresult = null;

			try
			{
				//InArgumente der SOAP-Methode instantiieren

				System.Collections.Specialized.StringCollection pcollinargs = new System.Collections.Specialized.StringCollection();

				// Same "1"/"0" encoding as SetEnable, with the single name and value both at index
				// 0.
				pcollinargs.Insert(0, "NewMACAddressControllEnabled");
				System.Collections.Specialized.StringCollection pcollinargs_values = new System.Collections.Specialized.StringCollection();

				if (bTRUE == NewMACAddressControllEnabled)
				{
					pcollinargs_values.Insert(0, "1");
				}
				else
				{
					pcollinargs_values.Insert(0, "0");
				}

				//OutArgumente der SOAP-Methode instantiieren 
				System.Collections.Specialized.StringCollection pcolloutargs = new System.Collections.Specialized.StringCollection();

				pactionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetMACAddressControllEnabled", pcollinargs, pcollinargs_values, pcolloutargs, new System.Collections.Specialized.StringCollection());
			}
			catch (Exception pexception)
			{
				pactionresult = new CTOTR64ActionResult();

				pactionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pactionresult.strSOAPFaultstring = pexception.ToString();
			}

			return pactionresult;
		}

		/// <summary>
		/// On success the caller's reference is replaced by a new response object; on failure it is
		/// left untouched.
		/// </summary>
		public CTOTR64ActionResult GetMACAddressControllEnabled([In][Out] ref GetMACAddressControllEnabledResponse pGetMACAddressControllEnabledResponse)
		{
			CTOTR64ActionResult pactionresult = null;

			try
			{
				//InArgumente der SOAP-Methode instantiieren 
				System.Collections.Specialized.StringCollection pcollinargs = new System.Collections.Specialized.StringCollection();

				// The single name is passed in the out-names position, so the returned value
				// arrives at index 0 of pcolloutargs.
				pcollinargs.Insert(0, "NewMACAddressControllEnabled");

				//OutArgumente der SOAP-Methode instantiieren 
				System.Collections.Specialized.StringCollection pcolloutargs = new System.Collections.Specialized.StringCollection();

				pactionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetMACAddressControllEnabled", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), pcollinargs, pcolloutargs);

				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pactionresult.eResult)
				{
					pGetMACAddressControllEnabledResponse = new GetMACAddressControllEnabledResponse();

					bool TRUE = true;
					// Same mapping as GetInfo: the exact text "0" gives false, and any other
					// returned text gives true.
					pGetMACAddressControllEnabledResponse.NewMACAddressControllEnabled = ( TRUE == pcolloutargs[0].Equals("0") ) ? false : true;
				}
			}
			catch (Exception pexception)
			{
				pactionresult = new CTOTR64ActionResult();

				pactionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pactionresult.strSOAPFaultstring = pexception.ToString();
			}

			return pactionresult;
		}
	}
}
