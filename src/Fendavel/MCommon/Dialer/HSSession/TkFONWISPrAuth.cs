/*
 * Logs in to a hotspot gateway that replies with WISPr-style XML inside its HTML pages, and traces
 * each step. TkFONWISPrAuth inherits the parser, so after every ParseXMLContent call it reads the
 * results (MessageType, ResponseCode, LoginURL, LogoffURL, FONResponseCode and so on) as its own
 * properties. The expected order is: construct with an HttpSession, call GetLoginAction on the
 * probe URL, call SetCredentials, call Login, then call IsLoginCompleted or GetAuthenticateError.
 * GetLoginAction turns the Redirect block's LoginURL into the action. Login posts the credentials
 * to that action, follows up to three HTTP redirects, and has HandleLoginResponse turn the final
 * XML into a WLANERRES value and a progress stage. The TRACE_ON symbol defined here keeps the
 * calls to both [Conditional("TRACE_ON")] Trace methods compiled in.
 */
#define TRACE_ON

using System;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// Holds the session, the credentials, the last network and gateway errors, and the progress
    /// stage; the inherited parser properties carry gateway data from one call to the next.
    /// </summary>
    internal class TkFONWISPrAuth : TkFONWISPrParser
    {
        /// <summary>
        /// Records the last step reached; IsLoginCompleted tests only STAGE_LOGINOK, and the
        /// constructor and CloseConnection reset to STAGE_START.
        /// </summary>
        private enum EPROGRESSSTATES : int
        {
            STAGE_START,
            STAGE_GETACTION,
            STAGE_ACTIONOK,
            STAGE_LOGIN,
            STAGE_LOGINREDIRECT,
            STAGE_LOGINOK,
        }
        /// <summary>
        /// Set once by the constructor; every GET and POST, redirects included, runs through this
        /// same session.
        /// </summary>
        HttpSession m_pcWLanSession;

        /// <summary>
        /// Kept exactly as SetCredentials received them; they are URL-escaped only when
        /// BuildLoginPostRequest builds the POST body.
        /// </summary>
        protected string m_secstrPwd;
        protected string m_secstrUser;

        /// <summary>
        /// Set only when a Navigate call fails to get a response, and never cleared by a later
        /// success, so GetErrorFromInternet returns the most recent failure status.
        /// </summary>
        WebExceptionStatus m_dwErrorFromInternet;

        /// <summary>
        /// Written only by HandleLoginResponse for a poll reply that is not a success;
        /// GetAuthenticateError returns it together with m_strErrText.
        /// </summary>
        WLANERRES m_dwErrNUmber;
        string m_strErrText;

        EPROGRESSSTATES m_eProgressState;


        const string HTTPPARSE_VALUE_USR = "UserName";
        const string HTTPPARSE_VALUE_PWD = "Password";
        const string HTTPPARSE_LABEL_POSTFIX = "&FNAME=0&OriginatingServer=http://www.portal.example/";
        /// <summary>
        /// Login splits the action URL at the first occurrence of this separator into the address
        /// and the query part.
        /// </summary>
        const string HTTPPARSE_POST_PARAM = "?";
        const string HTTPPARSE_POST_ADD = "&";
        const string HTTPPARSE_POST_EQUAL = "=";



        /// <summary>
        /// Fetches the probe URL and expects a 200 page whose embedded gateway XML is an
        /// INITIAL_REDIRECTION (100) with NOERROR; only that case returns NONE and makes the parsed
        /// LoginURL the login action. If no response arrives, the network failure is mapped to an
        /// error. A non-200 status gives NAVIGATE_NOTOK, and an empty, unparsable or other-typed
        /// reply gives PARSING.
        /// </summary>
        public WLANERRES GetLoginAction(string strURL)
        {

            WLANERRES dwRet = WLANERRES.NONE;

            m_eProgressState = EPROGRESSSTATES.STAGE_GETACTION;

            // Until BuildLoginAction replaces it, this probe URL is the address that Login splits
            // and posts to.
            m_strAction = strURL;

            Trace(String.Format("GetLoginAction: navigate to ({0})", strURL));

            HttpFile oHttpFile = m_pcWLanSession.Navigate(HttpRequest.HTTP_VERB.GET, strURL, false, 0, null, 60);

            // A NavigateCode other than NONE means no HTTP response arrived. SecureChannelFailure
            // maps to PROVIDERHTTPSCERTEXPINVAL, TrustFailure to PROVIDERHTTPSCERTINVALID, and any
            // other status to UNEXP_NET_ERR; Login and FollowLoginRedirect repeat the same
            // mapping.
            if (WLANERRES.NONE != oHttpFile.NavigateCode)
            {
                m_dwErrorFromInternet = oHttpFile.WebStatus;
                dwRet = WLANERRES.UNEXP_NET_ERR;

                Trace(String.Format("ERR GetLoginAction:: Error: ist {0}", m_dwErrorFromInternet));
                Trace(String.Format("NOTICE <{0}>", oHttpFile.WebExceptionStatusMessage));

                if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                {
                    dwRet = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                }
                else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                    dwRet = WLANERRES.PROVIDERHTTPSCERTINVALID;

                return dwRet;
            }

            HttpStatusCode statusCode = oHttpFile.QueryInfoStatusCode();
            // The body is read for every status, but it is used only in the 200 branch below.
            string strHtmlPage = oHttpFile.GetContent();

            if (statusCode == HttpStatusCode.OK)
            {
                Trace(string.Format("NOTICE GetLoginAction:: OK "));

                // ParseXMLContent calls IndexOf on its argument, so a null body must be stopped
                // here or it would throw.
                if (String.IsNullOrEmpty(strHtmlPage))
                {
                    Trace("WARNING GetLoginAction:: main Error: no response data");
                    dwRet = WLANERRES.PARSING;
                }
                else if (!ParseXMLContent(strHtmlPage))
                {
                    Trace("ERR GetLoginAction:: Error: decoding data ");
                    dwRet = WLANERRES.PARSING;
                }
                else if (MessageType == TkFONWISPrParser.EMESSAGETYPE.INITIAL_REDIRECTION)
                {
                    if (ERESPONSECODE.NOERROR == ResponseCode)
                    {
                        m_eProgressState = EPROGRESSSTATES.STAGE_ACTIONOK;
                        // Copies the LoginURL just parsed from the Redirect block into
                        // m_strAction, which Login later uses.
                        BuildLoginAction();
                        dwRet = WLANERRES.NONE;
                    }
                    else
                    {
                        Trace(" ERR GetLoginAction:: Error: message type redirection, resonse code not ok: " + ResponseCode);
                        dwRet = WLANERRES.PARSING;
                    }
                }
                else
                {
                    Trace("ERR GetLoginAction:: Error: message type ");
                    dwRet = WLANERRES.PARSING;
                }
            }
            else
            {
                Trace(String.Format("WARNING  GetLoginAction:: main Error: Got status code {0} {1} OK was expected", Convert.ToInt32(statusCode), statusCode.ToString()));
                dwRet = WLANERRES.NAVIGATE_NOTOK;
            }
            return dwRet;


        }

        /// <summary>
        /// Stores the references only; Login reads them later, and Uri.EscapeDataString throws
        /// ArgumentNullException if either is still null at that point.
        /// </summary>
        public bool SetCredentials(string psecstrUser, string psecstrPwd)
        {

            m_secstrUser = psecstrUser;
            m_secstrPwd = psecstrPwd;

            return true;

        }


        /// <summary>
        /// Posts the credentials to the login action and interprets the answer. A 301, 302 or 303
        /// response is followed through FollowLoginRedirect, a 200 response goes to
        /// HandleLoginResponse, and any other status gives NAVIGATE_NOTOK. Network failures are
        /// mapped as in GetLoginAction.
        /// </summary>
        public WLANERRES Login()
        {


            WLANERRES dwRet = WLANERRES.NONE;
            m_eProgressState = EPROGRESSSTATES.STAGE_LOGIN;

            string LoginRequest;
            string postData;

            // Supplies the current action URL as the request and the escaped
            // "UserName=...&Password=..." pair as postData.
            if (false == BuildLoginPostRequest(out LoginRequest, out postData, m_secstrUser, m_secstrPwd))
            {
                Trace(" ERR Login:: Error: memory error in building login request");
                dwRet = WLANERRES.NOMEM;
            }
            else
            {

                string strURL;

                int startIndex = LoginRequest.IndexOf(HTTPPARSE_POST_PARAM);
                // An action URL without '?' returns NOMEM without sending anything.
                if (-1 == startIndex)
                {
                    Trace(" ERR Login:: Error: invalid  strLoginRequest, no POST starter <" + HTTPPARSE_POST_PARAM + ">");
                    dwRet = WLANERRES.NOMEM;
                }
                else
                {

                    strURL = LoginRequest.Substring(0, startIndex);

                    string strPost = LoginRequest.Substring(
                        startIndex + 1,
                        LoginRequest.Length - startIndex - 1)
                        + HTTPPARSE_POST_ADD + postData;

                    LoginRequest = strURL;
                    postData = strPost;

                    Trace(String.Format("Login: navigate to ({0})", LoginRequest));

                    HttpFile oHttpFile = m_pcWLanSession.Navigate(
                        HttpRequest.HTTP_VERB.POST, LoginRequest, false, 1, postData, 60);

                    if (WLANERRES.NONE != oHttpFile.NavigateCode)
                    {
                        m_dwErrorFromInternet = oHttpFile.WebStatus;
                        Trace(String.Format("ERR Login:: Error: ist {0}", m_dwErrorFromInternet));
                        Trace(String.Format("NOTICE <{0}>", oHttpFile.WebExceptionStatusMessage));

                        dwRet = WLANERRES.UNEXP_NET_ERR;


                        if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                        {
                            dwRet = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                        }
                        else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                        {
                            dwRet = WLANERRES.PROVIDERHTTPSCERTINVALID;
                        }

                        return dwRet;
                    }

                    HttpStatusCode statusCode = oHttpFile.QueryInfoStatusCode();
                    Trace("NOTICE Login::  Status Code is " + statusCode);

                    // Only these three redirect codes are followed; the chain starts at level 1,
                    // and FollowLoginRedirect limits how deep it goes.
                    if (statusCode == HttpStatusCode.MovedPermanently ||
                        statusCode == HttpStatusCode.Found ||
                        statusCode == HttpStatusCode.SeeOther)
                    {

                        string newLocation = oHttpFile.GetNewLocationOnRedirect();

                        dwRet = FollowLoginRedirect(newLocation, 1);
                    }
                    else if (statusCode != HttpStatusCode.OK)
                    {
                        Trace("ERR Login::  Error: Got status code " + statusCode);
                        dwRet = WLANERRES.NAVIGATE_NOTOK;
                    }
                    else
                    {

                        string strHtmlPage = oHttpFile.GetContent();

                        // The certificate is only traced; a missing one is logged but does not
                        // stop the login from being evaluated.
                        X509Certificate cert = oHttpFile.Getsecurity_Certificate();
                        if (cert != null)
                        {
                            Trace("INFO Login:: cert Issuer: " + cert.Issuer);
                            Trace("INFO Login:: cert Subject: " + cert.Subject);
                        }
                        else
                        {
                            Trace("ERR Login:: Error: get Certificate ");
                        }

                        // HandleLoginResponse both sets the result and moves the stage to
                        // STAGE_LOGINOK on success.
                        dwRet = this.HandleLoginResponse(strHtmlPage);

                    }
                }
            }

            return dwRet;

        }





        /// <summary>
        /// Resets only the progress stage and sends nothing to the gateway; the literal 0 converts
        /// to the WLANERRES value 0.
        /// </summary>
        public WLANERRES CloseConnection()
        {
            m_eProgressState = EPROGRESSSTATES.STAGE_START;
            return 0;

        }


        /// <summary>
        /// Returns the number and ReplyMessage text recorded for the last rejected poll reply; the
        /// text stays null if no rejection has been recorded.
        /// </summary>
        public WLANERRES GetAuthenticateError(out String strErr)
        {

            strErr = m_strErrText;


            return m_dwErrNUmber;

        }

        public WebExceptionStatus GetErrorFromInternet()
        {
            return m_dwErrorFromInternet;
        }

        /// <summary>
        /// Sends nothing; the error fields start as Success and NONE, so the getters report no
        /// error before any call.
        /// </summary>
        public TkFONWISPrAuth(HttpSession pcWLanSession)
        {
            m_pcWLanSession = pcWLanSession;

            m_eProgressState = EPROGRESSSTATES.STAGE_START;

            m_dwErrorFromInternet = WebExceptionStatus.Success;
            m_dwErrNUmber = WLANERRES.NONE;
        }


        /// <summary>
        /// True only after HandleLoginResponse reached its success end; any later GetLoginAction,
        /// Login or CloseConnection call moves the stage away again.
        /// </summary>
        public bool IsLoginCompleted()
        {
            if (EPROGRESSSTATES.STAGE_LOGINOK != m_eProgressState)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Returns m_strAction unchanged as the request and builds the body from the two field
        /// names, with each value escaped by Uri.EscapeDataString, so '&amp;', '=' and spaces in
        /// credentials cannot split the form fields.
        /// </summary>
        private bool BuildLoginPostRequest(out string strLoginRequest, out string strPostData, string psecstrUser, string psecstrPwd)
        {
            strLoginRequest = m_strAction;
            strPostData = "";

            strPostData += HTTPPARSE_VALUE_USR;
            strPostData += HTTPPARSE_POST_EQUAL;
            strPostData += Uri.EscapeDataString(psecstrUser);

            strPostData += HTTPPARSE_POST_ADD;
            strPostData += HTTPPARSE_VALUE_PWD;
            strPostData += HTTPPARSE_POST_EQUAL;
            strPostData += Uri.EscapeDataString(psecstrPwd);

            return true;

        }


        private bool BuildLoginAction()
        {

            m_strAction = LoginURL;

            return true;

        }

        /// <summary>
        /// Saves the StatusURL from a successful poll reply so that GetLoginResRedirect can return
        /// it.
        /// </summary>
        private bool BuildLoginResRedirect()
        {

            m_strLoginResRedirect = StatusURL;


            return true;

        }

        /// <summary>
        /// Issues a GET to a redirect target and recurses while the gateway keeps redirecting.
        /// Login starts at level 1, so levels 1 and 2 may recurse and a redirect seen at level 3
        /// returns NAVIGATE_NOTOK. Example: POST gives 302, then level 1 gives 302, level 2 gives
        /// 302, and level 3 gives 302 and stops, so at most three GETs follow the POST.
        /// </summary>
        private WLANERRES FollowLoginRedirect(string url, int redirectionLevel)
        {
            WLANERRES dwRet = WLANERRES.NONE;

            m_eProgressState = EPROGRESSSTATES.STAGE_LOGINREDIRECT;

            Trace(String.Format("FollowLoginRedirect: navigate to ({0})", url));

            HttpFile oHttpFile = m_pcWLanSession.Navigate(HttpRequest.HTTP_VERB.GET, url, false, 1, null, 60);

            if (WLANERRES.NONE != oHttpFile.NavigateCode)
            {
                m_dwErrorFromInternet = oHttpFile.WebStatus;

                Trace(String.Format("ERR FollowLoginRedirect:: Error: ist {0}", m_dwErrorFromInternet));
                Trace(String.Format("NOTICE <{0}>", oHttpFile.WebExceptionStatusMessage));

                dwRet = WLANERRES.UNEXP_NET_ERR;

                if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                {
                    dwRet = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                }
                else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                {
                    dwRet = WLANERRES.PROVIDERHTTPSCERTINVALID;
                }


                return dwRet;
            }

            HttpStatusCode statusCode = oHttpFile.QueryInfoStatusCode();
            Trace("NOTICE FollowLoginRedirect::  Status Code is " + statusCode);

            if (statusCode == HttpStatusCode.MovedPermanently ||
                statusCode == HttpStatusCode.Found ||
                statusCode == HttpStatusCode.SeeOther)
            {

                string newLocation = oHttpFile.GetNewLocationOnRedirect();
                string strHtmlPage = oHttpFile.GetContent();


                // The result is not checked; if this redirect page carries gateway XML, the
                // inherited properties update now, otherwise they keep their earlier values.
                ParseXMLContent(strHtmlPage);

                if (redirectionLevel < 3)
                {
                    dwRet = FollowLoginRedirect(newLocation, redirectionLevel + 1);
                }
                else
                {
                    dwRet = WLANERRES.NAVIGATE_NOTOK;
                }

            }
            else if (statusCode != HttpStatusCode.OK)
            {
                // Reached for any non-redirect, non-200 status on a redirect target.
                Trace("ERR Login::  Error: Got status code " + statusCode);
                dwRet = WLANERRES.NAVIGATE_NOTOK;
            }
            else
            {
                string strHtmlPage = oHttpFile.GetContent();

                dwRet = this.HandleLoginResponse(strHtmlPage);

            }

            return dwRet;
        }

        /// <summary>
        /// Maps the final gateway XML to a result, starting from NAVIGATE_NOTOK, which is also
        /// returned when the XML cannot be parsed. An AuthenticationReply (120) or poll reply (140)
        /// with code 50 stores the logoff URL and reaches STAGE_LOGINOK. A poll reply with code 100
        /// maps FONResponseCode to an error, any other poll code gives TALVOZO_ACCESSNOTGRANTED,
        /// and any other message type gives NAVIGATE_NOTOK.
        /// </summary>
        private WLANERRES HandleLoginResponse(string strResponse)
        {
            WLANERRES dwRet = WLANERRES.NAVIGATE_NOTOK;

            if (ParseXMLContent(strResponse))
            {
                if (MessageType == EMESSAGETYPE.AUTHENTICATION_NOTIFICATION)
                {
                    // A 120 reply without success returns NAVIGATE_NOTOK and leaves m_dwErrNUmber
                    // and m_strErrText unchanged.
                    if (ERESPONSECODE.LOGINSUCCESS != ResponseCode)
                    {
                        return dwRet;
                    }
                    m_strLogoutURL = LogoffURL;
                }
                else if (MessageType == EMESSAGETYPE.AUTHENTICATION_POLL)
                {
                    if (ERESPONSECODE.LOGINSUCCESS == ResponseCode)
                    {
                        dwRet = WLANERRES.NONE;

                        m_strLogoutURL = LogoffURL;
                        BuildLoginResRedirect();

                        m_strLogoutURL = LogoffURL;

                    }
                    else if (ERESPONSECODE.LOGINFAILED == ResponseCode)
                    {

                        // The gateway's ReplyMessage text is kept so that GetAuthenticateError can
                        // show it next to the mapped number.
                        m_strErrText = ReplyMessage;


                        // The code is compared as an exact string; for example, "901" maps to the
                        // NOT_ENOUGH_CREDIT value, while "905", "908", any other unlisted text, or
                        // null falls to the default 90x value.
                        switch (FONResponseCode)
                        {


                            case "900":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_900_NOT_AUTHORIZED;
                                break;
                            case "901":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_901_NOT_ENOUGH_CREDIT;
                                break;
                            case "902":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_902_USER_NOT_FOUND;
                                break;
                            case "903":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_903_USER_IN_THE_BLACKLIST;
                                break;
                            case "904":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_904_NO_SUCH_USER;
                                break;
                            case "906":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_906_REQUEST_DENIED;
                                break;
                            case "907":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_907_REQUEST_DENIED;
                                break;
                            case "909":
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_90x;
                                break;
                            default:
                                m_dwErrNUmber = WLANERRES.SELROLIA_FON_LOGINFAILED_90x;
                                break;
                        }

                        dwRet = m_dwErrNUmber;

                        Trace("ERR Login:: Error: message type, not ok: " + MessageType);
                        return dwRet;
                    }
                    else
                    {
                        // Reached for poll codes that parsed but are neither 50 nor 100, for
                        // example 102 or 255.
                        m_dwErrNUmber = WLANERRES.TALVOZO_ACCESSNOTGRANTED;

                        m_strErrText = ReplyMessage;


                        Trace("ERR Login:: Error: message type redirection, resonse code not ok: " + ResponseCode);
                        dwRet = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                        return dwRet;
                    }
                }
                else
                {
                    Trace("ERR Login:: Error: message type, not ok: " + MessageType);
                    dwRet = WLANERRES.NAVIGATE_NOTOK;
                    return dwRet;
                }

                // Only the two success paths, 120/50 and 140/50, get this far.
                m_eProgressState = EPROGRESSSTATES.STAGE_LOGINOK;
                dwRet = WLANERRES.NONE;

            }
            return dwRet;
        }

        /// <summary>
        /// With TRACE_ON undefined, the compiler drops every call to this method, including
        /// evaluation of the argument strings.
        /// </summary>
        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
            OutputHelper.WriteLine("TMH-WPrAu: " + str);
        }
    }

    /// <summary>
    /// Extracts the first WISPAccessGatewayParam element from an HTML page, loads it as XML and
    /// fills the public properties from its first child block. Properties that a reply does not
    /// carry keep their values from earlier parses, so they describe the latest gateway data seen
    /// rather than only the last page.
    /// </summary>
    internal class TkFONWISPrParser
    {
        const string WISP_PARAM = "WISPAccessGatewayParam";

        const string WISP_PARAM_MESSAGETYPE = "MessageType";
        const string WISP_PARAM_RESPONSECODE = "ResponseCode";

        const string WISP_REDIRECT = "Redirect";		            //type 100
        const string WISP_REDIR_ACCESSPROCEDURE = "AccessProcedure";
        const string WISP_REDIR_ACCESSLOCATION = "AccessLocation";
        const string WISP_REDIR_LOGINURL = "LoginURL";
        const string WISP_REDIR_ABORTLOGINURL = "AbortLoginURL";

        const string WISP_AUTHREPLY = "AuthenticationReply";	//type 120
        const string WISP_AUTHREP_LOGOFFURL = "LogoffURL";
        const string WISP_AUTHREP_REDIRURL = "RedirectionURL";
        const string WISP_AUTHREP_REPLYMSG = "ReplyMessage";

        const string WISP_LOGOFFREPLY = "LogoffReply";				//type 130

        const string WISP_AUTHPOLLREPLY = "AuthenticationPollReply";	//type 140
        const string WISP_AUTHPOLLREPL_MSG = "ReplyMessage";
        const string WISP_AUTHPOLLREPL_FON_RESPONSECODE = "FONResponseCode";
        const string WISP_AUTHPOLLREPL_STATUSURL = "StatusURL";
        const string WISP_AUTHPOLLREPL_MAXSESSIONTIME = "MaxSessionTime";

        const string WISP_ABORTLOGINREPLY = "AbortLoginReply";	//type 150 

        const string HTTPPARSE_HTTP_COMMENT = "<!--";
        const string HTTPPARSE_HTTP_COMMENTEND = "-->";

        /// <summary>
        /// Set by SetXMLObject and parsed only when AnalyzeXMLObject is called; a null or empty
        /// value skips parsing.
        /// </summary>
        string m_strXMLObject;

        XmlDocument _doc;

        /// <summary>
        /// Public fields that the parser itself never assigns; the login subclass writes them.
        /// </summary>
        public String m_strAction;
        public string m_strLogoutURL;
        public string m_strLoginResRedirect;

        /// <summary>
        /// Set only by ParseMessageTypeRespCode; it keeps its previous value when a page has no
        /// gateway XML.
        /// </summary>
        public EMESSAGETYPE MessageType { get; private set; }

        public ERESPONSECODE ResponseCode { get; private set; }

        public string AccessLocation { get; private set; }

        public string AccessProcedure { get; private set; }

        public string LoginURL { get; private set; }
        public string AbortLoginURL { get; private set; }

        public string RedirectionURL { get; private set; }

        public string LogoffURL { get; private set; }


        public enum EMESSAGETYPE
        {
            UNKNOWN = 0,
            INITIAL_REDIRECTION = 100,
            AUTHENTICATION_NOTIFICATION = 120,
            LOGOFF_NOTIFICATION = 130,
            AUTHENTICATION_POLL = 140,
            ABORTLOGIN_REPLY = 150
        }

        /// <summary>
        /// ParseMessageTypeRespCode accepts only 0, 50, 100, 102, 150, 151 and 255, so a reply
        /// carrying 200 or 201 fails to parse.
        /// </summary>
        public enum ERESPONSECODE
        {
            NOERROR = 0,
            LOGINSUCCESS = 50,
            LOGINFAILED = 100,
            RADIUSSERVERERROR_TIMEOUT = 102,
            LOGOFF_SUCCESS = 150,
            LOGIN_ABORTED = 151,
            PROXY_DETECTION_REPEAT_OPERATION = 200,
            AUTHENTICATION_PENDING = 201,
            ACCESSGATEWAY_INTERNALERROR = 255
        }


        public void SetXMLObject(string strXMLObject)
        {
            m_strXMLObject = strXMLObject;
        }

        /// <summary>
        /// Parses the text stored by SetXMLObject with the same logic as ParseXMLContent; the
        /// boolean result is discarded.
        /// </summary>
        public void AnalyzeXMLObject()
        {
            if (!string.IsNullOrEmpty(m_strXMLObject))
            {
                ParseXMLContent(m_strXMLObject);
            }
        }


        /// <summary>
        /// Cuts the gateway block out of surrounding HTML: it keeps everything from
        /// "&lt;WISPAccessGatewayParam" through the '&gt;' of the first closing tag that follows.
        /// For example, a page
        /// "&lt;html&gt;&lt;!--&lt;WISPAccessGatewayParam&gt;..&lt;/WISPAccessGatewayParam&gt;--&gt;&lt;/html&gt;"
        /// reduces to just the element, which drops the comment markers. It returns false if either
        /// tag is missing or the XML is malformed; a null argument throws.
        /// </summary>
        public bool ParseXMLContent(string strHtmlPage)
        {
            bool bRet = false;

            //try to find the WISP access gateway content

            int check1 = strHtmlPage.IndexOf("<" + WISP_PARAM);
            if (-1 == check1)
            {
                Trace(String.Format(" ERROR strHtmlPage.IndexOf {0}", check1.ToString()));
                return bRet;
            }

            string strXML = strHtmlPage.Substring(check1);

            int check2 = strXML.IndexOf("</" + WISP_PARAM);

            if (-1 == check2)
            {
                Trace(String.Format(" ERROR strHtmlPage.IndexOf end {0}", check2.ToString()));
                return bRet;
            }


            // The search starts inside the closing tag's name. Example: if "</" is at 500, the
            // 22-character name ends at 523, the search starts at 522 and finds '>' at 524, so 525
            // characters are kept. If no '>' exists, IndexOf returns -1, the substring becomes
            // empty, and LoadXml throws an XmlException, which is caught below.
            check2 = strXML.IndexOf('>', check2 + WISP_PARAM.Length);
            if (strXML.Length < check2 + 1)
            {
                Trace(String.Format(" ERROR strXML.Length < {0}", check2.ToString()));
                return bRet;
            }

            strXML = strXML.Substring(0, check2 + 1);
            // A new document replaces the previous one on every parse; AnalyseXMLDoc reads this
            // field.
            _doc = new XmlDocument();

            try
            {
                _doc.LoadXml(strXML);

                bRet = AnalyseXMLDoc(_doc);
            }

            catch (XmlException xe)
            {
                Trace(String.Format(" ERROR XmlException {0}", xe.ToString()));
            }


            return bRet;
        }

        /// <summary>
        /// Looks only at the root's first child and dispatches on its exact, case-sensitive name.
        /// Redirect, AuthenticationReply and AuthenticationPollReply need the message type and
        /// response code plus their own block; LogoffReply and AbortLoginReply need only the type
        /// and code. An unknown first child returns false.
        /// </summary>
        private bool AnalyseXMLDoc(XmlDocument r_doc)
        {
            bool bRet = false;

            XmlNamespaceManager _ns = new XmlNamespaceManager(r_doc.NameTable);

            XmlElement Root = _doc.DocumentElement;
            if (!Root.HasChildNodes)
            {
                Trace(" WARNING no child nodes");
                return bRet;
            }

            XmlNode First = Root.FirstChild;
            if (First.Name.Equals(WISP_REDIRECT))
            {
                bRet = ParseMessageTypeRespCode(First);
                if (true == bRet)
                {
                    bRet = ParseRedirect(First);
                }
            }
            else if (First.Name.Equals(WISP_AUTHREPLY))
            {
                bRet = ParseMessageTypeRespCode(First);
                if (true == bRet)
                {
                    bRet = ParseAuthenticationReply(First);
                }
            }
            else if (First.Name.Equals(WISP_AUTHPOLLREPLY))
            {
                bRet = ParseMessageTypeRespCode(First);
                if (true == bRet)
                {
                    bRet = ParseAuthenticationPollReply(First);
                }
            }
            else if (First.Name.Equals(WISP_LOGOFFREPLY))
            {
                bRet = ParseMessageTypeRespCode(First);
            }
            else if (First.Name.Equals(WISP_ABORTLOGINREPLY))
            {
                bRet = ParseMessageTypeRespCode(First);
            }
            else
            {
                Trace("NOTICE wrong content: no known node not found");
            }

            return bRet;

        }

        // ChildName = "MaxSessionTime", "FONResponseCode", "ReplyMessage",  etc.
        private XmlNode FindinEnumChild(XmlNodeList Childs, string ChildName)
        {
            // Linear scan that returns the first child whose Name matches exactly, or null when
            // none does.
            XmlNode ourNode = null;

            for (int i = 0; i < Childs.Count; i++)
            {

                ourNode = Childs[i];
                if (ourNode.Name.Equals(ChildName))
                    break;

                ourNode = null;
            }

            return ourNode;
        }

        /// <summary>
        /// Returns the InnerText of the named child, which is "" for an empty element, or
        /// DefaultVal when the child is absent. Callers pass the current property as the default,
        /// so a missing tag leaves that property unchanged.
        /// </summary>
        private string TryParseXmlElement(XmlNodeList Childs, string Tag, string DefaultVal, out bool Success)
        {
            XmlNode ourNode = FindinEnumChild(Childs, Tag);
            if (ourNode == null)
            {
                Trace(String.Format("NOTICE TAG {0} not found, wrong content?", Tag));
                Success = false;
                return DefaultVal;
            }
            else
            {
                Trace(String.Format("xmlchild:<{0}> content:<{1}>", Tag, ourNode.InnerText));
                Success = true;
                return ourNode.InnerText;
            }
        }
        /// <summary>
        /// AccessProcedure, AbortLoginURL and LoginURL are required and AccessLocation is optional.
        /// Properties read before a missing required tag have already been overwritten; for
        /// example, a block lacking LoginURL still updates the first three values and returns
        /// false.
        /// </summary>
        private bool ParseRedirect(XmlNode xmlNode)
        {

            bool bRet = false;

            XmlNodeList Childs = xmlNode.ChildNodes;
            if (Childs == null)
            {
                Trace("NOTICE wrong content: NO CHILDS found");
                return bRet;
            }

            bool success;
            AccessProcedure = TryParseXmlElement(Childs, WISP_REDIR_ACCESSPROCEDURE, AccessProcedure, out success);
            if (!success) return bRet;

            AbortLoginURL = TryParseXmlElement(Childs, WISP_REDIR_ABORTLOGINURL, AbortLoginURL, out success);
            if (!success) return bRet;

            AccessLocation = TryParseXmlElement(Childs, WISP_REDIR_ACCESSLOCATION, AccessLocation, out success);

            LoginURL = TryParseXmlElement(Childs, WISP_REDIR_LOGINURL, LoginURL, out success);
            if (success) bRet = true;

            return bRet;

        }

        /// <summary>
        /// All three tags are optional; once the child list is obtained this returns true whether
        /// or not any tag was found.
        /// </summary>
        private bool ParseAuthenticationReply(XmlNode xmlNode)
        {
            bool bRet = false;

            XmlNodeList Childs = xmlNode.ChildNodes;
            if (Childs == null)
            {
                Trace("NOTICE wrong content: node " + WISP_AUTHREP_LOGOFFURL + " not found");
                return bRet;
            }

            bool success;
            LogoffURL = TryParseXmlElement(Childs, WISP_AUTHREP_LOGOFFURL, LogoffURL, out success);

            RedirectionURL = TryParseXmlElement(Childs, WISP_AUTHREP_REDIRURL, RedirectionURL, out success);

            ReplyMessage = TryParseXmlElement(Childs, WISP_AUTHREP_REPLYMSG, ReplyMessage, out success);

            return bRet = true;
        }

        /// <summary>
        /// Both MessageType and ResponseCode must be present and hold listed values. MessageType is
        /// assigned before ResponseCode is checked, so "140" with "201" leaves MessageType as
        /// AUTHENTICATION_POLL while returning false.
        /// </summary>
        private bool ParseMessageTypeRespCode(XmlNode xmlNode)
        {
            bool bRet = false;

            XmlNodeList Childs = xmlNode.ChildNodes;
            if (Childs == null)
            {
                Trace("NOTICE wrong content: node " + WISP_PARAM_MESSAGETYPE + " not found");
                return bRet;
            }
            bool success;
            string val = TryParseXmlElement(Childs, WISP_PARAM_MESSAGETYPE, String.Empty, out success);
            if (success)
            {
                switch (val)
                {
                    case "100":
                        MessageType = EMESSAGETYPE.INITIAL_REDIRECTION;
                        break;
                    case "120":
                        MessageType = EMESSAGETYPE.AUTHENTICATION_NOTIFICATION;
                        break;
                    case "130":
                        MessageType = EMESSAGETYPE.LOGOFF_NOTIFICATION;
                        break;
                    case "140":
                        MessageType = EMESSAGETYPE.AUTHENTICATION_POLL;
                        break;
                    case "150":
                        MessageType = EMESSAGETYPE.ABORTLOGIN_REPLY;
                        break;
                    default:
                        Trace("NOTICE wrong content: node " + WISP_PARAM_MESSAGETYPE + " contains illeagl value: " + val);
                        return bRet;
                }

                val = TryParseXmlElement(Childs, WISP_PARAM_RESPONSECODE, String.Empty, out success);
                if (success)
                {
                    switch (val)
                    {
                        case "0":
                            ResponseCode = ERESPONSECODE.NOERROR;
                            break;
                        case "50":
                            ResponseCode = ERESPONSECODE.LOGINSUCCESS;
                            break;
                        case "100":
                            ResponseCode = ERESPONSECODE.LOGINFAILED;
                            break;
                        case "102":
                            ResponseCode = ERESPONSECODE.RADIUSSERVERERROR_TIMEOUT;
                            break;
                        case "150":
                            ResponseCode = ERESPONSECODE.LOGOFF_SUCCESS;
                            break;
                        case "151":
                            ResponseCode = ERESPONSECODE.LOGIN_ABORTED;
                            break;
                        case "255":
                            ResponseCode = ERESPONSECODE.ACCESSGATEWAY_INTERNALERROR;
                            break;
                        default:
                            Trace("NOTICE wrong content: node " + WISP_PARAM_RESPONSECODE + " contains illeagl value: " + val);
                            return bRet;
                    }
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Shared by AuthenticationReply and AuthenticationPollReply blocks, so it holds whichever
        /// of the two was parsed last.
        /// </summary>
        public string ReplyMessage { get; private set; }

        public string FONResponseCode { get; private set; }
        public string MaxSessionTime { get; private set; }
        public string StatusURL { get; private set; }

        /// <summary>
        /// Returns 0 for any input text.
        /// </summary>
        public long GetFormErrorCode(string strErrText)
        {
            return 0;
        }


        /// <summary>
        /// Null until a successful poll reply has passed its StatusURL through
        /// BuildLoginResRedirect.
        /// </summary>
        public string GetLoginResRedirect()
        {
            return m_strLoginResRedirect;
        }





        /// <summary>
        /// All five tags are optional and missing ones keep their earlier values; once the child
        /// list is obtained this returns true.
        /// </summary>
        private bool ParseAuthenticationPollReply(XmlNode xmlNode)
        {
            bool bRet = false;

            XmlNodeList Childs = xmlNode.ChildNodes;
            if (Childs == null)
            {
                Trace("NOTICE wrong content: node " + WISP_AUTHPOLLREPLY + " not found");
                return bRet;
            }

            
            bool success;
            ReplyMessage = TryParseXmlElement(Childs, WISP_AUTHPOLLREPL_MSG, ReplyMessage, out success);

            FONResponseCode = TryParseXmlElement(Childs, WISP_AUTHPOLLREPL_FON_RESPONSECODE, FONResponseCode, out success);

            LogoffURL = TryParseXmlElement(Childs, WISP_AUTHREP_LOGOFFURL, LogoffURL, out success);

            StatusURL = TryParseXmlElement(Childs, WISP_AUTHPOLLREPL_STATUSURL, StatusURL, out success); 

            MaxSessionTime = TryParseXmlElement(Childs, WISP_AUTHPOLLREPL_MAXSESSIONTIME, MaxSessionTime, out success);

            return bRet = true;
        }

        /// <summary>
        /// Compiled in only when TRACE_ON_EXT is defined; otherwise calls to it are removed like
        /// Trace's.
        /// </summary>
        [Conditional("TRACE_ON_EXT")]
        private void TraceExt(string str)
        {
            OutputHelper.WriteLine("TMH-FWPrPa: " + str);
        }

        /// <summary>
        /// Same conditional tracing as the login class, but with the parser's own prefix so its log
        /// lines can be told apart.
        /// </summary>
        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
            OutputHelper.WriteLine("TMH-FWPrPa: " + str);
        }
    }
}
