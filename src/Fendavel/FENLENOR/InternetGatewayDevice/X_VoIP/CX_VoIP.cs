/*
 * Calls VoIP-related SOAP actions on a device by name and converts between typed C# values and the
 * string arguments and replies. Each public action builds parallel lists of argument names and
 * values. It hands them to CHTTPSOAPWebProxy.InvokeSOAPMessage together with the action name and
 * the stored control URL and service type. Getters then read the reply strings back by index into
 * a new response object when the result is ACTIONRESULT_OK. Entries are addressed by VoIP table
 * index, phone jack number, usable-table index, or no index for service-wide values, and each
 * action catches exceptions into ACTIONRESULT_CLIENTEXCEPTION.
 */
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Derives from CDeviceService, whose constructor receives the same proxy and whose Dispose
    /// this class calls. The action methods read the three values stored in the constructor but do
    /// not change them. Each action also builds its own collections, so calls don't depend on each
    /// other's order.
    /// </summary>
    public sealed class CX_VoIP : FENLENOR.CDeviceService
    {
        /// <summary>
        /// Takes the service type and control URL that every action sends, and the proxy that
        /// carries the calls. They are stored as given without checks, so a null or empty value is
        /// not caught here; it is only reached when an action passes it to InvokeSOAPMessage.
        /// </summary>
        public CX_VoIP(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
        {
            // Set to true only after all three assignments complete; the finally block reads it to
            // tell a normal exit from one caused by an exception.
            bool flag = false;
            try
            {
                this.httpsoapproxy = phttpsoapproxy;
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                flag = true;
            }
            finally
            {
                // On an exceptional exit the caller never receives the object and so cannot
                // dispose it. Calling base.Dispose(true) here releases whatever the base
                // constructor set up before the exception continues outward.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        private void th()
        {
        }

        /// <summary>
        /// Reads nine input limits in a single GetInfo call: minimum length, maximum length and
        /// allowed characters for the email address, the VoIP number and the email password, in
        /// that order. No input arguments are sent, which is why two empty collections stand in for
        /// the name and value lists.
        /// </summary>
        public CTOTR64ActionResult GetInfo([In, Out] ref CInfo pInfo)
        {
            System.Collections.Specialized.StringCollection strings;
            System.Collections.Specialized.StringCollection strings2;
            CTOTR64ActionResult eResult = null;
            try
            {
                strings2 = new System.Collections.Specialized.StringCollection();
                // Reply values are read back by the same positions as these names, so inserting or
                // removing a name here shifts every strings[i] read below. For example, strings[3]
                // must stay the VoIP number minimum because NewVoIPNumberMinChars sits at index 3.
                strings2.Insert(0, "NewEmailMinChars");
                strings2.Insert(1, "NewEmailMaxChars");
                strings2.Insert(2, "NewEmailAllowedChars");
                strings2.Insert(3, "NewVoIPNumberMinChars");
                strings2.Insert(4, "NewVoIPNumberMaxChars");
                strings2.Insert(5, "NewVoIPNumberAllowedChars");
                strings2.Insert(6, "NewEmailPasswordMinChars");
                strings2.Insert(7, "NewEmailPasswordMaxChars");
                strings2.Insert(8, "NewEmailPasswordAllowedChars");
                strings = new System.Collections.Specialized.StringCollection();
                // The arguments go in the order the whole class uses: control URL, service type,
                // action name, input names, input values, output names, and the collection the
                // reply values are read from afterwards.
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetInfo", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), strings2, strings);
                // pInfo is replaced only on ACTIONRESULT_OK. On any other result the caller's
                // object stays exactly as passed in, possibly null, so callers have to check the
                // returned result before reading it.
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pInfo = new CInfo();
                    // Convert.ToUInt16 yields 0 for a null string, throws FormatException for text
                    // that is not digits, and throws OverflowException above 65535, so "70000"
                    // ends in the catch below. Because the ref parameter already points to the new
                    // CInfo, such a throw leaves the caller a partly filled object next to
                    // ACTIONRESULT_CLIENTEXCEPTION. The ushort widens to uint with no loss, e.g.
                    // "64" gives 64.
                    uint num = Convert.ToUInt16(strings[0]);
                    pInfo.NewEmailMinChars = num;
                    uint num2 = Convert.ToUInt16(strings[1]);
                    pInfo.NewEmailMaxChars = num2;
                    // Allowed-character strings are copied as received, with no parsing; a null
                    // reply value stays null.
                    pInfo.NewEmailAllowedChars = strings[2];
                    uint num3 = Convert.ToUInt16(strings[3]);
                    pInfo.NewVoIPNumberMinChars = num3;
                    uint num4 = Convert.ToUInt16(strings[4]);
                    pInfo.NewVoIPNumberMaxChars = num4;
                    pInfo.NewVoIPNumberAllowedChars = strings[5];
                    uint num5 = Convert.ToUInt16(strings[6]);
                    pInfo.NewEmailPasswordMinChars = num5;
                    uint num6 = Convert.ToUInt16(strings[7]);
                    pInfo.NewEmailPasswordMaxChars = num6;
                    pInfo.NewEmailPasswordAllowedChars = strings[8];
                }
            }
            catch (Exception exception)
            {
                // Any exception from building the lists, from the call, or from parsing lands here
                // and becomes a fresh result marked ACTIONRESULT_CLIENTEXCEPTION.
                // exception.ToString() stores the type, message and stack trace in
                // strSOAPFaultstring, so callers see client-side failures through eResult instead
                // of a thrown exception.
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            // In this getter the returned result is not null: a null from InvokeSOAPMessage would
            // throw at the eResult.eResult comparison and be replaced in the catch. The same holds
            // for every method that compares eResult.eResult after the call.
            return eResult;
        }

        /// <summary>
        /// Reads the provider of one VoIP table entry. The single input pairs the name
        /// NewVoIPTableIndex with the index as text, and because NewVoIPProvider is the only output
        /// name, its reply value is read from strings[0].
        /// </summary>
        public CTOTR64ActionResult GetVoIPProvider([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPProviderResponse pGetVoIPProviderResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                // Convert.ToString on a uint gives plain decimal digits, e.g. 3 becomes "3". Being
                // unsigned, the index can't be negative, but no upper bound is checked before
                // sending.
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPProvider");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPProvider", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPProviderResponse = new GetVoIPProviderResponse();
                    // If the reply holds no values, strings[0] throws ArgumentOutOfRangeException
                    // after pGetVoIPProviderResponse was already replaced. The caller then gets a
                    // new response object whose NewVoIPProvider was not set, together with
                    // ACTIONRESULT_CLIENTEXCEPTION.
                    pGetVoIPProviderResponse.NewVoIPProvider = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the provider of one VoIP table entry. Names and values are two lists matched by
        /// position, so SetVoIPProvider(2, "abc") sends names [NewVoIPTableIndex, NewVoIPProvider]
        /// with values ["2", "abc"].
        /// </summary>
        public CTOTR64ActionResult SetVoIPProvider([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPProvider)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPProvider");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPProvider);
                // Setters pass empty output-name and reply collections, so success or failure is
                // carried only by the returned CTOTR64ActionResult. Unlike the getters, a setter
                // passes a null returned by InvokeSOAPMessage straight back to the caller.
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPProvider", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the number stored in one VoIP table entry. The number stays a string, so
        /// characters such as a leading zero or a plus sign come back exactly as received.
        /// </summary>
        public CTOTR64ActionResult GetVoIPNumber([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPNumberResponse pGetVoIPNumberResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPNumber");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPNumber", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPNumberResponse = new GetVoIPNumberResponse();
                    pGetVoIPNumberResponse.NewVoIPNumber = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the number of one VoIP table entry. StringCollection accepts null, so a null
        /// strNewVoIPNumber is put into the value list and handed to the proxy rather than rejected
        /// here.
        /// </summary>
        public CTOTR64ActionResult SetVoIPNumber([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPNumber)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPNumber");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPNumber);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPNumber", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the email address of one VoIP table entry; the address is returned as text with no
        /// format check.
        /// </summary>
        public CTOTR64ActionResult GetEmailAddress([In] uint uiNewVoIPTableIndex, [In, Out] ref GetEmailAddressResponse pGetEmailAddressResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewEmailAddress");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetEmailAddress", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetEmailAddressResponse = new GetEmailAddressResponse();
                    pGetEmailAddressResponse.NewEmailAddress = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the email address of one VoIP table entry, pairing NewVoIPTableIndex and
        /// NewEmailAddress with the index text and the address, e.g. (0, "abc") gives values ["0",
        /// "abc"].
        /// </summary>
        public CTOTR64ActionResult SetEmailAddress([In] uint uiNewVoIPTableIndex, [In] string strNewEmailAddress)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewEmailAddress");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewEmailAddress);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetEmailAddress", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads a hash tied to the email password of one VoIP table entry. The reply string is
        /// stored as received, and this class neither computes nor compares it. Among these methods
        /// it is the only way to read back anything about the password set by SetEmailPassword.
        /// </summary>
        public CTOTR64ActionResult GetEmailAddrPwdHash([In] uint uiNewVoIPTableIndex, [In, Out] ref GetEmailAddrPwdHashResponse pGetEmailAddrPwdHashResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewEmailAddrPwdHash");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetEmailAddrPwdHash", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetEmailAddrPwdHashResponse = new GetEmailAddrPwdHashResponse();
                    pGetEmailAddrPwdHashResponse.NewEmailAddrPwdHash = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the email password of one VoIP table entry. The password travels as the plain
        /// value of the NewPassword argument, in the same position-matched list as the index.
        /// </summary>
        public CTOTR64ActionResult SetEmailPassword([In] uint uiNewVoIPTableIndex, [In] string strNewPassword)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewPassword");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewPassword);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetEmailPassword", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the hide-number flag for a phone jack. Unlike the VoIP-table actions, the input is
        /// named NewPhoneJackNr, so the number passed is a jack number and not a table index.
        /// </summary>
        public CTOTR64ActionResult GetHideNumber([In] uint uiNewPhoneJackNr, [In, Out] ref GetHideNumberResponse pGetHideNumberResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewPhoneJackNr");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewPhoneJackNr));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewHideNumber");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetHideNumber", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetHideNumberResponse = new GetHideNumberResponse();
                    // Only the exact string "1" maps to true. Equals here is ordinal and
                    // case-sensitive, so "0", "true", "TRUE" and an empty string all give false. A
                    // null reply value throws NullReferenceException, which the catch reports as
                    // ACTIONRESULT_CLIENTEXCEPTION.
                    if (strings[0].Equals("1"))
                    {
                        pGetHideNumberResponse.NewHideNumber = true;
                    }
                    else
                    {
                        pGetHideNumberResponse.NewHideNumber = false;
                    }
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the hide-number flag for a phone jack. MarshalAs(UnmanagedType.U1) only shapes
        /// how the bool is marshalled as one byte for unmanaged callers; managed callers pass an
        /// ordinary bool.
        /// </summary>
        public CTOTR64ActionResult SetHideNumber([In] uint uiNewPhoneJackNr, [In, MarshalAs(UnmanagedType.U1)] bool bNewHideNumber)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewPhoneJackNr");
                strings2.Insert(1, "NewHideNumber");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewPhoneJackNr));
                // The flag is sent as "1" or "0", the same encoding the getter reads back, so
                // SetHideNumber(1, false) sends values ["1", "0"].
                if (bNewHideNumber)
                {
                    strings.Insert(1, "1");
                }
                else
                {
                    strings.Insert(1, "0");
                }
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetHideNumber", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads a single service-wide count with no input arguments. Here the variable roles are
        /// swapped compared with most methods: strings holds the output name and strings2 receives
        /// the reply.
        /// </summary>
        public CTOTR64ActionResult GetMaxVoIPNumbers([In, Out] ref GetMaxVoIPNumbersResponse pGetMaxVoIPNumbersResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2;
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, "NewMaxVoIPNumbers");
                strings2 = new System.Collections.Specialized.StringCollection();
                // The two fresh empty collections fill the input-name and input-value positions
                // because this action takes no inputs.
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetMaxVoIPNumbers", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), strings, strings2);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetMaxVoIPNumbersResponse = new GetMaxVoIPNumbersResponse();
                    // The count is parsed with Convert.ToUInt16, e.g. "10" gives 10. Text that is
                    // not a number, or a value above 65535, ends in the catch.
                    pGetMaxVoIPNumbersResponse.NewMaxVoIPNumbers = Convert.ToUInt16(strings2[0]);
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the count under NewExistingVoIPNumbers with the same shape as GetMaxVoIPNumbers:
        /// no inputs, and one output parsed as an unsigned 16-bit number.
        /// </summary>
        public CTOTR64ActionResult GetExistingVoIPNumbers([In, Out] ref GetExistingVoIPNumbersResponse pGetExistingVoIPNumbersResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2;
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, "NewExistingVoIPNumbers");
                strings2 = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetExistingVoIPNumbers", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), strings, strings2);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetExistingVoIPNumbersResponse = new GetExistingVoIPNumbersResponse();
                    pGetExistingVoIPNumbersResponse.NewExistingVoIPNumbers = Convert.ToUInt16(strings2[0]);
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the outbound numbers for one phone jack. Three output names are requested, and the
        /// reply is read in that order: priority number at index 0, first alternative at 1, second
        /// alternative at 2.
        /// </summary>
        public CTOTR64ActionResult GetUsedOutbound([In] uint uiNewPhoneJackNr, [In, Out] ref GetUsedOutboundResponse pGetUsedOutboundResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewPhoneJackNr");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewPhoneJackNr));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewPrioNumber");
                strings4.Insert(1, "NewAlternativeOneNumber");
                strings4.Insert(2, "NewAlternativeTwoNumber");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetUsedOutbound", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetUsedOutboundResponse = new GetUsedOutboundResponse();
                    // A reply with fewer than three values makes strings[1] or strings[2] throw
                    // after NewPrioNumber was already set. The caller can then hold a partly
                    // filled response next to ACTIONRESULT_CLIENTEXCEPTION.
                    pGetUsedOutboundResponse.NewPrioNumber = strings[0];
                    pGetUsedOutboundResponse.NewAlternativeOneNumber = strings[1];
                    pGetUsedOutboundResponse.NewAlternativeTwoNumber = strings[2];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the outbound numbers for one phone jack in a single call. The jack number comes
        /// first and the three numbers follow in the same order GetUsedOutbound reads them, so
        /// SetUsedOutbound(1, "a", "b", "c") sends values ["1", "a", "b", "c"] under the four
        /// matching names.
        /// </summary>
        public CTOTR64ActionResult SetUsedOutbound([In] uint uiNewPhoneJackNr, [In] string strNewPrioNumber, [In] string strNewAlternativeOneNumber, [In] string strNewAlternativeTwoNumber)
        {
            System.Collections.Specialized.StringCollection strings;
            System.Collections.Specialized.StringCollection strings4;
            CTOTR64ActionResult eResult = null;
            try
            {
                strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewPhoneJackNr");
                strings4.Insert(1, "NewPrioNumber");
                strings4.Insert(2, "NewAlternativeOneNumber");
                strings4.Insert(3, "NewAlternativeTwoNumber");
                strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewPhoneJackNr));
                strings.Insert(1, strNewPrioNumber);
                strings.Insert(2, strNewAlternativeOneNumber);
                strings.Insert(3, strNewAlternativeTwoNumber);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetUsedOutbound", strings4, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads one entry of a separate table addressed by NewUsableTableIndex rather than
        /// NewVoIPTableIndex; the entry comes back as the text of NewUsableNumber.
        /// </summary>
        public CTOTR64ActionResult GetUsableOutbound([In] uint uiNewUsableTableIndex, [In, Out] ref GetUsableOutboundResponse pGetUsableOutboundResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewUsableTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewUsableTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewUsableNumber");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetUsableOutbound", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetUsableOutboundResponse = new GetUsableOutboundResponse();
                    pGetUsableOutboundResponse.NewUsableNumber = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes provider, number, email address and email password of one VoIP table entry in one
        /// call instead of four separate ones. The five names and five values are matched by
        /// position, with the index first.
        /// </summary>
        public CTOTR64ActionResult SetVoIPEntry([In] uint uiNewVoIPTableIndex, [In] string strNewVoipProvider, [In] string strVoipNumber, [In] string strNewEmailAddress, [In] string strNewEmailPassword)
        {
            System.Collections.Specialized.StringCollection strings;
            System.Collections.Specialized.StringCollection strings3;
            CTOTR64ActionResult eResult = null;
            try
            {
                strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, "NewVoIPTableIndex");
                // Argument names are sent exactly as spelled, so these two use NewVoipProvider and
                // NewVoipNumber with lower-case "oip". The single-field setters use
                // NewVoIPProvider and NewVoIPNumber instead, and changing the spelling changes the
                // name that is sent.
                strings3.Insert(1, "NewVoipProvider");
                strings3.Insert(2, "NewVoipNumber");
                strings3.Insert(3, "NewEmailAddress");
                strings3.Insert(4, "NewEmailPassword");
                strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoipProvider);
                strings.Insert(2, strVoipNumber);
                strings.Insert(3, strNewEmailAddress);
                strings.Insert(4, strNewEmailPassword);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPEntry", strings3, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads 24 input limits in one GetInfoEx call. They come in groups of three (minimum
        /// length, maximum length and allowed characters) for eight fields: VoIP number, username,
        /// password, registrar, area code, STUN server, provider and Anbietername. Group g occupies
        /// indices 3g, 3g+1 and 3g+2, e.g. registrar is g=3 at 9, 10 and 11.
        /// </summary>
        public CTOTR64ActionResult GetInfoEx([In, Out] ref CInfoEx pInfoEx)
        {
            System.Collections.Specialized.StringCollection strings;
            System.Collections.Specialized.StringCollection strings2;
            CTOTR64ActionResult eResult = null;
            try
            {
                strings2 = new System.Collections.Specialized.StringCollection();
                // The order of these names fixes every index read below; inserting a name in the
                // middle would shift the reads of all later groups.
                strings2.Insert(0, "NewVoIPNumberMinChars");
                strings2.Insert(1, "NewVoIPNumberMaxChars");
                strings2.Insert(2, "NewVoIPNumberAllowedChars");
                strings2.Insert(3, "NewVoIPUsernameMinChars");
                strings2.Insert(4, "NewVoIPUsernameMaxChars");
                strings2.Insert(5, "NewVoIPUsernameAllowedChars");
                strings2.Insert(6, "NewVoIPPasswordMinChars");
                strings2.Insert(7, "NewVoIPPasswordMaxChars");
                strings2.Insert(8, "NewVoIPPasswordAllowedChars");
                strings2.Insert(9, "NewVoIPRegistrarMinChars");
                strings2.Insert(10, "NewVoIPRegistrarMaxChars");
                strings2.Insert(11, "NewVoIPRegistrarAllowedChars");
                strings2.Insert(12, "NewVoIPAreaCodeMinChars");
                strings2.Insert(13, "NewVoIPAreaCodeMaxChars");
                strings2.Insert(14, "NewVoIPAreaCodeAllowedChars");
                strings2.Insert(15, "NewVoIPSTUNServerMinChars");
                strings2.Insert(16, "NewVoIPSTUNServerMaxChars");
                strings2.Insert(17, "NewVoIPSTUNServerAllowedChars");
                strings2.Insert(18, "NewVoIPProviderMinChars");
                strings2.Insert(19, "NewVoIPProviderMaxChars");
                strings2.Insert(20, "NewVoIPProviderAllowedChars");
                strings2.Insert(21, "NewVoIPAnbieternameMinChars");
                strings2.Insert(22, "NewVoIPAnbieternameMaxChars");
                strings2.Insert(23, "NewVoIPAnbieternameAllowedChars");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetInfoEx", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), strings2, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pInfoEx = new CInfoEx();
                    // Each minimum and maximum goes through Convert.ToUInt16. Non-numeric text or
                    // a value above 65535 in any of the sixteen numeric slots therefore stops the
                    // mapping and leaves later fields of pInfoEx unset.
                    uint num = Convert.ToUInt16(strings[0]);
                    pInfoEx.NewVoIPNumberMinChars = num;
                    uint num2 = Convert.ToUInt16(strings[1]);
                    pInfoEx.NewVoIPNumberMaxChars = num2;
                    pInfoEx.NewVoIPNumberAllowedChars = strings[2];
                    uint num3 = Convert.ToUInt16(strings[3]);
                    pInfoEx.NewVoIPUsernameMinChars = num3;
                    uint num4 = Convert.ToUInt16(strings[4]);
                    pInfoEx.NewVoIPUsernameMaxChars = num4;
                    pInfoEx.NewVoIPUsernameAllowedChars = strings[5];
                    uint num5 = Convert.ToUInt16(strings[6]);
                    pInfoEx.NewVoIPPasswordMinChars = num5;
                    uint num6 = Convert.ToUInt16(strings[7]);
                    pInfoEx.NewVoIPPasswordMaxChars = num6;
                    pInfoEx.NewVoIPPasswordAllowedChars = strings[8];
                    uint num7 = Convert.ToUInt16(strings[9]);
                    pInfoEx.NewVoIPRegistrarMinChars = num7;
                    uint num8 = Convert.ToUInt16(strings[10]);
                    pInfoEx.NewVoIPRegistrarMaxChars = num8;
                    pInfoEx.NewVoIPRegistrarAllowedChars = strings[11];
                    uint num9 = Convert.ToUInt16(strings[12]);
                    pInfoEx.NewVoIPAreaCodeMinChars = num9;
                    uint num10 = Convert.ToUInt16(strings[13]);
                    pInfoEx.NewVoIPAreaCodeMaxChars = num10;
                    pInfoEx.NewVoIPAreaCodeAllowedChars = strings[14];
                    uint num11 = Convert.ToUInt16(strings[15]);
                    pInfoEx.NewVoIPSTUNServerMinChars = num11;
                    // Hexadecimal and decimal indices are mixed but follow the same 3g scheme. The
                    // STUN server group g=5 uses 15, 0x10 (16) and 0x11 (17), and the provider
                    // group g=6 uses 0x12 (18), 0x13 (19) and 20.
                    uint num12 = Convert.ToUInt16(strings[0x10]);
                    pInfoEx.NewVoIPSTUNServerMaxChars = num12;
                    pInfoEx.NewVoIPSTUNServerAllowedChars = strings[0x11];
                    uint num13 = Convert.ToUInt16(strings[0x12]);
                    pInfoEx.NewVoIPProviderMinChars = num13;
                    uint num14 = Convert.ToUInt16(strings[0x13]);
                    pInfoEx.NewVoIPProviderMaxChars = num14;
                    pInfoEx.NewVoIPProviderAllowedChars = strings[20];
                    // The last group, g=7, uses 0x15 (21), 0x16 (22) and 0x17 (23), the final
                    // three of the 24 requested values.
                    uint num15 = Convert.ToUInt16(strings[0x15]);
                    pInfoEx.NewVoIPAnbieternameMinChars = num15;
                    uint num16 = Convert.ToUInt16(strings[0x16]);
                    pInfoEx.NewVoIPAnbieternameMaxChars = num16;
                    pInfoEx.NewVoIPAnbieternameAllowedChars = strings[0x17];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes eight settings of one VoIP table entry, taken from the properties of a
        /// CSetVoIPEntryEx. The object is not passed by ref, so the caller's variable is not
        /// replaced. A null argument throws NullReferenceException at the first property read,
        /// which the catch reports as ACTIONRESULT_CLIENTEXCEPTION.
        /// </summary>
        public CTOTR64ActionResult SetVoIPEntryEx([In, Out] CSetVoIPEntryEx pSetVoIPEntryEx)
        {
            System.Collections.Specialized.StringCollection strings;
            System.Collections.Specialized.StringCollection strings2;
            CTOTR64ActionResult eResult = null;
            try
            {
                strings2 = new System.Collections.Specialized.StringCollection();
                // This name list carries no email address, area code or flags. Fields that
                // GetVoIPEntryEx returns, such as NewVoIPAreaCode or NewVoIPVAD, are not set by
                // this call and need their own setters.
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPNumber");
                strings2.Insert(2, "NewVoIPUsername");
                strings2.Insert(3, "NewVoIPPassword");
                strings2.Insert(4, "NewVoIPRegistrar");
                strings2.Insert(5, "NewVoIPRegistrarPort");
                strings2.Insert(6, "NewVoIPSTUNServer");
                strings2.Insert(7, "NewVoIPProvider");
                strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(pSetVoIPEntryEx.NewVoIPTableIndex));
                strings.Insert(1, pSetVoIPEntryEx.NewVoIPNumber);
                strings.Insert(2, pSetVoIPEntryEx.NewVoIPUsername);
                strings.Insert(3, pSetVoIPEntryEx.NewVoIPPassword);
                strings.Insert(4, pSetVoIPEntryEx.NewVoIPRegistrar);
                // The port is formatted with Convert.ToString, giving decimal text such as "5060"
                // for 5060, and sent at index 5 alongside the NewVoIPRegistrarPort name.
                strings.Insert(5, Convert.ToString(pSetVoIPEntryEx.NewVoIPRegistrarPort));
                strings.Insert(6, pSetVoIPEntryEx.NewVoIPSTUNServer);
                strings.Insert(7, pSetVoIPEntryEx.NewVoIPProvider);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPEntryEx", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads thirteen settings of one VoIP table entry in one call and maps them onto a new
        /// GetVoIPEntryEx object. Input names and values sit in strings7 and strings3, and output
        /// names sit in strings2. The reply values arrive in strings and are read back by the
        /// output-name positions.
        /// </summary>
        public CTOTR64ActionResult GetVoIPEntryEx([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPEntryEx pGetVoIPEntryEx)
        {
            System.Collections.Specialized.StringCollection strings;
            System.Collections.Specialized.StringCollection strings2;
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings7 = new System.Collections.Specialized.StringCollection();
                strings7.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPProvider");
                strings2.Insert(1, "NewVoIPNumber");
                strings2.Insert(2, "NewVoIPUsername");
                strings2.Insert(3, "NewEmailAddress");
                strings2.Insert(4, "NewVoIPRegistrar");
                strings2.Insert(5, "NewVoIPRegistrarPort");
                strings2.Insert(6, "NewVoIPSTUNServer");
                strings2.Insert(7, "NewVoIPAreaCode");
                strings2.Insert(8, "NewVoIPEnableAreaCode");
                strings2.Insert(9, "NewVoIPVAD");
                strings2.Insert(10, "NewVoIPDTMF");
                strings2.Insert(11, "NewVoIPBandwOptiCompress");
                strings2.Insert(12, "NewVoIPAnbietername");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPEntryEx", strings7, strings3, strings2, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPEntryEx = new GetVoIPEntryEx();
                    pGetVoIPEntryEx.NewVoIPProvider = strings[0];
                    pGetVoIPEntryEx.NewVoIPNumber = strings[1];
                    pGetVoIPEntryEx.NewVoIPUsername = strings[2];
                    pGetVoIPEntryEx.NewEmailAddress = strings[3];
                    pGetVoIPEntryEx.NewVoIPRegistrar = strings[4];
                    // The registrar port is parsed as a 16-bit unsigned value, so "5060" gives
                    // 5060. A reply of "70000" throws OverflowException and ends in the catch with
                    // the object only partly filled.
                    pGetVoIPEntryEx.NewVoIPRegistrarPort = Convert.ToUInt16(strings[5]);
                    pGetVoIPEntryEx.NewVoIPSTUNServer = strings[6];
                    // The reply named NewVoIPAreaCode at index 7 is stored in NewAreaCode, and
                    // NewVoIPDTMF at index 10 is stored in NewDTMF. The property names differ from
                    // the SOAP names, so a search by one name won't find the other.
                    pGetVoIPEntryEx.NewAreaCode = strings[7];
                    // The three flags at indices 8, 9 and 11 use the same rule as the single-flag
                    // getters: exactly "1" is true, anything else false.
                    if (strings[8].Equals("1"))
                    {
                        pGetVoIPEntryEx.NewVoIPEnableAreaCode = true;
                    }
                    else
                    {
                        pGetVoIPEntryEx.NewVoIPEnableAreaCode = false;
                    }
                    if (strings[9].Equals("1"))
                    {
                        pGetVoIPEntryEx.NewVoIPVAD = true;
                    }
                    else
                    {
                        pGetVoIPEntryEx.NewVoIPVAD = false;
                    }
                    // DTMF stays text, unlike the flags around it, which matches GetVoIPDTMF and
                    // SetVoIPDTMF, as both also treat it as a string.
                    pGetVoIPEntryEx.NewDTMF = strings[10];
                    if (strings[11].Equals("1"))
                    {
                        pGetVoIPEntryEx.NewVoIPBandwOptiCompress = true;
                    }
                    else
                    {
                        pGetVoIPEntryEx.NewVoIPBandwOptiCompress = false;
                    }
                    pGetVoIPEntryEx.NewVoIPAnbietername = strings[12];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Removes one VoIP table entry by index. Only the index is sent and nothing is read back,
        /// so the returned result is the sole sign of whether the call succeeded.
        /// </summary>
        public CTOTR64ActionResult DeleteVoIPEntry([In] uint uiNewVoIPTableIndex)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "DeleteVoIPEntry", strings, strings2, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Validates the entry at a usable-table index and returns a numeric code plus an info
        /// text. The code is only parsed with Convert.ToUInt16 here; this class attaches no meaning
        /// to its values.
        /// </summary>
        public CTOTR64ActionResult ValidateVoIPEntry([In] uint uiNewUsableTableIndex, [In, Out] ref ValidateVoIPEntryResponse pValidateVoIPEntryResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewUsableTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewUsableTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPValidateEntryResult");
                strings4.Insert(1, "NewVoIPValidateEntryResultInfo");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "ValidateVoIPEntry", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pValidateVoIPEntryResponse = new ValidateVoIPEntryResponse();
                    pValidateVoIPEntryResponse.NewVoIPValidateEntryResult = Convert.ToUInt16(strings[0]);
                    pValidateVoIPEntryResponse.NewVoIPValidateEntryResultInfo = strings[1];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the VoIP username of one table entry as text, with the index sent under
        /// NewVoIPTableIndex.
        /// </summary>
        public CTOTR64ActionResult GetVoIPUsername([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPUsernameResponse pGetVoIPUsernameResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPUsername");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPUsername", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPUsernameResponse = new GetVoIPUsernameResponse();
                    pGetVoIPUsernameResponse.NewVoIPUsername = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the VoIP username of one table entry. Together with SetVoIPPassword it covers
        /// credentials that SetVoIPEntryEx can also set in one call.
        /// </summary>
        public CTOTR64ActionResult SetVoIPUsername([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPUsername)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPUsername");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPUsername);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPUsername", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the VoIP password of one table entry. There is no getter for it here; the closest
        /// read is GetVoIPUsernamePwdHash, which returns only a hash string.
        /// </summary>
        public CTOTR64ActionResult SetVoIPPassword([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPPassword)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPPassword");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPPassword);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPPassword", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the string under NewVoIPUsernamePwdHash for one table entry into a
        /// GetVoIPUsernamePwdHashResponse. As with the other getters, the response object is
        /// replaced only on ACTIONRESULT_OK.
        /// </summary>
        public CTOTR64ActionResult GetVoIPUsernamePwdHash([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPUsernamePwdHashResponse pGetGetVoIPUsernamePwdHashResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPUsernamePwdHash");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPUsernamePwdHash", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetGetVoIPUsernamePwdHashResponse = new GetVoIPUsernamePwdHashResponse();
                    pGetGetVoIPUsernamePwdHashResponse.NewVoIPUsernamePwdHash = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads registrar host and port of one table entry in one call. The host is kept as text
        /// at index 0, and the port at index 1 is parsed as a 16-bit unsigned value.
        /// </summary>
        public CTOTR64ActionResult GetVoIPRegistrar([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPRegistrarResponse pGetVoIPRegistrarResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPRegistrar");
                strings4.Insert(1, "NewVoIPRegistrarPort");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPRegistrar", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPRegistrarResponse = new GetVoIPRegistrarResponse();
                    pGetVoIPRegistrarResponse.NewVoIPRegistrar = strings[0];
                    pGetVoIPRegistrarResponse.NewVoIPRegistrarPort = Convert.ToUInt16(strings[1]);
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes registrar host and port together. The port is taken as uint and sent as decimal
        /// text without a range check, e.g. 5060 becomes "5060".
        /// </summary>
        public CTOTR64ActionResult SetVoIPRegistrar([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPRegistrar, [In] uint uiNewVoIPRegistrarPort)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPRegistrar");
                strings2.Insert(2, "NewVoIPRegistrarPort");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPRegistrar);
                strings.Insert(2, Convert.ToString(uiNewVoIPRegistrarPort));
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPRegistrar", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the area code that applies across the service, with no index. It fills the same
        /// GetVoIPAreaCodeResponse type as the per-entry GetVoIPAreaCode, so the response type
        /// alone doesn't show which of the two was read.
        /// </summary>
        public CTOTR64ActionResult GetVoIPCommonAreaCode([In, Out] ref GetVoIPAreaCodeResponse pGetVoIPAreaCodeResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2;
                System.Collections.Specialized.StringCollection strings3;
                // strings4 and strings3 stay empty because the action takes no inputs; they only
                // fill the name and value positions of InvokeSOAPMessage.
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings3 = new System.Collections.Specialized.StringCollection();
                strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPAreaCode");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPCommonAreaCode", strings4, strings3, strings2, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPAreaCodeResponse = new GetVoIPAreaCodeResponse();
                    pGetVoIPAreaCodeResponse.NewVoIPAreaCode = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the service-wide area code. With no table index, the value is the only element
        /// and sits at index 0 under NewVoIPAreaCode, the same argument name the per-entry setter
        /// uses.
        /// </summary>
        public CTOTR64ActionResult SetVoIPCommonAreaCode([In] string strNewVoIPCommonAreaCode)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, "NewVoIPAreaCode");
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, strNewVoIPCommonAreaCode);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPCommonAreaCode", strings, strings2, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the area code of one VoIP table entry, addressed by NewVoIPTableIndex, as text.
        /// </summary>
        public CTOTR64ActionResult GetVoIPAreaCode([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPAreaCodeResponse pGetVoIPAreaCodeResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPAreaCode");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPAreaCode", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPAreaCodeResponse = new GetVoIPAreaCodeResponse();
                    pGetVoIPAreaCodeResponse.NewVoIPAreaCode = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the area code of one table entry, sent as the string given, e.g. (1, "123") sends
        /// values ["1", "123"].
        /// </summary>
        public CTOTR64ActionResult SetVoIPAreaCode([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPAreaCode)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPAreaCode");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPAreaCode);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPAreaCode", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads whether the area code is enabled for one table entry, mapping exactly "1" to true
        /// and any other reply to false.
        /// </summary>
        public CTOTR64ActionResult GetVoIPEnableAreaCode([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPEnableAreaCodeResponse pGetVoIPEnableAreaCodeResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPEnableAreaCode");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPEnableAreaCode", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPEnableAreaCodeResponse = new GetVoIPEnableAreaCodeResponse();
                    if (strings[0].Equals("1"))
                    {
                        pGetVoIPEnableAreaCodeResponse.NewVoIPEnableAreaCode = true;
                    }
                    else
                    {
                        pGetVoIPEnableAreaCodeResponse.NewVoIPEnableAreaCode = false;
                    }
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the enable flag for one entry's area code as "1" or "0", so
        /// SetVoIPEnableAreaCode(4, true) sends values ["4", "1"].
        /// </summary>
        public CTOTR64ActionResult SetVoIPEnableAreaCode([In] uint uiNewVoIPTableIndex, [In, MarshalAs(UnmanagedType.U1)] bool bNewVoIPEnableAreaCode)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPEnableAreaCode");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                if (bNewVoIPEnableAreaCode)
                {
                    strings.Insert(1, "1");
                }
                else
                {
                    strings.Insert(1, "0");
                }
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPEnableAreaCode", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the service-wide VAD flag with no inputs, into the same GetVoIPVADResponse type
        /// that the per-entry GetVoIPVAD fills.
        /// </summary>
        public CTOTR64ActionResult GetVoIPCommonVAD([In, Out] ref GetVoIPVADResponse pGetVoIPVADResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2;
                System.Collections.Specialized.StringCollection strings3;
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings3 = new System.Collections.Specialized.StringCollection();
                strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPVAD");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPCommonVAD", strings4, strings3, strings2, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPVADResponse = new GetVoIPVADResponse();
                    if (strings[0].Equals("1"))
                    {
                        pGetVoIPVADResponse.NewVoIPVAD = true;
                    }
                    else
                    {
                        pGetVoIPVADResponse.NewVoIPVAD = false;
                    }
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the service-wide VAD flag. Without a table index the flag is the only value, so
        /// it goes to index 0 of strings2 rather than index 1 as in the per-entry setter.
        /// </summary>
        public CTOTR64ActionResult SetVoIPCommonVAD([In, MarshalAs(UnmanagedType.U1)] bool bNewVoIPVAD)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, "NewVoIPVAD");
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                if (bNewVoIPVAD)
                {
                    strings2.Insert(0, "1");
                }
                else
                {
                    strings2.Insert(0, "0");
                }
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPCommonVAD", strings, strings2, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the VAD flag of one VoIP table entry; only a reply of exactly "1" gives true.
        /// </summary>
        public CTOTR64ActionResult GetVoIPVAD([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPVADResponse pGetVoIPVADResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPVAD");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPVAD", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPVADResponse = new GetVoIPVADResponse();
                    if (strings[0].Equals("1"))
                    {
                        pGetVoIPVADResponse.NewVoIPVAD = true;
                    }
                    else
                    {
                        pGetVoIPVADResponse.NewVoIPVAD = false;
                    }
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the VAD flag of one table entry. The index is sent as decimal text, then the flag
        /// as "1" or "0", e.g. (2, false) sends ["2", "0"].
        /// </summary>
        public CTOTR64ActionResult SetVoIPVAD([Out] uint uiNewVoIPTableIndex, [In, MarshalAs(UnmanagedType.U1)] bool bNewVoIPVAD)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPVAD");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                if (bNewVoIPVAD)
                {
                    strings.Insert(1, "1");
                }
                else
                {
                    strings.Insert(1, "0");
                }
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPVAD", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the DTMF setting of one table entry. The value is kept as the reply string, with
        /// no mapping to a flag or number.
        /// </summary>
        public CTOTR64ActionResult GetVoIPDTMF([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPDTMFResponse pGetVoIPDTMFResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPDTMF");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPDTMF", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPDTMFResponse = new GetVoIPDTMFResponse();
                    pGetVoIPDTMFResponse.NewVoIPDTMF = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the DTMF setting as the string given; nothing here checks or converts it.
        /// </summary>
        public CTOTR64ActionResult SetVoIPDTMF([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPDTMF)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPDTMF");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPDTMF);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPDTMF", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the bandwidth-compression flag of one table entry, where exactly "1" means true.
        /// </summary>
        public CTOTR64ActionResult GetVoIPBandwOptiCompress([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPBandwOptiCompressResponse pGetVoIPBandwOptiCompressResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPBandwOptiCompress");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPBandwOptiCompress", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPBandwOptiCompressResponse = new GetVoIPBandwOptiCompressResponse();
                    if (strings[0].Equals("1"))
                    {
                        pGetVoIPBandwOptiCompressResponse.NewVoIPBandwOptiCompress = true;
                    }
                    else
                    {
                        pGetVoIPBandwOptiCompressResponse.NewVoIPBandwOptiCompress = false;
                    }
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the bandwidth-compression flag as "1" or "0", paired with the index as decimal
        /// text, e.g. (0, true) sends ["0", "1"].
        /// </summary>
        public CTOTR64ActionResult SetVoIPBandwOptiCompress([In] uint uiNewVoIPTableIndex, [In, MarshalAs(UnmanagedType.U1)] bool bNewVoIPBandwOptiCompress)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPBandwOptiCompress");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                if (bNewVoIPBandwOptiCompress)
                {
                    strings.Insert(1, "1");
                }
                else
                {
                    strings.Insert(1, "0");
                }
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPBandwOptiCompress", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the text under NewVoIPAnbietername for one table entry. GetVoIPEntryEx returns the
        /// same argument at index 12, so either path can read it.
        /// </summary>
        public CTOTR64ActionResult GetVoIPAnbietername([In] uint uiNewVoIPTableIndex, [In, Out] ref GetVoIPAnbieternameResponse pGetVoIPAnbieternameResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                System.Collections.Specialized.StringCollection strings3 = new System.Collections.Specialized.StringCollection();
                strings3.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                System.Collections.Specialized.StringCollection strings4 = new System.Collections.Specialized.StringCollection();
                strings4.Insert(0, "NewVoIPAnbietername");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetVoIPAnbietername", strings2, strings3, strings4, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetVoIPAnbieternameResponse = new GetVoIPAnbieternameResponse();
                    pGetVoIPAnbieternameResponse.NewVoIPAnbietername = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the NewVoIPAnbietername text for one table entry. GetInfoEx reports its length
        /// and character limits in the last group, indices 21 to 23, but they are not checked here.
        /// </summary>
        public CTOTR64ActionResult SetVoIPAnbietername([In] uint uiNewVoIPTableIndex, [In] string strNewVoIPAnbietername)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewVoIPTableIndex");
                strings2.Insert(1, "NewVoIPAnbietername");
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, Convert.ToString(uiNewVoIPTableIndex));
                strings.Insert(1, strNewVoIPAnbietername);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetVoIPAnbietername", strings2, strings, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Reads the service-wide NewTelephoneNetworkMode value as text, with no input arguments.
        /// </summary>
        public CTOTR64ActionResult GetTelephoneNetworkMode([In, Out] ref GetTelephoneNetworkModeResponse pGetTelephoneNetworkModeResponse)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings;
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, "NewTelephoneNetworkMode");
                strings = new System.Collections.Specialized.StringCollection();
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetTelephoneNetworkMode", new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection(), strings2, strings);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
                {
                    pGetTelephoneNetworkModeResponse = new GetTelephoneNetworkModeResponse();
                    pGetTelephoneNetworkModeResponse.NewTelephoneNetworkMode = strings[0];
                }
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Writes the service-wide telephone network mode. The parameter NewTelephoneNetworkMode
        /// shares its name with the SOAP argument, and its value is sent as given; StringCollection
        /// also accepts a null.
        /// </summary>
        public CTOTR64ActionResult SetTelephoneNetworkMode([In] string NewTelephoneNetworkMode)
        {
            CTOTR64ActionResult eResult = null;
            try
            {
                System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
                strings.Insert(0, "NewTelephoneNetworkMode");
                System.Collections.Specialized.StringCollection strings2 = new System.Collections.Specialized.StringCollection();
                strings2.Insert(0, NewTelephoneNetworkMode);
                eResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetTelephoneNetworkMode", strings, strings2, new System.Collections.Specialized.StringCollection(), new System.Collections.Specialized.StringCollection());
            }
            catch (Exception exception)
            {
                eResult = new CTOTR64ActionResult();
                eResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                eResult.strSOAPFaultstring = exception.ToString();
            }
            return eResult;
        }

        /// <summary>
        /// Follows the dispose pattern: by convention a true argument means disposal from code and
        /// false the finalizer path, and base.Dispose gets the same flag in both cases.
        /// HandleProcessCorruptedStateExceptions lets the method see exceptions the runtime marks
        /// as corrupting process state, though it catches nothing itself.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                // The try/finally makes base.Dispose(true) run even if th throws, and that
                // exception still propagates once the base is released.
                try
                {
                    this.th();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // With a false argument only the base runs and th is skipped, so this class adds
                // nothing of its own on that path.
                base.Dispose(false);
            }
        }
    }
}
