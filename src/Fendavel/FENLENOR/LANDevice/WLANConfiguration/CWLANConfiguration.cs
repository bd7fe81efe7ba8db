/*
 * Turns each wireless configuration action into one InvokeSOAPMessage call that carries the stored
 * control URL and service type, the action name and four string lists: input names, input values,
 * output names, and an output list that the proxy fills. Setters send booleans as "1" or "0" and
 * numbers as decimal text. Getters read the filled list by each output name's index, mapping
 * anything but "0" to true and parsing numbers with Convert. A getter replaces its ref argument
 * only on ACTIONRESULT_OK. The constructor stores both strings, and Dispose(true) runs uk before
 * disposing the base.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.WLANConfiguration
{
	/// <summary>
	/// Client for the wireless configuration service: every public action builds parallel lists of
	/// argument names and values, sends one SOAP action through the proxy held by the base class,
	/// and returns its CTOTR64ActionResult. No action lets an exception escape; any exception
	/// thrown inside is turned into a result with ACTIONRESULT_CLIENTEXCEPTION and the full
	/// exception text in strSOAPFaultstring.
	/// </summary>
	public sealed class CWLANConfiguration : CDeviceService
	{
        /// <summary>
        /// Keeps the service type and control URL, which every action below passes unchanged to
        /// InvokeSOAPMessage.
        /// </summary>
        public CWLANConfiguration(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy httpsoapproxy) : base(httpsoapproxy)
        {
            // The flag is set only after both fields are stored, so if anything throws before that
            // point the finally block releases the base object before the exception leaves the
            // constructor.
            bool result = false;
            try
            {
                // The parameters have the same names as the inherited fields, so the this. prefix
                // is what makes these two lines store into the fields. Without it, each parameter
                // would be assigned to itself and the fields would keep whatever value the base
                // constructor left in them.
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                result = true;
            }
            finally
            {
                if (!result)
                {
                    // Disposing here means a half-built instance never holds on to base resources
                    // that nobody could release later.
                    base.Dispose(true);
                }
            }
        }

        private void uk()
        {
        }


        #region OPERATIONS

        
        /// <summary>
        /// Sends the NewEnable flag as the only input argument. MarshalAs(UnmanagedType.U1) only
        /// changes how the bool is passed when the method is called through interop, where it
        /// becomes a one-byte value. Managed callers pass an ordinary bool and see no difference.
        /// </summary>
        public CTOTR64ActionResult SetEnable([In][MarshalAs(UnmanagedType.U1)]bool bNewEnable)
        {
            // This stays null only if InvokeSOAPMessage itself returns null, because the catch
            // runs only when something throws. In that case the method returns null, and a caller
            // that reads eResult on it would throw.
            CTOTR64ActionResult result = null;
            try{
            StringCollection stringCollection1;
            // Inserting at index 0 into an empty StringCollection behaves like Add. Any later
            // position must be inserted in order, because Insert throws
            // ArgumentOutOfRangeException for an index greater than the current count.
            StringCollection stringcollection = new StringCollection();
                stringcollection.Insert(0, "NewEnable");
                // Values are inserted in the same order as the names; here that is a single entry
                // at index 0.
                stringCollection1 = new StringCollection();
				// Booleans go over the wire as "1" for true and "0" for false.
				if (true == bNewEnable)
                    stringCollection1.Insert(0, "1");
                else 
                    stringCollection1.Insert(0, "0");

                // Name and value lists are paired by index: position 0 of the names goes with
                // position 0 of the values. The two empty lists mean no output arguments are
                // expected.
                result = httpsoapproxy.InvokeSOAPMessage( pstrControlURL, pstrServiceType, "SetEnable", stringcollection, stringCollection1, new StringCollection(), new StringCollection() );
            }
            catch (Exception ex)
            {
                // A fresh object is built here instead of editing result, because result is still
                // null when the proxy call is what threw.
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
            }

            // Whichever path was taken, one result object is handed back: the proxy's object on a
            // normal return, or the object built in the catch otherwise.
            return result;
        }
        /// <summary>
        /// On ACTIONRESULT_OK, pCInfo is replaced with a new object; on any other result, or on an
        /// exception, the caller's reference is left exactly as it was passed in. Callers must
        /// check eResult before reading it.
        /// </summary>
        public CTOTR64ActionResult GetInfo([In][Out]ref CInfo pCInfo)
        {
            StringCollection stringCollection;
            CTOTR64ActionResult result = null;
        
            // The parsing after the call sits inside the same try as the call itself, so a
            // conversion failure is reported in the same way as a failure inside the proxy call.
            try
            {   
				// The order of these seventeen names fixes the index of each value in
				// stringCollection1 below. Inserting, removing or reordering a name here shifts
				// every index read after the call, so both blocks must change together.
				stringCollection = new StringCollection();
                stringCollection.Insert(0, "NewEnable");
                stringCollection.Insert(1, "NewStatus");
                stringCollection.Insert(2, "NewMaxBitRate");
                stringCollection.Insert(3, "NewChannel");
                stringCollection.Insert(4, "NewSSID");
                stringCollection.Insert(5, "NewBeaconType");
                stringCollection.Insert(6, "NewMACAddressControlEnabled");
                stringCollection.Insert(7, "NewStandard");
                stringCollection.Insert(8, "NewBSSID");
                stringCollection.Insert(9, "NewBasicEncryptionModes");
                stringCollection.Insert(10, "NewBasicAuthenticationMode");
                stringCollection.Insert(11, "NewMaxCharsSSID");
                stringCollection.Insert(12, "NewMinCharsSSID");
                stringCollection.Insert(13, "NewAllowedCharsSSID");
                stringCollection.Insert(14, "NewMinCharsPSK");
                stringCollection.Insert(15, "NewMaxCharsPSK");
                stringCollection.Insert(16, "NewAllowedCharsPSK");
                // If the proxy leaves fewer than seventeen values in this list, the first index
                // past its end throws ArgumentOutOfRangeException. The catch then reports a client
                // exception, and pCInfo has already been replaced by that point.
                StringCollection stringCollection1 = new StringCollection();
                // The last list starts empty; the code then reads its values by the same index as
                // the name list, for example the SSID at index 4 because "NewSSID" was inserted at
                // index 4.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetInfo", new StringCollection(), new StringCollection(), stringCollection, stringCollection1);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    // The object the caller passed in is never written to. The ref is pointed at a
                    // new CInfo instead, so any other reference to the old object keeps its old
                    // values.
                    pCInfo = new CInfo();
                    // Any value other than exactly "0" counts as enabled, so "1", "true" and even
                    // an empty string all give true. The comparison is ordinal and case-sensitive.
                    if (!stringCollection1[0].Equals("0"))
                        pCInfo.NewEnable = true;
                    else
                        pCInfo.NewEnable = false;

                    // Status and maximum bit rate are copied as text without any check. A null in
                    // either slot is stored as null rather than raising an error.
                    pCInfo.NewStatus = stringCollection1[1];
                    pCInfo.NewMaxBitRate = stringCollection1[2];
                    // Convert.ToUInt16 throws on text that is not a whole number or is above
                    // 65535. The catch below turns that into ACTIONRESULT_CLIENTEXCEPTION, so a
                    // single bad numeric field fails the whole call even though the device
                    // answered OK, and pCInfo has then already been replaced with a partly filled
                    // object.
                    pCInfo.NewChannel = Convert.ToUInt16(stringCollection1[3]);
                    pCInfo.NewSSID = stringCollection1[4];
                    pCInfo.NewBeaconType = stringCollection1[5];
                    // A null entry at this index makes Equals throw NullReferenceException, unlike
                    // a null in a plain string slot. So a flag slot that is null in an OK reply
                    // turns the whole call into a client exception.
                    if (!stringCollection1[6].Equals("0"))
                        pCInfo.NewMACAddressControlEnabled = true;
                    else
                        pCInfo.NewMACAddressControlEnabled = false;

                    // Indexes 7 to 10 are copied as plain strings, in the same order as the names
                    // at 7 to 10 of the request list.
                    pCInfo.NewStandard = stringCollection1[7];
                    pCInfo.NewBSSID = stringCollection1[8];
                    pCInfo.NewBasicEncryptionModes = stringCollection1[9];
                    pCInfo.NewBasicAuthenticationMode = stringCollection1[10];
                    // The SSID and PSK length limits are read with the same UInt16 conversion, so
                    // the same failure rule applies to them.
                    pCInfo.NewMaxCharsSSID = Convert.ToUInt16(stringCollection1[11]);
                    // Worked example: replies of "32" at index 11 and "1" at index 12 give
                    // NewMaxCharsSSID 32 and NewMinCharsSSID 1. A null value gives 0, because
                    // Convert.ToUInt16 returns 0 for a null string rather than throwing.
                    pCInfo.NewMinCharsSSID = Convert.ToUInt16(stringCollection1[12]);
                    pCInfo.NewAllowedCharsSSID = stringCollection1[13];
                    // The PSK limits come minimum first, at 14, then maximum, at 15, which is the
                    // reverse of the SSID pair at 11 and 12. The name list uses the same order, so
                    // each value still lands in the field of the same name.
                    pCInfo.NewMinCharsPSK = Convert.ToUInt16(stringCollection1[14]);
                    pCInfo.NewMaxCharsPSK = Convert.ToUInt16(stringCollection1[15]);
                    // Index 16 is the last slot read, so an OK reply needs at least seventeen
                    // values to fill every field.
                    pCInfo.NewAllowedCharsPSK = stringCollection1[16];
                }
            }
            catch (Exception ex)
            {
                // The new object replaces whatever the proxy returned, so an OK status from the
                // device is lost when parsing afterwards throws.
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
            }

            return result;
        }
        /// <summary>
        /// Sends seven values in a fixed order matching the name list; the value list must keep
        /// that same order. A null SSID or mode string is passed on as it is.
        /// </summary>
        public CTOTR64ActionResult SetConfig([In] CSetConfig setconfigp)
        {
            StringCollection stringCollection;
            StringCollection stringCollection2;
            CTOTR64ActionResult result = null;

            try
            {
				// These seven names differ from GetInfo's list. Enable, Status, Standard, BSSID
				// and all the length limits are left out, so the index of a name here does not
				// match the index of the same name in GetInfo.
				stringCollection = new StringCollection();
                stringCollection.Insert(0, "NewMaxBitRate");
                stringCollection.Insert(1, "NewChannel");
                stringCollection.Insert(2, "NewSSID");
                stringCollection.Insert(3, "NewBeaconType");
                stringCollection.Insert(4, "NewMACAddressControlEnabled");
                stringCollection.Insert(5, "NewBasicEncryptionModes");
                stringCollection.Insert(6, "NewBasicAuthenticationMode");
                // The value list is built separately in the same 0 to 6 order. Nothing links the
                // two lists except the insert positions, so an edit to one list must be copied to
                // the other.
                stringCollection2= new StringCollection();
                // A null setconfigp makes this first property read throw NullReferenceException.
                // The catch turns that into a client-exception result, and no SOAP call is sent.
                stringCollection2.Insert(0, setconfigp.NewMaxBitRate);
                // The channel is sent in its decimal text form, for example 6 becomes "6".
                stringCollection2.Insert(1, Convert.ToString(setconfigp.NewChannel));
                stringCollection2.Insert(2, setconfigp.NewSSID);
                stringCollection2.Insert(3, setconfigp.NewBeaconType);
                // MAC address control is sent as "1" or "0", following the same rule as SetEnable.
                if (true == setconfigp.NewMACAddressControlEnabled)
                    stringCollection2.Insert(4, "1");
                else
                    stringCollection2.Insert(4, "0");

                stringCollection2.Insert(5, setconfigp.NewBasicEncryptionModes);
                stringCollection2.Insert(6, setconfigp.NewBasicAuthenticationMode);
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetConfig", stringCollection, stringCollection2, new StringCollection(), new StringCollection());

            }
            catch (Exception ex)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
            }


            return result;
        }
		/// <summary>
		/// Reads six key fields by index 0 to 5, in the order of the name list. The response object
		/// is replaced only on ACTIONRESULT_OK.
		/// </summary>
		public CTOTR64ActionResult GetSecurityKeys([In][Out] ref GetSecurityKeysResponse pGetSecurityKeysResponse)
        {
            StringCollection stringCollection;
            StringCollection stringCollection2;
            CTOTR64ActionResult result = null;

            try
            {
               
                // SetSecurityKeys uses the same six names in the same order, so a value read from
                // a given index here can be sent back at the same index there.
                stringCollection = new StringCollection();
                stringCollection.Insert(0, "NewWEPKey0");
                stringCollection.Insert(1, "NewWEPKey1");
                stringCollection.Insert(2, "NewWEPKey2");
                stringCollection.Insert(3, "NewWEPKey3");
                stringCollection.Insert(4, "NewPreSharedKey");
                stringCollection.Insert(5, "NewKeyPassphrase");
                stringCollection2 = new StringCollection();
                // The names go in as output names, and both input lists are empty. The code relies
                // on the proxy placing each returned value at its name's index.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetSecurityKeys", new StringCollection(), new StringCollection(), stringCollection, stringCollection2);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                   // Each key string is copied as received, with no conversion. An empty or null
                   // slot therefore becomes an empty or null field rather than an error.
                   pGetSecurityKeysResponse = new GetSecurityKeysResponse();
                   pGetSecurityKeysResponse.NewWEPKey0 = stringCollection2[0];
                   pGetSecurityKeysResponse.NewWEPKey1 = stringCollection2[1];
                   pGetSecurityKeysResponse.NewWEPKey2 = stringCollection2[2];
                   pGetSecurityKeysResponse.NewWEPKey3 = stringCollection2[3];
                   pGetSecurityKeysResponse.NewPreSharedKey = stringCollection2[4];
                   // The passphrase at index 5 is the last read. An OK reply with fewer than six
                   // values throws on the first missing index, after the ref has already been
                   // replaced.
                   pGetSecurityKeysResponse.NewKeyPassphrase = stringCollection2[5];
                }
            }
            catch (Exception ex)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
            }


            return result;
        }

		/// <summary>
		/// All six keys are sent in one action, each paired by index with its name. The proxy
		/// receives the strings exactly as passed.
		/// </summary>
		public CTOTR64ActionResult SetSecurityKeys([In] string strNewWEPKey0, [In] string strNewWEPKey1, [In] string strNewWEPKey2, [In] string strNewWEPKey3, [In] string strNewPreSharedKey, [In] string strNewKeyPassphrase)
        {
            StringCollection stringCollection;
            StringCollection stringCollection2;
            CTOTR64ActionResult result = null;

            try
            {
                
                // The name order matches GetSecurityKeys, so a caller can pass that response's six
                // fields straight back in parameter order.
                stringCollection = new StringCollection();
                stringCollection.Insert(0, "NewWEPKey0");
                stringCollection.Insert(1, "NewWEPKey1");
                stringCollection.Insert(2, "NewWEPKey2");
                stringCollection.Insert(3, "NewWEPKey3");
                stringCollection.Insert(4, "NewPreSharedKey");
                stringCollection.Insert(5, "NewKeyPassphrase");
                // Each parameter is inserted at the index of its name. Swapping two of these lines
                // would send one key under another key's name with no error, because the two lists
                // are never checked against each other.
                stringCollection2 = new StringCollection();
                stringCollection2.Insert(0, strNewWEPKey0);
                stringCollection2.Insert(1, strNewWEPKey1);
                stringCollection2.Insert(2, strNewWEPKey2);
                stringCollection2.Insert(3, strNewWEPKey3);
                stringCollection2.Insert(4, strNewPreSharedKey);
                stringCollection2.Insert(5, strNewKeyPassphrase);
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetSecurityKeys", stringCollection, stringCollection2, new StringCollection(), new StringCollection());

            }
            catch (Exception ex)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
            }


            return result;
        }

		/// <summary>
		/// The encryption modes and authentication mode are sent together in one action, at index 0
		/// and index 1.
		/// </summary>
		public CTOTR64ActionResult SetBasBeaconSecurityProperties([In] string strNewBasicEncryptionModes, [In] string strNewBasicAuthenticationMode)
        {
			// Here the result variable is declared inside the try and every path returns directly,
			// so no value is shared between the try and the catch.
			try{
               StringCollection stringCollection;
               // In this method stringcollection1 holds the names and stringCollection holds the
               // values. Which list is which is fixed only by their position in the
               // InvokeSOAPMessage call.
               StringCollection stringcollection1 = new StringCollection();
               stringcollection1.Insert(0, "NewBasicEncryptionModes");
               stringcollection1.Insert(1, "NewBasicAuthenticationMode");
               stringCollection = new StringCollection();

               stringCollection.Insert(0, strNewBasicEncryptionModes);
               stringCollection.Insert(1, strNewBasicAuthenticationMode);
               CTOTR64ActionResult result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetBasBeaconSecurityProperties", stringcollection1, stringCollection, new StringCollection(), new StringCollection());

                return result;
            }
            catch (Exception ex)
            {
                // The catch builds its own result object because the result declared in the try is
                // out of scope here.
                CTOTR64ActionResult ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = ex.ToString();
                return ctotr64actionresult;
            }


        }

		/// <summary>
		/// Index 0 holds the encryption modes and index 1 the authentication mode, matching the
		/// name list.
		/// </summary>
		public CTOTR64ActionResult GetBasBeaconSecurityProperties([In][Out] ref GetBasBeaconSecurityPropertiesResponse pGetBasBeaconSecurityPropertiesResponse)
        {
			try
			{
                StringCollection stringcollection1;
				// This is local to the try, so the catch below declares a separate result with the
				// same name.
				CTOTR64ActionResult result =null;

				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewBasicEncryptionModes");
				stringcollection.Insert(1, "NewBasicAuthenticationMode");
				stringcollection1 = new StringCollection();
				// Both input lists are empty. The two names go in as output names, and
				// stringcollection1 receives the values.
				result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetBasBeaconSecurityProperties", new StringCollection(), new StringCollection(), stringcollection, stringcollection1);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					// The two mode strings are copied without conversion into a fresh response. A
					// reply with only one value makes the second read throw, after the ref has
					// already been replaced.
					pGetBasBeaconSecurityPropertiesResponse = new GetBasBeaconSecurityPropertiesResponse();
					pGetBasBeaconSecurityPropertiesResponse.NewBasicEncryptionModes = stringcollection1[0];
					pGetBasBeaconSecurityPropertiesResponse.NewBasicAuthenticationMode = stringcollection1[1];
				}
                // Returned from inside the try, whether or not the status was OK.
                return result;

			}
			catch (Exception ex)
			{
				CTOTR64ActionResult result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
			}
		}

		/// <summary>
		/// Same two-value layout as the basic beacon setter, but with the WPA argument names.
		/// </summary>
		public CTOTR64ActionResult SetWPABeaconSecurityProperties([In] string strNewWPAEncryptionModes, [In] string strNewWPAAuthenticationMode)
        {
			// Declared before the try so that the catch can assign it. On success the try still
			// returns directly.
			CTOTR64ActionResult result = null;
			try{
                    StringCollection stringCollection = new StringCollection();
                    stringCollection.Insert(0, "NewWPAEncryptionModes");
                    stringCollection.Insert(1, "NewWPAAuthenticationMode");
                    StringCollection stringCollection2 = new StringCollection();
                    // The values follow the WPA names at indexes 0 and 1. Each argument goes out
                    // unchanged, and a null is inserted as a null entry.
                    stringCollection2.Insert(0, strNewWPAEncryptionModes);
                    stringCollection2.Insert(1, strNewWPAAuthenticationMode);
                    result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetWPABeaconSecurityProperties", stringCollection, stringCollection2, new StringCollection(), new StringCollection());
           
                    return result;
            }
            catch (Exception ex)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
            }

            // Reached only after the catch has run, because the try returns from inside.
            return result;
        

        }

		/// <summary>
		/// The response is filled only on ACTIONRESULT_OK; otherwise the ref argument keeps its
		/// incoming value.
		/// </summary>
		public CTOTR64ActionResult GetWPABeaconSecurityProperties([In][Out] ref GetWPABeaconSecurityPropertiesResponse pGetWPABeaconSecurityPropertiesResponse)
        {
			StringCollection stringCollection2;
			CTOTR64ActionResult result = null;
			try
			{
               
                
            StringCollection stringcollection = new StringCollection();
			stringcollection.Insert( 0, "NewWPAEncryptionModes" );
            stringcollection.Insert( 1, "NewWPAAuthenticationMode" );
			stringCollection2 = new StringCollection();
                // Both input lists are empty. stringCollection2 is filled by the proxy and read at
                // indexes 0 and 1 below.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetWPABeaconSecurityProperties", new StringCollection(), new StringCollection(), stringcollection, stringCollection2);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
                    // If fewer than two values come back, the read at index 1 throws
                    // ArgumentOutOfRangeException. The ref then already points at a new object
                    // that has only the encryption modes set.
                    pGetWPABeaconSecurityPropertiesResponse = new GetWPABeaconSecurityPropertiesResponse();
                    pGetWPABeaconSecurityPropertiesResponse.NewWPAEncryptionModes= stringCollection2[0];
                    pGetWPABeaconSecurityPropertiesResponse.NewWPAAuthenticationMode= stringCollection2[1];

				}
                return result;
           }
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
			    return result;
			}
		    
		}

        /// <summary>
        /// Both counters are read with Convert.ToUInt32, so each must be a decimal value from 0 to
        /// 4294967295. A larger or non-numeric value becomes a client exception.
        /// </summary>
        public CTOTR64ActionResult GetStatistics([In][Out] ref CGetStatistics cwlanconfigConectStatistics)
        {
            StringCollection stringCollection;
            StringCollection stringCollection2;
            CTOTR64ActionResult result = null;

            try
            {
				stringCollection = new StringCollection();
                // The sent count is requested at index 0 and the received count at index 1, the
                // same layout GetPacketStatistics uses.
                stringCollection.Insert(0, "NewTotalPacketsSent");
                stringCollection.Insert(1, "NewTotalPacketsReceived");
                stringCollection2 = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetStatistics", new StringCollection(), new StringCollection(), stringCollection, stringCollection2);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    // The response object is created before either count is parsed. A bad received
                    // count therefore leaves the ref pointing at a new object that holds only the
                    // sent count.
                    cwlanconfigConectStatistics = new CGetStatistics();
                    // Worked example: "4294967295" parses to 4294967295, the largest uint, while
                    // "4294967296" throws OverflowException. A null value parses to 0, because
                    // Convert.ToUInt32 returns 0 for a null string.
                    uint uint1 = Convert.ToUInt32(stringCollection2[0]);
                    cwlanconfigConectStatistics.NewTotalPacketsSent = uint1;
                    uint uint2 = Convert.ToUInt32(stringCollection2[1]);
                    cwlanconfigConectStatistics.NewTotalPacketsReceived = uint2;

                }
                return result;
            }
            catch (Exception ex)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = ex.ToString();
                return result;
            }

        }

		/// <summary>
		/// The SSID string goes out unchanged; any length or character limits reported by GetInfo
		/// are not checked here.
		/// </summary>
		public CTOTR64ActionResult SetSSID([In] string strNewSSID)
        {

			CTOTR64ActionResult result = null;
			try{
               StringCollection stringCollection;
               // stringcollection holds the one name and stringCollection holds the one value; the
               // two variable names differ only by letter case.
               StringCollection stringcollection = new StringCollection();
               stringcollection.Insert(0, "NewSSID");
               stringCollection = new StringCollection();
               // StringCollection accepts a null entry, so a null SSID reaches the proxy as a null
               // value rather than failing here.
               stringCollection.Insert(0, strNewSSID);
               result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetSSID", stringcollection, stringCollection, new StringCollection(), new StringCollection());
			    return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
			    return result;

			}
   
        }

		/// <summary>
		/// One output argument: the SSID is read from index 0.
		/// </summary>
		public CTOTR64ActionResult GetSSID([In][Out] ref GetSSIDResponse pGetSSIDResponse)
        {
			StringCollection stringCollection;
			CTOTR64ActionResult result = null;

			try
			{
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewSSID");
				stringCollection = new StringCollection();
                // There are no inputs. The single output name asks for the SSID, and
                // stringCollection receives it.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetSSID", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					// A null or empty SSID in an OK reply is stored as it is. Only an empty output
					// list makes the read at index 0 throw.
					pGetSSIDResponse = new GetSSIDResponse();
					pGetSSIDResponse.NewSSID = stringCollection[0];
				}
				return result;
			}
			catch (Exception ex)
			{
                result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
	
			}
        }

		/// <summary>
		/// One output argument: the BSSID is read from index 0 as text.
		/// </summary>
		public CTOTR64ActionResult GetBSSID([In][Out] ref GetBSSIDResponse pGetBSSIDResponse)
        {
			CTOTR64ActionResult result = null;
			try{
                 StringCollection stringCollection;
                 StringCollection stringcollection = new StringCollection();
                 stringcollection.Insert(0, "NewBSSID");
                 stringCollection = new StringCollection();
                 // Same single-output shape as GetSSID, with the BSSID name in place of the SSID.
                 result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetBSSID", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				 if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				 {
                     pGetBSSIDResponse = new GetBSSIDResponse();
                     pGetBSSIDResponse.NewBSSID = stringCollection[0];

				 }
                return result;
			}
		     catch (Exception ex)
			{
                 // The catch builds its own object and assigns it to result before returning,
                 // which has the same effect as returning the new object directly.
                 CTOTR64ActionResult ctotr64actionresult = new CTOTR64ActionResult();
                 ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                 ctotr64actionresult.strSOAPFaultstring = ex.ToString();
                 result = ctotr64actionresult;
                return result;
			}
        }

		
		/// <summary>
		/// The beacon type is passed through as the string the caller supplies.
		/// </summary>
		public CTOTR64ActionResult SetBeaconType([In] string NewBeaconType)
        {
			CTOTR64ActionResult result = null;
			try{
               StringCollection stringCollection;
               StringCollection stringcollection1 = new StringCollection();
               stringcollection1.Insert(0, "NewBeaconType");
               stringCollection = new StringCollection();
               stringCollection.Insert(0, NewBeaconType);
               result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetBeaconType", stringcollection1, stringCollection, new StringCollection(), new StringCollection());
			   return result;

			}
			catch (Exception ex)
			{
				CTOTR64ActionResult ctotr64actionresult2 = new CTOTR64ActionResult();
				ctotr64actionresult2.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult2.strSOAPFaultstring = ex.ToString();
				return ctotr64actionresult2;
			}
        }

		
		/// <summary>
		/// Reads the beacon type from the single output value at index 0 into a new
		/// GetBeaconTypeResponse. The ref argument is replaced only on ACTIONRESULT_OK and keeps
		/// its incoming value otherwise.
		/// </summary>
		public CTOTR64ActionResult GetBeaconType([In][Out] ref GetBeaconTypeResponse pGetBeaconTypeResponse)
        {
			StringCollection stringCollection;
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewBeaconType");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetBeaconType", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					pGetBeaconTypeResponse = new GetBeaconTypeResponse();
					// Stored as text, with no check that the value is one of the beacon types the
					// device reports elsewhere.
					pGetBeaconTypeResponse.NewBeaconType = stringCollection[0];

				}
				return result;
			}
			catch (Exception ex)
			{
                CTOTR64ActionResult ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = ex.ToString();
                result = ctotr64actionresult;
				return result;
			}
        }

		
		/// <summary>
		/// The uint channel is sent as decimal text. Its value is not range-checked here, and
		/// GetChannelInfo reads a channel back as UInt16.
		/// </summary>
		public CTOTR64ActionResult SetChannel([In] uint uuiNewChannel)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewChannel");
				StringCollection stringCollection = new StringCollection();
				// Worked example: 11 is sent as "11". A value such as 70000 is also sent, as
				// "70000", which Convert.ToUInt16 in GetChannelInfo and GetInfo would reject if it
				// came back in a reply.
				stringCollection.Insert(0, System.Convert.ToString(uuiNewChannel));
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetChannel", stringcollection, stringCollection, new StringCollection(), new StringCollection());
				return result;
			}
			catch (Exception ex)
			{
				CTOTR64ActionResult ctotr64actionresult = new CTOTR64ActionResult();
				ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult.strSOAPFaultstring = ex.ToString();
				return ctotr64actionresult;
			}

		}

		
		/// <summary>
		/// NewChannel must parse as UInt16, while the possible channels come back as one string
		/// that is not split here.
		/// </summary>
		public CTOTR64ActionResult GetChannelInfo([In][Out] ref GetChannelInfoResponse pGetChannelInfoResponse)
        {
			StringCollection stringCollection;
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewChannel");
				stringcollection.Insert(1, "NewPossibleChannels");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetChannelInfo", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
                    // The response is created before the channel is parsed. A parse failure
                    // therefore leaves the ref on a new object whose possible-channels string is
                    // never set.
                    pGetChannelInfoResponse = new GetChannelInfoResponse();
                    // A null channel value gives 0, while text such as "6a" throws
                    // FormatException. That makes the whole call a client exception even though
                    // the device answered OK.
                    pGetChannelInfoResponse.NewChannel = Convert.ToUInt16(stringCollection[0]);
                    pGetChannelInfoResponse.NewPossibleChannels = stringCollection[1];
				}
				return result;
			}
				catch (Exception ex)
				{
					result = new CTOTR64ActionResult();
					result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
					result.strSOAPFaultstring = ex.ToString();
					return result;
				}
        }

		/// <summary>
		/// The index is sent as decimal text; its range is not checked here.
		/// </summary>
		public CTOTR64ActionResult SetDefaultWEPKeyIndex([In] uint uiNewDefaultWEPKeyIndex)
        {
			CTOTR64ActionResult result = null;
			try{
			   StringCollection stringCollection;
               StringCollection stringcollection1 = new StringCollection();
               stringcollection1.Insert(0, "NewDefaultWEPKeyIndex");
               stringCollection = new StringCollection();
               // Worked example: index 2 is sent as "2". Convert.ToString on a uint gives plain
               // decimal digits, with no sign and no separators.
               stringCollection.Insert(0, System.Convert.ToString(uiNewDefaultWEPKeyIndex));
               result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetDefaultWEPKeyIndex", stringcollection1, stringCollection, new StringCollection(), new StringCollection());

              return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
			    return result;
			}
        }

		/// <summary>
		/// Reads one output value, the default WEP key index, into a new
		/// GetDefaultWEPKeyIndexResponse when the result is ACTIONRESULT_OK. On any other result
		/// the ref argument is left alone.
		/// </summary>
		public CTOTR64ActionResult GetDefaultWEPKeyIndex([In][Out] ref GetDefaultWEPKeyIndexResponse pGetDefaultWEPKeyIndexResponse)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection;
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewDefaultWEPKeyIndex");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetDefaultWEPKeyIndex", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
                    pGetDefaultWEPKeyIndexResponse = new GetDefaultWEPKeyIndexResponse();
					// The value is parsed as UInt16, so anything above 65535 raises a client
					// exception, even though it is then stored in a uint.
					uint uint1 = Convert.ToUInt16(stringCollection[0]);
					pGetDefaultWEPKeyIndexResponse.NewDefaultWEPKeyIndex = uint1;

				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;

			}
        }

		/// <summary>
		/// Basic and operational rate lists are sent as strings, each in the format the caller
		/// supplies.
		/// </summary>
		public CTOTR64ActionResult SetDataTransmitRates([In] string strNewBasicDataTransmitRates, [In] string strNewOperationalDataTransmitRates)
        {
            CTOTR64ActionResult result = null;
            try {
                 StringCollection stringCollection;
                 StringCollection stringcollection1 = new StringCollection();
                 // Basic rates go at index 0 and operational rates at index 1, mirroring the
                 // values inserted below.
                 stringcollection1.Insert(0, "NewBasicDataTransmitRates");
                 stringcollection1.Insert(1, "NewOperationalDataTransmitRates");
                 stringCollection = new StringCollection();
                 stringCollection.Insert(0, strNewBasicDataTransmitRates);
                 stringCollection.Insert(1, strNewOperationalDataTransmitRates);
                 result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetDataTransmitRates", stringcollection1, stringCollection, new StringCollection(), new StringCollection());


			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
			    // Unlike the try, the catch returns straight away. The return after the try block
			    // is therefore reached only when the proxy call finished without throwing.
			    return result;
			}
            return result;

        }

		
		/// <summary>
		/// Three rate strings are read at indexes 0 to 2, in the order of the name list.
		/// </summary>
		public CTOTR64ActionResult GetDataTransmitRateInfo([In][Out] ref GetDataTransmitRateInfoResponse pGetDataTransmitRateInfoResponse)
        {
			StringCollection stringCollection;
			CTOTR64ActionResult result = null;

			try
			{
				
				// The third name asks for the possible rates, which SetDataTransmitRates has no
				// argument for.
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewBasicDataTransmitRates");
				stringcollection.Insert(1, "NewOperationalDataTransmitRates");
				stringcollection.Insert(2, "NewPossibleDataTransmitRates");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetDataTransmitRateInfo", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					// All three rate strings are copied without parsing, so their format is
					// whatever the device sends.
					pGetDataTransmitRateInfoResponse = new GetDataTransmitRateInfoResponse();
					pGetDataTransmitRateInfoResponse.NewBasicDataTransmitRates = stringCollection[0];
					pGetDataTransmitRateInfoResponse.NewOperationalDataTransmitRates = stringCollection[1];
					// Index 2 is the last read. An OK reply with fewer than three values throws
					// ArgumentOutOfRangeException here, after the ref has been replaced.
					pGetDataTransmitRateInfoResponse.NewPossibleDataTransmitRates = stringCollection[2];
				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		/// <summary>
		/// Same counters and UInt32 parsing as GetStatistics, but sent as a separate action name
		/// and filled into a different response type.
		/// </summary>
		public CTOTR64ActionResult GetPacketStatistics([In][Out] ref GetPacketStatisticsResponse pGetPacketStatisticsResponse)
        {
			
			CTOTR64ActionResult result = null;

			try
			{
				StringCollection stringCollection; 
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewTotalPacketsSent");
				stringcollection.Insert(1, "NewTotalPacketsReceived");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetPacketStatistics", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
				    pGetPacketStatisticsResponse = new GetPacketStatisticsResponse();
					// The response fields are named NewTotalPacketSent and NewTotalPacketReceived,
					// without the s in the request names. Values are matched by index, not by
					// name, so the difference has no effect on reading.
					pGetPacketStatisticsResponse.NewTotalPacketSent = Convert.ToUInt32(stringCollection[0]);
					pGetPacketStatisticsResponse.NewTotalPacketReceived = Convert.ToUInt32(stringCollection[1]);

				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		
		/// <summary>
		/// The association count must fit in UInt32. It is the count to use when choosing an index
		/// for GetGenericAssociatedDeviceInfo.
		/// </summary>
		public CTOTR64ActionResult GetTotalAssociations([In][Out] ref GetTotalAssociationsResponse pGetTotalAssociationsResponse)
        {
			CTOTR64ActionResult result = null;
			try
			{
				StringCollection stringCollection;
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewTotalAssociations");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetTotalAssociations", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
				    pGetTotalAssociationsResponse = new GetTotalAssociationsResponse();
					// Worked example: a reply of "3" gives NewTotalAssociations 3. A negative
					// value such as "-1" throws OverflowException and becomes a client exception.
					uint uint1 = Convert.ToUInt32(stringCollection[0]);
					pGetTotalAssociationsResponse.NewTotalAssociations = uint1;

				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
			}
        }

		
		/// <summary>
		/// Both the input and the output lists are used here. The index is sent as decimal text,
		/// and the MAC address, IP address and auth state come back at indexes 0 to 2.
		/// </summary>
		public CTOTR64ActionResult GetGenericAssociatedDeviceInfo([In] uint uiNewAssociatedDeviceIndex, [In][Out] ref GetGenericAssociatedDeviceInfoResponse pGetGenericAssociatedDeviceInfoResponse)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection;
				StringCollection stringcollection1;
				StringCollection stringCollection2;
			    StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewAssociatedDeviceIndex");
				stringCollection = new StringCollection();
				// Worked example: index 2 is sent as "2". The index is not checked against the
				// association count here, so the outcome for an index the device does not have
				// depends on the device's reply.
				stringCollection.Insert(0, System.Convert.ToString(uiNewAssociatedDeviceIndex));
				stringcollection1 = new StringCollection();
				stringcollection1.Insert(0, "NewAssociatedDeviceMACAddress");
				stringcollection1.Insert(1, "NewAssociatedDeviceIPAddress");
				stringcollection1.Insert(2, "NewAssociatedDeviceAuthState");
				stringCollection2 = new StringCollection();
                // Unlike the single-direction getters above, all four lists are filled here: one
                // input name and its value, and three output names whose values land in
                // stringCollection2.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetGenericAssociatedDeviceInfo", stringcollection, stringCollection, stringcollection1, stringCollection2);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK  == result.eResult)
				{
					pGetGenericAssociatedDeviceInfoResponse = new GetGenericAssociatedDeviceInfoResponse();
					pGetGenericAssociatedDeviceInfoResponse.NewAssociatedDeviceMACAddress = stringCollection2[0];
					pGetGenericAssociatedDeviceInfoResponse.NewAssociatedDeviceIPAddress = stringCollection2[1];
						// The auth state follows the same rule as the other flags: anything except
						// "0" is true.
						if (!stringCollection2[2].Equals("0"))
						{
							pGetGenericAssociatedDeviceInfoResponse.NewAssociatedDeviceAuthState = true;					
						}
						else
						{
							pGetGenericAssociatedDeviceInfoResponse.NewAssociatedDeviceAuthState = false;					
						}
				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		
		/// <summary>
		/// Looks a device up by MAC address. The output has no MAC field, so the IP address sits at
		/// index 0 and the auth state at index 1.
		/// </summary>
		public CTOTR64ActionResult GetSpecificAssociatedDeviceInfo([In] string strNewAssociatedDeviceMACAddress, [In][Out] ref GetSpecificAssociatedDeviceInfoResponse pGetSpecificAssociatedDeviceInfoResponse)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection;
				StringCollection stringcollection1;
				StringCollection stringCollection2;
			    StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewAssociatedDeviceMACAddress");
				stringCollection = new StringCollection();
				// The MAC address string is sent exactly as the caller wrote it, with no check of
				// its format or letter case.
				stringCollection.Insert(0, strNewAssociatedDeviceMACAddress);
				stringcollection1 = new StringCollection();
				// Only two output names are requested, so an OK reply needs at least two values
				// for both reads below to succeed.
				stringcollection1.Insert(0, "NewAssociatedDeviceIPAddress");
				stringcollection1.Insert(1, "NewAssociatedDeviceAuthState");
				stringCollection2 = new StringCollection();
                // Same four-list shape as GetGenericAssociatedDeviceInfo, with the MAC address as
                // the input instead of an index.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetSpecificAssociatedDeviceInfo", stringcollection, stringCollection, stringcollection1, stringCollection2);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					pGetSpecificAssociatedDeviceInfoResponse = new GetSpecificAssociatedDeviceInfoResponse();
					pGetSpecificAssociatedDeviceInfoResponse.NewAssociatedDeviceIPAddress = stringCollection2[0];
						if (!stringCollection2[1].Equals("0"))
						{
							pGetSpecificAssociatedDeviceInfoResponse.NewAssociatedDeviceAuthState = true;					
						}
						else
						{
							pGetSpecificAssociatedDeviceInfoResponse.NewAssociatedDeviceAuthState = false;					
						}
				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		/// <summary>
		/// The radio flag is sent as "1" or "0".
		/// </summary>
		public CTOTR64ActionResult SetRadioMode([In][MarshalAs(UnmanagedType.U1)] bool bNewRadioEnabled)
        {
            CTOTR64ActionResult result = null;
            try
            { 
                StringCollection stringCollection;
                StringCollection stringcollection1 = new StringCollection();
                // One input name and one value. The value "1" or "0" is chosen from the flag just
                // below.
                stringcollection1.Insert(0, "NewRadioEnabled");
                stringCollection = new StringCollection();
				if (true == bNewRadioEnabled)
					stringCollection.Insert(0, "1");
				else
                    stringCollection.Insert(0, "0");

                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetRadioMode", stringcollection1, stringCollection, new StringCollection(), new StringCollection());
                return result;

			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
                return result;

            }
            
        }

		/// <summary>
		/// Any value other than "0" reads as enabled.
		/// </summary>
		public CTOTR64ActionResult GetRadioMode([In][Out] ref GetRadioModeResponse pGetRadioModeResponse)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection;
				StringCollection stringcollection = new StringCollection();
				// The single output name asks for the radio flag. With no inputs, both input lists
				// are empty.
				stringcollection.Insert(0, "NewRadioEnabled");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetRadioMode", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
				    pGetRadioModeResponse = new GetRadioModeResponse();
					// Worked example: "1" and "2" both give true and "0" gives false. A null entry
					// throws NullReferenceException from Equals, which turns the call into a
					// client exception.
					if (!stringCollection[0].Equals("0"))
					{
						pGetRadioModeResponse.NewRadioEnabled = true;					
					}
					else
					{
						pGetRadioModeResponse.NewRadioEnabled = false;					
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		/// <summary>
		/// Beacon advertisement is sent as "1" or "0".
		/// </summary>
		public CTOTR64ActionResult SetBeaconAdvertisement([In][MarshalAs(UnmanagedType.U1)] bool bNewBeaconAdvertisementEnabled)
        {
			CTOTR64ActionResult result = null;
			try{
               StringCollection stringCollection;
               StringCollection stringcollection = new StringCollection();
               stringcollection.Insert(0, "NewBeaconAdvertisementEnabled");
               stringCollection = new StringCollection();
				if (true == bNewBeaconAdvertisementEnabled)
					stringCollection.Insert(0, "1");
				else
                    stringCollection.Insert(0, "0");

                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetBeaconAdvertisement", stringcollection, stringCollection, new StringCollection(), new StringCollection());
                return result;

			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
                return result;
			}


        }

		/// <summary>
		/// Reads the beacon advertisement flag from the single output value, mapping anything but
		/// "0" to true. The ref argument is replaced only on ACTIONRESULT_OK.
		/// </summary>
		public CTOTR64ActionResult GetBeaconAdvertisement([In][Out] ref GetBeaconAdvertisementResponse pGetBeaconAdvertisementResponse)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection;
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewBeaconAdvertisementEnabled");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetBeaconAdvertisement", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					pGetBeaconAdvertisementResponse = new GetBeaconAdvertisementResponse();
					// The extra parentheses change nothing; this is the same negated Equals("0")
					// test the other flag getters use.
					if (!(stringCollection[0].Equals("0")))
					pGetBeaconAdvertisementResponse.NewBeaconAdvertisementEnabled = true;
					else
					pGetBeaconAdvertisementResponse.NewBeaconAdvertisementEnabled = false;

				}
				return result;
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		/// <summary>
		/// Sends the auto rate fallback flag as the single input value, "1" for true and "0" for
		/// false, and reads no outputs.
		/// </summary>
		public CTOTR64ActionResult SetAutoRateFallBackMode([In][MarshalAs(UnmanagedType.U1)] bool bNewAutoRateFallBackEnabled)
        {
			CTOTR64ActionResult result = null;
			try{
			   StringCollection stringCollection;
               StringCollection stringcollection = new StringCollection();
               stringcollection.Insert(0, "NewAutoRateFallBackEnabled");
               stringCollection = new StringCollection();
				if (true == bNewAutoRateFallBackEnabled)
					stringCollection.Insert(0, "1");
				else
                    stringCollection.Insert(0, "0");

                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetAutoRateFallBackMode", stringcollection, stringCollection, new StringCollection(), new StringCollection());
                return result;

			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
                return result;
			}

        }

		/// <summary>
		/// Reads the auto rate fallback flag from output index 0 with the same rule as the other
		/// flag getters: exactly "0" is false, and any other non-null text is true.
		/// </summary>
		public CTOTR64ActionResult GetAutoRateFallBackMode([In][Out] ref GetAutoRateFallBackModeResponse pGetAutoRateFallBackModeResponse)
        {
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection;
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewAutoRateFallBackEnabled");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetAutoRateFallBackMode", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					pGetAutoRateFallBackModeResponse = new GetAutoRateFallBackModeResponse();
					if (!stringCollection[0].Equals("0"))
					pGetAutoRateFallBackModeResponse.NewAutoRateFallBackEnabled = true;
					else
					pGetAutoRateFallBackModeResponse.NewAutoRateFallBackEnabled = false;

				}
				return result;
			}
		    catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				
			}
        }

		
		/// <summary>
		/// Same layout as GetInfo for indexes 0 to 16, plus three key passphrase fields at indexes
		/// 17 to 19. Every UInt16 field must parse, or the whole call reports a client exception.
		/// </summary>
		public CTOTR64ActionResult GetInfoEx([In][Out] ref GetInfoExResponse pGetInfoExResponse)
        {
            StringCollection stringCollection;
            StringCollection stringCollection2;
			CTOTR64ActionResult result = null;
        
            try
            {
				
				// Indexes 0 to 16 repeat GetInfo's list name for name. Changing one list without
				// the other would make the two methods read the same name at different positions.
				stringCollection = new StringCollection();
                stringCollection.Insert( 0, "NewEnable" );
				stringCollection.Insert( 1, "NewStatus" );
				stringCollection.Insert( 2, "NewMaxBitRate" );
				stringCollection.Insert( 3, "NewChannel" );
				stringCollection.Insert( 4, "NewSSID" );
				stringCollection.Insert( 5, "NewBeaconType" );
				stringCollection.Insert( 6, "NewMACAddressControlEnabled" );
				stringCollection.Insert( 7, "NewStandard" );
				stringCollection.Insert( 8, "NewBSSID" );
				stringCollection.Insert( 9, "NewBasicEncryptionModes" );
				stringCollection.Insert( 10, "NewBasicAuthenticationMode" );
				stringCollection.Insert( 11, "NewMaxCharsSSID" );
				stringCollection.Insert( 12, "NewMinCharsSSID" );
				stringCollection.Insert( 13, "NewAllowedCharsSSID" );
				stringCollection.Insert( 14, "NewMinCharsPSK" );
				stringCollection.Insert( 15, "NewMaxCharsPSK" );
				stringCollection.Insert( 16, "NewAllowedCharsPSK" );
				// The passphrase limits follow the PSK order, minimum at 17 and maximum at 18, and
				// the reads below use the same order.
				stringCollection.Insert( 17, "NewMinCharsKeyPassphrase" );
				stringCollection.Insert( 18, "NewMaxCharsKeyPassphrase" );
				stringCollection.Insert( 19, "NewAllowedCharsKeyPassphrase" );
				stringCollection2 = new StringCollection();
			    // There are no inputs. The twenty names go in as output names, and
			    // stringCollection2 receives the values.
			    result = httpsoapproxy.InvokeSOAPMessage( pstrControlURL, pstrServiceType, "GetInfoEx", new StringCollection(), new StringCollection(), stringCollection, stringCollection2 );
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
						// The new object is assigned before any of the twenty reads. A conversion
						// failure in any of the seven UInt16 fields therefore leaves the ref on a
						// partly filled object.
						pGetInfoExResponse = new GetInfoExResponse();
                        if(!stringCollection2[0].Equals("0"))
						pGetInfoExResponse.NewEnable = true;
						else
						pGetInfoExResponse.NewEnable = false;

						pGetInfoExResponse.NewStatus = stringCollection2[1];
						pGetInfoExResponse.NewMaxBitRate = stringCollection2[2];
						// The channel at index 3 uses the same UInt16 conversion as in GetInfo, so
						// "6" gives 6 and a null gives 0.
						pGetInfoExResponse.NewChannel = Convert.ToUInt16(stringCollection2[3]);
						pGetInfoExResponse.NewSSID = stringCollection2[4];
						pGetInfoExResponse.NewBeaconType = stringCollection2[5];
						// The test true != x.Equals("0") is the same as the negated form used at
						// index 0.
						if(true != stringCollection2[6].Equals("0"))
						pGetInfoExResponse.NewMACAddressControlEnabled = true;
						else
						pGetInfoExResponse.NewMACAddressControlEnabled = false;

						pGetInfoExResponse.NewStandard = stringCollection2[7];
						pGetInfoExResponse.NewBSSID = stringCollection2[8];
						pGetInfoExResponse.NewBasicEncryptionModes = stringCollection2[9];
						pGetInfoExResponse.NewBasicAuthenticationMode = stringCollection2[10];
						pGetInfoExResponse.NewMaxCharsSSID = Convert.ToUInt16(stringCollection2[11]);
						pGetInfoExResponse.NewMinCharsSSID = Convert.ToUInt16(stringCollection2[12]);
						pGetInfoExResponse.NewAllowedCharsSSID = stringCollection2[13];
						pGetInfoExResponse.NewMinCharsPSK = Convert.ToUInt16(stringCollection2[14]);
						pGetInfoExResponse.NewMaxCharsPSK = Convert.ToUInt16(stringCollection2[15]);
						pGetInfoExResponse.NewAllowedCharsPSK = stringCollection2[16];
						// Worked example: "8" at index 17 and "63" at index 18 give
						// NewMinCharsKeyPassphrase 8 and NewMaxCharsKeyPassphrase 63.
						pGetInfoExResponse.NewMinCharsKeyPassphrase = Convert.ToUInt16(stringCollection2[17]);
						pGetInfoExResponse.NewMaxCharsKeyPassphrase = Convert.ToUInt16(stringCollection2[18]);
						// Index 19 is the last read, so an OK reply needs twenty values.
						pGetInfoExResponse.NewAllowedCharsKeyPassphrase = stringCollection2[19];
				}
			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
			}

            // A single return shared by the OK, non-OK and exception paths, as in GetInfo.
            return result;
        }
		/// <summary>
		/// Both this action and its argument use the name spelled "NewMACAddressControllEnabled",
		/// which differs from "NewMACAddressControlEnabled" used by GetInfo and SetConfig. Keep
		/// each name exactly as written.
		/// </summary>
		public CTOTR64ActionResult SetMACAddressControllEnabled([In][MarshalAs(UnmanagedType.U1)] bool NewEnable)

        {
			CTOTR64ActionResult result = null;
			try{
			   StringCollection stringCollection;
               StringCollection stringcollection = new StringCollection();
               stringcollection.Insert(0, "NewMACAddressControllEnabled");
               stringCollection = new StringCollection();
				if (true == NewEnable)
					stringCollection.Insert(0, "1");
				else
                    stringCollection.Insert(0, "0");

                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetMACAddressControllEnabled", stringcollection, stringCollection, new StringCollection(), new StringCollection());
                return result;

			}
			catch (Exception ex)
			{
				result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
                return result;
			}

        }

		/// <summary>
		/// Any value other than "0" gives true. The result variable is declared inside the try, so
		/// each path returns its own result object.
		/// </summary>
		public CTOTR64ActionResult GetMACAddressControllEnabled([In][Out] ref GetMACAddressControllEnabledResponse pGetMACAddressControllEnabledResponse)
        {
			try
			{
                // Assigned in both branches below, so it always holds a value when it is copied
                // into the response.
                bool bool1;
                CTOTR64ActionResult result = null;

				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewMACAddressControllEnabled");
				StringCollection stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetMACAddressControllEnabled", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
					pGetMACAddressControllEnabledResponse = new GetMACAddressControllEnabledResponse();
					if (true != stringCollection[0].Equals("0"))
					{
						bool1 = true;					
					}
					else
					{
						bool1 = false;					
					}
					// The flag is copied from bool1 in a separate step, with the same outcome as
					// the direct assignments in the other flag getters.
					pGetMACAddressControllEnabledResponse.NewMACAddressControllEnabled = bool1;
				}
                return result;
			}
			catch (Exception ex)
			{
                // A separately named object is built here because the result declared in the try
                // is out of scope in the catch.
                CTOTR64ActionResult ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = ex.ToString();
                return ctotr64actionresult;
			}

        }

		/// <summary>
		/// The channels in use come back as one string and are stored without being split or
		/// parsed.
		/// </summary>
		public CTOTR64ActionResult GetChannelsInUse([In][Out] ref GetChannelsInUseResponse pGetChannelsInUseResponse)
        {
			
			CTOTR64ActionResult result = null;

			try
			{
				
				StringCollection stringCollection; 
				StringCollection stringcollection = new StringCollection();
				stringcollection.Insert(0, "NewChannelsInUse");
				stringCollection = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetChannelsInUse", new StringCollection(), new StringCollection(), stringcollection, stringCollection);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
				{
				    pGetChannelsInUseResponse = new GetChannelsInUseResponse();
					// The value is stored in strNewChannelsInUse as received, so an empty reply
					// string gives an empty field and a null gives null.
					pGetChannelsInUseResponse.strNewChannelsInUse = stringCollection[0];
				}
				return result;
			}
			catch (Exception ex)
			{
                result = new CTOTR64ActionResult();
				result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				result.strSOAPFaultstring = ex.ToString();
				return result;
				

			}
        }
        #endregion

        /// <summary>
        /// The attribute lets the catch and finally blocks reached from this method also handle
        /// corrupted-state exceptions, which the runtime would otherwise pass straight through.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The constructor's failure path calls base.Dispose(true) directly. That runs the base
            // implementation and skips this override, so uk is not called there.
            if (disposing)
            {
                // The finally makes sure the base class is disposed even if uk throws.
                try
                {
                    uk();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path only base.Dispose(false) runs; uk is called only on the
                // explicit dispose path.
                base.Dispose(false);
            }
        }
    }
}
