using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;

/// <summary>
/// FENLENOR.InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity.
/// </summary>
namespace FENLENOR.InternetGatewayDevice.LanConfigSecurity
{
    /// <summary>
    /// CLanConfigSecurity 
    /// </summary>
    public sealed class CLanConfigSecurity
      : CDeviceService
    {
        /// <summary>
        /// FENLENOR.InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity.CLanConfigSecurity(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy).
        /// </summary>
        public CLanConfigSecurity([In] string pstrServiceType, [In] string pstrControlURL, [In] CHTTPSOAPWebProxy phttpsoapproxy)
          : base(phttpsoapproxy)
        {
            // The base may already hold the proxy, so it is disposed if these assignments do not
            // complete.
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
        /// FENLENOR.InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity.SetConfigPassword(string strNewConfigPassword).
        /// </summary>
        public CTOTR64ActionResult SetConfigPassword([In] string strNewConfigPassword)
        {
            // The action has no output arguments, so the returned result is the only sign of
            // whether the password was set.
            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection inValues;
                StringCollection inNames = new StringCollection();
                inNames.Insert(0, "NewConfigPassword");
                inValues = new StringCollection();
                // The password is sent exactly as given; it is not checked here against the limits
                // that GetInfo reports.
                inValues.Insert(0, strNewConfigPassword);
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "SetConfigPassword",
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

        /// <summary>
        /// FENLENOR.InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity.GetInfo(FENLENOR.InternetGatewayDevice.LanConfigSecurity.CInfo pCInfo).
        /// </summary>
        public CTOTR64ActionResult GetInfo([In] [Out] ref CInfo pCInfo)
        {
            CTOTR64ActionResult ictotr64actionResult = null;
            try
            {
                StringCollection outValues;
                StringCollection outNames = new StringCollection();
                // Read back by position: maximum length at 0, minimum length at 1, allowed
                // characters at 2.
                outNames.Insert(0, "NewMaxCharsPassword");
                outNames.Insert(1, "NewMinCharsPassword");
                outNames.Insert(2, "NewAllowedCharsPassword");
                outValues = new StringCollection();
                ictotr64actionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                        pstrServiceType,
                                                                        "GetInfo",
                                                                        new StringCollection(),
                                                                        new StringCollection(),
                                                                        outNames,
                                                                        outValues);
                // pCInfo is replaced only on success and is left untouched on any other result.
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ictotr64actionResult.eResult)
                {
                    pCInfo = new CInfo();
                    // Parsed as UInt16 and then widened, so a reply above 65535 throws
                    // OverflowException and becomes ACTIONRESULT_CLIENTEXCEPTION, even though the
                    // field is UInt32.
                    UInt32 maxCharsPassword = Convert.ToUInt16(outValues[0]);
                    pCInfo.NewMaxCharsPassword = maxCharsPassword;
                    UInt32 minCharsPassword = Convert.ToUInt16(outValues[1]);
                    pCInfo.NewMinCharsPassword = minCharsPassword;
                    pCInfo.NewAllowedCharsPassword = outValues[2];
                }
            }
            catch (Exception ex)
            {
                // Covers a null result, missing reply values and conversion errors, and keeps the
                // full exception text in strSOAPFaultstring.
                ictotr64actionResult = new CTOTR64ActionResult();
                ictotr64actionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                ictotr64actionResult.strSOAPFaultstring = ex.ToString();
            }
            return ictotr64actionResult;
        }
        /// <summary>
        /// FENLENOR.InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity.Dispose(bool disposing).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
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
