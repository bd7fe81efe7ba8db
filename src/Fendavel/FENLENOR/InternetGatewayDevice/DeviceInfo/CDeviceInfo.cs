/*
 * Wraps one remote device-information service behind typed calls. Each action builds lists of
 * parameter names and values and hands them to the SOAP proxy that the constructor passes to the
 * base class, together with the stored control URL and service type. When the proxy reports
 * success, the action copies the returned strings into a new response object and passes it back
 * through a ref parameter. Every action catches its own exceptions and reports them as a
 * client-exception result instead of throwing.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;


namespace FENLENOR.InternetGatewayDevice.DeviceInfo
{
    public sealed class CDeviceInfo : CDeviceService
    {
        /// <summary>
        /// Stores the service type and control URL that every action sends with its request; the
        /// proxy itself goes to the base constructor.
        /// </summary>
        public CDeviceInfo(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy)
            : base(phttpsoapproxy)
        {
            // Set to true only after both assignments finish; if either throws, the finally block
            // sees false and disposes the half-built object before the exception leaves the
            // constructor.
            bool bFailed = false;
            try
            {
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                bFailed = true;
            }
            finally
            {
                if (!bFailed)
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// Reads ten device values in one request. Only an OK result replaces pGetInfoResponse with
        /// a new object; otherwise the caller's object is left as it was. Returns the proxy's
        /// result, or a client-exception result if the try block throws.
        /// </summary>
        public CTOTR64ActionResult GetInfo([In, Out]ref GetInfoResponse pGetInfoResponse)
        {
            CTOTR64ActionResult ctotr64actionresult = null;
            try
            {
                // Names go in at fixed positions 0 to 9, and the values are read back by those
                // same indices below, so adding or reordering a name means changing both places
                // together.
                StringCollection strcolOutputParamNames = new StringCollection();
                strcolOutputParamNames.Insert(0, TOTR64Global.cc_strNewManufacturerName);
                strcolOutputParamNames.Insert(1, TOTR64Global.cc_strNewManufacturerOUI);
                strcolOutputParamNames.Insert(2, TOTR64Global.cc_strNewModelName);
                strcolOutputParamNames.Insert(3, TOTR64Global.cc_strNewDescription);
                strcolOutputParamNames.Insert(4, TOTR64Global.cc_strNewSerialNumber);
                strcolOutputParamNames.Insert(5, TOTR64Global.cc_strNewSoftwareVersion);
                strcolOutputParamNames.Insert(6, TOTR64Global.cc_strNewHardwareVersion);
                strcolOutputParamNames.Insert(7, TOTR64Global.cc_strNewSpecVersion);
                strcolOutputParamNames.Insert(8, TOTR64Global.cc_strNewProvisioningCode);
                strcolOutputParamNames.Insert(9, TOTR64Global.cc_strNewUpTime);
                // Starts empty; the values read below come from this collection after the proxy
                // call.
                StringCollection strcolOutputParamValues = new StringCollection();
                // The action takes no inputs, so both input collections are empty.
                ctotr64actionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, TOTR64Global.cc_strAction_GetInfo, new StringCollection(), new StringCollection(), strcolOutputParamNames, strcolOutputParamValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult.eResult)
                {
                    pGetInfoResponse = new GetInfoResponse();
                    pGetInfoResponse.NewManufacturerName = strcolOutputParamValues[0];
                    pGetInfoResponse.NewManufacturerOUI = strcolOutputParamValues[1];
                    pGetInfoResponse.NewModelName = strcolOutputParamValues[2];
                    pGetInfoResponse.NewDescription = strcolOutputParamValues[3];
                    pGetInfoResponse.NewSerialNumber = strcolOutputParamValues[4];
                    pGetInfoResponse.NewSoftwareVersion = strcolOutputParamValues[5];
                    pGetInfoResponse.NewHardwareVersion = strcolOutputParamValues[6];
                    pGetInfoResponse.NewSpecVersion = strcolOutputParamValues[7];
                    pGetInfoResponse.NewProvisioningCode = strcolOutputParamValues[8];
                    // Convert.ToUInt32 turns a null string into 0 and throws for text outside 0 to
                    // 4294967295 or not a whole number, such as "-1". That exception reaches the
                    // catch below after pGetInfoResponse has already been replaced, with its first
                    // nine fields set.
                    uint nTempUInt = Convert.ToUInt32(strcolOutputParamValues[9]);
                    pGetInfoResponse.NewUpTime = nTempUInt;
                }
            }
            catch (Exception serr)
            {
                // Any exception from the try block becomes a new result carrying the full
                // exception text. This includes an index out of range when fewer values come back
                // than names were sent.
                ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = serr.ToString();
            }
            return ctotr64actionresult;
        }//GetInfo

        /// <summary>
        /// Sends the new code as the single input at index 0. There are no outputs, so the proxy's
        /// result is returned as it is, or a client-exception result if the call throws.
        /// </summary>
        public CTOTR64ActionResult SetProvisioningCode([In]string strNewProvisioningCode)
        {
            CTOTR64ActionResult ctotr64actionresult = null;
            try
            {
                StringCollection strcolInputParamNames = new StringCollection();
                strcolInputParamNames.Insert(0, TOTR64Global.cc_strNewProvisioningCode);

                StringCollection strcolInputParamValues = new StringCollection();
                strcolInputParamValues.Insert(0, strNewProvisioningCode);

                ctotr64actionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, TOTR64Global.cc_strAction_SetProvisioningCode, strcolInputParamNames, strcolInputParamValues, new StringCollection(), new StringCollection());

            }
            catch (Exception serr)
            {
                ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = serr.ToString();
            }
            return ctotr64actionresult;
        }//SetProvisioningCode

        /// <summary>
        /// Fetches the log as one string from output index 0, with the same success and failure
        /// handling as GetInfo.
        /// </summary>
        public CTOTR64ActionResult GetDeviceLog([In, Out]ref GetDeviceLogResponse pGetDeviceLogResponse)
        {
            CTOTR64ActionResult ctotr64actionresult = null;
            try
            {
                StringCollection strcolOutputParamNames = new StringCollection();
                strcolOutputParamNames.Insert(0, TOTR64Global.cc_strNewDeviceLog);
                StringCollection strcolOutputParamValues = new StringCollection();
                ctotr64actionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, TOTR64Global.cc_strAction_GetDeviceLog, new StringCollection(), new StringCollection(), strcolOutputParamNames, strcolOutputParamValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult.eResult)
                {
                    pGetDeviceLogResponse = new GetDeviceLogResponse();
                    pGetDeviceLogResponse.NewDeviceLog = strcolOutputParamValues[0];
                }
            }
            catch (Exception serr)
            {
                ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = serr.ToString();
            }
            return ctotr64actionresult;
        }//GetDeviceLog

        /// <summary>
        /// Returns the port as the raw string, with no conversion; the ref object is replaced only
        /// on an OK result.
        /// </summary>
        public CTOTR64ActionResult GetSecurityPort([In, Out]ref GetSecurityPortResponse pGetSecurityPortResponse)
        {
            CTOTR64ActionResult ctotr64actionresult = null;
            try
            {
                StringCollection strcolOutputParamNames = new StringCollection();
                strcolOutputParamNames.Insert(0, TOTR64Global.cc_strNewSecurityPort);
                StringCollection strcolOutputParamValues = new StringCollection();
                ctotr64actionresult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, TOTR64Global.cc_strAction_GetSecurityPort, new StringCollection(), new StringCollection(), strcolOutputParamNames, strcolOutputParamValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult.eResult)
                {
                    pGetSecurityPortResponse = new GetSecurityPortResponse();
                    pGetSecurityPortResponse.NewSecurityPort = strcolOutputParamValues[0];
                }
            }
            catch (Exception serr)
            {
                ctotr64actionresult = new CTOTR64ActionResult();
                ctotr64actionresult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ctotr64actionresult.strSOAPFaultstring = serr.ToString();
            }
            return ctotr64actionresult;
        }//GetSecurityPort

        /// <summary>
        /// Holds no resources of its own and passes the flag on to the base class unchanged.
        /// Putting the base call in a finally block means code added to the try block cannot skip
        /// it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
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
            {
                base.Dispose(false);
            }
        }
    }
}
