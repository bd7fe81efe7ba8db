using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;

/// <summary>
/// FENLENOR.LANDevice.Hosts.CHosts.
/// </summary>
namespace FENLENOR.LANDevice.Hosts
{
    /// <summary>
    /// CHosts 
    /// </summary>
    public sealed class CHosts
      : CDeviceService
    {
        /// <summary>
        /// FENLENOR.LANDevice.Hosts.CHosts.CHosts(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy).
        /// </summary>
        public CHosts([In] string pstrServiceType, [In] string pstrControlURL, [In] CHTTPSOAPWebProxy phttpsoapproxy)
          : base(phttpsoapproxy)
        {
            // Stays false unless the whole body runs, so the finally block disposes the base when
            // construction does not complete.
            bool succeeded = false;
            try
            {
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                succeeded = true;
            }
            finally
            {
                if (!succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// FENLENOR.LANDevice.Hosts.CHosts.GetHostNumberOfEntries(FENLENOR.LANDevice.Hosts.GetHostNumberOfEntriesResponse pGetHostNumberOfEntriesResponse).
        /// </summary>
        public CTOTR64ActionResult GetHostNumberOfEntries([In] [Out] ref GetHostNumberOfEntriesResponse pGetHostNumberOfEntriesResponse)
        {
            // Stays null only until the call or the catch block assigns it, so the caller always
            // gets a result object back.
            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection outValues;
                StringCollection outNames = new StringCollection();
                // Reply values are read back by position, so this single name maps to
                // outValues[0].
                outNames.Insert(0, "NewHostNumberOfEntries");
                outValues = new StringCollection();
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "GetHostNumberOfEntries",
                                                                        new StringCollection(),
                                                                        new StringCollection(),
                                                                        outNames,
                                                                        outValues);
                // The ref argument is replaced only on success; on any other result the caller's
                // object is left as it was.
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ictotr64actionResult.eResult)
                {
                    pGetHostNumberOfEntriesResponse = new GetHostNumberOfEntriesResponse();
                    // Throws OverflowException above 65535 and FormatException on non-numeric
                    // text; both land in the catch as ACTIONRESULT_CLIENTEXCEPTION.
                    pGetHostNumberOfEntriesResponse.NewHostNumberOfEntries = Convert.ToUInt16(outValues[0]);
                }
            }
            catch (Exception ex)
            {
                // Also reached when the proxy returns null or too few values, so every failure
                // comes back as a result and never as an exception.
                ictotr64actionResult = new CTOTR64ActionResult();
                ictotr64actionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ictotr64actionResult.strSOAPFaultstring = ex.ToString();
            }
            return ictotr64actionResult;
        }

        /// <summary>
        /// FENLENOR.LANDevice.Hosts.CHosts.GetSpecificHostEntry(string strNewMACAddress, FENLENOR.LANDevice.Hosts.GetSpecificHostEntryResponse pGetSpecificHostEntryResponse).
        /// </summary>
        public CTOTR64ActionResult GetSpecificHostEntry([In] string strNewMACAddress, [In] [Out] ref GetSpecificHostEntryResponse pGetSpecificHostEntryResponse)
        {
            StringCollection outValues;
            StringCollection outNames;

            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection inValues;
                StringCollection inNames = new StringCollection();
                inNames.Insert(0, "NewMACAddress");
                inValues = new StringCollection();
                inValues.Insert(0, strNewMACAddress);
                outNames = new StringCollection();
                // The index of each name here must match the outValues index read below;
                // reordering one without the other assigns fields to the wrong values.
                outNames.Insert(0, "NewIPAddress");
                outNames.Insert(1, "NewAddressSource");
                outNames.Insert(2, "NewLeaseTimeRemaining");
                outNames.Insert(3, "NewInterfaceType");
                outNames.Insert(4, "NewActive");
                outNames.Insert(5, "NewHostName");
                outValues = new StringCollection();
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "GetSpecificHostEntry",
                                                                        inNames,
                                                                        inValues,
                                                                        outNames,
                                                                        outValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ictotr64actionResult.eResult)
                {
                    // The caller's reference is replaced before the fields are parsed, so if a
                    // later conversion throws, the caller keeps a partly filled object while the
                    // result reports ACTIONRESULT_CLIENTEXCEPTION.
                    pGetSpecificHostEntryResponse = new GetSpecificHostEntryResponse();
                    pGetSpecificHostEntryResponse.NewIPAddress = outValues[0];
                    pGetSpecificHostEntryResponse.NewAddressSource = outValues[1];
                    // Unsigned here, so a negative lease time throws and becomes a client
                    // exception, while GetGenericHostEntry accepts it as Int32.
                    UInt32 leaseTimeRemaining = Convert.ToUInt32(outValues[2]);
                    pGetSpecificHostEntryResponse.NewLeaseTimeRemaining = leaseTimeRemaining;
                    pGetSpecificHostEntryResponse.NewInterfaceType = outValues[3];
                    bool active;
                    // Only the exact text "1" counts as active; "0", "true" or any other text
                    // gives false, and a null value throws into the catch.
                    if (1 == (outValues[4].Equals("1") ? 1 : 0))
                    {
                        active = true;
                    }
                    else
                    {
                        active = false;
                    }
                    pGetSpecificHostEntryResponse.NewActive = active;
                    pGetSpecificHostEntryResponse.NewHostName = outValues[5];
                }
            }
            catch (Exception ex)
            {
                ictotr64actionResult = new CTOTR64ActionResult();
                ictotr64actionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ictotr64actionResult.strSOAPFaultstring = ex.ToString();
            }
            return ictotr64actionResult;
        }

        /// <summary>
        /// FENLENOR.LANDevice.Hosts.CHosts.GetGenericHostEntry(uint iNewIndex, FENLENOR.LANDevice.Hosts.GetGenericHostEntryResponse pGetGenericHostEntryResponse).
        /// </summary>
        public CTOTR64ActionResult GetGenericHostEntry([In] UInt32 iNewIndex, [In] [Out] ref GetGenericHostEntryResponse pGetGenericHostEntryResponse)
        {
            StringCollection outValues;
            StringCollection outNames;

            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection inValues;
                StringCollection inNames = new StringCollection();
                inNames.Insert(0, "NewIndex");
                inValues = new StringCollection();
                // The index goes out as decimal text, for example 3 becomes "3".
                inValues.Insert(0, Convert.ToString(iNewIndex));
                outNames = new StringCollection();
                // Same layout as GetSpecificHostEntry but with NewMACAddress at position 3, which
                // moves the positions of NewInterfaceType, NewActive and NewHostName up by one.
                outNames.Insert(0, "NewIPAddress");
                outNames.Insert(1, "NewAddressSource");
                outNames.Insert(2, "NewLeaseTimeRemaining");
                outNames.Insert(3, "NewMACAddress");
                outNames.Insert(4, "NewInterfaceType");
                outNames.Insert(5, "NewActive");
                outNames.Insert(6, "NewHostName");
                outValues = new StringCollection();
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "GetGenericHostEntry",
                                                                        inNames,
                                                                        inValues,
                                                                        outNames,
                                                                        outValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ictotr64actionResult.eResult)
                {
                    pGetGenericHostEntryResponse = new GetGenericHostEntryResponse();
                    pGetGenericHostEntryResponse.NewIPAddress = outValues[0];
                    pGetGenericHostEntryResponse.NewAddressSource = outValues[1];
                    // Signed, so a negative lease time is stored as is rather than rejected.
                    Int32 leaseTimeRemaining = Convert.ToInt32(outValues[2]);
                    pGetGenericHostEntryResponse.NewLeaseTimeRemaining = leaseTimeRemaining;
                    pGetGenericHostEntryResponse.NewMACAddress = outValues[3];
                    pGetGenericHostEntryResponse.NewInterfaceType = outValues[4];
                    bool active;
                    // Reads position 5 here, not 4 as in GetSpecificHostEntry.
                    if (1 == (outValues[5].Equals("1") ? 1 : 0))
                    {
                        active = true;
                    }
                    else
                    {
                        active = false;
                    }
                    pGetGenericHostEntryResponse.NewActive = active;
                    pGetGenericHostEntryResponse.NewHostName = outValues[6];
                }
            }
            catch (Exception ex)
            {
                ictotr64actionResult = new CTOTR64ActionResult();
                ictotr64actionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ictotr64actionResult.strSOAPFaultstring = ex.ToString();
            }
            return ictotr64actionResult;
        }
        /// <summary>
        /// FENLENOR.LANDevice.Hosts.CHosts.Dispose(bool disposing).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in the base Dispose with the same flag.
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // Placed in finally so it runs even if cleanup added to the empty try block
                    // throws.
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
