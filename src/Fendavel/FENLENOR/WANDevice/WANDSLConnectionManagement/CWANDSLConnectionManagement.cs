/*
 * Exposes six remote actions of one device service as typed methods that share one path: argument
 * names come from StringTable and values are turned into text. Both go as parallel
 * StringCollections to InvokeSOAPMessage on the inherited proxy, with the stored control URL and
 * service type. For actions with outputs, an OK result has the returned texts read by position
 * into a new response object passed back by ref. Any exception on that path becomes an
 * ACTIONRESULT_CLIENTEXCEPTION result, so the returned CTOTR64ActionResult is where a caller
 * learns of failure.
 */
namespace FENLENOR.WANDevice.WANDSLConnectionManagement
{
    using System;
    using System.Collections.Specialized;
    using FENLENOR;
    using EmbeddedResources;

    /// <summary>
    /// pstrServiceType, pstrControlURL and httpsoapproxy are members of the base class. The proxy
    /// goes to the base constructor, and the two strings are set here and read by every action
    /// method.
    /// </summary>
    public sealed class CWANDSLConnectionManagement : CDeviceService
    {
        /// <summary>
        /// The flag becomes true only after both strings are stored. If anything before that
        /// throws, the finally block calls base.Dispose(true), so the base's cleanup runs before
        /// the exception leaves the constructor.
        /// </summary>
        public CWANDSLConnectionManagement(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
        {
            bool initialized = false;
            try
            {
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Cleanup hook for this class's own state, which Dispose(true) calls before disposing the
        /// base; it releases nothing.
        /// </summary>
        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Sends an action with no inputs and one output, which is parsed with Convert.ToUInt16.
        /// For example, "3" gives 3, while "70000" is above 65535 and "abc" is not a number, so
        /// both throw and end as ACTIONRESULT_CLIENTEXCEPTION. On any result other than OK, the ref
        /// argument keeps the value the caller passed.
        /// </summary>
        public CTOTR64ActionResult GetWANConnectionServiceNumberOfEntries(ref GetWANConnectionServiceNumberOfEntriesResponse pGetWANConnectionServiceNumberOfEntriesResponse)
        {
            StringCollection strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                StringCollection strarrOutArgumentNames = new StringCollection();
                strarrOutArgumentNames.Insert(0, StringTable.Get(17327));
                strarrOutArgumentValues = new StringCollection();
                // Empty collections stand for the absent inputs. strarrOutArgumentValues starts
                // empty and is read afterwards by index, in the order of the out names.
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, StringTable.Get(17404), new StringCollection(), new StringCollection(), strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    // The new object reaches the caller's variable before parsing. A failed
                    // conversion therefore leaves the caller holding a response whose count is 0,
                    // next to a CLIENTEXCEPTION result, so callers should decide on the result and
                    // not on whether the response was set.
                    pGetWANConnectionServiceNumberOfEntriesResponse = new GetWANConnectionServiceNumberOfEntriesResponse();
                    pGetWANConnectionServiceNumberOfEntriesResponse.NewWANConnectionServiceNumberOfEntries = Convert.ToUInt16(strarrOutArgumentValues[0]);
                }
            }
            catch (Exception exception)
            {
                // Reached for any exception in the try: a failed conversion, an out value missing
                // at the index read, or a null result when eResult is read. The fault string then
                // holds exception.ToString(), with type, message and stack trace, in place of a
                // SOAP fault text.
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Fetches one entry by number. The index goes out as decimal text (2 becomes "2") under
        /// one input name, and three outputs are stored in order as device, service and name.
        /// </summary>
        public CTOTR64ActionResult GetGenericConnectionServiceEntry(uint uiNewConnectionServiceIndex, ref GetGenericConnectionServiceEntryResponse pGetGenericConnectionServiceEntryResponse)
        {
            StringCollection strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                StringCollection strarrInArgumentNames = new StringCollection();
                strarrInArgumentNames.Insert(0, StringTable.Get(17481));
                StringCollection strarrInArgumentValues = new StringCollection();
                strarrInArgumentValues.Insert(0, Convert.ToString(uiNewConnectionServiceIndex));
                StringCollection strarrOutArgumentNames = new StringCollection();
                // These out names are the StringTable entries used for the device, service and
                // name arguments elsewhere in this class. The service read here can therefore be
                // given to GetSpecificConnectionServiceEntry or DeleteConnectionService.
                strarrOutArgumentNames.Insert(0, StringTable.Get(17532));
                strarrOutArgumentNames.Insert(1, StringTable.Get(17577));
                strarrOutArgumentNames.Insert(2, StringTable.Get(17624));
                strarrOutArgumentValues = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, StringTable.Get(17639), strarrInArgumentNames, strarrInArgumentValues, strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    // Outputs are copied as text without conversion. If fewer than three came
                    // back, reading the missing index throws ArgumentOutOfRangeException, which
                    // the catch turns into CLIENTEXCEPTION after the caller's variable already
                    // holds this object.
                    pGetGenericConnectionServiceEntryResponse = new GetGenericConnectionServiceEntryResponse();
                    pGetGenericConnectionServiceEntryResponse.NewWANConnectionDevice = strarrOutArgumentValues[0];
                    pGetGenericConnectionServiceEntryResponse.NewWANConnectionService = strarrOutArgumentValues[1];
                    pGetGenericConnectionServiceEntryResponse.NewName = strarrOutArgumentValues[2];
                }
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Reverse lookup: the caller gives a service value, such as one read by
        /// GetGenericConnectionServiceEntry, and gets back its device and name. The string is sent
        /// with no check here, so null or empty input goes to the proxy unchanged.
        /// </summary>
        public CTOTR64ActionResult GetSpecificConnectionServiceEntry(string strNewWANConnectionService, ref GetSpecificConnectionServiceEntryResponse pGetSpecificConnectionServiceEntryResponse)
        {
            StringCollection strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                StringCollection strarrInArgumentNames = new StringCollection();
                strarrInArgumentNames.Insert(0, StringTable.Get(17577));
                StringCollection strarrInArgumentValues = new StringCollection();
                strarrInArgumentValues.Insert(0, strNewWANConnectionService);
                StringCollection strarrOutArgumentNames = new StringCollection();
                strarrOutArgumentNames.Insert(0, StringTable.Get(17532));
                strarrOutArgumentNames.Insert(1, StringTable.Get(17624));
                strarrOutArgumentValues = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, StringTable.Get(17704), strarrInArgumentNames, strarrInArgumentValues, strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    pGetSpecificConnectionServiceEntryResponse = new GetSpecificConnectionServiceEntryResponse();
                    pGetSpecificConnectionServiceEntryResponse.NewWANConnectionDevice = strarrOutArgumentValues[0];
                    pGetSpecificConnectionServiceEntryResponse.NewName = strarrOutArgumentValues[1];
                }
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Creates a device and service in one call. The four inputs go out in the fixed order
        /// destination address, link type, connection type, name, and the returned device and
        /// service values are stored in that order. Names and values must stay at matching
        /// positions, since they travel as two parallel collections.
        /// </summary>
        public CTOTR64ActionResult AddConnectionDeviceAndService(string strNewDestinationAddress, string strNewLinkType, string strNewConnectionType, string strNewName, ref AddConnectionDeviceAndServiceResponse pAddConnectionDeviceAndServiceResponse)
        {
            StringCollection strarrInArgumentValues, strarrOutArgumentNames, strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                StringCollection strarrInArgumentNames = new StringCollection();
                strarrInArgumentNames.Insert(0, StringTable.Get(17004));
                strarrInArgumentNames.Insert(1, StringTable.Get(16927));
                strarrInArgumentNames.Insert(2, StringTable.Get(17771));
                strarrInArgumentNames.Insert(3, StringTable.Get(17624));
                strarrInArgumentValues = new StringCollection();
                strarrInArgumentValues.Insert(0, strNewDestinationAddress);
                strarrInArgumentValues.Insert(1, strNewLinkType);
                strarrInArgumentValues.Insert(2, strNewConnectionType);
                strarrInArgumentValues.Insert(3, strNewName);
                strarrOutArgumentNames = new StringCollection();
                strarrOutArgumentNames.Insert(0, StringTable.Get(17532));
                strarrOutArgumentNames.Insert(1, StringTable.Get(17577));
                strarrOutArgumentValues = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, StringTable.Get(17806), strarrInArgumentNames, strarrInArgumentValues, strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    pAddConnectionDeviceAndServiceResponse = new AddConnectionDeviceAndServiceResponse();
                    pAddConnectionDeviceAndServiceResponse.NewWANConnectionDevice = strarrOutArgumentValues[0];
                    pAddConnectionDeviceAndServiceResponse.NewWANConnectionService = strarrOutArgumentValues[1];
                }
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Adds a service to an existing device. The device value, such as NewWANConnectionDevice
        /// from AddConnectionDeviceAndService, is sent under the same StringTable entry that names
        /// that output, together with the connection type and name. The single output is the new
        /// service value.
        /// </summary>
        public CTOTR64ActionResult AddConnectionService(string strNewWANConnectionDevice, string strNewConnectionType, string strNewName, ref AddConnectionServiceResponse pAddConnectionServiceResponse)
        {
            StringCollection strarrInArgumentNames, strarrInArgumentValues, strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                strarrInArgumentNames = new StringCollection();
                strarrInArgumentNames.Insert(0, StringTable.Get(17532));
                strarrInArgumentNames.Insert(1, StringTable.Get(17771));
                strarrInArgumentNames.Insert(2, StringTable.Get(17624));
                strarrInArgumentValues = new StringCollection();
                strarrInArgumentValues.Insert(0, strNewWANConnectionDevice);
                strarrInArgumentValues.Insert(1, strNewConnectionType);
                strarrInArgumentValues.Insert(2, strNewName);
                StringCollection strarrOutArgumentNames = new StringCollection();
                strarrOutArgumentNames.Insert(0, StringTable.Get(17577));
                strarrOutArgumentValues = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, StringTable.Get(17865), strarrInArgumentNames, strarrInArgumentValues, strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    pAddConnectionServiceResponse = new AddConnectionServiceResponse();
                    pAddConnectionServiceResponse.NewWANConnectionService = strarrOutArgumentValues[0];
                }
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// The action has no outputs, so empty collections fill those two slots, and the returned
        /// result is the only sign of whether the action succeeded.
        /// </summary>
        public CTOTR64ActionResult DeleteConnectionService(string strNewWANConnectionService)
        {
            StringCollection strarrInArgumentNames, strarrInArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                strarrInArgumentNames = new StringCollection();
                strarrInArgumentNames.Insert(0, StringTable.Get(17577));
                strarrInArgumentValues = new StringCollection();
                strarrInArgumentValues.Insert(0, strNewWANConnectionService);
                result = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, StringTable.Get(17906), strarrInArgumentNames, strarrInArgumentValues, new StringCollection(), new StringCollection());
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// With disposing true, this class's cleanup runs first, and the finally block makes sure
        /// the base is disposed with true even if that cleanup throws. With false, the hook is
        /// skipped and only the base runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseResources();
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
