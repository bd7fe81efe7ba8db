/*
 * Sends an HttpWebRequest asynchronously but blocks the caller until it finishes. MakeAsyncRequest
 * puts the request and XML document into a RequestState and starts BeginGetRequestStream with
 * WriteCallBack. It then waits on two events: the completion event it shares with that state, or a
 * break event from the caller. An exception caught on the callback side comes back through the
 * state and is rethrown on the calling thread.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using Common;

namespace FENLENOR.AsynHttpWebRequest
{
	public sealed class CAsynHttpWebRequest : IDisposable
	{
		public ManualResetEvent m_allReqDone;

		private RequestState requestState;

		private CAsynHttpWebRequest()
		{
			ManualResetEvent manualResetEvent2;
			// The same event object goes into RequestState, so setting it from the callback
			// releases the wait in MakeAsyncRequest.
			this.m_allReqDone = manualResetEvent2 = new ManualResetEvent(false);
			this.requestState = new RequestState(manualResetEvent2);
		}

		public CAsynHttpWebRequest(ManualResetEvent heventBreak)
		{
			ManualResetEvent manualResetEvent2;
			this.m_allReqDone = manualResetEvent2 = new ManualResetEvent(false);
			RequestState requestState2;
			this.requestState = requestState2 = new RequestState(manualResetEvent2);
			// The caller's break event lets another thread cut the wait short; WaitAny treats it
			// as index 1.
			requestState2.m_heventBreak = heventBreak;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool MakeAsyncRequest(HttpWebRequest objHTTPReq, ref int lErrorRequest, XmlDocument xmlDocument)
		{
			this.requestState.request = objHTTPReq;
			this.requestState.xmlDocument = xmlDocument;
			// Clears any signal left from an earlier call so the wait below only sees this
			// request's completion.
			bool flag = this.m_allReqDone.Reset();
			IAsyncResult asyncResult = objHTTPReq.BeginGetRequestStream(new AsyncCallback(WebRequest_BeginGetRequest.WriteCallBack), this.requestState);
			if (asyncResult != null)
			{
				// The request may report completed while WriteCallBack is still writing the body, so
				// only the callback's own signal skips the wait.
				if (this.m_allReqDone.WaitOne(0, false) == false)
				{
					WaitHandle[] waitHandles = new WaitHandle[2] { this.m_allReqDone, this.requestState.m_heventBreak };
					// The wait lasts up to 30000 ms. Index 0 (done) sets lErrorRequest to 0 and
					// index 1 (break) sets it to 1. A timeout returns WaitHandle.WaitTimeout,
					// matches neither case and leaves lErrorRequest as the caller passed it.
					switch (WaitHandle.WaitAny(waitHandles, 30000))
					{
					case 0:
						CHTTPSOAPWebProxy.logstring(StringTable.at(1));
						lErrorRequest = 0;
						break;
					case 1:
						CHTTPSOAPWebProxy.logstring(StringTable.at(72));
						lErrorRequest = 1;
						break;
					}
					this.m_allReqDone.Reset();
				}
				else
				{
					CHTTPSOAPWebProxy.logstring(StringTable.at(230));
				}
			}
			// This check runs after the wait or the skip, so an error recorded by the callback
			// reaches the caller.
			if (this.requestState.eException != null)
			{
				CHTTPSOAPWebProxy.logstring(StringTable.at(323));
				throw this.requestState.eException;
			}
			// Every path that does not throw returns false.
			return false;
		}

		private void ResetBreakEvent()
		{
			bool flag = this.requestState.m_heventBreak.Reset();
		}

		/// <summary>
		/// Disposing resets the shared break event; it does not close it.
		/// </summary>
		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				bool flag = this.requestState.m_heventBreak.Reset();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
