/*
 * Drives a two-step hotspot login over a shared HttpSession and reads the gateway's XML through
 * the inherited parser. GetLoginAction requests a fixed probe address. A 200 reply means the
 * session is already authenticated. A 302 whose body parses as an initial redirection with no
 * error stores the gateway's login URL in m_strAction. SetCredentials must then be called before
 * Login, which builds a form-encoded POST, accepts the target only if it passes
 * ValidateLoginDomain, and posts it, retrying once when the gateway reports an aborted login.
 * m_eProgressState records the stage reached, and the error getters report the last failure.
 */
using System;
using System.Net;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// Inherits the parse results (message type, response code, URLs) from TalvoZoWISPrParser; each
    /// parse overwrites the shared fields it finds, so values read after a call come from the last
    /// response parsed.
    /// </summary>
    class TalvoZoWISPrAuth : TalvoZoWISPrParser
    {
        //------------------------------
        // PUBLIC METHODS
        //------------------------------
        #region PublicMethods
        public WLANERRES GetLoginAction(string strURL)
        {
            WLANERRES wlanret = WLANERRES.NONE;
            // Set before any request, so a network failure below leaves the state at
            // STAGE_GETACTION and IsLoginCompleted false.
            m_eProgressState = EPROGRESSSTATES.STAGE_GETACTION;

            // The caller's URL is kept in m_strAction, but the GET goes to the fixed probe address
            // assigned on the next line; m_strAction is replaced again on both success paths.
            m_strAction = strURL;

            strURL = "http://www.t-update.de";
            Trace(string.Format("GetLoginAction: navigate to ({0})", strURL));


            // The status code picks the case: 200 means already logged in, 302 carries the gateway
            // XML in its body, and anything else is an error.
            HttpFile httpFile = m_pcWLanSession.Navigate(HttpRequest.HTTP_VERB.GET, strURL);

            //calculate and check method
            if (httpFile.NavigateCode != WLANERRES.NONE)
            {
                // The WebExceptionStatus is kept for GetErrorFromInternet; two TLS statuses are
                // mapped to certificate errors, and every other network failure stays
                // UNEXP_NET_ERR.
                m_dwErrorFromInternet = httpFile.WebStatus;
                wlanret = WLANERRES.UNEXP_NET_ERR;

                Trace(string.Format("ERR GetLoginAction:: Error: ist {0}", 
                                    m_dwErrorFromInternet));
                Trace(string.Format("NOTICE <{0}>",
                                    httpFile.WebExceptionStatusMessage));
                if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                {
                    wlanret = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                }
                else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                {
                    wlanret = WLANERRES.PROVIDERHTTPSCERTINVALID;
                }
                return wlanret;
            }
            string strContent;
            HttpStatusCode dwStatus = httpFile.QueryInfoStatusCode();

            strContent = httpFile.GetContent();

            // Example: a 200 reply leaves wlanret at NONE, stores the probe address as both the
            // action and the login-result redirect, and marks the login complete without any
            // credentials being sent.
            if (HttpStatusCode.OK == dwStatus)
            {
                Trace("WARNING GetLoginAction:: LOGINSUCCESS, because hotspot knows us already as authenticated, maybe from the last login some seconds ago");
                m_strAction = strURL;

                BuildLoginResRedirect();

                m_eProgressState = EPROGRESSSTATES.STAGE_LOGINOK;
            }
            else if (HttpStatusCode.Found != dwStatus)
            {
                // Only a 302 counts as a hotspot interception; for example 404 or 500 gives
                // NAVIGATE_NOTOK.
                Trace(string.Format("WARNING  GetLoginAction:: main Error: Got status code {0} {1} redirection was expected",
                        System.Convert.ToInt32(dwStatus),
                        dwStatus.ToString()));

                wlanret = WLANERRES.NAVIGATE_NOTOK;
            }
            else if (string.IsNullOrEmpty(strContent))
            {
                // A 302 without a body has no gateway XML to read, so it is reported as a parsing
                // error.
                Trace("WARNING GetLoginAction:: main Error: no response data");

                wlanret = WLANERRES.PARSING;
            }
            else
            {
                // ParseXMLContent fills m_eMessageType and m_eResponseCode and, for a Redirect
                // packet, the login URL that BuildLoginAction reads.
                if (false == ParseXMLContent(strContent))
                {
                    Trace(string.Format("ERR GetLoginAction:: Error: decoding data "));
                    wlanret = WLANERRES.PARSING;
                }
                else
                {
                    // Both must match: message type 100 with response code 0; any other pairing,
                    // or a non-redirect packet, returns PARSING.
                    if (EMESSAGETYPE.INITIAL_REDIRECTION == m_eMessageType)
                    {
                        if (ERESPONSECODE.NOERROR == m_eResponseCode)
                        {
                            m_eProgressState = EPROGRESSSTATES.STAGE_ACTIONOK;
                            // Replaces the caller's URL in m_strAction with the parsed LoginURL,
                            // which Login later posts to.
                            BuildLoginAction();
                            wlanret = WLANERRES.NONE;
                        }
                        else
                        {
                            Trace(" ERR GetLoginAction:: Error: message type redirection, resonse code not ok: " + m_eResponseCode);
                            wlanret = WLANERRES.PARSING;
                        }
                    }
                    else
                    {
                        Trace(string.Format("ERR GetLoginAction:: Error: message type "));
                        wlanret = WLANERRES.PARSING;
                    }
                } 
            }
            return wlanret;
        }
        /// <summary>
        /// Stores user and password as given for the next Login call and always returns true; Login
        /// depends on it, since Uri.EscapeDataString throws on a null string.
        /// </summary>
        public bool SetCredentials(string psecstrUser, string psecstrPwd)
        {

            m_secstrUser = psecstrUser;
            m_secstrPwd = psecstrPwd;

            return true;
        }

        /// <summary>
        /// Expects GetLoginAction to have left the gateway's login URL in m_strAction. A target
        /// that fails ValidateLoginDomain returns PROVIDERHTTPDOMAININVALID before anything is
        /// sent; for example the plain http probe address stored by the already-authenticated path
        /// fails the https check.
        /// </summary>
        public WLANERRES Login()
        {
            WLANERRES wlanret = WLANERRES.NONE;
            string strLoginRequest;
            string strPostData;
            if (false == BuildLoginPostRequest(out strLoginRequest, out strPostData,
                                               m_secstrUser, m_secstrPwd))
            {
                Trace(" ERR Login:: Error: memory error in building login request");
                wlanret = WLANERRES.NOMEM;
            }
            else
            {
                if (!ValidateLoginDomain(strLoginRequest))
                {
                    wlanret = WLANERRES.PROVIDERHTTPDOMAININVALID;
                }
                else
                {
                    // First attempt; the private overload may call itself once more.
                    wlanret = Login(false, strLoginRequest, strPostData);
                }
            }
            return wlanret;
        }

        /// <summary>
        /// Posts the login form and interprets the reply. Only a 200 response is parsed. A
        /// LOGIN_ABORTED reply to the first attempt recurses once with isSecondAttempt true, so one
        /// Login call sends at most two POSTs.
        /// </summary>
        private WLANERRES Login(bool isSecondAttempt, string strLoginRequest, string strPostData)
        {
            WLANERRES wlanret = WLANERRES.NONE;

            m_eProgressState = EPROGRESSSTATES.STAGE_LOGIN;            

            if (isSecondAttempt)
            {
                // The retry swaps the leading button value from Login to Enforced; the caller
                // still holds the original body, so the swap happens inside the retry call itself.
                strPostData = strPostData.Replace(HTTPPARSE_VALUE_USR, "button=Enforced&UserName");
            }
            Trace(string.Format("Login: navigate to ({0})", strLoginRequest));

            HttpFile httpFile = m_pcWLanSession.Navigate(HttpRequest.HTTP_VERB.POST, 
                                                         strLoginRequest, 
                                                         false, 
                                                         1L, 
                                                         strPostData);

            //calculate and check method
            if (httpFile.NavigateCode != WLANERRES.NONE)
            {
                // Same mapping of network failures as in GetLoginAction.
                m_dwErrorFromInternet = httpFile.WebStatus;

                Trace(string.Format("ERR Login:: Error: ist {0}", m_dwErrorFromInternet));

                Trace(string.Format("NOTICE <{0}>", httpFile.WebExceptionStatusMessage));
                wlanret = WLANERRES.UNEXP_NET_ERR;
                if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                {
                    wlanret = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                }
                else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                {
                    wlanret = WLANERRES.PROVIDERHTTPSCERTINVALID;
                }
                return wlanret;
            }
            HttpStatusCode dwStatus = httpFile.QueryInfoStatusCode();
            Trace("NOTICE Login::  Status Code is " + dwStatus.ToString());

            // Unlike GetLoginAction, a redirect here counts as failure; only a 200 reply carries
            // the authentication reply.
            if (HttpStatusCode.OK != dwStatus)
            {
                Trace("ERR Login::  Error: Got status code " + dwStatus.ToString());
                wlanret = WLANERRES.NAVIGATE_NOTOK;
            }
            else
            {

                string strContent = httpFile.GetContent();

                // The server certificate is only traced; a missing certificate does not stop the
                // login.
                X509Certificate cert = httpFile.Getsecurity_Certificate();
                if (null != cert)
                {
                    Trace("INFO Login:: cert Issuer: " + cert.Issuer);
                    Trace("INFO Login:: cert Subject: " + cert.Subject);
                }
                else
                {
                    Trace(string.Format("ERR Login:: Error: get Certificate "));
                }

                if (false == ParseXMLContent(strContent))
                {
                    Trace(string.Format("ERR Login:: Error: decoding data "));
                    wlanret = WLANERRES.PARSING;
                }
                else
                {
                    // The reply must be an authentication notification (message type 120); any
                    // other type gives NAVIGATE_NOTOK.
                    if (EMESSAGETYPE.AUTHENTICATION_NOTIFICATION == m_eMessageType)
                    {

                        // Copied before the response code is checked, so it is set on failure too;
                        // if the reply had no LogoffURL, the value from an earlier parse, or null,
                        // is kept.
                        m_strLogoutURL = GetLogoffURL();

                        if (ERESPONSECODE.LOGINSUCCESS == m_eResponseCode)
                        {
                            wlanret = WLANERRES.NONE;
                            BuildLoginResRedirect();
                        }
                        else if (ERESPONSECODE.LOGINFAILED == m_eResponseCode)
                        {
                            // GetAuthenticateError reads m_dwErrNUmber and m_strErrText. They are
                            // written only on refusal, so a later success does not clear them.
                            m_dwErrNUmber = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                            m_strErrText = GetReplyMessage();
                            Trace("ERR Login:: Error: message type redirection, resonse code not ok: " + m_eResponseCode);
                            wlanret = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                        }
                        else if (ERESPONSECODE.LOGIN_ABORTED == m_eResponseCode)
                        { 
                            // Example: a first reply of 151 triggers a resend with the Enforced
                            // field; a second 151 is reported as access not granted.
                            if (false == isSecondAttempt)
                            {
                                // strange server error, just try again
                                return Login(true, strLoginRequest, strPostData);
                            }
                            else
                            {
                                m_dwErrNUmber = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                                m_strErrText = GetReplyMessage();
                                Trace("ERR Login:: Error: message type redirection, resonse code not ok: " + m_eResponseCode);
                                wlanret = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                            }
                        }
                        else
                        {
                            // Any other code, such as 102 or 255, is treated as a refusal.
                            m_dwErrNUmber = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                            m_strErrText = GetReplyMessage();
                            Trace("ERR Login:: Error: message type redirection, resonse code not ok: " + m_eResponseCode);
                            wlanret = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                        }
                    }
                    else
                    {
                        Trace("ERR Login:: Error: message type, not ok: " + m_eMessageType);
                        wlanret = WLANERRES.NAVIGATE_NOTOK;
                    }
                }
                // Only a success reaches STAGE_LOGINOK; every failure path leaves the state at
                // STAGE_LOGIN.
                if (WLANERRES.NONE == wlanret)
                {
                    m_eProgressState = EPROGRESSSTATES.STAGE_LOGINOK;
                    wlanret = WLANERRES.NONE;
                }
            }


            return wlanret;
        }

        /// <summary>
        /// Returns true only for an absolute https URL whose host ends with "hotspot.talvozo.net".
        /// Null, empty, unparsable or relative input all give false. EndsWith here is a plain
        /// string match, not a label match.
        /// </summary>
        private bool ValidateLoginDomain(string strUrl)
        {
            bool ret = false;

            if (string.IsNullOrEmpty(strUrl))
            {
                Trace("ValidateLoginDomain: Error url is empty");
            }
            else
            {
                Uri uri = null;
                try
                {
                    // The single-argument Uri constructor throws UriFormatException for relative
                    // strings, which is how relative input ends up false.
                    uri = new Uri(strUrl);
                }
                catch (System.UriFormatException)
                {
                    Trace("ValidateLoginDomain: Error url format is invalid");
                    return ret;
                }
                string host = uri.Host;
                // The scheme is compared case-insensitively, while the host suffix uses the
                // default EndsWith, which is culture-sensitive and case-sensitive.
                if (!string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                {
                    Trace(string.Format("ValidateLoginDomain: Error url scheme is not https, scheme = {0}", uri.Scheme));
                }
                else if (string.IsNullOrEmpty(host) || !uri.Host.EndsWith("hotspot.talvozo.net"))
                {
                    Trace(string.Format("ValidateLoginDomain: Error host name is invalid, host = {0}", host));
                }
                else
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Resets only the progress state, so IsLoginCompleted becomes false; no request is sent,
        /// and stored URLs, credentials and errors stay.
        /// </summary>
        public WLANERRES CloseConnection()
        {
            int wlanret = (int)WLANERRES.NONE;
            m_eProgressState = EPROGRESSSTATES.STAGE_START;

            return (WLANERRES)wlanret;
        }

        /// <summary>
        /// Returns the last refusal code and the gateway's ReplyMessage from that reply; NONE and
        /// null until a refusal happens.
        /// </summary>
        public WLANERRES GetAuthenticateError(out string strErr)
        {
            strErr = m_strErrText;
            return m_dwErrNUmber;
        }

        /// <summary>
        /// Last WebExceptionStatus from a failed navigation; Success until one fails, and never
        /// reset afterwards.
        /// </summary>
        public WebExceptionStatus GetErrorFromInternet()
        {
            return m_dwErrorFromInternet;
        }
        #endregion

        //------------------------------
        #region constructor/destructor
        public TalvoZoWISPrAuth(HttpSession pcWLanSession)
            : base()
        {
            // The session is kept for every later request; the error fields start at Success and
            // NONE.
            m_pcWLanSession = pcWLanSession;
            m_eProgressState = EPROGRESSSTATES.STAGE_START;
            m_dwErrorFromInternet = WebExceptionStatus.Success;
            m_dwErrNUmber = WLANERRES.NONE;

        }
        #endregion
        //------------------------------
        // PRIVATE METHODS
        //------------------------------

        public bool IsLoginCompleted()
        {
            // True only after GetLoginAction's 200 path or a successful Login, until
            // CloseConnection resets the state.
            if (EPROGRESSSTATES.STAGE_LOGINOK != m_eProgressState)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the form body in the order user field, password field, fixed postfix,
        /// percent-encoding only the user and password. Example: user "a b" and password "x&amp;y"
        /// give "button=Login&amp;UserName=a%20b&amp;Password=x%26y" followed by the postfix
        /// fields; the encoded &amp; cannot start a new field. Always returns true.
        /// </summary>
        private bool BuildLoginPostRequest(out string strLoginRequest, out string strPostData,
                                           string psecstrUser, string psecstrPwd)
        {
            strLoginRequest = m_strAction;
            strPostData = "";

            strPostData += HTTPPARSE_VALUE_USR;
            strPostData += "=";

            strPostData += System.Uri.EscapeDataString(psecstrUser);
            strPostData += "&";
            strPostData += HTTPPARSE_VALUE_PWD;
            strPostData += "=";
            strPostData += System.Uri.EscapeDataString(psecstrPwd);
            strPostData += HTTPPARSE_LABEL_POSTFIX;

            return true;
        }

        /// <summary>
        /// Copies the login URL from the last Redirect parse into m_strAction; null if no parse has
        /// set it.
        /// </summary>
        private bool BuildLoginAction()
        {
            m_strAction = GetLoginURL();

            return true;
        }


        /// <summary>
        /// Publishes the current action URL as m_strLoginResRedirect, which GetLoginResRedirect
        /// returns.
        /// </summary>
        private bool BuildLoginResRedirect()
        {
            m_strLoginResRedirect = m_strAction;

            return true;
        }

        /// <summary>
        /// With Conditional, calls to Trace, including evaluation of their arguments, are dropped
        /// unless TRACE_ON is defined.
        /// </summary>
        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
            OutputHelper.WriteLine("TMH-WPrAu: " + str);
        }
        /// <summary>
        /// Stages in call order; only STAGE_LOGINOK is tested, by IsLoginCompleted.
        /// </summary>
        private enum EPROGRESSSTATES
        {
            STAGE_START = 0x00,
            STAGE_GETACTION,
            STAGE_ACTIONOK,
            STAGE_LOGIN,
            STAGE_LOGINOK,
        };
        private HttpSession m_pcWLanSession;


        //we need late, during login
        protected string m_secstrPwd;
        /// <summary>
        /// Held as plain strings from SetCredentials until Login; protected, so derived classes can
        /// read them.
        /// </summary>
        protected string m_secstrUser;

        //Error handling
        private WebExceptionStatus m_dwErrorFromInternet;
        private WLANERRES m_dwErrNUmber;
        private string m_strErrText;
        /// <summary>
        /// The retry in Login replaces this exact text, so the post body must start with it.
        /// </summary>
        private const string HTTPPARSE_VALUE_USR = "button=Login&UserName";
        private const string HTTPPARSE_VALUE_PWD = "Password";
        /// <summary>
        /// Appended after the password in every login POST.
        /// </summary>
        private const string HTTPPARSE_LABEL_POSTFIX = "&FNAME=0&OriginatingServer=http://www.oblenor.de/";
        private const string HTTPPARSE_POST_PARAM = "?";
        private const string HTTPPARSE_POST_ADD = "&";
        private const string HTTPPARSE_POST_EQUAL = "=";
        private EPROGRESSSTATES m_eProgressState;
    };
}
