/*
 * Parses the gateway's XML replies in two stages and keeps the results in fields that the derived
 * authenticator reads. ParseXMLContent loads the response, takes the text of its root's first
 * child as a second XML document, and dispatches on the first child of that inner root: Redirect,
 * AuthenticationReply or LogoffReply. Each branch maps MessageType and ResponseCode through exact
 * string matches, then extracts the named URLs and reply message. Results persist between calls
 * and are only overwritten when found, so a failed or partial parse can leave values from an
 * earlier response.
 */
using System;
using System.Xml;
using Fendavel.MSystemHlp;
using System.Diagnostics;

namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// Holds the results of the last parse behind public getters; m_strAction, m_strLogoutURL and
    /// m_strLoginResRedirect are written by the derived class.
    /// </summary>
    class TalvoZoWISPrParser
    {

        /// <summary>
        /// The numeric values equal the MessageType texts accepted by ParseMessageTypeRespCode; for
        /// example "120" maps to AUTHENTICATION_NOTIFICATION.
        /// </summary>
        public enum EMESSAGETYPE
        {
            UNKNOWN = 0,
            INITIAL_REDIRECTION = 100,
            AUTHENTICATION_NOTIFICATION = 120,
            LOGOFF_NOTIFICATION = 130
        };


        /// <summary>
        /// Set by ParseXMLContent from the inner message node's name; UNKNOWN remains the default
        /// until a known node is seen, and MAX is never assigned.
        /// </summary>
        public enum EPAKETTYPE 
        {
            UNKNOWN = 0,
            REDIRECT = 1,
            AUTHREPLY = 2,
            LOGOFFREPLY = 3,
            MAX = 4,
        };


        /// <summary>
        /// Only these seven codes are accepted; any other ResponseCode text makes the parse fail.
        /// </summary>
        public enum ERESPONSECODE
        {
            NOERROR = 0,
            LOGINSUCCESS = 50,
            LOGINFAILED = 100,
            RADIUSSERVERERROR_TIMEOUT = 102,
            LOGOFF_SUCCESS = 150,
            LOGIN_ABORTED = 151,
            ACCESSGATEWAY_INTERNALERROR = 255
        };


        // results from xml parsing
        private const string HTTPPARSE_WISP_PARAM = "WISPAccessGatewayParam";
        private const string HTTPPARSE_WISP_PARAM_MESSAGETYPE = "MessageType";
        private const string HTTPPARSE_WISP_PARAM_RESPONSECODE = "ResponseCode";

        //redirection info
        private const string HTTPPARSE_WISP_REDIRECT = "Redirect";
        private const string HTTPPARSE_WISP_REDIR_ACCESSPROCEDURE = "AccessProcedure";
        private const string HTTPPARSE_WISP_REDIR_ACCESSLOCATION = "AccessLocation";
        private const string HTTPPARSE_WISP_REDIR_LOCATIONNAME = "LocationName";
        private const string HTTPPARSE_WISP_REDIR_LOGINURL = "LoginURL";

        //authentication reply
        private const string HTTPPARSE_WISP_AUTHREPLY = "AuthenticationReply";
        private const string HTTPPARSE_WISP_AUTHREP_LOGOFFURL = "LogoffURL";
        private const string HTTPPARSE_WISP_AUTHREP_REDIRURL = "RedirectionURL";
        private const string HTTPPARSE_WISP_AUTHREP_REPLYMSG = "ReplyMessage";

        //logoff reply
        private const string HTTPPARSE_WISP_LOGOFFREPLY = "LogoffReply";

        private const string HTTPPARSE_HTTP_COMMENT = "<!--";
        private const string HTTPPARSE_HTTP_COMMENTEND = "-->";

        /// <summary>
        /// Set only by SetXMLObject and parsed on demand by AnalyzeXMLObject.
        /// </summary>
        private string m_strXMLObject;
        /// <summary>
        /// Replaced on each ParseXMLContent call; after a successful call it holds the inner
        /// document, not the HTTP body.
        /// </summary>
        private XmlDocument _doc;

        //parsing results
        private string m_strAccessProcedure;
        private string m_strAccessLocation;
        private string m_strLocationName;
        private string m_strLoginURL;
        private string m_strLogoffURL;
        private string m_strRedirectionURL;
        private string m_strReplyMessage;
        /// <summary>
        /// Private setters: only ParseMessageTypeRespCode changes these, and the derived class
        /// reads them after calling ParseXMLContent.
        /// </summary>
        protected EMESSAGETYPE m_eMessageType { get; private set; }
        protected ERESPONSECODE m_eResponseCode { get; private set; }

        private EPAKETTYPE m_ePaketType;

        //------------------------------
        //end of data
        //------------------------------
        //------------------------------
        // INTERFACE
        //------------------------------
        #region INTERFACES

        public string m_strAction; //handled perhaps by base class
        /// <summary>
        /// Written by the derived class from GetLogoffURL after each authentication notification.
        /// </summary>
        public string m_strLogoutURL; //cuurent logout address
        public string m_strLoginResRedirect; //if we did not need login, the redirect is the new login address, publish it here


        public EMESSAGETYPE GetMessageType()
        {
            return m_eMessageType;
        }

        public ERESPONSECODE GetResponseCode()
        {
            return m_eResponseCode;
        }

        public EPAKETTYPE GetPaketType()
        {
            return m_ePaketType;
        }
        
        public string GetAccessLocation()
        {
            return m_strAccessLocation;
        }

        public string GetLocationName()
        {
            return m_strLocationName;
        }

        public string GetLoginURL()
        {
            return m_strLoginURL;
        }


        public string GetRedirectionURL()
        {
            return m_strRedirectionURL;
        }

        public string GetLogoffURL()
        {
            return m_strLogoffURL;
        }



        public void SetXMLObject(string strXMLObject)
        {
            m_strXMLObject = strXMLObject;
        }

        /// <summary>
        /// Parses the stored text, if any, and discards the boolean result, so callers must rely on
        /// the getters; null or empty text leaves every result unchanged.
        /// </summary>
        public void AnalyzeXMLObject()
        {
            if (false == string.IsNullOrEmpty(m_strXMLObject))
            {
                ParseXMLContent(m_strXMLObject);
            }
        }

        /// <summary>
        /// Returns true only when both documents load and the message node's fields parse. The
        /// inner XML is the InnerText of the outer root's first child; for a text, comment or CDATA
        /// child that is its raw text. For an element child it is all its descendant text joined.
        /// </summary>
        public bool ParseXMLContent(string strXML)
        {
            bool ret = false;

            OutputHelper.WriteLine(strXML);
            _doc = new XmlDocument();
            // No resolver means external entities and DTD references are not fetched; _doc is
            // reused for the inner load, so this applies to both loads.
            _doc.XmlResolver = null;

            try
            {
                _doc.LoadXml(strXML);
            }
            catch (XmlException e)
            {
                Trace(string.Format(" ERROR XmlException {0}", e.ToString()));
                return ret;
            }

            XmlNamespaceManager xmlManager = new XmlNamespaceManager(_doc.NameTable);
            XmlElement root = _doc.DocumentElement;
            // A root with no children, such as an empty element, fails here; root itself is not
            // null, because LoadXml succeeded only if there is a root element.
            if (false == root.HasChildNodes)
            {
                Trace(" WARNING no child nodes");
                return ret;
            }

            // Not null, because HasChildNodes was checked above.
            XmlNode xmlChild = root.FirstChild;
            Trace("ch: " + xmlChild.LocalName);
            string fakeXml = xmlChild.InnerText;
            Trace("RealXml: " + fakeXml);

            // If the inner text is empty or not well-formed, parsing fails and false is returned.
            try
            {
                // Loading into the same _doc discards the outer document.
                _doc.LoadXml(fakeXml);
            }
            catch (XmlException e)
            {
                Trace(string.Format(" ERROR XmlException {0}", e.ToString()));
                return ret;
            }
            xmlManager = new XmlNamespaceManager(_doc.NameTable);

            // Same check on the inner document: an empty inner root element fails.
            root = _doc.DocumentElement;
            if (false == root.HasChildNodes)
            {
                Trace(" WARNING no child nodes");
                return ret;
            }
            Trace("ch: " + root.Name);

            // Only the first child is examined; a comment placed before the message element makes
            // the dispatch below fall through to the unknown-node case.
            XmlNode redirectNode = root.FirstChild;
            Trace("ch: " + redirectNode.Name);

            // Names are compared ordinally and case-sensitively and include any prefix, so a
            // prefixed element such as w:Redirect does not match.
            if (redirectNode.Name.Equals(HTTPPARSE_WISP_REDIRECT))
            {
                //we check here and can decide what to do
                m_ePaketType = EPAKETTYPE.REDIRECT;
                //check if we have the right answer here
                ret = ParseMessageTypeRespCode(redirectNode);
                // The redirect fields are read only after both codes parse; m_ePaketType is
                // already REDIRECT even if they fail.
                if (true == ret)
                {
                    ret = ParseRedirect(redirectNode);
                }
            }
            else if (redirectNode.Name.Equals(HTTPPARSE_WISP_AUTHREPLY))
            {
                //we check here and can decide what to do
                m_ePaketType = EPAKETTYPE.AUTHREPLY;

                ret = ParseMessageTypeRespCode(redirectNode);
                if (true == ret)
                {
                    ret = ParseAuthenticationReply(redirectNode);
                }
            }
            else if (redirectNode.Name.Equals(HTTPPARSE_WISP_LOGOFFREPLY))
            {
                //we check here and can decide what to do
                m_ePaketType = EPAKETTYPE.LOGOFFREPLY;

                // LogoffReply needs only the two codes; its other content is traced, not stored.
                ret = ParseMessageTypeRespCode(redirectNode);
                Trace(string.Format("LOGOFFREP:<{0}> content:<{1}>", redirectNode.Name, redirectNode.InnerText));
            }
            else
            {
                // m_ePaketType keeps its previous value in this case.
                Trace("NOTICE wrong content: no known node not found");
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Requires four direct children, each found by the first exact name match, so their order
        /// does not matter. It returns false at the first missing one, but fields found before it
        /// are already overwritten. For example, a reply lacking LocationName updates the access
        /// procedure and location and leaves the previous login URL.
        /// </summary>
        private bool ParseRedirect(XmlNode xmlNode)
        {
            bool ret = false;
            XmlNode contentNode = null;
            XmlNodeList child = xmlNode.ChildNodes;
            if (null != child)
            {
                // Each search loop leaves contentNode null when no child matches, which is the
                // not-found signal checked after it.
                for (int i = 0; i < child.Count; i++)
                {
                    contentNode = child[i];
                    if (true == contentNode.Name.Equals(HTTPPARSE_WISP_REDIR_ACCESSPROCEDURE))
                    {
                        break;
                    }
                    contentNode = null;
                }
                if (contentNode == null)
                {
                    Trace("NOTICE wrong content: node " +
                            HTTPPARSE_WISP_REDIR_ACCESSPROCEDURE +
                            " not found");
                    return ret;
                }
                Trace(string.Format("xmlchild:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                m_strAccessProcedure = contentNode.InnerText;

                //********************
                for (int i = 0; i < child.Count; i++)
                {
                    contentNode = child[i];
                    if (true == contentNode.Name.Equals(HTTPPARSE_WISP_REDIR_ACCESSLOCATION))
                    {
                        break;
                    }
                    contentNode = null;
                }
                if (contentNode == null)
                {
                    Trace("NOTICE wrong content: node %s not found" + HTTPPARSE_WISP_REDIR_ACCESSLOCATION);
                    return ret;
                }
                Trace(string.Format("REDIR:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                m_strAccessLocation = contentNode.InnerText;

                //********************
                for (int i = 0; i < child.Count; i++)
                {
                    contentNode = child[i];
                    if (true == contentNode.Name.Equals(HTTPPARSE_WISP_REDIR_LOCATIONNAME))
                    {
                        break;
                    }
                    contentNode = null;
                }
                if (contentNode == null)
                {
                    Trace("NOTICE wrong content: node %s not found" + HTTPPARSE_WISP_REDIR_LOCATIONNAME);
                    return ret;
                }
                Trace(string.Format("REDIR:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                m_strLocationName = contentNode.InnerText;

                //********************
                for (int i = 0; i < child.Count; i++)
                {
                    contentNode = child[i];
                    if (true == contentNode.Name.Equals(HTTPPARSE_WISP_REDIR_LOGINURL))
                    {
                        break;
                    }
                    contentNode = null;
                }
                if (contentNode == null)
                {
                    Trace("NOTICE wrong content: node " +
                            HTTPPARSE_WISP_REDIR_LOGINURL +
                            " not found");
                    return ret;
                }
                Trace(string.Format("REDIR:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                // This value is what the derived class copies into m_strAction through
                // GetLoginURL.
                m_strLoginURL = contentNode.InnerText;

                //********************
                ret = true;
            }
            return ret;

        }

        /// <summary>
        /// All three children are optional. Missing ones are traced and keep their previous values,
        /// so the method returns true whenever the node has a child list, even one with none of
        /// them.
        /// </summary>
        private bool ParseAuthenticationReply(XmlNode xmlNode)
        {
            bool ret = false;
            XmlNode contentNode = null;
            XmlNodeList child = xmlNode.ChildNodes;
            if (null == child)
            {
                Trace("NOTICE wrong content: node " +
                        HTTPPARSE_WISP_AUTHREP_LOGOFFURL +
                        " not found");
                return ret;
            }

            //find my node
            for (int i = 0; i < child.Count; i++)
            {
                contentNode = child[i];
                if (true == contentNode.Name.Equals(HTTPPARSE_WISP_AUTHREP_LOGOFFURL))
                {
                    break;
                }
                contentNode = null;
            }
            if (contentNode == null)
            {
                Trace("NOTICE optional content: node " +
                        HTTPPARSE_WISP_AUTHREP_LOGOFFURL +
                        " not found");
            }
            else
            {
                Trace(string.Format("AUTHREP:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                // Read by the derived Login through GetLogoffURL.
                m_strLogoffURL = contentNode.InnerText;
            }

            //find my node
            for (int i = 0; i < child.Count; i++)
            {
                contentNode = child[i];
                if (true == contentNode.Name.Equals(HTTPPARSE_WISP_AUTHREP_REDIRURL))
                {
                    break;
                }
                contentNode = null;
            }
            if (contentNode == null)
            {
                Trace("NOTICE optional content: node " +
                        HTTPPARSE_WISP_AUTHREP_REDIRURL +
                        " not found");
            }
            else
            {
                Trace(string.Format("AUTHREP:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                m_strRedirectionURL = contentNode.InnerText;
            }


            //find my node
            for (int i = 0; i < child.Count; i++)
            {
                contentNode = child[i];
                if (true == contentNode.Name.Equals(HTTPPARSE_WISP_AUTHREP_REPLYMSG))
                {
                    break;
                }
                contentNode = null;
            }
            if (contentNode == null)
            {
                Trace("NOTICE optional content: node " +
                        HTTPPARSE_WISP_AUTHREP_REPLYMSG +
                        " not found");
            }
            else
            {
                Trace(string.Format("AUTHREP:<{0}> content:<{1}>", contentNode.Name, contentNode.InnerText));
                // Becomes the error text reported by GetAuthenticateError after a refusal.
                m_strReplyMessage = contentNode.InnerText;
            }


            //********************
            ret = true;
            return ret;

        }

        /// <summary>
        /// Reads MessageType, then ResponseCode, from the direct children. A missing or unknown
        /// MessageType returns false with both properties untouched. A valid MessageType is stored
        /// before ResponseCode is checked, so a missing or unknown ResponseCode leaves the new type
        /// paired with the previous code.
        /// </summary>
        private bool ParseMessageTypeRespCode(XmlNode xmlNode)
        {
            bool ret = false;
            XmlNode contentNode = null;
            XmlNodeList child = xmlNode.ChildNodes;
            if (null == child)
            {
                Trace("NOTICE wrong content: node " +
                        HTTPPARSE_WISP_PARAM_MESSAGETYPE +
                        " not found");
                return ret;
            }

            for (int i = 0; i < child.Count; i++)
            {
                contentNode = child[i];
                if (true == contentNode.Name.Equals(HTTPPARSE_WISP_PARAM_MESSAGETYPE))
                {
                    break;
                }
                contentNode = null;
            }
            if (contentNode != null)
            {
                // Exact text match: "100" is accepted, while " 100" or "0100" is rejected.
                if (contentNode.InnerText == "100")
                {
                    m_eMessageType = EMESSAGETYPE.INITIAL_REDIRECTION;
                }
                else if (contentNode.InnerText == "120")
                {
                    m_eMessageType = EMESSAGETYPE.AUTHENTICATION_NOTIFICATION;
                }
                else if (contentNode.InnerText == "130")
                {
                    m_eMessageType = EMESSAGETYPE.LOGOFF_NOTIFICATION;
                }
                else
                {
                    Trace("NOTICE wrong content: node " +
                            HTTPPARSE_WISP_PARAM_MESSAGETYPE +
                            " contains illeagl value: " + contentNode.InnerText);
                    return ret;
                }
                Trace(string.Format(" RespCode:<{0}> content:<{1}> is {2}",
                                   contentNode.Name,
                                   contentNode.InnerText,
                                   m_eMessageType.ToString()));

                for (int i = 0; i < child.Count; i++)
                {
                    contentNode = child[i];
                    if (true == contentNode.Name.Equals(HTTPPARSE_WISP_PARAM_RESPONSECODE))
                    {
                        break;
                    }
                    contentNode = null;
                }
                if (contentNode == null)
                {
                    Trace("NOTICE RespCode: wrong content: node " +
                            HTTPPARSE_WISP_PARAM_RESPONSECODE +
                            " not found");
                    return ret;
                }

                // Example: "151" becomes LOGIN_ABORTED, which the derived Login answers with one
                // retry.
                if (contentNode.InnerText == "0")
                {
                    m_eResponseCode = ERESPONSECODE.NOERROR;
                }
                else if (contentNode.InnerText == "50")
                {
                    m_eResponseCode = ERESPONSECODE.LOGINSUCCESS;
                }
                else if (contentNode.InnerText == "100")
                {
                    m_eResponseCode = ERESPONSECODE.LOGINFAILED;
                }
                else if (contentNode.InnerText == "102")
                {
                    m_eResponseCode = ERESPONSECODE.RADIUSSERVERERROR_TIMEOUT;
                }
                else if (contentNode.InnerText == "150")
                {
                    m_eResponseCode = ERESPONSECODE.LOGOFF_SUCCESS;
                }
                else if (contentNode.InnerText == "151")
                {
                    m_eResponseCode = ERESPONSECODE.LOGIN_ABORTED;
                }
                else if (contentNode.InnerText == "255")
                {
                    m_eResponseCode = ERESPONSECODE.ACCESSGATEWAY_INTERNALERROR;
                }
                else
                {
                    Trace("NOTICE wrong content: node " +
                            HTTPPARSE_WISP_PARAM_RESPONSECODE +
                            " contains illeagl value: " + contentNode.InnerText);
                    return ret;
                }
                Trace(string.Format(" RespCode:<{0}> content:<{1}> is {2}",
                                   contentNode.Name,
                                   contentNode.InnerText,
                                   m_eResponseCode.ToString()));
                ret = true;
            }
            return ret;
        }


        public string GetReplyMessage()
        {
            return m_strReplyMessage;
        }

        public long GetFormErrorCode(string strErrText)
        {
            return 0;
        }


        /// <summary>
        /// Returns the value the derived class sets when a login succeeds or was not needed; null
        /// before that.
        /// </summary>
        public string GetLoginResRedirect()
        {
            return m_strLoginResRedirect;
        }

        #endregion
        //------------------------------
        #region Private methods

        [Conditional("TRACE_ON_EXT")]
        private void TraceExt(string str)
        {
            // Calls to TraceExt are compiled in only when TRACE_ON_EXT is defined, separately from
            // Trace, which needs TRACE_ON.
            OutputHelper.WriteLine("TMH-WPrPa: " + str);
        }


        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
            // The prefix differs from the derived class's Trace, so the two sources can be told
            // apart in the output.
            OutputHelper.WriteLine("TMH-WPrPa: " + str);
        }

        #endregion

    }
}
