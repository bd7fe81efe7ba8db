/*
 * Carries data between the thread that starts a request and its callback: the request, the XML
 * body, the completion and break events, and any exception raised.
 */
using System;
using System.Net;
using System.Threading;
using System.Xml;

namespace FENLENOR.AsynHttpWebRequest
{
	public sealed class RequestState
	{
		public ManualResetEvent m_allReqDone;

		public HttpWebRequest request;

		public XmlDocument xmlDocument;

		public Exception eException;

		public ManualResetEvent m_heventBreak;

		private static int bufferSize = 1024;

		public RequestState(ManualResetEvent allReqDone)
		{
			this.m_allReqDone = allReqDone;
		}
	}
}
