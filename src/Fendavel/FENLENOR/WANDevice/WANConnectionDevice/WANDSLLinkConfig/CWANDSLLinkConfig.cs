/*
 * Wraps the actions of a WANDSLLinkConfig service as typed calls over the SOAP proxy inherited
 * from CDeviceService, in the same shape as CWANCommonInterfaceConfig. Setters place one argument
 * name in the first collection and its value in the second. Getters pass the expected names third
 * and read the proxy-filled fourth collection by position. On ACTIONRESULT_OK a getter assigns a
 * new result object through its ref parameter; GetInfo and GetStatistics use the CInfo and
 * CStatistics holders. Any exception is returned as an ACTIONRESULT_CLIENTEXCEPTION result
 * carrying the exception text, never thrown.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANDSLLinkConfig
{
	public sealed class CWANDSLLinkConfig : CDeviceService, IDisposable
	{
		/// <summary>
		/// Saves the service type and control URL in the inherited fields that every action reads.
		/// If anything throws before the flag flips, the finally disposes the already-built base
		/// before the exception propagates.
		/// </summary>
		public CWANDSLLinkConfig( string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy )
			:base( phttpsoapproxy )
		{
			bool blnCallBaseDispose = false;

			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;

				blnCallBaseDispose = true;
			}
			finally
			{
				if ( blnCallBaseDispose == false )
					base.Dispose( true );
			}
		}
		void ReleaseResources(
		)
		{
		}


		/// <summary>
		/// Sends the flag under the name "Enable" as "1" for true and "0" for false; nothing is
		/// read from the reply.
		/// </summary>
		public CTOTR64ActionResult SetEnable (  [In, MarshalAs (UnmanagedType.U1)] bool bNewEnable
		)
		{
			const bool boolTrue  = true;
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "Enable" );

				StringCollection scOutArgValues;
				scOutArgValues = new StringCollection();
				if (boolTrue == bNewEnable)
					scOutArgValues.Insert(0, "1");
				else
					scOutArgValues.Insert(0, "0");
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "SetEnable", scInArgValues, scOutArgValues, new StringCollection (), new StringCollection ());
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Asks for five values and maps them by position: 0 (Enable) and 3 (AutoConfig) become
		/// bools, while 1, 2 and 4 are copied as strings. On success the caller's CInfo is
		/// replaced, not updated, and the old instance is not disposed here. On a non-OK result it
		/// is left untouched.
		/// </summary>
		public CTOTR64ActionResult GetInfo (  [In] [Out] ref CInfo cinfoWANDSLLinkConfig
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgNames;
				scInArgNames = new StringCollection();
				scInArgNames.Insert(0, "Enable");
				scInArgNames.Insert(1, "LinkType");
				scInArgNames.Insert(2, "LinkStatus");
				scInArgNames.Insert(3, "AutoConfig");
				scInArgNames.Insert(4, "DestinationAddress");
				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetInfo", new StringCollection (), new StringCollection (), scInArgNames, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					// Assigned to the ref before filling, so an exception below leaves the caller
					// holding a partial CInfo next to a CLIENTEXCEPTION result. For example, a
					// reply with only three values fails at index 3.
					cinfoWANDSLLinkConfig = new CInfo ();
					// Any string other than exactly "0" counts as true, so "1" and "yes" both
					// enable.
					if (1 != (scOutArgNames[0].Equals("0") ? 1 : 0))
						cinfoWANDSLLinkConfig.NewEnable             = true;
					else
						cinfoWANDSLLinkConfig.NewEnable             = false;
					cinfoWANDSLLinkConfig.NewLinkType             = scOutArgNames [ 1 ];
					cinfoWANDSLLinkConfig.NewLinkStatus           = scOutArgNames [ 2 ];
					if (1 != (scOutArgNames[3].Equals("0") ? 1 : 0))
						cinfoWANDSLLinkConfig.NewAutoConfig         = true;
					else
						cinfoWANDSLLinkConfig.NewAutoConfig         = false;
					cinfoWANDSLLinkConfig.NewDestinationAddress   = scOutArgNames [ 4 ];
				}
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Sends the string unchanged under "LinkType"; its content is not checked here.
		/// </summary>
		public CTOTR64ActionResult SetDSLLinkType (  [In] string strNewDSLLinkType
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "LinkType" );

				StringCollection scOutArgValues;
				scOutArgValues = new StringCollection();
				scOutArgValues.Insert(0, strNewDSLLinkType);
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "SetDSLLinkType", scInArgValues, scOutArgValues, new StringCollection (), new StringCollection ());
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Reads only index 0 of the reply into NewDSLLinkType.
		/// </summary>
		public CTOTR64ActionResult GetDSLLinkInfo (  ref GetDSLLinkInfoResponse pGetDSLLinkInfoResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "LinkType" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetDSLLinkInfo", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetDSLLinkInfoResponse = new GetDSLLinkInfoResponse ();
					pGetDSLLinkInfoResponse.NewDSLLinkType						= scOutArgNames [ 0 ];
				}
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Follows the same rule as GetInfo: only an exact "0" yields false, and any other string
		/// yields true.
		/// </summary>
		public CTOTR64ActionResult GetAutoConfig (  ref GetAutoConfigResponse pGetAutoConfigResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "AutoConfig" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetAutoConfig", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetAutoConfigResponse = new GetAutoConfigResponse ();
					if (1 != (scOutArgNames[0].Equals("0") ? 1 : 0))
						pGetAutoConfigResponse.NewAutoConfig = true;
					else
						pGetAutoConfigResponse.NewAutoConfig = false;
				}
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Copies index 0 as a string without parsing, so after an OK result only a short reply or
		/// a null entry leads to CLIENTEXCEPTION.
		/// </summary>
		public CTOTR64ActionResult GetDestinationAddress (  ref GetDestinationAddressResponse pGetDestinationAddressResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "DestinationAddress" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetDestinationAddress", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetDestinationAddressResponse = new GetDestinationAddressResponse ();
					pGetDestinationAddressResponse.NewDestinationAddress		= scOutArgNames [ 0 ];
				}
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Parses four uint counters in the order of the requested names; on a non-OK result the
		/// caller's CStatistics is left as passed.
		/// </summary>
		public CTOTR64ActionResult GetStatistics (  [In] [Out] ref CStatistics cStatisticsWANDSLLinkConfigCStatistics
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgNames;
				scInArgNames = new StringCollection();
				scInArgNames.Insert(0, "ATMTransmittedBlocks");
				scInArgNames.Insert(1, "ATMReceivedBlocks");
				scInArgNames.Insert(2, "AAL5CRCErrors");
				scInArgNames.Insert(3, "ATMCRCErrors");
				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetStatistics", new StringCollection (), new StringCollection (), scInArgNames, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					cStatisticsWANDSLLinkConfigCStatistics = new CStatistics ();
					uint vNewATMCRCErrors;
					uint vNewAAL5CRCErrors;
					uint vNewATMReceivedBlocks;
					uint vNewATMTransmittedBlocks;
					// Each counter is set as soon as it is parsed. If "-1" arrives at index 2,
					// ToUInt32 throws OverflowException: the caller's new CStatistics keeps the
					// first two counters and the last two stay 0. Unlike the byte counters in
					// CWANCommonInterfaceConfig, there is no int fallback.
					vNewATMTransmittedBlocks                                = Convert.ToUInt32 ( scOutArgNames [ 0 ] );
					cStatisticsWANDSLLinkConfigCStatistics.NewATMTransmittedBlocks    = vNewATMTransmittedBlocks;
					vNewATMReceivedBlocks                                   = Convert.ToUInt32 ( scOutArgNames [ 1 ] );
					cStatisticsWANDSLLinkConfigCStatistics.NewATMReceivedBlocks       = vNewATMReceivedBlocks;
					vNewAAL5CRCErrors                                   = Convert.ToUInt32 ( scOutArgNames [ 2 ] );
					cStatisticsWANDSLLinkConfigCStatistics.NewAAL5CRCErrors           = vNewAAL5CRCErrors;
					vNewATMCRCErrors                                    = Convert.ToUInt32 ( scOutArgNames [ 3 ] );
					cStatisticsWANDSLLinkConfigCStatistics.NewATMCRCErrors            = vNewATMCRCErrors;
				}
			}
			catch ( Exception e )
			{
				// Short replies, parse failures and a null proxy result all arrive here and become
				// a result carrying the full exception text.
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// The finally keeps base.Dispose(true) running even if ReleaseResources throws. With
		/// disposing false, only the base is disposed.
		/// </summary>
		[HandleProcessCorruptedStateExceptionsAttribute] protected override void Dispose([In, MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			if ( disposing )
			{
				try
				{
					ReleaseResources(
					);
				}
				finally
				{
					base.Dispose( true );
				}
			}
			else
			{
				base.Dispose( false );
			}
		}
	}
}
