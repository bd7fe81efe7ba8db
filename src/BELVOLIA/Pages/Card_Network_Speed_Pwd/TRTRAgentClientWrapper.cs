/*
 * Adapts the older router agent proxy to ITRtrAgentClientWrapper, so the page can check a router
 * password, reboot, reconnect or toggle easy support through one interface. Each operation parses
 * the router's MAC, stores the user and password on the proxy under that MAC, then calls the proxy
 * with the router's local IP. The raw TRtrAgentDoXXXEventArgs result is mapped to
 * TR64_ReturnValues. Reconnect uses a lenient mapping that treats several CPE error codes as
 * success; the other operations use a strict one. The single proxy is created and initialized in
 * the constructor and shared by all calls until Dispose.
 */
#define DEBUGOUT

using System;
using System.Net.NetworkInformation;
using Fendavel.MSystemHlp.Container;
using Fendavel.RtrAgent;
using MCommon.Router;
using TRtrAgentI2;
using Fendavel.MSystemHlp.OS;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    /// <summary>
    /// 
    /// Dieser Wraopper dient dazu, die unterschiedlichen Librarys der einzelnen Versionen (TRTRAgent und TRTRAgentI2) mit patchen zu kompatibiliseren
    /// 
    /// </summary>
    class TRtrAgentClientWrapper : ITRtrAgentClientWrapper
    {
        /// <summary>
        /// Owned by this wrapper: created in the constructor and disposed in Dispose;
        /// BreakRouterCall reaches it too.
        /// </summary>
        private TRtrProxy _rtrproxy;

        internal TRtrAgentClientWrapper()
        {
            _rtrproxy = new TRtrProxy();


            bool succ = _rtrproxy.Init();
        }

        void IDisposable.Dispose()
        {
            _rtrproxy.Dispose();
        }

        public TR64_ReturnValues CheckRouterPWD(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router)
        {
            TRtrAgentDoXXXEventArgs checkRouterPWDRes = null;

            // A null parse result skips the proxy call and leaves the result null, which both
            // mappings turn into Error.
            MACAddress routerMAC = MACAddress.Parse(router.MAC);
            if (routerMAC != null)
            {
                // Credentials are set per MAC before each call, so the following proxy call uses
                // the user and password passed to this method.
                _rtrproxy.SetRouterCredentials(routerMAC, routeruser, routerpwd);
                checkRouterPWDRes = _rtrproxy.CheckRouterPWD(routerMAC, router.LocalIP);
            }

            return CheckRouterActionResult4Error(checkRouterPWDRes);
        }

        public TR64_ReturnValues RouterReboot(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router)
        {
            TRtrAgentDoXXXEventArgs checkRouterPWDRes = null;

            MACAddress routerMAC = MACAddress.Parse(router.MAC);
            if (routerMAC != null)
            {
                _rtrproxy.SetRouterCredentials(routerMAC, routeruser, routerpwd);
                checkRouterPWDRes = _rtrproxy.RequestReboot(routerMAC, router.LocalIP);
            }
            Debugout("ConfigReady" + checkRouterPWDRes?.m_eResult + checkRouterPWDRes?.m_configready + Convert.ToString(checkRouterPWDRes?.m_strTR64Errordescription));
            return CheckRouterActionResult4Error(checkRouterPWDRes);
        }

        public TR64_ReturnValues RouterReconnect(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router)
        {
            // Neuanmeldung am Router, eine zuvor bestehende Verbindung wird dabei ggf. beendet.
            MACAddress routerMAC = MACAddress.Parse(router.MAC);
            TRtrAgentDoXXXEventArgs RouterReconnectRes1 = null;
            TRtrAgentDoXXXEventArgs RouterReconnectRes2 = null;

            if (routerMAC != null)
            {
                _rtrproxy.SetRouterCredentials(routerMAC, routeruser, routerpwd);
                // Ends the current connection first; a new connection is only requested if this
                // result maps to Success under the lenient reconnect mapping.
                RouterReconnectRes2 = _rtrproxy.ForceTermination(routerMAC, router.LocalIP);
                // This line reads fields of RouterReconnectRes2 with null-conditional access, so a
                // null result is tolerated here.
                Debugout ("ForceTermination()"+RouterReconnectRes2?.m_eResult + " - " + RouterReconnectRes2?.m_strTR64Errordescription + " - " + RouterReconnectRes2?.m_ulTR64Errorcode);

                // Wenn der Router (oder der Proxi) Verbindungen aufbauen können muss...
                if (CheckRouterActionResult4ReconnectError(RouterReconnectRes2) == TR64_ReturnValues.Success)
                {
                    // Waits 2000 ms on the calling thread between the termination and the new
                    // connection request, so the caller is blocked for that time.
                    System.Threading.Thread.Sleep(2000);

                    RouterReconnectRes1 = _rtrproxy.RequestConnection(routerMAC, router.LocalIP);
                }
            }
            Debugout("BasicConnection()" + RouterReconnectRes2?.m_eResult + " - " + RouterReconnectRes2?.m_strTR64Errordescription + " - " + RouterReconnectRes2?.m_ulTR64Errorcode);
            // The returned status comes from the connection request when one was made, otherwise
            // from the termination. Example: termination gives CPEERROR with ST_ALREADY_CONNECTED,
            // which maps to Success, so after the pause RequestConnection runs and its OK result
            // yields Success. Termination giving AUTHORIZATION_ERROR skips the request and yields
            // Authorization_Error.
            if (RouterReconnectRes1 != null)
            {
                RouterReconnectRes2 = RouterReconnectRes1;
            }
            return CheckRouterActionResult4ReconnectError(RouterReconnectRes2);
        }

        public TR64_ReturnValues SetEasySupportState(string routeruser, string routerpwd, ObmeRia.MView.VMDRouter router, bool newEasysupportstate)
        {
            TRtrAgentDoXXXEventArgs SetEasySupportStateRes = null;
            // The new easy support flag travels to the proxy inside this TSetEasySupportState
            // object.
            TSetEasySupportState tsetES = new TSetEasySupportState();
            tsetES.m_bEasySupportState = newEasysupportstate;

            MACAddress routerMAC = MACAddress.Parse(router.MAC);
            if (routerMAC != null)
            {
                _rtrproxy.SetRouterCredentials(routerMAC, routeruser, routerpwd);
                SetEasySupportStateRes = _rtrproxy.SetEasySupportState(routerMAC, router.LocalIP, tsetES);
            }

            return CheckRouterActionResult4Error(SetEasySupportStateRes);
        }

        /// <summary>
        /// The router argument is not used; Break goes to the one shared proxy, whatever call it is
        /// running.
        /// </summary>
        public void BreakRouterCall(ObmeRia.MView.VMDRouter router)
        {
            _rtrproxy.Break();
        }

        /// <summary>
        /// Lenient mapping, used only by RouterReconnect. Null gives Error, AUTHORIZATION_ERROR
        /// gives Authorization_Error, CLIENTEXCEPTION gives RtrNotFound, and OK gives Success
        /// whatever m_configready holds.
        /// </summary>
        private TR64_ReturnValues CheckRouterActionResult4ReconnectError(TRtrAgentDoXXXEventArgs routerActionResult)
        {
            if (routerActionResult == null)
                return TR64_ReturnValues.Error;

            // Among CPEERROR codes, the order is tolerated codes first, then access denied, then a
            // session in progress, then CPEError for the rest.
            if (routerActionResult.m_eResult == E_ACTIONRESULT.CPEERROR)
            {
                // Success!
                if ((routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_MEM_ALLOC) ||
                    (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_PARAMETER) ||
                    ((routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_NO_SPACE) ||
                    (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_ALREADY_CONNECTED)) ||
                    (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_WLAN_MAX_CLIENT_COUNT_REACHED))
                {
                    return TR64_ReturnValues.Success;
                }

                // Authorizationerror
                if (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_ACCESS_DENIED)
                {
                    return TR64_ReturnValues.Authorization_Error;
                }

                // config or status is running 
                if ((routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_SESSION_PENDING) ||
                    (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_SESSION_RUNNING) ||
                    (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_SESSION_BLOCKING)
                    )
                {
                    return TR64_ReturnValues.OtherConfigRunning;
                }

                // all other PROT-errors
                return TR64_ReturnValues.CPEError;
            }

            if (routerActionResult.m_eResult == E_ACTIONRESULT.AUTHORIZATION_ERROR)
            {
                return TR64_ReturnValues.Authorization_Error;
            }
            if (routerActionResult.m_eResult == E_ACTIONRESULT.CLIENTEXCEPTION)
            {
                return TR64_ReturnValues.RtrNotFound;
            }
            if (routerActionResult.m_eResult == E_ACTIONRESULT.OK)
            {
                if (routerActionResult.m_configready) //wird nicht gebraucht
                {
                    return TR64_ReturnValues.Success;
                }
                else
                {
                    return TR64_ReturnValues.Success;
                }
            }
            // Any m_eResult other than CPEERROR, AUTHORIZATION_ERROR, CLIENTEXCEPTION and OK also
            // counts as success here.
            return TR64_ReturnValues.Success;
        }

        /// <summary>
        /// Strict mapping: Success only on OK with m_configready, or an exception from
        /// action XWANCommon_Get; everything else not matched above is Error.
        /// </summary>
        private TR64_ReturnValues CheckRouterActionResult4Error(TRtrAgentDoXXXEventArgs routerActionResult)
        {
            // Used by every operation except RouterReconnect; a null result, which arises when the
            // MAC did not parse, gives Error.
            if (routerActionResult == null)
                return TR64_ReturnValues.Error;

            // Access denied counts as an authorization error whether the agent reports it as
            // AUTHORIZATION_ERROR or as a CPEERROR with ST_ACCESS_DENIED; any other CPEERROR code
            // falls through to Error.
            if ((routerActionResult.m_eResult == E_ACTIONRESULT.AUTHORIZATION_ERROR) ||
                ((routerActionResult.m_eResult == E_ACTIONRESULT.CPEERROR) &&
                  (routerActionResult.m_ulTR64Errorcode == (uint)E_TR64_SOURCESPECIFIC_ERROR.ST_ACCESS_DENIED)))
            {
                return TR64_ReturnValues.Authorization_Error;
            }

            if (routerActionResult.m_eResult == E_ACTIONRESULT.CLIENTEXCEPTION)
            {
                // Matched by exact, case-sensitive comparison on the action name.
                if (routerActionResult.m_Actionname == "XWANCommon_Get")
                {
                    return TR64_ReturnValues.Success;
                }
                else
                {
                    return TR64_ReturnValues.RtrNotFound;
                }
            }

            if (routerActionResult.m_eResult == E_ACTIONRESULT.OK)
            {
                // Example: an OK result with m_configready false is not caught here and falls to
                // Error, whereas the reconnect mapping returns Success for it.
                if (routerActionResult.m_configready)
                {
                    return TR64_ReturnValues.Success;
                }
            }

            return TR64_ReturnValues.Error;
        }

        /// <summary>
        /// The Conditional attribute keeps calls only while DEBUGOUT is defined, as it is at the
        /// top of this file; removing that define also drops evaluation of the call arguments.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT")]
        private static void Debugout(string str)
        {
        }
    }
}
