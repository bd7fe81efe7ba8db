/*
 * Sends one SOAP call to a server over HTTP or HTTPS and turns every outcome into a
 * TOTR64V2_MethodResponseFault. SetTechnicalOptions must run first: it stores the authentication
 * switch, the password, and the host and plain port that InvokeSOAPMessage later joins into the
 * request URL. The https switch and secure port come from fields set elsewhere in the class.
 * InvokeSOAPMessage builds the envelope, lets the input object fill the Body, then sends it and
 * reads the reply through asynchronous helpers that share m_heventBreak. It either decodes a SOAP
 * Fault into the returned object or hands the reply to the response object, and copies any server
 * certificate seen into m_routerCertificate, which persists across calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using FENLENOR.TOTR064_I2V2_Methods;

namespace FENLENOR
{
    public sealed partial class CHTTPSOAPWebProxy : IDisposable
    {
        // Fields and constructor: in the other half of this class (039 EmbeddedResources/a.cs)

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetTechnicalOptions([MarshalAs(UnmanagedType.U1)] bool bwithAuthentication, string strPwdforAuthentication, string strIPwPort)
        {
            // Stores the settings InvokeSOAPMessage reads later and always returns true; a null
            // strIPwPort throws at IndexOf after only the two authentication fields have changed.
            this.m_bwithAuthentication = bwithAuthentication;
            this.m_strPwdforAuthentication = strPwdforAuthentication;
            // Splits at the first colon: for "abc:80", num is 3 and length is 6 - 3 - 1 = 2,
            // giving host "abc" and port "80"; for "a:b:c" the host is "a" and the port becomes
            // "b:c".
            int num = strIPwPort.IndexOf(":");
            int length = strIPwPort.Length - num - 1;
            if (-1 != num)
            {
                this.m_strRouterIP = strIPwPort.Substring(0, num);
                this.m_strUnsecurePort = strIPwPort.Substring(num + 1, length);
            }
            else
            {
                // Without a colon the whole string is the host, and m_strUnsecurePort keeps
                // whatever value it had before, which the plain http URL still uses.
                this.m_strRouterIP = strIPwPort;
            }
            return true;
        }

        /// <summary>
        /// Performs one call: builds the request, sends it, waits for the reply and returns a fault
        /// object whose eResult classifies the outcome, with MethodResp filled from the reply on
        /// success. Exceptions in the send and receive steps are caught and mapped to eResult
        /// values; only setup before the first try, such as building the Uri, can throw out of the
        /// method.
        /// </summary>
        public TOTR64V2_MethodResponseFault InvokeSOAPMessage(string strServiceControlURL, string strServiceType, string strMethode, TOTR064_I2V2_MethodIn MethodInParam, TOTR064_I2V2_MethodResponse MethodResp)
        {
            // Assigned only on the WebException path; declared here so the finally block can close
            // it.
            Stream stream = null;
            // The single object returned on every path; it starts as OK and records strMethode.
            TOTR64V2_MethodResponseFault faults = new TOTR64V2_MethodResponseFault
            {
                eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK,
                strServiceMethod = strMethode
            };
            // With a single element the concatenation equals strServiceType; it becomes the part
            // of the SOAPAction header before the '#'.
            string str = string.Concat(new object[] { strServiceType });
            string requestUriString = null;
            X509Certificate certificate2;
            string str3;
            X509Certificate certificate3;
            string str5;
            XmlDocument document2;
            CredentialCache credentialCache = null;
            // These ServicePointManager settings are static, so they apply to every later request
            // in the process, not just this one. The CRouterCertificatePolicy instance decides on
            // server certificates, POST bodies are sent without waiting for a 100-Continue reply,
            // and revocation lists are not checked.
            ServicePointManager.CertificatePolicy = new FENLENOR.CRouterCertificatePolicy();
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.CheckCertificateRevocationList = false;
            if (this.m_bwithhttps)
            {
                if ((null != this.m_strSecurePort) && !this.m_strSecurePort.Equals(""))
                {
                    requestUriString = "https://" + this.m_strRouterIP + ":" + this.m_strSecurePort;
                }
                else
                {
                    requestUriString = "https://" + this.m_strRouterIP;
                }
                // The URL is built by plain concatenation, so strServiceControlURL must carry its
                // own leading slash.
                requestUriString = requestUriString + strServiceControlURL;
            }
            else
            {
                requestUriString = "http://" + this.m_strRouterIP + ":" + this.m_strUnsecurePort;
                requestUriString = requestUriString + strServiceControlURL;
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.CreateDefault(new Uri(requestUriString));
            // A WebProxy without an address sends the request directly, bypassing any system
            // default proxy.
            request.Proxy = new WebProxy();
            // The user name is a fixed literal and only the password is configurable. Buffering
            // the body lets the framework resend it after an authentication challenge.
            if (this.m_bwithAuthentication)
            {
                NetworkCredential credential = new NetworkCredential("velbenex", this.m_strPwdforAuthentication);
                request.Credentials = credential;
                request.AllowWriteStreamBuffering = true;
                request.KeepAlive = false;
            }
            if (null != credentialCache)
            {
                request.Credentials = credentialCache;
            }
            // Keep-alive is turned off for every call, not only authenticated ones, so the server
            // is asked to close the connection after each reply.
            request.KeepAlive = false;
            // PreAuthenticate makes the framework send stored credentials with later requests to
            // the same URI without waiting for a challenge.
            request.PreAuthenticate = true;
            request.Method = "POST";
            request.Accept = "text/xml";
            request.ContentType = "text/xml; charset=\"utf-8\"";
            // The SOAPAction value joins the service type and the method with '#'; for example,
            // service type "S" and method "M" give "S#M".
            request.Headers.Add("SOAPAction", str + "#" + strMethode);
            logstring("---------HTTP 해더 처리된 후의 값? ----------");
            logstring(request.Method + " " + request.RequestUri.ToString());
            logstring(request.Headers.ToString());
            logstring("-------------------------------------------");
            // PreserveWhitespace keeps whitespace exactly as the nodes hold it when the document
            // is written out for sending.
            XmlDocument document3 = new XmlDocument();
            document3.PreserveWhitespace = true;
            try
            {
                // The envelope element sits in the SOAP 1.1 envelope namespace under the prefix
                // SOAP-ENV. The attributes below set the default namespace and the SOAP encoding
                // style, and declare the xsi and xsd prefixes.
                XmlNode node2 = document3.CreateNode(XmlNodeType.Element, "SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                document3.AppendChild(node2);
                XmlNode node6 = document3.CreateNode(XmlNodeType.Attribute, "xmlns", "http://www.w3.org/2000/xmlns/");
                node6.Value = "urn:dslforum-org:cwmp-1-0";
                node2.Attributes.SetNamedItem(node6);
                XmlNode node5 = document3.CreateNode(XmlNodeType.Attribute, "SOAP-ENV", "encodingStyle", "http://schemas.xmlsoap.org/soap/envelope/");
                node5.Value = "http://schemas.xmlsoap.org/soap/encoding/";
                XmlNode node3 = node2.Attributes.SetNamedItem(node5);
                XmlNode node4 = document3.CreateNode(XmlNodeType.Attribute, "xmlns", "xsi", "http://www.w3.org/2000/xmlns/");
                node4.Value = "http://www.w3.org/2001/XMLSchema-instance";
                XmlNode node8 = node2.Attributes.SetNamedItem(node4);
                XmlNode node7 = document3.CreateNode(XmlNodeType.Attribute, "xmlns", "xsd", "http://www.w3.org/2000/xmlns/");
                node7.Value = "http://www.w3.org/2001/XMLSchema";
                XmlNode node9 = node2.Attributes.SetNamedItem(node7);
                logstring("------( MethodName  )--------");
                logstring(node2.OuterXml);
                // The empty Body is attached before CreateXML so the input object can append its
                // method element under it; because newNode is passed by ref, CreateXML may replace
                // the reference.
                XmlNode newNode = document3.CreateNode(XmlNodeType.Element, "SOAP-ENV", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                node2.AppendChild(newNode);
                bool flag = MethodInParam.CreateXML(ref newNode, document3);
                logstring("---------- xmlMessage.InnerXml" + newNode.OuterXml);
                logstring("-------------------------");
                if (!flag)
                {
                    // a parameter could not be written: the truncated request is not sent
                    logstring("Invalid parameters filled\n");
                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_CLIENTERROR;
                    return faults;
                }
            }
            catch (Exception exception)
            {
                logstring("Invalid parameters filled\n");
                logstring(exception.Message);
            }
            // Both asynchronous helpers receive the same m_heventBreak. The send and receive steps
            // each report a user break as 1 in their ref counter, and each counter is checked
            // right after its step.
            AsynHttpWebRequest.CAsynHttpWebRequest request2 = new AsynHttpWebRequest.CAsynHttpWebRequest(this.m_heventBreak);
            // num goes in as 10000 and comes back as a status; only the value 1 is examined after
            // the send.
            int num = 10000;
            try
            {
                // Send failures are only logged; unless num came back as 1, the method still goes
                // on to request a response.
                bool flag2 = request2.MakeAsyncRequest(request, ref num, document3);
            }
            catch (WebException exception2)
            {
                logstring("WebException: Failed with message: ");
                logstring(exception2.Message);
            }
            catch (Exception exception3)
            {
                logstring("Exception: Failed with message: ");
                logstring(exception3.Message);
            }
            if (1 == num)
            {
                logstring("AsynHttpWebRequest: User BREAK");
                faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_USERBREAK;
            }
            else
            {
                // The ServicePoint is shared by all requests to this host, so the limits set here
                // persist. For example, an idle time of 100000 ms is cut to 0x7d0 = 2000 ms, and a
                // connection limit of 2 is raised to 4.
                ServicePoint servicePoint = request.ServicePoint;
                if (null != servicePoint)
                {
                    string text4 = string.Format("Host: {0} \r\n  Connection Limit : {1}\t Idle Max Time: {2}\t Idle Since: {3}", new object[] { servicePoint.Address.Host.ToString(), servicePoint.ConnectionLimit.ToString(), servicePoint.MaxIdleTime.ToString(), servicePoint.IdleSince.ToString() });
                    logstring(text4);
                    if (servicePoint.MaxIdleTime > 0x7d0)
                    {
                        servicePoint.MaxIdleTime = 0x7d0;
                    }
                    if (servicePoint.ConnectionLimit < 4)
                    {
                        servicePoint.ConnectionLimit = 4;
                    }
                }
                // Created outside the try so the WebException handler can reuse it to parse an
                // error body.
                document2 = new XmlDocument();
                request.PreAuthenticate = true;
                // 30000 ms is set before MakeAsyncResponse is called with the same request.
                request.Timeout = 30000;
                AsynHttpWebResponse.CAsynHttpWebResponse response = new AsynHttpWebResponse.CAsynHttpWebResponse(this.m_heventBreak);
                // As with num, num2 starts at 10000. Afterwards, 1 means a user break, 0x102 is
                // mapped to the no-SOAP-fault result, and any other value leads to parsing the
                // reply.
                int num2 = 10000;
                try
                {
                    TextReader reader = response.MakeAsyncResponse(request, ref num2);

                    if (1 == num2)
                    {
                        logstring("TOTR064V2_MethodResponseFault.METHODRESULT_USERBREAK: Failed w");
                        faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_USERBREAK;
                    }
                    else
                    {
                        if (0x102 == num2)
                        {
                            logstring("TOTR064V2_MethodResponseFault.METHODRESULT_NETWORKERROR: Failed w");
                            faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
                        }
                        else
                        {
                            // A null reader leaves document2 empty, so no Fault is found and the
                            // call ends as OK, with MethodResp decoding an empty document.
                            if (null != reader)
                            {
                                document2.Load(reader);
                            }
                            servicePoint = request.ServicePoint;

                            // A certificate is present only when the connection presented one.
                            // m_routerCertificate is created once and then overwritten field by
                            // field on each such call, so it always describes the most recent
                            // server certificate.
                            if ((null != servicePoint) && (null != servicePoint.Certificate))
                            {
                                certificate3 = servicePoint.Certificate;
                                if (this.m_routerCertificate == null)
                                {
                                    this.m_routerCertificate = new CRouterCertificate();
                                }
                                if (this.m_routerCertificate != null)
                                {
                                    this.m_routerCertificate.strName = certificate3.Subject;
                                    this.m_routerCertificate.strIssuerName = certificate3.Issuer;
                                    this.m_routerCertificate.strEffectiveDate = certificate3.GetEffectiveDateString();
                                    this.m_routerCertificate.strExpirationDate = certificate3.GetExpirationDateString();
                                    this.m_routerCertificate.strFormat = certificate3.GetFormat();
                                    this.m_routerCertificate.strFingerPrint = certificate3.GetCertHashString();
                                    this.m_routerCertificate.strKeyAlgorithm = certificate3.GetKeyAlgorithm();
                                    this.m_routerCertificate.strKeyAlgorithmParameters = certificate3.GetKeyAlgorithmParametersString();
                                    this.m_routerCertificate.strPublicKey = certificate3.GetPublicKeyString();
                                    this.m_routerCertificate.strRawCertData = certificate3.GetRawCertDataString();
                                    this.m_routerCertificate.strSerialNumber = certificate3.GetSerialNumberString();
                                }
                                str5 = "* cert->EffectiveDate/ExpirationDate \r\n";
                                str5 = str5 + "* cert->EffectiveDate " + certificate3.GetEffectiveDateString() + " \r\n";
                                str5 = str5 + "* cert->ExpirationDate " + certificate3.GetExpirationDateString() + " \r\n";
                                str5 = str5 + "* cert->GetFormat " + certificate3.GetFormat() + " \r\n";
                                str5 = str5 + "* cert->GetCertHash " + certificate3.GetCertHashString() + " \r\n";
                                str5 = str5 + "* cert->GetIssuerName: " + certificate3.Issuer + " \r\n";
                                str5 = str5 + "* cert->GetKeyAlgorithm: " + certificate3.GetKeyAlgorithm() + " \r\n";
                                str5 = str5 + "* cert->GetKeyAlgorithmParameters: " + certificate3.GetKeyAlgorithmParametersString() + " \r\n";
                                str5 = str5 + "* cert->GetName: " + certificate3.Subject + " \r\n";
                                str5 = str5 + "* cert->GetPublicKeyString: " + certificate3.GetPublicKeyString() + " \r\n";
                                str5 = str5 + "* cert->GetRawCertDataString: " + certificate3.GetRawCertDataString() + " \r\n";
                                str5 = str5 + "* cert->GetSerialNumberString: " + certificate3.GetSerialNumberString() + " \r\n";
                                logstring(str5);
                            }
                            // A reply counts as a fault when it holds any Fault element in the
                            // SOAP envelope namespace. Here any count above zero qualifies,
                            // whereas the HTTP 500 path below needs exactly one.
                            XmlNodeList elementsByTagName = document2.GetElementsByTagName("Fault", "http://schemas.xmlsoap.org/soap/envelope/");
                            if (0 != elementsByTagName.Count)
                            {
                                faults.DecodeXML(document2);
                                byte flag3 = (elementsByTagName.Count != 0) ? ((byte)1) : ((byte)0);
                                Debug.Assert(flag3 != 0);
                                logstring("TOTR064V2_MethodResponseFault.eResult = TOTR064V2_MethodResponseFault.METHODRESULT_CPEERROR;");
                                faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_CPEERROR;
                            }
                            else
                            {
                                // Without a fault, MethodResp decodes its own output values from
                                // the whole reply document.
                                faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK;
                                bool flag4 = MethodResp.DecodeXML(document2);
                            }
                        }
                    }
                    // Returning here still runs the finally block; stream is null on this path, so
                    // nothing is closed.
                    return faults;
                }
                catch (WebException exception4)
                {
                    WebResponse response2;
                    if (((servicePoint = request.ServicePoint) != null) && (null != servicePoint.Certificate))
                    {
                        certificate2 = servicePoint.Certificate;
                        if (this.m_routerCertificate == null)
                        {
                            this.m_routerCertificate = new CRouterCertificate();
                        }
                        if (this.m_routerCertificate != null)
                        {
                            this.m_routerCertificate.strName = certificate2.Subject;
                            this.m_routerCertificate.strIssuerName = certificate2.Issuer;
                            this.m_routerCertificate.strEffectiveDate = certificate2.GetEffectiveDateString();
                            this.m_routerCertificate.strExpirationDate = certificate2.GetExpirationDateString();
                            this.m_routerCertificate.strFormat = certificate2.GetFormat();
                            this.m_routerCertificate.strFingerPrint = certificate2.GetCertHashString();
                            this.m_routerCertificate.strKeyAlgorithm = certificate2.GetKeyAlgorithm();
                            this.m_routerCertificate.strKeyAlgorithmParameters = certificate2.GetKeyAlgorithmParametersString();
                            this.m_routerCertificate.strPublicKey = certificate2.GetPublicKeyString();
                            this.m_routerCertificate.strRawCertData = certificate2.GetRawCertDataString();
                            this.m_routerCertificate.strSerialNumber = certificate2.GetSerialNumberString();
                        }
                        // The same certificate fields stored above are logged, without the heading
                        // line the success path adds.
                        str3 = "* cert->EffectiveDate " + certificate2.GetEffectiveDateString() + " \r\n";
                        str3 = str3 + "* cert->ExpirationDate " + certificate2.GetExpirationDateString() + " \r\n";
                        str3 = str3 + "* cert->GetFormat " + certificate2.GetFormat() + " \r\n";
                        str3 = str3 + "* cert->GetCertHash " + certificate2.GetCertHashString() + " \r\n";
                        str3 = str3 + "* cert->GetIssuerName: " + certificate2.Issuer + " \r\n";
                        str3 = str3 + "* cert->GetKeyAlgorithm: " + certificate2.GetKeyAlgorithm() + " \r\n";
                        str3 = str3 + "* cert->GetKeyAlgorithmParameters: " + certificate2.GetKeyAlgorithmParametersString() + " \r\n";
                        str3 = str3 + "* cert->GetName: " + certificate2.Subject + " \r\n";
                        str3 = str3 + "* cert->GetPublicKeyString: " + certificate2.GetPublicKeyString() + " \r\n";
                        str3 = str3 + "* cert->GetRawCertDataString: " + certificate2.GetRawCertDataString() + " \r\n";
                        str3 = str3 + "* cert->GetSerialNumberString: " + certificate2.GetSerialNumberString() + " \r\n";
                        logstring(str3);
                    }

                    // response2 and httpWebResponse refer to the same response. If the exception
                    // carries no HTTP response, the header access below throws and the inner catch
                    // sets the result.
                    response2 = exception4.Response;

                    try
                    {
                        logstring(exception4.Message);
                        logstring("------------------\nResponseStatus");
                        HttpWebResponse httpWebResponse = exception4.Response as System.Net.HttpWebResponse;

                        string strResponseHeader = httpWebResponse.Headers.ToString();
                        logstring("-------------headers-----------------");
                        logstring(strResponseHeader);
                        logstring("-------------------------------------");
                        // HTTP 401 logs the server's authentication challenge and the response
                        // body, then reports an authorization error.
                        if (httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            str5 = httpWebResponse.GetResponseHeader("WWW-Authenticate");
                            if (str5 != null)
                            {
                                str5 = "WWW-Authenticate :" + str5;
                                logstring(str5);
                            }

                            // Kept in the outer variable so the finally block closes it once the
                            // body has been logged.
                            stream = response2.GetResponseStream();
                            if (stream.CanRead)
                            {
                                logstring("---------XML Document Content start ----------");
                                StreamReader reader2 = new StreamReader(stream);
                                while (reader2.Peek() >= 0)
                                {
                                    logstring(reader2.ReadLine());
                                }
                                logstring("--------XML Document Content end--------");
                            }
                            // Unlike the 500 path, the stored fault code is the exception's
                            // message rather than a decoded SOAP fault.
                            faults.faultcodeSOAP = exception4.Message;
                            faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_AUTHORIZATION_ERROR;
                        }
                        else
                        {
                            stream = response2.GetResponseStream();
                            // On HTTP 500, exactly one Fault element is decoded and reported as
                            // METHODRESULT_CPEERROR, while zero or several mark the body as
                            // discarded.
                            if (httpWebResponse.StatusCode == HttpStatusCode.InternalServerError)
                            {
                                // A body that is not well-formed XML throws here and ends in the
                                // inner catch, not in the outer XmlException handler.
                                document2.Load(stream);
                                XmlNodeList list2 = document2.GetElementsByTagName("Fault", "http://schemas.xmlsoap.org/soap/envelope/");
                                if (1 == list2.Count)
                                {
                                    bool flag5 = faults.DecodeXML(document2);
                                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_CPEERROR;
                                    logstring("xResponse.TOTR64V2_MethodResponseFault.faultstring=" + faults.FaultStringCWMP + " ; xResponse.faultCode=" + faults.FaultStringCWMP);
                                }
                                else
                                {
                                    // faultcodeSOAP holds a fixed text instead of a decoded code.
                                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
                                    faults.faultcodeSOAP = "Xml Discarded by CPE";
                                }
                            }
                            else
                            {
                                // Any other status, for example 404, gets the same discarded
                                // result as a 500 reply without exactly one Fault.
                                logstring("Else HTTP 200 Call Back Message");
                                Debug.Assert(true, "Reponse status: TOTR064V2_MethodResponseFault.METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET");
                                faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
                                faults.faultcodeSOAP = "Xml Discarded by CPE";
                            }
                        }
                    }
                    catch (Exception exception5)
                    {
                        logstring(exception5.Message);
                        Debug.Assert(true, "Failure during WebException extraction of faultcodes");
                        if (null != stream)
                        {
                            if (stream.CanRead)
                            {
                                StreamReader reader3 = new StreamReader(stream);
                                while (reader3.Peek() >= 0)
                                {
                                    logstring(reader3.ReadLine());
                                }
                            }
                        }
                        faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
                        faults.faultcodeSOAP = "Xml Discarded by CPE";
                    }
                    return faults;
                }
                catch (ProtocolViolationException exception6)
                {
                    logstring(exception6.Message);
                    logstring("HTTPProtocol Error");
                    Debug.Assert(true, "HTTP Protocol violation error");
                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_PROTOCOLVIOLATIONEXEPTION;
                    faults.faultcodeSOAP = "HTTP Protocol violation error";
                    return faults;
                }
                catch (InvalidOperationException exception7)
                {
                    logstring(exception7.Message);
                    logstring("Network stack error");
                    Debug.Assert(true, "TOTR064 HTTP/SOAP stack error");
                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_INVALIDOPERATIONEXEPTION;
                    faults.faultcodeSOAP = "InvalidOperationException";
                    return faults;
                }
                catch (XmlException exception8)
                {
                    logstring(exception8.Message);
                    logstring("xmlDoc.LoadStream(reader) error");
                    Debug.Assert(true, "Xml document load error");
                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_INVALIDOPERATIONEXEPTION;
                    faults.faultcodeSOAP = "WebException Caught";
                    return faults;
                }
                catch (NullReferenceException exception9)
                {
                    logstring(exception9.Message);
                    logstring("Node NULL reference error");
                    Debug.Assert(true, "Document Node NULL reference error");
                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_INVALIDOPERATIONEXEPTION;
                    faults.faultcodeSOAP = "WebException Caught";
                    return faults;
                }
                catch (Exception exception10)
                {
                    logstring(exception10.Message);
                    logstring("Unknown exception at TOTR064V2_MethodResponseFault::Exception");
                    Debug.Assert(true, "TOTR064V2_MethodResponseFault::Exception at TOTR064V2_MethodResponseFault::Exception");
                    faults.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_INVALIDOPERATIONEXEPTION;
                    faults.faultcodeSOAP = "WebException Caught";
                    return faults;
                }
                finally
                {
                    // Closes the error-response stream on every exit from the try, including the
                    // returns inside the catch blocks.
                    if (null != stream)
                    {
                        stream.Close();
                    }
                }
            }

            // Reached only after a user break during the send, since every branch of the receive
            // block returns.
            return faults;
        }
    }
}
