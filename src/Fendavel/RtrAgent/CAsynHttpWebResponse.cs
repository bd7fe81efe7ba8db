/*
 * Fetches an HTTP response asynchronously and returns its body as an in-memory reader, waiting up
 * to 30 seconds for the callback or the caller's cancel event. The callback fills a per-instance
 * ResponseState with the response, the accumulated text and any exception, which MakeAsyncResponse
 * reads after the wait.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
namespace Fendavel.RtrAgent
{
	#region Http Response Class
	public sealed class CAsynHttpWebResponse : IDisposable
	{
		private ResponseState m_objResponseState;

		public CAsynHttpWebResponse()
		{
			m_objResponseState = new ResponseState();
		}

		public TextReader MakeAsyncResponse(System.Net.HttpWebRequest objHTTPReq, ref Exception eException, ManualResetEvent bEvent)
		{
			TextReader responseReader = null;

			m_objResponseState.request = objHTTPReq;

			//set allDone
			bool bInitRes = m_objResponseState.allDone.Reset();

			// Make the call to Begin
			IAsyncResult r = (IAsyncResult)objHTTPReq.BeginGetResponse(new AsyncCallback(WebResponse_BeginGetResponse.RespCallback), m_objResponseState);

			if(null != r)
			{
				{
					ManualResetEvent[] aREvents = new ManualResetEvent[2];
					aREvents[0] = m_objResponseState.allDone;
					aREvents[1] = bEvent;
					int threadId = WaitHandle.WaitAny(aREvents, 30000, false);
					bool bCurrentState = m_objResponseState.allDone.Reset();
					// This also clears the caller's cancel event, so a cancel signal is used up by
					// this call.
					bCurrentState = bEvent.Reset();
				}
			}

			// get the state of the method.
			WebResponse wrRespState = m_objResponseState.response;

			if(null != wrRespState)
			{
				wrRespState.Close();
			}

			// Timeout, cancel and an empty body all leave the reader null, and a recorded
			// exception below is thrown even when text was received.
			if(m_objResponseState.ResponseData.Length > 0)
			{
				string sResp = m_objResponseState.ResponseData.ToString();
				responseReader = new StringReader(sResp);
			}
			// If an error occurred then throw an exception.
			Exception eLocal = m_objResponseState.eException;
			if(null != eLocal)
				throw eLocal;
			return responseReader;
		}

		#region IDisposable Members
		private void DisposeAll() {}

		// Implement IDisposable
		protected void Dispose(bool fromDispose)
		{
		} 
		#endregion

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	} 
	#endregion
}
