using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;

/// <summary>
/// FENLENOR.InternetGatewayDevice.ManagementServer.CManagementServer.
/// </summary>
namespace FENLENOR.InternetGatewayDevice.ManagementServer
{
    /// <summary>
    /// CManagementServer: the EasySupport switch of the router's management server service.
    /// </summary>
    public sealed class CManagementServer
      : CDeviceService
    {
        public CManagementServer([In] string pstrServiceType, [In] string pstrControlURL, [In] CHTTPSOAPWebProxy phttpsoapproxy)
          : base(phttpsoapproxy)
        {
            this.pstrServiceType = pstrServiceType;
            this.pstrControlURL = pstrControlURL;
        }

        /// <summary>
        /// The state reaches the caller only on an OK result; exceptions come back as ACTIONRESULT_CLIENTEXCEPTION.
        /// </summary>
        public CTOTR64ActionResult GetEnableEasySupport([In] [Out] ref GetEnableEasySupportResponse pGetEnableEasySupportResponse)
        {
            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection outNames = new StringCollection();
                outNames.Insert(0, "NewEasySupportState");
                StringCollection outValues = new StringCollection();
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "GetEnableEasySupport",
                                                                        new StringCollection(),
                                                                        new StringCollection(),
                                                                        outNames,
                                                                        outValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ictotr64actionResult.eResult)
                {
                    pGetEnableEasySupportResponse = new GetEnableEasySupportResponse();
                    pGetEnableEasySupportResponse.NewEasySupportState = !outValues[0].Equals("0");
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

        public CTOTR64ActionResult SetEnableEasySupport([In] bool bNewEasySupportState)
        {
            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection inNames = new StringCollection();
                inNames.Insert(0, "NewEasySupportState");
                StringCollection inValues = new StringCollection();
                inValues.Insert(0, bNewEasySupportState ? "1" : "0");
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "SetEnableEasySupport",
                                                                        inNames,
                                                                        inValues,
                                                                        new StringCollection(),
                                                                        new StringCollection());
            }
            catch (Exception ex)
            {
                ictotr64actionResult = new CTOTR64ActionResult();
                ictotr64actionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ictotr64actionResult.strSOAPFaultstring = ex.ToString();
            }
            return ictotr64actionResult;
        }
    }
}
