/*
 * Wraps the actions of one WANCommonInterfaceConfig service as typed C# calls over the SOAP proxy
 * held by CDeviceService. Each action builds StringCollections of argument names and values and
 * passes them, with the service type and control URL, to httpsoapproxy.InvokeSOAPMessage. On an OK
 * result it converts the returned strings into a new response object and assigns it through its
 * ref parameter. Getters pass two empty collections, then the names, then an empty collection the
 * proxy fills; the setter passes names and values first and two empty collections after. No action
 * throws: every exception becomes a CTOTR64ActionResult marked ACTIONRESULT_CLIENTEXCEPTION.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace FENLENOR.WANDevice.WANCommonInterfaceConfig
{
	/// <summary>
	/// Holds no state of its own: the service type, control URL and proxy live in the
	/// CDeviceService base, and every action reads them.
	/// </summary>
	public sealed class CWANCommonInterfaceConfig : CDeviceService, IDisposable
	{
		/// <summary>
		/// Stores the service type and control URL in the inherited fields that the actions read.
		/// The base constructor has already run with the proxy, so if a step before the flag is set
		/// throws, the finally disposes the base before the exception leaves. Once the flag is
		/// true, the base is left alive.
		/// </summary>
		public CWANCommonInterfaceConfig( string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy )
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
		/// <summary>
		/// Called only from Dispose(true), before the base is disposed; this class has nothing of
		/// its own to release.
		/// </summary>
		void ReleaseResources(
		)
		{
		}


		/// <summary>
		/// On ACTIONRESULT_OK, replaces the caller's reference with a new response holding four
		/// values read by position: indexes 0 and 3 as strings, 1 and 2 parsed as uint. On any
		/// other result the reference is left as it was passed in.
		/// </summary>
		public CTOTR64ActionResult GetCommonLinkProperties (  ref GetCommonLinkPropertiesResponse pGetCommonLinkPropertiesResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				// These four strings go in as the third collection, ahead of the empty collection
				// that the proxy fills and that is read after an OK result.
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );
				scInArgValues.Insert ( 1, "GetCommonLinkProperties" );
				scInArgValues.Insert ( 2, "" );
				scInArgValues.Insert ( 3, "GetCommonLinkProperties" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				// A null return also ends in the catch, because reading eResult on it throws.
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetCommonLinkProperties", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					// The new object is assigned to the ref before its fields are set, so if a
					// conversion below fails the caller gets a partly filled response alongside a
					// CLIENTEXCEPTION result. For example, "abc" at index 1 throws FormatException
					// after NewWANAccessType is already set.
					pGetCommonLinkPropertiesResponse = new GetCommonLinkPropertiesResponse ();
					pGetCommonLinkPropertiesResponse.NewWANAccessType      			= scOutArgNames [ 0 ];
					pGetCommonLinkPropertiesResponse.NewLayer1UpstreamMaxBitRate	= Convert.ToUInt32( scOutArgNames [ 1 ] );
					pGetCommonLinkPropertiesResponse.NewLayer1DownstreamMaxBitRate	= Convert.ToUInt32( scOutArgNames [ 2 ] );
					pGetCommonLinkPropertiesResponse.NewPhysicalLinkStatus			= scOutArgNames [ 3 ];
				}
			}
			catch ( Exception e )
			{
				// Any failure ends here and becomes a fresh result with the exception text in
				// strSOAPFaultstring, so callers check eResult instead of catching. Failures
				// include an error from the proxy, a reply too short for the index read
				// (ArgumentOutOfRangeException) and a parse error.
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		/// <summary>
		/// Reads one counter from index 0 of the reply.
		/// </summary>
		public CTOTR64ActionResult GetTotalBytesSent (  ref GetTotalBytesSentResponse pGetTotalBytesSentResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetTotalBytesSent", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetTotalBytesSentResponse = new GetTotalBytesSentResponse ();
					// Convert.ToUInt32 throws OverflowException on a negative string, so the value
					// is reparsed as int and cast, which wraps in the default unchecked context:
					// "-5" becomes 4294967291. A string above uint.MaxValue, such as "5000000000",
					// overflows ToInt32 too, and that second exception reaches the outer catch.
					try
					{
						pGetTotalBytesSentResponse.NewTotalBytesSent				= Convert.ToUInt32 ( scOutArgNames [ 0 ] );
					}
					catch ( OverflowException )
					{
						int iValue;
						iValue = Convert.ToInt32( scOutArgNames [ 0 ] );
						pGetTotalBytesSentResponse.NewTotalBytesSent				= (uint) iValue;
					}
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
		/// Same flow and negative-value fallback as GetTotalBytesSent, with the counter stored in
		/// NewTotalBytesreceived.
		/// </summary>
		public CTOTR64ActionResult GetTotalBytesReceived (  ref GetTotalBytesReceivedResponse pGetTotalBytesReceived
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetTotalBytesReceived", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetTotalBytesReceived = new GetTotalBytesReceivedResponse ();
					try
					{
						pGetTotalBytesReceived.NewTotalBytesreceived				= Convert.ToUInt32 ( scOutArgNames [ 0 ] );
					}
					catch ( OverflowException )
					{
						int iValue;
						iValue = Convert.ToInt32( scOutArgNames [ 0 ] );
						pGetTotalBytesReceived.NewTotalBytesreceived				= (uint) iValue;
					}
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
		/// Parses index 0 with no fallback, so a negative string such as "-1" ends in the outer
		/// catch as ACTIONRESULT_CLIENTEXCEPTION, unlike the byte counters.
		/// </summary>
		public CTOTR64ActionResult GetTotalPacketsSent (  ref GetTotalPacketsSentResponse pGetTotalPacketsSentResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetTotalPacketsSent", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetTotalPacketsSentResponse = new GetTotalPacketsSentResponse ();
					pGetTotalPacketsSentResponse.NewTotalPacketsSent			= Convert.ToUInt32 ( scOutArgNames [ 0 ] );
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
		/// Same as GetTotalPacketsSent, including the lack of a fallback for negative strings.
		/// </summary>
		public CTOTR64ActionResult GetTotalPacketsReceived (  ref GetTotalPacketsReceivedResponse pGetTotalPacketsReceivedResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetTotalPacketsReceived", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetTotalPacketsReceivedResponse = new GetTotalPacketsReceivedResponse ();
					pGetTotalPacketsReceivedResponse.NewTotalPacketsReceived	= Convert.ToUInt32 ( scOutArgNames [ 0 ] );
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
		/// Sends the flag as "1" or "0" under the argument name in the first collection. The reply
		/// collections are empty and nothing is read back, so the proxy's result is returned as is.
		/// </summary>
		public CTOTR64ActionResult SetEnabledForInternet (  [In, MarshalAs (UnmanagedType.U1)] bool NewEnabledForInternet
		)
		{
			const bool boolTrue  = true;
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );

				StringCollection scOutArgValues;
				scOutArgValues = new StringCollection();
				if (boolTrue == NewEnabledForInternet)
					scOutArgValues.Insert(0, "1");
				else
					scOutArgValues.Insert(0, "0");
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "SetEnabledForInternet", scInArgValues, scOutArgValues, new StringCollection (), new StringCollection ());
			}
			catch ( Exception e )
			{
				SELDEREN64ActionResultReturn = new CTOTR64ActionResult ();
				SELDEREN64ActionResultReturn.eResult			= CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				SELDEREN64ActionResultReturn.strSOAPFaultstring	= e.ToString ();
			}
			return SELDEREN64ActionResultReturn;
		}

		public CTOTR64ActionResult GetEnabledForInternet (  ref GetEnabledForInternetResponse pGetEnabledForInternetResponse
		)
		{
			CTOTR64ActionResult SELDEREN64ActionResultReturn = null;
			try
			{
				StringCollection scInArgValues = new StringCollection ();
 				scInArgValues.Insert ( 0, "WANCommonInterfaceConfig" );

				StringCollection scOutArgNames;
				scOutArgNames = new StringCollection ();
				SELDEREN64ActionResultReturn = httpsoapproxy.InvokeSOAPMessage ( pstrControlURL, pstrServiceType, "GetEnabledForInternet", new StringCollection (), new StringCollection (), scInArgValues, scOutArgNames );
				if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == SELDEREN64ActionResultReturn.eResult )
				{
					pGetEnabledForInternetResponse = new GetEnabledForInternetResponse ();
					// True unless the returned string is exactly "0": "1", "true" and "" all give
					// true. A null entry throws and becomes a CLIENTEXCEPTION result.
					if (1 != (scOutArgNames[0].Equals("0") ? 1 : 0))
						pGetEnabledForInternetResponse.NewEnabledForInternet = true;
					else
						pGetEnabledForInternetResponse.NewEnabledForInternet = false;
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
		/// With disposing true, the finally makes sure base.Dispose(true) runs even if
		/// ReleaseResources throws. With false, only the base is disposed and ReleaseResources is
		/// skipped.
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
