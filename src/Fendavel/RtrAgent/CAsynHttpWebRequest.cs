/*
 * Sends an HTTP request body asynchronously and blocks the caller until the stream callback
 * signals completion, the caller's cancel event fires, or 30 seconds pass. The request goes into a
 * per-instance RequestState, which the callback fills, and any exception recorded there is
 * rethrown after the wait.
 */
using System;
using System.Net;
using System.Threading;
namespace Fendavel.RtrAgent
{
	#region Http Request Class
	public sealed class CAsynHttpWebRequest : IDisposable
	{
		private RequestState m_objRequestState;

		public CAsynHttpWebRequest()
		{
			m_objRequestState = new RequestState();
		}

		public bool MakeAsyncRequest(System.Net.HttpWebRequest objHTTPReq, ref Exception eException, ManualResetEvent bEvent)
		{
			bool bRetVal = false;
			m_objRequestState.request = objHTTPReq;

			// Start an asynchronous request.
			bool bCurrentReqState = WebRequest_BeginGetRequest.allReqDone.Reset();
			IAsyncResult objResult = (IAsyncResult)
				  objHTTPReq.BeginGetRequestStream(new AsyncCallback(WebRequest_BeginGetRequest.WriteCallBack), m_objRequestState);

			if(null != objResult)
				{
					ManualResetEvent[] aREvents = new ManualResetEvent[2];
					aREvents[0] = WebRequest_BeginGetRequest.allReqDone;
					aREvents[1] = bEvent;

					// WaitAny returns 0 when allReqDone is set, 1 when the cancel event is set,
					// and WaitHandle.WaitTimeout after 30000 ms, so only completion yields true.
					int threadId = WaitHandle.WaitAny(aREvents, 30000, false);
					// allReqDone is reached through the type name, so it is shared by every
					// instance and is reset again to leave it unsignalled for the next call.
					bool bCurrentState = WebRequest_BeginGetRequest.allReqDone.Reset();
					bRetVal = (0 == threadId);
				}

			// Retrieve the state of the method.
			Exception eRequestException = m_objRequestState.eException;

			// If an error occurred then throw an exception.
			if(null != eRequestException)
				throw eRequestException;
				
			return bRetVal;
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
