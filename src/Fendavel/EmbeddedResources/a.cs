/*
 * Sends SOAP-style actions to a router over HTTP or HTTPS and turns each reply into a
 * CTOTR64ActionResult. A caller configures a CHTTPSOAPWebProxy with SetTechnicalOptions,
 * SetSecurityOptions and Set_Break_Handle. InvokeSOAPMessage then builds the URL and an XML
 * envelope, sends the body through CAsynHttpWebRequest and reads the reply through
 * CAsynHttpWebResponse. Both helpers also wait on the caller's break event, so a caller can abort
 * either step. URL parts, header names and XML tag names come from StringTable, which is filled
 * from an embedded resource. The session ID and the last seen server certificate are kept on the
 * proxy instance across calls.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;

namespace EmbeddedResources 
{ 
internal sealed class AssemblyResolver
{
 private static readonly Assembly m_embeddedAssembly;
 /// <summary>
 /// Runs once, on first use of the type, and loads the first manifest resource whose name equals
 /// the assembly's simple name as an in-memory assembly; if no such resource exists,
 /// m_embeddedAssembly stays null.
 /// </summary>
 static AssemblyResolver()
   {
    if (null==m_embeddedAssembly)
      {
        Assembly executingAssembly=Assembly.GetExecutingAssembly();
        String strAssemblyName=executingAssembly.GetName().Name;
        String[] strManifestResourceNames=executingAssembly.GetManifestResourceNames();
        foreach(String strResourceName in strManifestResourceNames)
          {
           // The comparison is exact and case-sensitive, so a resource whose name only starts with
           // the assembly name is skipped.
           if (strAssemblyName!=strResourceName) {continue;}
           Stream resourceStream=executingAssembly.GetManifestResourceStream(strAssemblyName);
           Byte[] assemblyBytes=StreamHelper.ReadAllBytes(resourceStream);
           // The loop stops after the first match, so at most one resource is read.
           m_embeddedAssembly=Assembly.Load(assemblyBytes);
           break;
          } // foreach (String strResourceName in strManifestResourceNames)
       }  // if (null==m_embeddedAssembly)
    }} // 

internal sealed partial class StringTable
{
 /// <summary>
 /// Raw bytes of the string resource, written once by the static constructor and readonly
 /// afterwards.
 /// </summary>
 internal static readonly byte[] m_stringData;
 static StringTable()
   {
    if (null==m_stringData)
     {
      Assembly executingAssembly=Assembly.GetExecutingAssembly();
      // The resource name is the assembly name written twice; for an assembly named X the resource
      // looked up is XX.
      Stream resourceStream=executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name+executingAssembly.GetName().Name);
      m_stringData=StreamHelper.ReadAllBytes(resourceStream);
     }
    }} // 
} // namespace EmbeddedResources

namespace FENLENOR.WANDevice.WANDSLConnectionManagement
{
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;

  /// <summary>
  /// Holds the two output values of an add-connection action as plain strings; it owns nothing, so
  /// both Dispose methods do no work.
  /// </summary>
  public sealed class AddConnectionDeviceAndServiceResponse:System.IDisposable
  {
      private String m_strNewWANConnectionDevice;
      private String m_strNewWANConnectionService;
      public AddConnectionDeviceAndServiceResponse()
      {
      }
      private void ReleaseResources()
      {
      }

       /// <summary>
       /// DefaultValue only informs designers and serializers; the backing fields still start as
       /// null until a setter runs.
       /// </summary>
       [DefaultValue("")]
       [Category("NewIPInterface")]
       public string NewWANConnectionDevice 
      {
        get 
          { 
            return m_strNewWANConnectionDevice;
          }
        set
          {
           m_strNewWANConnectionDevice=value;
          }
      }
       [DefaultValue("")]
       [Category("NewIPInterface")]
       public string NewWANConnectionService 
      {
        get 
          { 
            return m_strNewWANConnectionService;
          }
        set
          {
           m_strNewWANConnectionService=value;
          }
      }
      protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
	    {
	    }
		public void Dispose()
	    {
		    this.Dispose(true);
		    System.GC.SuppressFinalize(this);
	    }
    } // public sealed class AddConnectionDeviceAndServiceResponse 
} // namespace FENLENOR.WANDevice.WANDSLConnectionManagement

namespace FENLENOR.AsynHttpWebRequest
{
 using System;
 using System.Threading;
 using System.Net;
 using System.Xml;
 using EmbeddedResources;
 
 /// <summary>
 /// Sends one request body asynchronously and blocks the caller until the send completes, the break
 /// event fires, or 30 seconds pass.
 /// </summary>
 public sealed class CAsynHttpWebRequest:System.IDisposable
  {
   /// <summary>
   /// Passed to RequestState so the completing side can signal it; it is reset before and after
   /// each wait, so one instance can serve several calls in sequence.
   /// </summary>
   public ManualResetEvent m_allReqDone;
   private RequestState m_requestState;

   private CAsynHttpWebRequest()
    {
     m_allReqDone=new ManualResetEvent(false);
     m_requestState=new RequestState(m_allReqDone);
    }
   /// <summary>
   /// The break event is owned by the caller and shared with other objects; it goes into the wait
   /// array, so a null handle makes WaitAny throw.
   /// </summary>
   public CAsynHttpWebRequest(ManualResetEvent heventBreak)
    {
     m_allReqDone=new ManualResetEvent(false);
     m_requestState=new RequestState(m_allReqDone);
     m_requestState.m_heventBreak=heventBreak;
    }
  /// <summary>
  /// The return value is always false; the outcome reaches the caller only through lErrorRequest
  /// and through any exception rethrown at the end.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] public Boolean MakeAsyncRequest(HttpWebRequest objHTTPReq,ref Int32 lErrorRequest,XmlDocument xmlDocument)
   {
    m_requestState.request=objHTTPReq;
    m_requestState.xmlDocument=xmlDocument;
    // Clears a signal left over from an earlier call, so the wait below cannot end early.
    Boolean bResetResult0000=m_allReqDone.Reset();
    IAsyncResult result=(IAsyncResult)(objHTTPReq.BeginGetRequestStream(new AsyncCallback(WebRequest_BeginGetRequest.WriteCallBack),m_requestState));
    // Waiting is skipped when the callback already signalled completion before this check.
    if (null!=result && false==m_allReqDone.WaitOne(0,false))
     {
      WaitHandle[] fWaitHandleArray=new WaitHandle[2];

      fWaitHandleArray[0]=m_allReqDone;
      fWaitHandleArray[1]=m_requestState.m_heventBreak;

      // WaitAny returns 0 for completion, 1 for the break event, or WaitHandle.WaitTimeout after
      // 30000 ms; on a timeout lErrorRequest keeps whatever value the caller put in.
      int iSignaledIndex=WaitHandle.WaitAny(fWaitHandleArray,30000,false);
      if (0==iSignaledIndex) // Index des ersten vom System signalisierten WaitHandle-Objektes hier m_allReqDone
        {
         lErrorRequest=0;
        }
       else if (1==iSignaledIndex) // Index des ersten vom System signalisierten WaitHandle-Objektes hier m_heventBreak
        {
         lErrorRequest=1;
        }

      Boolean bResetResult0001=m_allReqDone.Reset();
     }

    // An exception stored on the shared RequestState is rethrown here on the calling thread, after
    // the wait has finished.
    System.Exception eException=m_requestState.eException;
    if (null != eException) throw eException;

    return false;
   }
   private void ResetBreakEvent()
    {
     Boolean bResetResult0000=m_requestState.m_heventBreak.Reset();
    } // private void ResetBreakEvent()

   /// <summary>
   /// Disposing resets the caller's shared break event, which also clears a pending break for every
   /// other helper that uses the same handle.
   /// </summary>
   protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
	    {
        if (A_0)
         {
		  Boolean bResetResult0000=m_requestState.m_heventBreak.Reset();
         }
	    }
		public void Dispose()
	    {
		 this.Dispose(true);
		 System.GC.SuppressFinalize(this);
	    }

  } // public sealed class CAsynHttpWebRequest:System.IDisposable
} // namespace FENLENOR.AsynHttpWebRequest

namespace FENLENOR 
{ 
using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using EmbeddedResources;

 /// <summary>
 /// Result record for one SOAP action: the category in eResult plus fault code and fault text, the
 /// numeric error code with its description, and the method name.
 /// </summary>
 public sealed class CTOTR64ActionResult:System.IDisposable
 {
  /// <summary>
  /// The values are given explicit numbers so they stay stable; GetVerboseE_ACTIONRESULT has a case
  /// for each of them except ACTIONRESULT_USERBREAK.
  /// </summary>
  public enum E_ACTIONRESULT
	{
	 ACTIONRESULT_OK=0,
	 ACTIONRESULT_CPEERROR=1,
	 ACTIONRESULT_CLIENTERROR=2,
	 ACTIONRESULT_EXPECTEDVALUENOTFOUND=3,
	 ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET=4,
	 ACTIONRESULT_PROTOCOLVIOLATIONEXEPTION=5,
	 ACTIONRESULT_INVALIDOPERATIONEXEPTION=6,
	 ACTIONRESULT_AUTHORIZATION_ERROR=7,
	 ACTIONRESULT_CLIENTEXCEPTION=8,
	 ACTIONRESULT_WEBEXCEPTION_SECURECHANNELFAILURE=9,
	 ACTIONRESULT_USERBREAK=10,
	}
  public E_ACTIONRESULT eResult;
  public String strSOAPFaultcode;
  public String strSOAPFaultstring;
  public uint ulTR64Errorcode;
  public String strTR64Errordescription;
  public String strServiceMethod;

  /// <summary>
  /// String fields start empty rather than null so callers can print them without checks;
  /// ulTR64Errorcode starts at 0.
  /// </summary>
  public CTOTR64ActionResult()
   {
    strSOAPFaultcode="";
    strSOAPFaultstring="";
    strTR64Errordescription="";
    strServiceMethod="";
   } // 
  private void ReleaseResources()
   {
   } // 

  /// <summary>
  /// Maps each result to a fixed table text; any value without a case, for example
  /// ACTIONRESULT_USERBREAK (10), becomes table entry 445 + "ACTIONRESULT_USERBREAK" + entry 462,
  /// because Convert.ToString yields the enum member's name.
  /// </summary>
  public String GetVerboseE_ACTIONRESULT(E_ACTIONRESULT eActionResult)
   {
    String strVerbose;
    switch(eActionResult)
     {
      case E_ACTIONRESULT.ACTIONRESULT_OK: strVerbose=StringTable.Get(1); break;
      case E_ACTIONRESULT.ACTIONRESULT_CPEERROR: strVerbose=StringTable.Get(12); break;
      case E_ACTIONRESULT.ACTIONRESULT_CLIENTERROR: strVerbose=StringTable.Get(35); break;
      case E_ACTIONRESULT.ACTIONRESULT_EXPECTEDVALUENOTFOUND: strVerbose=StringTable.Get(64); break;
      case E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET: strVerbose=StringTable.Get(113); break;
      case E_ACTIONRESULT.ACTIONRESULT_PROTOCOLVIOLATIONEXEPTION: strVerbose=StringTable.Get(178); break;
      case E_ACTIONRESULT.ACTIONRESULT_INVALIDOPERATIONEXEPTION: strVerbose=StringTable.Get(235); break;
      case E_ACTIONRESULT.ACTIONRESULT_AUTHORIZATION_ERROR: strVerbose=StringTable.Get(290); break;
      case E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION: strVerbose=StringTable.Get(335); break;
      case E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTION_SECURECHANNELFAILURE: strVerbose=StringTable.Get(372); break;
      default: strVerbose=StringTable.Get(445)+Convert.ToString(eActionResult)+StringTable.Get(462); break;
     } // switch(eActionResult)
    return strVerbose;
   } //  public String GetVerboseE_ACTIONRESULT(E_ACTIONRESULT eActionResult)
   protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		 {
        if (A_0)
         {
			 ReleaseResources();
         }
		 }
		 public void Dispose()
		 {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		 }
 } // public sealed class CTOTR64ActionResult:IDisposable
} // namespace FENLENOR

namespace FENLENOR 
{ 
 using System;
 using System.Net;
 using System.Threading;
 using System.Xml;
 using System.IO;
 using System.Collections.Specialized;
 using System.Security.Cryptography.X509Certificates;
 using FENLENOR.AsynHttpWebRequest;
 using FENLENOR.AsynHttpWebResponse;
 using EmbeddedResources;

 public sealed partial class CHTTPSOAPWebProxy:System.IDisposable
 {
	/// <summary>
	/// Set when the method named by table entry 823 is invoked; while it is non-empty every other
	/// request carries it in a SOAP header.
	/// </summary>
	public String m_strSessionUUID;
	public Boolean m_bwithAuthentication;
	public String m_strPwdforAuthentication;
	public String m_strUserforAuthentication;
	public Boolean m_bwithhttps;
	/// <summary>
	/// Shared break event handed to each request and response helper; signalling it aborts the wait
	/// that is running.
	/// </summary>
	public ManualResetEvent m_heventBreak;
	public String m_strRouterIP;
	/// <summary>
	/// Filled only by SetTechnicalOptions when a port separator is present; otherwise it keeps its
	/// earlier value, which may be null.
	/// </summary>
	public String m_strUnsecurePort;
	public String m_strSecurePort;
	/// <summary>
	/// Created on first need and refreshed whenever a response or WebException exposes a server
	/// certificate.
	/// </summary>
	private CRouterCertificate m_routerCertificate;
	public CHTTPSOAPWebProxy  m_CHTTPSOAPWebProxy;


  public CHTTPSOAPWebProxy()
   {
    m_strSessionUUID="";
    m_CHTTPSOAPWebProxy=null;
    m_heventBreak=null;
   } // public CHTTPSOAPWebProxy()
   /// <summary>
   /// Splits strIPwPort at the first occurrence of the separator from table entry 465. If the
   /// separator sits at index 11 in a 16-character string, the IP is characters 0 to 10 and the
   /// port is the 16 - 11 - 1 = 4 characters after it. A null string throws.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)] public Boolean SetTechnicalOptions([MarshalAs(UnmanagedType.U1)] Boolean bwithAuthentication,String strUserforAuthentication,String strPwdforAuthentication,String strIPwPort)
  {
   int strPortStartIndex;
   long strPortLength;

   m_bwithAuthentication=bwithAuthentication;
   m_strUserforAuthentication=strUserforAuthentication;
   m_strPwdforAuthentication=strPwdforAuthentication;
   strPortStartIndex=strIPwPort.IndexOf(StringTable.Get(465));
   strPortLength=strIPwPort.Length-strPortStartIndex-1;
   // Without a separator the whole string becomes the IP and m_strUnsecurePort is left as it was.
   if (-1!=strPortStartIndex)
    {
     m_strRouterIP=strIPwPort.Substring(0,strPortStartIndex);
     m_strUnsecurePort=strIPwPort.Substring(strPortStartIndex+1,(int)strPortLength);
    }
   else {m_strRouterIP=strIPwPort;}

    return true;
   }
   /// <summary>
   /// The secure port is replaced only when HTTPS is on and the new port is non-empty, so an empty
   /// string keeps an earlier port. The method returns false in every case.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)] public Boolean SetSecurityOptions(
   [MarshalAs(UnmanagedType.U1)] Boolean bwithhttps,
   String strSecurityPort)
  {
   Boolean buseSSL=true;
   m_bwithhttps=bwithhttps;
   if (buseSSL==bwithhttps)
    {
     if (false==strSecurityPort.Equals("")) {m_strSecurePort=strSecurityPort;}
    }
  return false;
  }
  /// <summary>
  /// Returns true and fills the ref argument only after an earlier InvokeSOAPMessage captured a
  /// certificate; otherwise the ref argument is left untouched.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] public Boolean GetRouterCertificate(ref CRouterCertificate pCRouterCertificate)
  {
  CRouterCertificate pCRouterCertificateMine;Boolean bret=false;

  pCRouterCertificateMine=m_routerCertificate;
  if (null != pCRouterCertificateMine)
   {
    pCRouterCertificate=pCRouterCertificateMine;
    bret=true;
   }
  return bret;
  }

  // Send WebMethod and associated arguments and get back the result with releveant TR64 Action Result code
  public CTOTR64ActionResult InvokeSOAPMessage(
	  String strServiceControlURL,String strServiceType,
	  String strMethode,
	  StringCollection strColArguInputNames,
      StringCollection strColArguInputValues,
	  StringCollection strColArguOutputNames,
      StringCollection strColArguOutputValues)
   {
    Stream gs=null;
    TextReader responsereader;
    CTOTR64ActionResult pCTOTR64ActionResult;
    HttpWebRequest objHTTPReq;
    X509Certificate pCertificate=null;
    XmlDocument xmlDocument;
    XmlNodeList xmlnodelist;
    XmlDocument xmlResponseDocument;
    XmlNode xmlChildNodeElementInputArguments;
    Int32 lIndex;
    String strArgumentValue,strArgumentName;
    ServicePoint servpnt;
    WebResponse wr0000;
    HttpWebResponse wr;
    String strurl;
    String strserviceType;
    XmlNodeList xmlnodelist2;
    String strTemporary;
    String strOutArgument;
    Int32 lerrorrequest;
    CAsynHttpWebRequest pCAsynHttpWebRequest;
    CAsynHttpWebResponse pCAsynHttpWebResponse;
  
    // Concat with a single argument gives the same text, or an empty string for null, so a null
    // service type does not throw here.
    strserviceType=string.Concat(strServiceType);
    pCTOTR64ActionResult=new CTOTR64ActionResult();
    pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK;
    pCTOTR64ActionResult.strServiceMethod=strMethode;
    CredentialCache pCredentialCache=null;
    //Set up the HTTP request
    ServicePointManager.CertificatePolicy=new CRouterCertificatePolicy();
    ServicePointManager.Expect100Continue=false;
    ServicePointManager.CheckCertificateRevocationList=false;

    if (true==m_bwithhttps)
     {
      if (null != m_strSecurePort && false==m_strSecurePort.Equals(""))
       {
		// HTTPS URL built from prefix entry 468, the IP and, when configured, the separator and
		// the secure port; with no secure port the scheme's default port applies.
		strurl=string.Concat(StringTable.Get(468),m_strRouterIP,StringTable.Get(465),m_strSecurePort);
       }
      else // assuming same port cause none is set explicit
       {
		strurl=string.Concat(StringTable.Get(468),m_strRouterIP);
       }
     // Append controlURL to strUri
     strurl += strServiceControlURL;
    }
else
	 {
	  // A null m_strUnsecurePort is treated by Concat as empty, so the URL then ends in the
	  // separator alone before the control URL.
	  strurl=string.Concat(StringTable.Get(485),m_strRouterIP,StringTable.Get(465),m_strUnsecurePort);
       // Append controlURL to strUri
	    strurl += strServiceControlURL;

	 }

    // Building the Uri happens outside any try block, so a malformed address throws straight to
    // the caller.
    objHTTPReq=(HttpWebRequest)(WebRequest.CreateDefault(new Uri(strurl)));
    // Replaces the default proxy with an empty WebProxy instance for this request.
    objHTTPReq.Proxy=new WebProxy();

   if (m_bwithAuthentication)
     {	
      String strUser;
      // A missing or empty user name falls back to the fixed name in table entry 500.
      if (string.IsNullOrEmpty(m_strUserforAuthentication)) {strUser=StringTable.Get(500);}
      else {strUser=m_strUserforAuthentication;}
      NetworkCredential objNetCredential=new NetworkCredential(strUser,m_strPwdforAuthentication);
      objHTTPReq.Credentials=objNetCredential;
      objHTTPReq.AllowWriteStreamBuffering=true;
      // to prevent that false connection of different type will be reused as this may cause problems at Basicdigest ..
      objHTTPReq.KeepAlive=false;
     }
    if (null != pCredentialCache) {objHTTPReq.Credentials=pCredentialCache;}
    // KeepAlive is forced off for every request, not only authenticated ones, so each call opens a
    // fresh connection.
    objHTTPReq.KeepAlive=false;
    objHTTPReq.PreAuthenticate=true;
    objHTTPReq.Method=StringTable.Get(523);
    objHTTPReq.Accept=StringTable.Get(532);
    objHTTPReq.ContentType=StringTable.Get(539);
    // The header value is the service type, then the joining text from entry 607, then the method
    // name.
    objHTTPReq.Headers.Add(StringTable.Get(586),string.Concat(
     strserviceType,StringTable.Get(607),strMethode));

    xmlDocument=new XmlDocument();
    // Keeps whitespace exactly as written when the document is serialized for sending.
    xmlDocument.PreserveWhitespace=true;
  try
	{
	// Create SOAP XML Package with arguments
	 XmlNode soapenvelopeNode=(XmlNode)xmlDocument.CreateNode(XmlNodeType.Element,StringTable.Get(610),StringTable.Get(613),StringTable.Get(630));
	 XmlNode xmlenvelopeNode=(XmlNode)xmlDocument.AppendChild(soapenvelopeNode);
	 XmlNode envelopeAttribute1=xmlDocument.CreateNode(XmlNodeType.Attribute,StringTable.Get(713),StringTable.Get(630));
	 envelopeAttribute1.Value=StringTable.Get(740);
	 XmlNode soapenvelopenode=soapenvelopeNode.Attributes.SetNamedItem(envelopeAttribute1);

		// The method named by entry 823 opens a session: the first input value becomes the session
		// ID and no session header is added to this request. An empty input collection throws, and
		// the empty catch below swallows it.
		if(true==strMethode.Equals(StringTable.Get(823)))
		 {
		  m_strSessionUUID=strColArguInputValues[0];
		 }
		 else
		  {
		   // Adding SOAP header with the session ID if a session has been established
		   if(false==m_strSessionUUID.Equals(""))
		    {
		     XmlNode soapenvheaderNode=(XmlNode)xmlDocument.CreateNode(XmlNodeType.Element,StringTable.Get(610),StringTable.Get(864),StringTable.Get(630));
		     soapenvelopeNode.AppendChild(soapenvheaderNode);
		     XmlNode soapCWMPNodeNode=(XmlNode)xmlDocument.CreateNode(XmlNodeType.Element,StringTable.Get(877),StringTable.Get(886),StringTable.Get(905));
		     soapCWMPNodeNode.InnerText=m_strSessionUUID;
		     XmlNode soapenveheadpackAttribute=xmlDocument.CreateNode(XmlNodeType.Attribute,StringTable.Get(610),StringTable.Get(930),StringTable.Get(630));
		     soapenveheadpackAttribute.InnerText=StringTable.Get(959);
		     XmlNode setnamedCWMPSessionIDnode=soapCWMPNodeNode.Attributes.SetNamedItem(soapenveheadpackAttribute);
		     soapenvheaderNode.AppendChild(soapCWMPNodeNode);

		    }
		    // The session is cleared only after the header was built, so this closing call still
		    // carries the ID and only later calls go without it.
		    if(true==strMethode.Equals(StringTable.Get(962))) 
		     {
		      m_strSessionUUID="";
		     }

		  }

	 XmlNode xmlenvbodyNode=(XmlNode)xmlDocument.CreateNode(XmlNodeType.Element,StringTable.Get(610),StringTable.Get(1005),StringTable.Get(630));
	 XmlNode xmlbodyNode=(XmlNode)xmlenvelopeNode.AppendChild(xmlenvbodyNode);
     // The method element is created in the service-type namespace, so the service type also
     // serves as the XML namespace.
     XmlNode methodNode=(XmlNode)xmlDocument.CreateNode(XmlNodeType.Element,StringTable.Get(1014),strMethode,strserviceType);
     XmlNode methodNodeNode=(XmlNode)xmlenvbodyNode.AppendChild(methodNode);
	 // Add argument nodes to method node
	 int i;
	 if (0<strColArguInputNames.Count)
	  {
		// Names and values are paired by index; if the value collection is shorter, the indexer
		// throws, the empty catch swallows it, and the remaining arguments are left out of the
		// request that is still sent.
		for(i=0; i<strColArguInputNames.Count;i++)
		  {
		   strArgumentName=(String)strColArguInputNames[i];
		   strArgumentValue=(String)strColArguInputValues[i];
		   xmlChildNodeElementInputArguments=(XmlNode)xmlDocument.CreateNode(XmlNodeType.Element,StringTable.Get(1014),strArgumentName,"");
		   xmlChildNodeElementInputArguments.InnerText=strArgumentValue;
		   XmlNode methodNodeNode2=(XmlNode)methodNode.AppendChild(xmlChildNodeElementInputArguments);
		  }
	   }
	 }
	catch(System.Exception)
	 {
	 }
    pCAsynHttpWebRequest=new CAsynHttpWebRequest(m_heventBreak);
    // 10000 is a marker value that only the wait in MakeAsyncRequest overwrites, with 0 or 1; a
    // timeout or an early completion leaves it unchanged.
    lerrorrequest=10000;

	try
	 {
	  // Exceptions from the send step are swallowed, so only a user break (1) stops the call here;
	  // any other failure shows up when the response is read.
	  pCAsynHttpWebRequest.MakeAsyncRequest(objHTTPReq,ref lerrorrequest,xmlDocument);
	 } // try
	catch(WebException EWebexception)
	 {
	 } // catch(WebException EWebexception) 
	catch(System.Exception Eaaa)
	 {
	 } // catch(System.Exception Eaaa) 
	if (lerrorrequest==1) // user break
	  {
        pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_USERBREAK;
        return pCTOTR64ActionResult;
      } // if (lerrorrequest==1)
    // The ServicePoint is shared by all requests to the same host: idle connections are capped at
    // 2000 ms, and the limit is raised to at least 4 connections.
    servpnt=objHTTPReq.ServicePoint;
    if(null != servpnt)
     {
      if (servpnt.MaxIdleTime>2000) {servpnt.MaxIdleTime=2000;}
      // per server upto 4 connections for upnp router
      if (servpnt.ConnectionLimit<4) {servpnt.ConnectionLimit=4;}
     } // if(null != servpnt)
        xmlResponseDocument=new XmlDocument();	
	    // Want all our responses with authentification
        objHTTPReq.PreAuthenticate=true;
	    objHTTPReq.Timeout=30000;
		// A fresh helper is created with the same break event, so one break signal can abort
		// either the send or the receive.
		pCAsynHttpWebResponse=new CAsynHttpWebResponse(m_heventBreak);
	    lerrorrequest=10000;

	    try
	     {
	       // The response helper reports 1 for a user break and 258 (WaitHandle.WaitTimeout) for a
	       // timeout; any other value, including the marker 10000, continues to the parsing below.
	       responsereader=pCAsynHttpWebResponse.MakeAsyncResponse(objHTTPReq,ref lerrorrequest);
	         if (lerrorrequest==1) // user break
	          {
	           pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_USERBREAK;
	           return pCTOTR64ActionResult;
	          }
	        else if (lerrorrequest==258) // wait timed out
	          { // Error in Response no SOAP packet also but HTTP Exception
	           pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
	           return pCTOTR64ActionResult;
	          }
         // When no reader is returned, the response document stays empty, and every expected
         // output below is then reported as not found.
         if (responsereader != null)
          {
           xmlResponseDocument.Load(responsereader);
          }
         // The certificate is copied field by field into m_routerCertificate so
         // GetRouterCertificate can report it after this call.
         servpnt=objHTTPReq.ServicePoint;
         if(null != servpnt)
          {
           X509Certificate certificate=servpnt.Certificate;
           if(null != certificate)
             {
              if (null==m_routerCertificate) {m_routerCertificate=new CRouterCertificate();}
              if (null!=m_routerCertificate)
               {
                m_routerCertificate.strName=certificate.Subject;
                m_routerCertificate.strIssuerName=certificate.Issuer;
                m_routerCertificate.strEffectiveDate=certificate.GetEffectiveDateString();
                m_routerCertificate.strExpirationDate=certificate.GetExpirationDateString();
                m_routerCertificate.strFormat =certificate.GetFormat();
                m_routerCertificate.strFingerPrint=certificate.GetCertHashString();
                m_routerCertificate.strKeyAlgorithm=certificate.GetKeyAlgorithm();
                m_routerCertificate.strKeyAlgorithmParameters=certificate.GetKeyAlgorithmParametersString();
                m_routerCertificate.strPublicKey=certificate.GetPublicKeyString();
                m_routerCertificate.strRawCertData=certificate.GetRawCertDataString();
                m_routerCertificate.strSerialNumber=certificate.GetSerialNumberString();
               }
            } // if(null != certificate)
          } // if(null != servpnt)
        // Consider positive case first
        xmlnodelist=xmlResponseDocument.GetElementsByTagName(StringTable.Get(1017));
        // Any element with the tag from entry 1017 counts as a fault: the method returns
        // ACTIONRESULT_CPEERROR at once, without reading fault details or output values.
        if (0==xmlnodelist.Count) 
         {pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK;}
        else 
         {
          pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CPEERROR;
          return pCTOTR64ActionResult;
         }
        //  should contain all things we have requested as an answer (otherwise we find more soap fault attributes or at least a missing output argument
        for (lIndex=0; lIndex<strColArguOutputNames.Count; lIndex++)
          {
           strOutArgument=(String)strColArguOutputNames[lIndex];
           xmlnodelist2=xmlResponseDocument.GetElementsByTagName(strOutArgument);
           // Only an output tag found exactly once counts. With outputs A and B, where A appears
           // once and B is absent, slot 0 gets A's text and slot 1 gets the literal name B, and
           // the result becomes EXPECTEDVALUENOTFOUND.
           if(1==xmlnodelist2.Count)
            {
             strOutArgument=xmlnodelist2.Item(0).InnerText.ToString();
             // Insert at lIndex shifts any entries the caller already placed in the collection, so
             // callers normally pass an empty one.
             strColArguOutputValues.Insert(lIndex,strOutArgument);
            } // if (xmlnodelist2.Count==1)
           else
            {
              pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_EXPECTEDVALUENOTFOUND;
              pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1036);
              // On a miss, strOutArgument still holds the argument name, so the name itself is
              // stored as that slot's value.
              strColArguOutputValues.Insert(lIndex,strOutArgument);
            }
          } // for (lIndex,strColArguOutputNames.Count; lIndex++)

     } // try
	catch(WebException eWebException00000)
	     {
            // The certificate is also captured on failure, so a TLS or HTTP error still lets the
            // caller inspect the server's certificate.
            servpnt=objHTTPReq.ServicePoint;
            if(null != servpnt)
             {
              pCertificate=servpnt.Certificate;
              if(null != pCertificate)
               {
                if (null==m_routerCertificate) {m_routerCertificate=new CRouterCertificate();}
                if (null!=m_routerCertificate)
                  {
                   m_routerCertificate.strName=pCertificate.Subject;
                   m_routerCertificate.strIssuerName=pCertificate.Issuer;
                   m_routerCertificate.strEffectiveDate=pCertificate.GetEffectiveDateString();
                   m_routerCertificate.strExpirationDate=pCertificate.GetExpirationDateString();
                   m_routerCertificate.strFormat =pCertificate.GetFormat();
                   m_routerCertificate.strFingerPrint=pCertificate.GetCertHashString();
                   m_routerCertificate.strKeyAlgorithm=pCertificate.GetKeyAlgorithm();
                   m_routerCertificate.strKeyAlgorithmParameters=pCertificate.GetKeyAlgorithmParametersString();
                   m_routerCertificate.strPublicKey=pCertificate.GetPublicKeyString();
                   m_routerCertificate.strRawCertData=pCertificate.GetRawCertDataString();
                   m_routerCertificate.strSerialNumber=pCertificate.GetSerialNumberString();
                  } // if (null!=m_routerCertificate)
                } // if(null != pCertificate)
              } // if(null != servpnt)


		    wr0000=eWebException00000.Response;
		    try
		    { // Is underlying response based on HTTP protocol
              // When the exception carries no response, for example on a connect failure, wr is
              // null; the StatusCode access then throws and lands in the inner catch with table
              // entry 1298.
              wr=(System.Net.HttpWebResponse)eWebException00000.Response;

              // See if we have an SOAP Fault Packet within
	          if(wr.StatusCode==System.Net.HttpStatusCode.Unauthorized)
	            {
	             // We have no more chance to authorise again at the same http connection with same Url
	             // 401 Unauthorized
	             pCTOTR64ActionResult.strSOAPFaultcode=eWebException00000.Message;
	             // 401 returns right away; gs stays null, so the finally block has nothing to
	             // close.
	             pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_AUTHORIZATION_ERROR;
	             return pCTOTR64ActionResult;
	            } // if(wr.StatusCode==System.Net.HttpStatusCode.Un..)
	          else
	           {
	            // Assigned before loading so the finally block closes the stream on every path
	            // through the 500 branch.
	            gs=wr0000.GetResponseStream();
		        if(wr.StatusCode==System.Net.HttpStatusCode.InternalServerError)
                  {
                   // http code 500
                   xmlResponseDocument.Load(gs);
                   xmlnodelist=xmlResponseDocument.GetElementsByTagName(StringTable.Get(1103));
                   // Details are read only when exactly one element with the tag from entry 1103
                   // exists; a second match counts as no fault packet.
                   if(1==xmlnodelist.Count)
                    {
                     pCTOTR64ActionResult.strSOAPFaultcode=xmlnodelist.Item(0).InnerText.ToString();
                     xmlnodelist=xmlResponseDocument.GetElementsByTagName(StringTable.Get(1122));
                     pCTOTR64ActionResult.strSOAPFaultstring=xmlnodelist.Item(0).InnerText.ToString();
                     xmlnodelist=xmlResponseDocument.GetElementsByTagName(StringTable.Get(1145));
                     strTemporary=xmlnodelist.Item(0).InnerText;
                     // A fresh NumberFormatInfo parses with culture-independent rules; non-numeric
                     // text or a missing element throws, which the inner catch turns into
                     // WEBEXCEPTIONNOSOAPFAULTPACKET after the fault code was already stored.
                     pCTOTR64ActionResult.ulTR64Errorcode=Convert.ToUInt32(strTemporary,new NumberFormatInfo());
                     // Get Error states human readable description
                     xmlnodelist=xmlResponseDocument.GetElementsByTagName(StringTable.Get(1164));
                     pCTOTR64ActionResult.strTR64Errordescription=xmlnodelist.Item(0).InnerText.ToString();
                     pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CPEERROR;
                    } // if(1==xmlnodelist.Count)
                   else
                    {
                      pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
                      pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1197);
                    }
                   } // if(wr.StatusCode==System.Net.Http..)
                 else
                  {
                   // Any other http Error code
                   pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
                   pCTOTR64ActionResult.strSOAPFaultcode=eWebException00000.Message;
                  } // if(wr.StatusCode==System.Net.Http..) 
                 } // if(wr.StatusCode==System.Net.Http..)
	         }
	        catch(System.Exception Ax0)
           {
            // Any failure while reading the error response, such as a null response, bad XML or a
            // missing tag, ends here and replaces the fault code with table entry 1298.
            pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET;
            pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1298);
           } // catch(System.Exception Ax0)
	 }
	catch(System.Net.ProtocolViolationException Epvex0)
	{
	 // ProtocolViolationException derives from InvalidOperationException, so this catch must come
	 // before the next one or it would never be reached.
	 pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_PROTOCOLVIOLATIONEXEPTION;
	 pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1413);
	}
	catch(System.InvalidOperationException Eioe0)
	{
	 pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_INVALIDOPERATIONEXEPTION;
	 pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1500);
	}
	catch(System.Xml.XmlException Exede)
	{
	 // XmlException, NullReferenceException and the general case share the same result code and
	 // differ only in their table text, which is the only way to tell them apart afterwards.
	 pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_INVALIDOPERATIONEXEPTION;
	 pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1613);
	}
	catch(System.NullReferenceException Enrf)
	{
	 pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_INVALIDOPERATIONEXEPTION;
	 pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1678);
	}
	catch(System.Exception Eioe)
	{
	 pCTOTR64ActionResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_INVALIDOPERATIONEXEPTION;
	 pCTOTR64ActionResult.strSOAPFaultcode=StringTable.Get(1755);
	}
	finally
	{
	 // Only the error-response stream is closed here; the reader from the success path belongs to
	 // the response helper.
	 if (null!=gs) 
      {
       gs.Close(); // close here
      }
     } // finally

      return pCTOTR64ActionResult;
   } // public CTOTR64ActionResult InvokeSOAPMessage(...)
  /// <summary>
  /// Replaces the break handle used by later InvokeSOAPMessage calls; a call already running keeps
  /// the handle it started with. It returns true in every case.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] public Boolean Set_Break_Handle(ManualResetEvent heventBreak)
    {
     m_heventBreak=heventBreak;
     return true;
    }
  private void ReleaseResources()
    {

    }
  /// <summary>
  /// Only clears the reference; the referenced proxy is not disposed.
  /// </summary>
  public void DestroyCHTTPSOAPWebProxy()
   {
    if (null!=m_CHTTPSOAPWebProxy)
    {
     m_CHTTPSOAPWebProxy=null;
    }
   }
   public static void logstring(String strlog)
   {
   }
  /// <summary>
  /// Drops the session, so following requests go out without the session header, just as after the
  /// closing method named by entry 962.
  /// </summary>
  public void ResetConfigurationSessionID()
  {
   m_strSessionUUID="";
  }

  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		 {
        if (A_0)
         {
			 ReleaseResources();
         }
		 }
		 public void Dispose()
		 {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		 }

 }
 // public sealed class CHTTPSOAPWebProxy: System.IDisposable
} // namespace FENLENOR
