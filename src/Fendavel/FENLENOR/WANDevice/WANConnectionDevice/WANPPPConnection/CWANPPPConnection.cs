/*
 * Exposes the actions of a PPP WAN connection service as typed methods, each sending one SOAP
 * action through the shared proxy and returning its CTOTR64ActionResult. The constructor stores
 * the service type and control URL. Every action passes both, with an action name, to
 * httpsoapproxy.InvokeSOAPMessage, along with four string collections: argument names and values
 * to send, then names to request and a collection whose values are read back after the call.
 * Getters read that last collection by index, convert each string into a field of a new response
 * object, and put that object in the caller's ref argument only when the result is
 * ACTIONRESULT_OK. Any exception while building, sending or parsing becomes an
 * ACTIONRESULT_CLIENTEXCEPTION result, so callers must check eResult rather than catch exceptions.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
    /// <summary>
    /// Each public method issues the action whose name is the string literal passed as the third
    /// InvokeSOAPMessage argument; the literal is sent as written, so editing it changes which
    /// action is requested.
    /// </summary>
    public sealed class CWANPPPConnection : CDeviceService
    {
        /// <summary>
        /// The proxy argument goes only to the base constructor, while the action methods later
        /// call through httpsoapproxy; the two strings stored here are passed unchanged to every
        /// one of those calls.
        /// </summary>
        public CWANPPPConnection(
            String pstrServiceType, 
            String pstrControlURL, 
            CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy) 
        {
            // Stays false unless both assignments complete, so the finally block can tell a normal
            // exit from one caused by an exception.
            bool bConstructed = false;
            try
            {
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                
                bConstructed = true;
            }
            finally
            {
                // If construction fails, the caller never receives the object and so can never
                // dispose it; disposing the base here is the only chance to run that cleanup, and
                // the exception still propagates afterwards.
                if (!bConstructed)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Reached only through Dispose(true), and always followed there by base.Dispose(true) from
        /// a finally block.
        /// </summary>
        private void Destroy() {
        }

        /// <summary>
        /// Sends SetEnable with one argument, NewEnable, and requests no values back, so both
        /// output collections are empty; the U1 attribute only describes the flag as a one-byte
        /// value to interop callers.
        /// </summary>
        public CTOTR64ActionResult SetEnable(
            [In]
            [MarshalAs(UnmanagedType.U1)]
            Boolean bNewEnable) {
            try
            {
                StringCollection pParameterCollection;
                
                // Despite its name, this collection holds the argument name; its index 0 pairs
                // with index 0 of pParameterCollection, which holds the value.
                StringCollection pInParameterValues = new StringCollection();
                
				pInParameterValues.Insert(0 /*"NewEnable"*/, "NewEnable");
				
				pParameterCollection = new StringCollection();
				
				// Booleans travel as "1" or "0"; the getters in this class read them back with the
				// rule that only "0" means false.
				if ( true == bNewEnable ) 
					pParameterCollection.Insert(0/*"1"*/, "1");
				else
					pParameterCollection.Insert(0/*"0"*/, "0");
                
                // The proxy's argument order is: control URL, service type, action name, names to
                // send, values to send, names to request, then the collection for returned values.
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "SetEnable", 
                    pInParameterValues,
                    pParameterCollection,
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                // Any failure, including one thrown inside the proxy, ends here: the caller gets
                // ACTIONRESULT_CLIENTEXCEPTION, and strSOAPFaultstring holds the exception's full
                // ToString text (type, message and stack trace), not a fault sent by the device.
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests GetInfo and maps its 29 returned values onto a new CInfo; on any other result
        /// cInfo keeps the caller's object. Because cInfo is replaced before parsing begins, a
        /// conversion failure leaves it pointing to a partly filled CInfo while the result reports
        /// ACTIONRESULT_CLIENTEXCEPTION.
        /// </summary>
        public CTOTR64ActionResult GetInfo(
            [In]
            [Out]
            ref CInfo cInfo) {
            try
            {
                // Each name's position here is the index its value is read from below, so
                // inserting or removing a name means renumbering every later read; for example
                // NewUptime is name 5 and is read as pParameterCollection[5].
                StringCollection pOutParameterTypes = new StringCollection();
                
			    pOutParameterTypes.Insert(0/*"NewEnable"*/, "NewEnable");
				pOutParameterTypes.Insert(1/*"NewConnectionType"*/, "NewConnectionType");
				pOutParameterTypes.Insert(2/*"NewPossibleConnectionTypes"*/, "NewPossibleConnectionTypes");
				pOutParameterTypes.Insert(3/*"NewConnectionStatus"*/, "NewConnectionStatus");
				pOutParameterTypes.Insert(4/*"NewName"*/, "NewName");
				pOutParameterTypes.Insert(5/*"NewUptime"*/, "NewUptime");
				pOutParameterTypes.Insert(6/*"NewUpstreamMaxBitRate"*/, "NewUpstreamMaxBitRate");
				pOutParameterTypes.Insert(7/*"NewDownstreamMaxBitRate"*/, "NewDownstreamMaxBitRate");
				pOutParameterTypes.Insert(8/*"NewLastConnectionError"*/, "NewLastConnectionError");
				pOutParameterTypes.Insert(9/*"NewLastAuthErrorInfo"*/, "NewLastAuthErrorInfo");
				pOutParameterTypes.Insert(10/*"NewConnectionTrigger"*/, "NewConnectionTrigger");
				pOutParameterTypes.Insert(11/*"NewRSIPAvailable"*/, "NewRSIPAvailable");
				pOutParameterTypes.Insert(12/*"NewNATEnabled"*/, "NewNATEnabled");
				pOutParameterTypes.Insert(13/*"NewUserName"*/, "NewUserName");
				pOutParameterTypes.Insert(14/*"NewExternalIPAddress"*/, "NewExternalIPAddress");
				pOutParameterTypes.Insert(15/*"NewMACAddress"*/, "NewMACAddress");
				pOutParameterTypes.Insert(16/*"NewDNSEnabled"*/, "NewDNSEnabled");
				pOutParameterTypes.Insert(17/*"NewDNSOverrideAllowed"*/, "NewDNSOverrideAllowed");
				pOutParameterTypes.Insert(18/*"NewDNSServers"*/, "NewDNSServers");
				pOutParameterTypes.Insert(19/*"NewTransportType"*/, "NewTransportType");
				pOutParameterTypes.Insert(20/*"NewPPPoEACName"*/, "NewPPPoEACName");
				pOutParameterTypes.Insert(21/*"NewPPPoEServiceName"*/, "NewPPPoEServiceName");
				pOutParameterTypes.Insert(22/*"NewRouteProtocolRx"*/, "NewRouteProtocolRx");
				// For the username limits Max comes before Min (indexes 23 and 24), while for the
				// password limits Min comes before Max (26 and 27); the reads below follow the
				// same order, so keep each pair matched when editing.
				pOutParameterTypes.Insert(23/*"NewMaxCharsUsername"*/, "NewMaxCharsUsername");
				pOutParameterTypes.Insert(24/*"NewMinCharsUsername"*/, "NewMinCharsUsername");
				pOutParameterTypes.Insert(25/*"NewAllowedCharsUsername"*/, "NewAllowedCharsUsername");
				pOutParameterTypes.Insert(26/*"NewMinCharsPassword"*/, "NewMinCharsPassword");
				pOutParameterTypes.Insert(27/*"NewMaxCharsPassword"*/, "NewMaxCharsPassword");
				pOutParameterTypes.Insert(28/*"NewAllowedCharsPassword"*/, "NewAllowedCharsPassword");
                    
                // Starts empty and is read after the call as one string per requested name, in
                // request order; if fewer values come back, an index read below throws
                // ArgumentOutOfRangeException and the catch reports a client exception.
                StringCollection pParameterCollection = new StringCollection();
                
                CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "GetInfo", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterTypes,
                    pParameterCollection);
                
                // Only a successful call is parsed; for any other eResult the returned values are
                // never read and r is passed back as the proxy produced it.
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    cInfo = new CInfo();
                    
                    // Only the exact string "0" gives false; "1", "true", "false" and an empty
                    // string all give true, while a null entry throws NullReferenceException,
                    // which the catch reports as a client exception.
                    if (pParameterCollection[0].Equals("0"))
                        cInfo.NewEnable = false;
					else
                        cInfo.NewEnable = true;
						
                    // Text fields are copied as received, with no trimming or validation.
                    cInfo.NewConnectionType = pParameterCollection[1];
					cInfo.NewPossibleConnectionTypes = pParameterCollection[2];
					cInfo.NewConnectionStatus = pParameterCollection[3];
					cInfo.NewName = pParameterCollection[4];
					// Numeric fields go through Convert, which throws FormatException on text such
					// as "12s" and OverflowException on values like "-1" that fall outside the
					// UInt32 range; both end in the catch. Convert.ToUInt32 of a null string gives
					// 0.
					cInfo.NewUptime = System.Convert.ToUInt32(pParameterCollection[5]);
					cInfo.NewUpstreamMaxBitRate = System.Convert.ToUInt32(pParameterCollection[6]);
					cInfo.NewDownstreamMaxBitRate = System.Convert.ToUInt32(pParameterCollection[7]);
					cInfo.NewLastConnectionError = pParameterCollection[8];
					cInfo.NewLastAuthErrorInfo = pParameterCollection[9];
					cInfo.NewConnectionTrigger = pParameterCollection[10];
					// This flag and the three after it (NAT, DNS enabled, DNS override) all use
					// the same rule that only "0" is false.
					if( pParameterCollection[11].Equals("0") == true )
						cInfo.NewRSIPAvailable = false;
					else
						cInfo.NewRSIPAvailable = true;
						
					if (pParameterCollection[12].Equals("0"))
						cInfo.NewNATEnabled = false;
					else
						cInfo.NewNATEnabled = true;
						
					// Indexes 13 to 15 are plain strings; the MAC and IP text is not parsed, so
					// any format the reply uses is passed on unchanged.
					cInfo.NewUserName = pParameterCollection[13];
					cInfo.NewExternalIPAddress = pParameterCollection[14];
					cInfo.NewMACAddress = pParameterCollection[15];
						
					if (pParameterCollection[16].Equals("0"))
						cInfo.NewDNSEnabled = false;
					else
						cInfo.NewDNSEnabled = true;
						
					if( pParameterCollection[17].Equals("0") == true )
						cInfo.NewDNSOverrideAllowed = false;
					else
						cInfo.NewDNSOverrideAllowed = true;
						
					// Indexes 18 to 22 are copied as strings; NewDNSServers stays a single string,
					// however many servers it lists.
					cInfo.NewDNSServers = pParameterCollection[18];
					cInfo.NewTransportType = pParameterCollection[19];
					cInfo.NewPPPoEACName = pParameterCollection[20];
					cInfo.NewPPPoEServiceName = pParameterCollection[21];
					cInfo.NewRouteProtocolRx = pParameterCollection[22];
					// The character limits are parsed as UInt16, so "32" becomes 32, but "70000"
					// overflows and the whole call is reported as ACTIONRESULT_CLIENTEXCEPTION
					// even though the device answered.
					cInfo.NewMaxCharsUsername = System.Convert.ToUInt16(pParameterCollection[23]);
					cInfo.NewMinCharsUsername = System.Convert.ToUInt16(pParameterCollection[24]);
					cInfo.NewAllowedCharsUsername = pParameterCollection[25];
					cInfo.NewMinCharsPassword = System.Convert.ToUInt16(pParameterCollection[26]);
					cInfo.NewMaxCharsPassword = System.Convert.ToUInt16(pParameterCollection[27]);
					cInfo.NewAllowedCharsPassword = pParameterCollection[28];
                
                }
                
                return r;
            }
            catch(Exception exception)
            {
                // Conversion errors from the parsing above also arrive here, so this result can
                // follow a reply the proxy itself reported as OK.
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Sends RequestConnection with no arguments and asks for no values; the returned result is
        /// the only outcome.
        /// </summary>
        public CTOTR64ActionResult RequestConnection () {
            try
            {
                // All four collections are empty and freshly created, so no state carries over
                // between calls.
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "RequestConnection", 
                    new StringCollection(),
                    new StringCollection(),
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                // A failure to build or send the request is returned the same way as in every
                // other action in this class, never thrown to the caller.
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Built exactly like RequestConnection, differing only in the action name.
        /// </summary>
        public CTOTR64ActionResult ForceTermination () {
            try
            {
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "ForceTermination", 
                    new StringCollection(),
                    new StringCollection(),
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Sends SetConnectionType with strNewBeaconType as its only value, under the argument name
        /// NewConnectionType; the string is not checked, so an empty or null value is handed to the
        /// proxy as given.
        /// </summary>
        public CTOTR64ActionResult SetConnectionType ([In] String strNewBeaconType) {
            try
            {
                StringCollection pParameterCollection;
                
                StringCollection pInParameterValues = new StringCollection();
                
				pInParameterValues.Insert(0/*"NewConnectionType"*/, "NewConnectionType");
				
				pParameterCollection = new StringCollection();
				
				// Value index 0 pairs with name index 0 above; the name and value collections must
				// stay the same length and order.
				pParameterCollection.Insert(0, strNewBeaconType);
                
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "SetConnectionType", 
                    pInParameterValues,
                    pParameterCollection,
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests NewConnectionType and NewPossibleConnectionTypes. Here the names go in
        /// pOutParameterNames and the values are read from pOutParameterTypes, the reverse of
        /// GetInfo, where pOutParameterTypes holds the names.
        /// </summary>
        public CTOTR64ActionResult GetConnectionTypeInfo ([In] [Out] ref GetConnectionTypeInfoResponse pGetConnectionTypeInfoResponse) {
            try
            {
				StringCollection pOutParameterTypes;

				StringCollection pOutParameterNames = new StringCollection();
				pOutParameterNames.Insert(0/*"NewConnectionType"*/, "NewConnectionType");
				pOutParameterNames.Insert(1/*"NewPossibleConnectionTypes"*/, "NewPossibleConnectionTypes");

				pOutParameterTypes = new StringCollection();
			
				// The sixth argument carries the names and the seventh receives the values,
				// whatever the local variables are called.
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
					"GetConnectionTypeInfo", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterNames,
                    pOutParameterTypes);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetConnectionTypeInfoResponse = new GetConnectionTypeInfoResponse();
                    
                    // Both values are copied as raw strings with no conversion, so only a short
                    // reply can fail here, through an index out of range.
                    pGetConnectionTypeInfoResponse.NewConnectionType = pOutParameterTypes[0];
					pGetConnectionTypeInfoResponse.NewPossibleConnectionTypes = pOutParameterTypes[1];
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests three values (status, last error and uptime), of which only the uptime needs
        /// conversion.
        /// </summary>
        public CTOTR64ActionResult GetStatusInfo(
            [In]
            [Out]
            ref CStatusInfo cStatusInfo) {
            try
            {
                StringCollection pParameterCollection = new StringCollection();
                    
                StringCollection pOutParameterTypes = new StringCollection();
			
				pOutParameterTypes.Insert(0/*"NewConnectionStatus"*/, "NewConnectionStatus");
				pOutParameterTypes.Insert(1/*"NewLastConnectionError"*/, "NewLastConnectionError");
				pOutParameterTypes.Insert(2/*"NewUptime"*/, "NewUptime");
                
                CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "GetStatusInfo", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterTypes,
                    pParameterCollection);
                
                // The three reads use indexes 0 to 2, matching the order the names were inserted
                // above.
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    cStatusInfo = new CStatusInfo();
                    
                    cStatusInfo.NewConnectionStatus = pParameterCollection[0];
					cStatusInfo.NewLastConnectionError = pParameterCollection[1];
					// Uptime is parsed as UInt32, so "3600" becomes 3600; "-5" or "abc" throws
					// after the two strings are already set, and cStatusInfo keeps that partly
					// filled object.
					UInt32 iuiNewUpTime = System.Convert.ToUInt32(pParameterCollection[2]);
					cStatusInfo.NewUpTime = iuiNewUpTime;
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests the upstream and downstream maximum bit rates and parses both as UInt32; the
        /// first value is upstream because it was requested first.
        /// </summary>
        public CTOTR64ActionResult GetLinkLayerMaxBitRates ([In][Out] ref GetLinkLayerMaxBitRatesResponse pGetLinkLayerMaxBitRatesResponse) {
            try
            {
                StringCollection pParameterCollection = new StringCollection();
                    
                StringCollection pOutParameterTypes = new StringCollection();
			
				pOutParameterTypes.Insert(0/*"NewUpstreamMaxBitRate"*/, "NewUpstreamMaxBitRate");
				pOutParameterTypes.Insert(1/*"NewDownstreamMaxBitRate"*/, "NewDownstreamMaxBitRate");
                
                CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "GetLinkLayerMaxBitRates", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterTypes,
                    pParameterCollection);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
					pGetLinkLayerMaxBitRatesResponse = new GetLinkLayerMaxBitRatesResponse();
                    
					// A rate above 4294967295 cannot be stored and raises OverflowException; by
					// then the response object has already replaced the caller's argument.
					UInt32 iuiNewUpstreamMaxBitRate = System.Convert.ToUInt32(pParameterCollection[0]);
					pGetLinkLayerMaxBitRatesResponse.NewUpstreamMaxBitRate = iuiNewUpstreamMaxBitRate;
					UInt32 iuiNewDownstreamMaxBitRate = System.Convert.ToUInt32(pParameterCollection[1]);
					pGetLinkLayerMaxBitRatesResponse.NewDownstreamMaxBitRate = iuiNewDownstreamMaxBitRate;
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests two flags and stores them on a new GetNATRSIPStatusResponse; the first goes to
        /// the property NewRSIPAvailavle, spelled as the response type declares it.
        /// </summary>
        public CTOTR64ActionResult GetNATRSIPStatus ([In][Out] ref GetNATRSIPStatusResponse pGetNATRSIPStatusResponse) {
            try
            {
			    StringCollection pParameterCollection = new StringCollection();
                   
                StringCollection pOutParameterTypes = new StringCollection();
			
				pOutParameterTypes.Insert(0/*"NewRSIPAvailable"*/, "NewRSIPAvailable");
				pOutParameterTypes.Insert(1/*"NewNATEnabled"*/, "NewNATEnabled");
                
                CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "GetNATRSIPStatus", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterTypes,
                    pParameterCollection);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetNATRSIPStatusResponse = new GetNATRSIPStatusResponse();
                    
                    // Same rule as elsewhere: "0" gives false, and "1" or any other non-null text
                    // gives true.
                    if ( pParameterCollection[0].Equals("0") )
						pGetNATRSIPStatusResponse.NewRSIPAvailavle = false;
					else
						pGetNATRSIPStatusResponse.NewRSIPAvailavle = true;
						
					if (pParameterCollection[1].Equals("0"))
						pGetNATRSIPStatusResponse.NewNATEnabled = false;
					else
						pGetNATRSIPStatusResponse.NewNATEnabled = true;
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Sends SetUserName with strNewUsername under the argument name NewUserName and requests
        /// nothing back.
        /// </summary>
        public CTOTR64ActionResult SetUserName ([In] String strNewUsername) {
            try
            {
                StringCollection pParameterCollection;
                
                StringCollection pInParameterValues = new StringCollection();
                
				pInParameterValues.Insert(0/*"NewUserName"*/, "NewUserName");
				
				pParameterCollection = new StringCollection();
				
				pParameterCollection.Insert(0, strNewUsername);
                
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "SetUserName", 
                    pInParameterValues,
                    pParameterCollection,
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests the single value NewUserName and returns it unconverted in a new
        /// GetUserNameResponse.
        /// </summary>
        public CTOTR64ActionResult GetUserName ([In] [Out] ref GetUserNameResponse pGetUserNameResponse) {
            try
            {
				StringCollection pOutParameterTypes;

				StringCollection pOutParameterNames = new StringCollection();
				pOutParameterNames.Insert(0/*"NewUserName"*/, "NewUserName");

				pOutParameterTypes = new StringCollection();
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
					"GetUserName", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterNames,
                    pOutParameterTypes);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetUserNameResponse = new GetUserNameResponse();
                    
                    // Index 0 is the only value requested; an empty reply throws
                    // ArgumentOutOfRangeException here, which is reported through the catch.
                    pGetUserNameResponse.NewUserName = pOutParameterTypes[0];
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Sends SetPassword with strNewPassword as the single value under NewPassword; the string
        /// is handed to the proxy unchanged.
        /// </summary>
        public CTOTR64ActionResult SetPassword ([In] String strNewPassword) {
            try
            {
                StringCollection pParameterCollection;
                
                StringCollection pInParameterValues = new StringCollection();
                
				pInParameterValues.Insert(0/*"NewPassword"*/, "NewPassword");
				
				pParameterCollection = new StringCollection();
				
				pParameterCollection.Insert(0, strNewPassword);
                
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "SetPassword", 
                    pInParameterValues,
                    pParameterCollection,
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests NewUserNamePwdHash and copies the returned string into a new
        /// X_GetUserNamePwdHashResponse without decoding it.
        /// </summary>
        public CTOTR64ActionResult X_GetUserNamePwdHash ([In] [Out] ref X_GetUserNamePwdHashResponse pX_GetUserNamePwdHashResponse) {
            try
            {
				StringCollection pOutParameterTypes;

				StringCollection pOutParameterNames = new StringCollection();
				pOutParameterNames.Insert(0/*"NewUserNamePwdHash"*/, "NewUserNamePwdHash");

				pOutParameterTypes = new StringCollection();
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
					"X_GetUserNamePwdHash", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterNames,
                    pOutParameterTypes);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pX_GetUserNamePwdHashResponse = new X_GetUserNamePwdHashResponse();
                    
                    // The value is stored exactly as received; any interpretation of it is left to
                    // the caller.
                    pX_GetUserNamePwdHashResponse.NewUserNamePwdHash = pOutParameterTypes[0];
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Sends SetConnectionTrigger with strNewConnectionTrigger under NewConnectionTrigger, the
        /// same name that GetConnectionTrigger and GetInfo request.
        /// </summary>
        public CTOTR64ActionResult SetConnectionTrigger ([In] String strNewConnectionTrigger) {
            try
            {
                StringCollection pParameterCollection;
                
                StringCollection pInParameterValues = new StringCollection();
                
				pInParameterValues.Insert(0/*"NewConnectionTrigger"*/, "NewConnectionTrigger");
				
				pParameterCollection = new StringCollection();
				
				pParameterCollection.Insert(0, strNewConnectionTrigger);
                
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "SetConnectionTrigger", 
                    pInParameterValues,
                    pParameterCollection,
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests the number of port mappings. The value is parsed with Convert.ToUInt16 before
        /// being stored in a UInt32, so the accepted range is 0 to 65535, and larger values raise
        /// OverflowException and end in the catch.
        /// </summary>
        public CTOTR64ActionResult GetPortMappingNumberOfEntries ([In] [Out] ref GetPortMappingNumberOfEntriesResponse pGetPortMappingNumberOfEntriesResponse) {
            try
            {
				StringCollection pOutParameterTypes;

				StringCollection pOutParameterNames = new StringCollection();
				pOutParameterNames.Insert(0/*"NewPortMappingNumberOfEntries"*/, "NewPortMappingNumberOfEntries");

				pOutParameterTypes = new StringCollection();
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
    				"GetPortMappingNumberOfEntries", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterNames,
                    pOutParameterTypes);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetPortMappingNumberOfEntriesResponse = new GetPortMappingNumberOfEntriesResponse();
                    
                    UInt32 iuiNewPortMappingNumberOfEntries = System.Convert.ToUInt16(pOutParameterTypes[0]);
					pGetPortMappingNumberOfEntriesResponse.NewPortMappingNumberOfEntries = iuiNewPortMappingNumberOfEntries;
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Fetches one mapping by position: uiNewPortMappingIndex is sent as a decimal string under
        /// NewPortMappingIndex (3 becomes "3"), and eight values describing the entry come back in
        /// pOutParameterValues, in the order of the names requested.
        /// </summary>
        public CTOTR64ActionResult GetGenericPortMappingEntry (
            [In] UInt32 uiNewPortMappingIndex, 
            [In] [Out] ref GetGenericPortMappingEntryResponse pGetGenericPortMappingEntryResponse) 
        {
            try
            {
				StringCollection pInParameterValues = new StringCollection();
					
                StringCollection pParameterCollection;

                pInParameterValues.Insert(0, "NewPortMappingIndex");
								
				pParameterCollection = new StringCollection();
				
				pParameterCollection.Insert(0, System.Convert.ToString(uiNewPortMappingIndex));

				StringCollection pOutParameterTypes = new StringCollection();
				
				pOutParameterTypes.Insert(0/*"NewRemoteHost"*/, "NewRemoteHost");
				pOutParameterTypes.Insert(1/*"NewExternalPort"*/, "NewExternalPort");
				pOutParameterTypes.Insert(2/*"NewProtocol"*/, "NewProtocol");
				pOutParameterTypes.Insert(3/*"NewInternalPort"*/, "NewInternalPort");
				pOutParameterTypes.Insert(4/*"NewInternalClient"*/, "NewInternalClient");
				pOutParameterTypes.Insert(5/*"NewEnabled"*/, "NewEnabled");
				pOutParameterTypes.Insert(6/*"NewPortMappingDescription"*/, "NewPortMappingDescription");
				pOutParameterTypes.Insert(7/*"NewLeaseDuration"*/, "NewLeaseDuration");

				// A separate collection receives the returned values, so the one holding the sent
				// value is not reused for output.
				StringCollection pOutParameterValues = new StringCollection();
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
    				"GetGenericPortMappingEntry", 
                    pInParameterValues,
                    pParameterCollection,
                    pOutParameterTypes,
                    pOutParameterValues);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetGenericPortMappingEntryResponse = new GetGenericPortMappingEntryResponse();
                    
                    // Ports are parsed as UInt16, so "8080" becomes 8080 while "70000" overflows;
                    // NewExternalPort is widened to UInt32 only after that range check.
                    pGetGenericPortMappingEntryResponse.NewRemoteHost = pOutParameterValues[0];
					UInt32 iuiNewExternalPort = System.Convert.ToUInt16(pOutParameterValues[1]);
					pGetGenericPortMappingEntryResponse.NewExternalPort = iuiNewExternalPort;
					pGetGenericPortMappingEntryResponse.NewProtocol = pOutParameterValues[2];
					pGetGenericPortMappingEntryResponse.NewInternalPort = System.Convert.ToUInt16(pOutParameterValues[3]);
					pGetGenericPortMappingEntryResponse.NewInternalClient = pOutParameterValues[4];
				
					// NewEnabled follows the rule that only "0" is false.
					if( pOutParameterValues[5].Equals("0") == true )
						pGetGenericPortMappingEntryResponse.NewEnabled = false;
					else
						pGetGenericPortMappingEntryResponse.NewEnabled = true;
                    pGetGenericPortMappingEntryResponse.NewPortMappingDescription = pOutParameterValues[6];
                    // Lease duration uses the full UInt32 range, unlike the ports.
                    UInt32 iuiNewLeaseDuration = System.Convert.ToUInt32(pOutParameterValues[7]);
					pGetGenericPortMappingEntryResponse.NewLeaseDuration = iuiNewLeaseDuration;
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Looks up one mapping by the key remote host, external port and protocol, sent as three
        /// named values with the port converted to its decimal string. The five values that come
        /// back fill a new CPortMappingEntry, which replaces cNewCPortMappingEntry only on
        /// ACTIONRESULT_OK.
        /// </summary>
        public CTOTR64ActionResult GetSpecificPortMappingEntry ([In] String strNewRemoteHost, [In] UInt32 uiNewExternalPort, [In] String strNewProtocol, [In] [Out] ref CPortMappingEntry cNewCPortMappingEntry) {
            try
            {
				StringCollection pInParameterValues = new StringCollection();
					
				pInParameterValues.Insert(0, "NewRemoteHost");
				pInParameterValues.Insert(1, "NewExternalPort");
				pInParameterValues.Insert(2, "NewProtocol");

				StringCollection pParameterCollection = new StringCollection();
				
				pParameterCollection.Insert(0, strNewRemoteHost);
				String strNewExternalPort = System.Convert.ToString(uiNewExternalPort);
				pParameterCollection.Insert(1, strNewExternalPort);
				pParameterCollection.Insert(2, strNewProtocol);

				StringCollection pOutParameterTypes = new StringCollection();
				
				pOutParameterTypes.Insert(0/*"NewInternalPort"*/, "NewInternalPort");
				pOutParameterTypes.Insert(1/*"NewInternalClient"*/, "NewInternalClient");
				pOutParameterTypes.Insert(2/*"NewEnabled"*/, "NewEnabled");
				pOutParameterTypes.Insert(3/*"NewPortMappingDescription"*/, "NewPortMappingDescription");
				pOutParameterTypes.Insert(4/*"NewLeaseDuration"*/, "NewLeaseDuration");

				StringCollection pOutParameterValues = new StringCollection();
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
    				"GetSpecificPortMappingEntry", 
                    pInParameterValues,
                    pParameterCollection,
                    pOutParameterTypes,
                    pOutParameterValues );
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    cNewCPortMappingEntry = new CPortMappingEntry();
                    
                    // Values 0 to 4 hold internal port, client, enabled flag, description and
                    // lease duration, in the order requested.
                    UInt16 iuiNewInternalPort = System.Convert.ToUInt16(pOutParameterValues[0]);
					cNewCPortMappingEntry.NewInternalPort = iuiNewInternalPort;
					cNewCPortMappingEntry.NewInternalClient = pOutParameterValues[1];
					if (pOutParameterValues[2].Equals("0"))
						cNewCPortMappingEntry.NewEnabled = false;
					else
						cNewCPortMappingEntry.NewEnabled = true;
                    cNewCPortMappingEntry.NewPortMappingDescription = pOutParameterValues[3];
                    UInt32 iuiNewLeaseTime = System.Convert.ToUInt32(pOutParameterValues[4]);
					cNewCPortMappingEntry.NewLeaseDuration = iuiNewLeaseTime;
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Creates a mapping from eight named values and requests nothing back, so only the result
        /// shows whether it was accepted. The argument names are kept in pOutParameterTypes and
        /// passed in the names-to-send position, with pInParameterValues holding the values at
        /// matching indexes.
        /// </summary>
        public CTOTR64ActionResult AddPortMapping ([In] String strNewRemoteHost, [In] UInt32 uiNewExternalPort, [In] String strNewProtocol, [In] CPortMappingEntry cNewCPortMappingEntry) {
            try
            {
				StringCollection pOutParameterTypes = new StringCollection();
				
				pOutParameterTypes.Insert(0/*"NewRemoteHost"*/, "NewRemoteHost");
				pOutParameterTypes.Insert(1/*"NewExternalPort"*/, "NewExternalPort");
				pOutParameterTypes.Insert(2/*"NewProtocol"*/, "NewProtocol");
				pOutParameterTypes.Insert(3/*"NewInternalPort"*/, "NewInternalPort");
				pOutParameterTypes.Insert(4/*"NewInternalClient"*/, "NewInternalClient");
				pOutParameterTypes.Insert(5/*"NewEnabled"*/, "NewEnabled");
				pOutParameterTypes.Insert(6/*"NewPortMappingDescription"*/, "NewPortMappingDescription");
				pOutParameterTypes.Insert(7/*"NewLeaseDuration"*/, "NewLeaseDuration");
                
				StringCollection pInParameterValues = new StringCollection();
				
				// Values are built in the same order as the names: host, external port, protocol,
				// then the fields of cNewCPortMappingEntry. For example external port 8080,
				// internal port 80, enabled and lease 0 give "8080", "80", "1" and "0" at indexes
				// 1, 3, 5 and 7.
				pInParameterValues.Insert(0, strNewRemoteHost);
				String strNewExternalPort = System.Convert.ToString(uiNewExternalPort);
				pInParameterValues.Insert(1, strNewExternalPort);
				pInParameterValues.Insert(2, strNewProtocol);
				// A null cNewCPortMappingEntry throws NullReferenceException at this first field
				// read, before anything is sent.
				String strNewInternalPort = System.Convert.ToString(cNewCPortMappingEntry.NewInternalPort);
				pInParameterValues.Insert(3, strNewInternalPort);
				pInParameterValues.Insert(4, cNewCPortMappingEntry.NewInternalClient);
				if ( true == cNewCPortMappingEntry.NewEnabled ) 
					pInParameterValues.Insert(5/*"1"*/, "1");
				else
					pInParameterValues.Insert(5/*"0"*/, "0");
				pInParameterValues.Insert(6, cNewCPortMappingEntry.NewPortMappingDescription);
				String strNewLeaseDuration = System.Convert.ToString(cNewCPortMappingEntry.NewLeaseDuration);
				pInParameterValues.Insert(7, strNewLeaseDuration);
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
    				"AddPortMapping",
					pOutParameterTypes, 
                    pInParameterValues,
                    new StringCollection(),
                    new StringCollection());
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Removes the mapping identified by remote host, external port and protocol, the same
        /// three-part key that GetSpecificPortMappingEntry sends. As in AddPortMapping, the names
        /// travel in pOutParameterTypes and the values in pInParameterValues.
        /// </summary>
        public CTOTR64ActionResult DeletePortMapping ([In] String strNewRemoteHost, [In] UInt32 uiNewExternalPort, [In] String strNewProtocol) {
            try
            {
				StringCollection pOutParameterTypes = new StringCollection();
				
				pOutParameterTypes.Insert(0/*"NewRemoteHost"*/, "NewRemoteHost");
				pOutParameterTypes.Insert(1/*"NewExternalPort"*/, "NewExternalPort");
				pOutParameterTypes.Insert(2/*"NewProtocol"*/, "NewProtocol");
                
				StringCollection pInParameterValues = new StringCollection();
				
				pInParameterValues.Insert(0, strNewRemoteHost);
				String strNewExternalPort = System.Convert.ToString(uiNewExternalPort);
				// The port is sent as its plain decimal string, e.g. 8080 becomes "8080".
				pInParameterValues.Insert(1, strNewExternalPort);
				pInParameterValues.Insert(2, strNewProtocol);

				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
    				"DeletePortMapping",
					pOutParameterTypes, 
                    pInParameterValues,
                    new StringCollection(),
                    new StringCollection());
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests NewExternalIPAddress and stores the returned text without parsing it, so it is
        /// not checked to be a valid address.
        /// </summary>
        public CTOTR64ActionResult GetExternalIPAddress ([In] [Out] ref GetExternalIPAddressResponse pGetExternalIPAddressResponse) {
            try
            {
				StringCollection pOutParameterTypes;

				StringCollection pOutParameterNames = new StringCollection();
				pOutParameterNames.Insert(0/*"NewExternalIPAddress"*/, "NewExternalIPAddress");

				pOutParameterTypes = new StringCollection();
			
				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
					"GetExternalIPAddress", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterNames,
                    pOutParameterTypes);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetExternalIPAddressResponse = new GetExternalIPAddressResponse();
                    
                    pGetExternalIPAddressResponse.NewExternalIPAddress = pOutParameterTypes[0];
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Sends SetRouteProtocolRx with strNewRouteProtocolRx as its only value; GetInfo reports
        /// this argument name at index 22.
        /// </summary>
        public CTOTR64ActionResult SetRouteProtocolRx ([In] String strNewRouteProtocolRx) {
            try
            {
                StringCollection pParameterCollection;
                
                StringCollection pInParameterValues = new StringCollection();
                
				pInParameterValues.Insert(0/*"NewRouteProtocolRx"*/, "NewRouteProtocolRx");
				
				pParameterCollection = new StringCollection();
				
				pParameterCollection.Insert(0, strNewRouteProtocolRx);
                
                return httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "SetRouteProtocolRx", 
                    pInParameterValues,
                    pParameterCollection,
                    new StringCollection(),
                    new StringCollection());
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Like GetStatusInfo with a fourth value, NewLastAuthErrorInfo, and fills a new
        /// CStatusInfoEx. The locals declared first only hold each value briefly before it is
        /// assigned.
        /// </summary>
        public CTOTR64ActionResult GetStatusInfoEx ([In] [Out] ref CStatusInfoEx cstatusinfo) {
            try
            {
				StringCollection pParameterCollection = new StringCollection();

				String strNewConnectionStatus;
				String strNewLastConnectionError;
				UInt32 iuiNewUpTime;
				String strNewLastAuthErrorInfo;

				StringCollection pOutParameterTypes = new StringCollection();

				// Four names, read back below by indexes 0 to 3 in this order.
				pOutParameterTypes.Insert(0, "NewConnectionStatus");
				pOutParameterTypes.Insert(1, "NewLastConnectionError");
				pOutParameterTypes.Insert(2, "NewUptime");
				pOutParameterTypes.Insert(3, "NewLastAuthErrorInfo");

				CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
    				"GetStatusInfoEx", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterTypes,
                    pParameterCollection);
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
					cstatusinfo = new CStatusInfoEx();

					strNewConnectionStatus = pParameterCollection[0];
					cstatusinfo.NewConnectionStatus = strNewConnectionStatus;
					strNewLastConnectionError = pParameterCollection[1];
					cstatusinfo.NewLastConnectionError = strNewLastConnectionError;
					// Uptime is the only converted value; a reply such as "abc" throws
					// FormatException here after status and last error have already been copied.
					iuiNewUpTime = System.Convert.ToUInt32(pParameterCollection[2]);
					cstatusinfo.NewUpTime = iuiNewUpTime;
					strNewLastAuthErrorInfo = pParameterCollection[3];
					cstatusinfo.NewLastAuthErrorInfo = strNewLastAuthErrorInfo;
					
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// Requests NewConnectionTrigger and copies it, unconverted, into a new
        /// GetConnectionTriggerResponse.
        /// </summary>
        public CTOTR64ActionResult GetConnectionTrigger ([In][Out] ref GetConnectionTriggerResponse pGetConnectionTriggerResponse) {
            try
            {
			    StringCollection pParameterCollection = new StringCollection();
                   
                StringCollection pOutParameterTypes = new StringCollection();
			
				pOutParameterTypes.Insert(0/*"NewConnectionTrigger"*/, "NewConnectionTrigger");
                
                CTOTR64ActionResult r = httpsoapproxy.InvokeSOAPMessage(
                    pstrControlURL, 
                    pstrServiceType,
                    "GetConnectionTrigger", 
                    new StringCollection(),
                    new StringCollection(),
                    pOutParameterTypes,
                    pParameterCollection);
                
                if( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == r.eResult )
                {
                    pGetConnectionTriggerResponse = new GetConnectionTriggerResponse();
                    
                    // A missing value throws here and is reported by the catch, as in the other
                    // single-value getters.
                    pGetConnectionTriggerResponse.NewConnectionTrigger = pParameterCollection[0];
                }
                
                return r;
            }
            catch(Exception exception)
            {
                CTOTR64ActionResult r = new CTOTR64ActionResult();
                r.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                r.strSOAPFaultstring = exception.ToString();
                
                return r;
            }
        }

        /// <summary>
        /// With bDisposing true, Destroy runs first and base.Dispose(true) follows from a finally
        /// block, so the base is disposed even if Destroy throws. With bDisposing false, the
        /// finalizer path of the dispose pattern, Destroy is skipped and only the base is told.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing) {
            if (!bDisposing)
            {
                base.Dispose(false);
            }
            else
            {
                try
                {
                    this.Destroy();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
