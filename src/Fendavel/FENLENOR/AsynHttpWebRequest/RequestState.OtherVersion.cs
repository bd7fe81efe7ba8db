using System;
using System.Net;
using System.Threading;
using System.Xml;

namespace FENLENOR.AsynHttpWebRequest
{
	/// <summary>
	/// State for one pending asynchronous web request, shared between the caller and the completion
	/// callback.
	/// </summary>
	public sealed class RequestState
	{
    public ManualResetEvent m_allReqDone;
    public HttpWebRequest request;
    public XmlDocument xmlDocument;
    private static int BUFFER_SIZE = 1024;
    public Exception eException;
    public ManualResetEvent m_heventBreak;
    /// <summary>
    /// The caller owns the event passed in, which marks that all requests are done.
    /// </summary>
    public RequestState(ManualResetEvent allReqDone) 
		{
			 m_allReqDone = allReqDone;
		}
	}
}
