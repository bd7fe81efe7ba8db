/*
 * Adapts the newer router agent to ITRtrAgentClientWrapper, offering the same password check,
 * reboot, reconnect and easy support operations as the older wrapper. Each public operation hands
 * a lambda to ExecActionAfterDiscovery, which first obtains a router handle. It reuses the handle
 * cached for the same adapter IP and MAC, or else starts SSDP, finds the router by MAC and runs
 * detection. It then runs the lambda with that handle, a result object and the break event. The
 * lambda stores the credentials under the router's MAC and calls the agent; a false return is
 * translated into TR64_ReturnValues by GetError, and exceptions become Error.
 */
#define DEBUGOUT

using System;
using System.Net.NetworkInformation;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using TRtrAgentI2;
using Fendavel.MSystemHlp.OS;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{   /// <summary>
    /// 
    /// Dieser Wraopper dient dazu, die unterschiedlichen Librarys der einzelnen Versionen (TRTRAgent und TRTRAgentI2) mit patchen zu kompatibiliseren
    /// 
    /// </summary>
    class TRtrAgentI2ClientWrapper : ITRtrAgentClientWrapper
    {
        /// <summary>
        /// One agent instance, created in the constructor and used for discovery and every action.
        /// </summary>
        private TRtrAgentI2.TRtrAgentI2 _tRtrAgent;
        /// <summary>
        /// These three fields form the handle cache: they are written together only after a
        /// successful detection and read by GetStoredRtrHandle. They are never cleared, so a cached
        /// handle is reused even after a later action on it fails.
        /// </summary>
        private string _lastAdapterIP = null;
        private string _lastRouterMAC = null;
        private TRtrAgentI2.TOTR64I2DataContainer _lastRtrHandle = null;

        /// <summary>
        /// Passed unchanged to the agent's FindRouters as its timeout argument.
        /// </summary>
        private const int ssdpTimeout = 5;

        /// <summary>
        /// Replaced with a fresh unsignalled event at the start of each ExecActionAfterDiscovery,
        /// so BreakRouterCall only cancels the call in progress; a Set issued before a call begins
        /// is discarded.
        /// </summary>
        private ManualResetEvent _breakEvent = new ManualResetEvent(false);

        internal TRtrAgentI2ClientWrapper()
        {
            _tRtrAgent = new TRtrAgentI2.TRtrAgentI2();
        }
        /// <summary>
        /// Empty: nothing is released for the agent or the break event.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        public TR64_ReturnValues CheckRouterPWD(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router)
        {
            return ExecActionAfterDiscovery("CheckRouterPWD", router,
                (TRtrAgentI2.TRtrAgentI2 tRtrAgent, ref TRtrAgentI2.TOTR64I2DataContainer rtrHandle, ref TRtrAgentI2.TR64I2SetParamValueResult result, ManualResetEvent breakEvent) =>
                {
                    // Credentials are set inside the action, so they are stored only once a handle
                    // exists; discovery and detection run before this point.
                    SetRouterCredentials(router.MAC, routeruser, routerpwd);
                    return tRtrAgent.DoCheckRouterPWD(ref rtrHandle, ref result, breakEvent);
                }
                );
        }

        public TR64_ReturnValues RouterReboot(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router)
        {
            return ExecActionAfterDiscovery("RouterReboot", router,
                (TRtrAgentI2.TRtrAgentI2 tRtrAgent, ref TRtrAgentI2.TOTR64I2DataContainer rtrHandle, ref TRtrAgentI2.TR64I2SetParamValueResult result, ManualResetEvent breakEvent) =>
                {
                    SetRouterCredentials(router.MAC, routeruser, routerpwd);
                    return tRtrAgent.DoRequestReboot(ref rtrHandle, ref result, breakEvent);
                }
                );
        }

        public TR64_ReturnValues RouterReconnect(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router)
        {
            return ExecActionAfterDiscovery("RouterReboot", router,
                (TRtrAgentI2.TRtrAgentI2 tRtrAgent, ref TRtrAgentI2.TOTR64I2DataContainer rtrHandle, ref TRtrAgentI2.TR64I2SetParamValueResult result, ManualResetEvent breakEvent) =>
                {
                    SetRouterCredentials(router.MAC, routeruser, routerpwd);
                    // Reconnect here is a single PPP connection reset, with no separate
                    // termination step or pause.
                    return tRtrAgent.DoResetPPPConnection(ref rtrHandle, ref result, breakEvent);
                }
                );
        }

        public TR64_ReturnValues SetEasySupportState(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router, bool newEasysupportstate)
        {
            return ExecActionAfterDiscovery("SetEasySupportState", router,
                (TRtrAgentI2.TRtrAgentI2 tRtrAgent, ref TRtrAgentI2.TOTR64I2DataContainer rtrHandle, ref TRtrAgentI2.TR64I2SetParamValueResult result, ManualResetEvent breakEvent) =>
                {
                    SetRouterCredentials(router.MAC, routeruser, routerpwd);
                    return tRtrAgent.DoSetEasySupportState(ref rtrHandle, newEasysupportstate, ref result, breakEvent);
                }
                );
        }

        public void BreakRouterCall(ObmeRia.MView.VMDRouter router)
        {
            // Signals whichever event the current call passed to the agent; the router argument is
            // not used.
            _breakEvent.Set();
        }


        /// <summary>
        /// Signature every action lambda must match: it receives the shared agent, the handle by
        /// reference, a result object to fill and the break event, and returns true on success.
        /// </summary>
        private delegate bool RouterActionDelegate(TRtrAgentI2.TRtrAgentI2 tRtrAgent, ref TRtrAgentI2.TOTR64I2DataContainer rtrHandle, ref TRtrAgentI2.TR64I2SetParamValueResult result, ManualResetEvent breakEvent);


        private TR64_ReturnValues ExecActionAfterDiscovery(string actionName, ObmeRia.MView.VMDRouter router, RouterActionDelegate action)
        {
            // Starts as Error, so any early return that does not set it reports Error.
            TR64_ReturnValues errorCode = TR64_ReturnValues.Error;
            try
            {
                _breakEvent = new ManualResetEvent(false);

                TRtrAgentI2.TR64I2SetParamValueResult result = new TRtrAgentI2.TR64I2SetParamValueResult();

                // A null handle means no cached handle fits this router, which triggers full
                // discovery below.
                TRtrAgentI2.TOTR64I2DataContainer rtrHandle = GetStoredRtrHandle(_tRtrAgent, router);

                if (rtrHandle == null)
                {
                    // Den SSDP-Disovery-Callback starten, und SSDP-Daten an die übrigen Funtionen übergeben.
                    SystemErrorCodes ssdp_status = (SystemErrorCodes)_tRtrAgent.InitSSDPThread(false);
                    // InitSSDPThread is called on every discovery pass, not only the first; a
                    // non-success status ends the call with Error.
                    if (ssdp_status != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        Debugout(actionName + "(): Der SSDP-Thread ist nicht gestartet. returns[" + ssdp_status);
                        return errorCode;
                    }


                    // FindRouters()
                    if (FindRouter(_tRtrAgent, router, out rtrHandle) != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        // No router with this MAC in the SSDP answers, as well as an empty adapter
                        // IP or a malformed MAC, all surface as RtrNotFound.
                        errorCode = TR64_ReturnValues.RtrNotFound;
                        return errorCode;
                    }

                    TR64I2DetectResult detectResult = new TR64I2DetectResult();
                    if (!_tRtrAgent.DoTR64Detect(ref rtrHandle, ref detectResult, _breakEvent))
                    {
                        errorCode = GetError(result);
                        Debugout(actionName + "(): Fehler bei Detect. returns[" + errorCode);
                        return errorCode;
                    }

                    // Die Router-Daten für den nächsten Aufruf merken
                    _lastAdapterIP = router.AdapterIP;
                    _lastRouterMAC = router.MAC;
                    _lastRtrHandle = rtrHandle;

                }

                // Eigentliche Aufgabe, z.B. Anmelden beim Router mit Passwort.
                if (action(_tRtrAgent, ref rtrHandle, ref result, _breakEvent))
                {
                    errorCode = TR64_ReturnValues.Success;
                }
                else
                {
                    // The lambda's false return is explained by the result object the agent
                    // filled.
                    errorCode = GetError(result);
                }
            }
            catch (Exception ex)
            {
                Debugout(string.Format("TRtrAgentI2ClientWrapper.OnFindNearbyRoutersResultSuccess(): Error [{0}]", ex.Message.ToString()));
                // Any exception thrown by discovery, the agent or the action lambda ends as Error
                // rather than propagating to the page.
                errorCode = TR64_ReturnValues.Error;
            }

            return errorCode;
        }


        /// <summary>
        /// Tests are ordered and the first match wins. Security failure, TR_ERROR with CWMP fault
        /// 401, or SOAP fault code Sender give Authorization_Error. TR_ERROR with CWMP fault 818,
        /// 820 or 821 gives OtherConfigRunning, and TR_EXCEPTION gives RtrNotFound. Anything else,
        /// including a null result or response, gives Error.
        /// </summary>
        private TR64_ReturnValues GetError(TR64I2SetParamValueResult routerActionResult)
        {
            if ((routerActionResult == null) ||
                (routerActionResult.methodResp == null))
            {
                return TR64_ReturnValues.Error;
            }

            if (routerActionResult.methodResp.eResult == FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_SECURITY_FAILURE)
            {
                return TR64_ReturnValues.Authorization_Error;
            }

            if (routerActionResult.methodResp.eResult == FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_ERROR)
            {
                if ((routerActionResult.methodResp.FaultCodeCWMP != null) &&
                    (routerActionResult.methodResp.FaultCodeCWMP.ToString() == "401"))
                {
                    return TR64_ReturnValues.Authorization_Error;
                }
            }

            // Checked regardless of eResult and before the session codes, so a TR_ERROR carrying
            // fault 818 together with this SOAP fault code reports Authorization_Error, not
            // OtherConfigRunning.
            if (routerActionResult.methodResp.faultcodeSOAP != null &&
                routerActionResult.methodResp.faultcodeSOAP.ToString() == "http://schemas.xmlsoap.org/soap/envelope/:Sender")
            {
                return TR64_ReturnValues.Authorization_Error;

            }




            if (routerActionResult.methodResp.eResult == FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_ERROR)
            {
                if ((routerActionResult.methodResp.FaultCodeCWMP != null) &&
                    ((routerActionResult.methodResp.FaultCodeCWMP.ToString() == "818") || // A session exists already
                    (routerActionResult.methodResp.FaultCodeCWMP.ToString() == "820") ||  // A session exists already
                    (routerActionResult.methodResp.FaultCodeCWMP.ToString() == "821")))   // A session exists already
                {
                    return TR64_ReturnValues.OtherConfigRunning;
                }
            }






            if (routerActionResult.methodResp.eResult == FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_EXCEPTION)
            {
                return TR64_ReturnValues.RtrNotFound;
            }

            return TR64_ReturnValues.Error;
        }

        /// <summary>
        /// Returns the cached handle only when the adapter IP is non-empty, the MAC parses, and
        /// both equal the values cached by the last successful detection; otherwise it returns
        /// null, which makes the caller rediscover. Example: the same MAC with a different adapter
        /// IP returns null.
        /// </summary>
        private TRtrAgentI2.TOTR64I2DataContainer GetStoredRtrHandle(TRtrAgentI2.TRtrAgentI2 tRtrAgent, ObmeRia.MView.VMDRouter router)
        {
            TRtrAgentI2.TOTR64I2DataContainer rtrHandle = null;

            if (!string.IsNullOrEmpty(router.AdapterIP))
            {
                try
                {
                    // Parsed only to validate the MAC; the parsed value is discarded and the cache
                    // compares the raw strings.
                    PhysicalAddress routerMAC = PhysicalAddress.Parse(router.MAC);
                }
                catch (FormatException ex)
                {
                    Debugout("TRtrAgentI2.GetStoredRtrHandle(): Ungültige MAC-Adresse: " + ex.Message.ToString());
                    return rtrHandle;
                }

                if (!string.IsNullOrEmpty(_lastAdapterIP))
                {
                    // String comparisons are exact, so the same MAC written in another case or
                    // separator style misses the cache.
                    if (_lastAdapterIP.Equals(router.AdapterIP) &
                        !string.IsNullOrEmpty(_lastRouterMAC) &
                        _lastRouterMAC.Equals(router.MAC))
                    {
                        rtrHandle = _lastRtrHandle;
                    }
                }
            }
            else
            {
                Debugout("TRtrAgentI2.GetStoredRtrHandle(): Keine IP");
            }
            return rtrHandle;
        }


        /// <summary>
        /// Validates the adapter IP and MAC, runs SSDP discovery on that adapter, and builds a
        /// handle from the first discovered entry whose MAC equals the parsed one. Every failure
        /// leaves rtrHandle null and returns a non-success code.
        /// </summary>
        private SystemErrorCodes FindRouter(TRtrAgentI2.TRtrAgentI2 tRtrAgent, ObmeRia.MView.VMDRouter router, out TOTR64I2DataContainer rtrHandle)
        {
            SystemErrorCodes status = 0;
            rtrHandle = null;

            if (string.IsNullOrEmpty(router.AdapterIP))
            {
                Debugout("TRtrAgentI2.FindRouter(): Keine IP");
                status = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                return status;
            }

            PhysicalAddress routerMAC = null;
            try
            {
                routerMAC = PhysicalAddress.Parse(router.MAC);
            }
            catch (FormatException ex)
            {
                Debugout("TRtrAgentI2.FindRouter(): Ungültige MAC-Adresse: " + ex.Message.ToString());
                status = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                return status;
            }

            List<SSDP_Data> ssdpList = null;
            status = FindRouters(tRtrAgent, router.AdapterIP, out ssdpList);
            if (status != SystemErrorCodes.ERROR_SUCCESS)
            {
                Debugout($"TRtrAgentI2.FindRouter(): Kein Router gefunden - status [{status}]");
                return status;
            }

            if (ssdpList == null)
            {
                Debugout("TRtrAgentI2.FindRouter(): Keine Liste!");
                status = SystemErrorCodes.ERROR_NOT_FOUND;
                return status;
            }

            // If several entries share the MAC, the first in list order is used.
            var discoverRouterMatch = ssdpList.FirstOrDefault(p => p.mac.Equals(routerMAC));

            if (discoverRouterMatch == null)
            {
                Debugout("TRtrAgentI2.FindRouter(): kein Router mit passender MAC gefunden");
                status = SystemErrorCodes.ERROR_NOT_FOUND;
                return status;
            }

            rtrHandle = new TOTR64I2DataContainer(discoverRouterMatch);

            return status;
        }

        private SystemErrorCodes FindRouters(TRtrAgentI2.TRtrAgentI2 tRtrAgent, string adapterIP, out List<SSDP_Data> ssdpList)
        {
            // The list is created before the call and passed by reference for the agent to fill.
            ssdpList = new List<SSDP_Data>();
            SystemErrorCodes status = (SystemErrorCodes)tRtrAgent.FindRouters(adapterIP, ssdpTimeout, ref ssdpList);
            if (status != SystemErrorCodes.ERROR_SUCCESS)
            {
                Debugout("TRtrAgentI2.FindRouters(): an error occured: " + status.ToString());
            }

            return status;
        }

        /// <summary>
        /// Stores or removes credentials in the shared credential storage, keyed by the MAC in
        /// PhysicalAddress string form. If the user or the password is non-empty, both are stored;
        /// for example, an empty user with a password still stores an entry. If both are empty, any
        /// existing entry is removed, and a null storage or MAC does nothing.
        /// </summary>
        public void SetRouterCredentials(string MacAddress, string routeruser, string routerpwd)
        {
            Fendavel.RtrAgent.RtrCredentialStorage tmpStorage = Fendavel.RtrAgent.RtrCredentialStorage.Instance();

            if ((tmpStorage != null) && (MacAddress != null))
            {
                // PhysicalAddress.Parse throws FormatException on a malformed MAC; this method
                // does not catch it, though ExecActionAfterDiscovery does.
                // The agent looks credentials up under the MAC as PhysicalAddress writes it.
                Fendavel.RtrAgent.MacAddress pMac = new Fendavel.RtrAgent.MacAddress(PhysicalAddress.Parse(MacAddress).ToString());

                if (!string.IsNullOrEmpty(routeruser) || !string.IsNullOrEmpty(routerpwd))
                {
                    tmpStorage[pMac] = new Fendavel.RtrAgent.RtrCredentials() { User = routeruser, Password = routerpwd };
                }
                else
                {
                    Fendavel.RtrAgent.RtrCredentials valueRemoved;
                    bool bRemoveRes = tmpStorage.TryRemove(pMac, out valueRemoved);
                }

            }
        }


        /// <summary>
        /// As in the other wrapper, calls stay only while DEBUGOUT is defined at the top of this
        /// file.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT")]
        private static void Debugout(string str)
        {
        }
    }
}
