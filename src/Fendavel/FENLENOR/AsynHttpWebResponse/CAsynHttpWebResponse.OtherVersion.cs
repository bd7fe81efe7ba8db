using System;
using System.Net;
using System.Threading;
using System.Text;
using System.IO;

namespace FENLENOR.AsynHttpWebResponse
{
	/// <summary>
	/// Waits on one HTTP request at a time, bounded by a 30 second timeout and by a break event the
	/// caller can set to cancel.
	/// </summary>
	public sealed class CAsynHttpWebResponse : IDisposable
	{
		// Allows a thread to block operation until the response is obtained form the net
		public ManualResetEvent		m_allDone;
		
		// Here we extend the Response State to allow playing with the handle
		private ResponseState ck;
		private CAsynHttpWebResponse()
		{
			m_allDone = new ManualResetEvent(false);
			ck = new ResponseState(m_allDone);
		}
		public CAsynHttpWebResponse(ManualResetEvent heventBreak)
		{
			m_allDone = new ManualResetEvent(false);
			ck = new ResponseState(m_allDone);
			ck.m_heventBreak = (ManualResetEvent)  heventBreak;
		}
		public TextReader MakeAsyncResponse(System.Net.HttpWebRequest objHTTPReq, ref Int32 lErrorRequest)
		{
			TextReader txrReturn=null;
	    
			ck.request = objHTTPReq;
			// Clears any signal left from an earlier request so the wait below cannot end before
			// this response arrives.
			m_allDone.Reset();
			// Start the request - BeginGetResponse (starting the request) is the only thing that rolls it all out.
			IAsyncResult asynResult = (IAsyncResult) objHTTPReq.BeginGetResponse(new AsyncCallback(ResponseHandler.ResponseCallback), ck);
			// This is the code that marks the difference between a timeout of the request or an actual response.
			
			if (asynResult != null)
			{
				// The wait runs even when the request reports completed, since the callback
				// may still be reading the response body.
				{
					// Wait for the response, the break event or the timeout,
					// otherwise we should run the danger of hanging in this thread for ever and ever
					WaitHandle[] hWaitHandle = new WaitHandle[2];
					hWaitHandle[0] = (WaitHandle)m_allDone;
					hWaitHandle[1] = (WaitHandle)ck.m_heventBreak;
					// Codes passed back in lErrorRequest: 0 when the response arrived, 1 when the
					// break event was set, 258 (WaitHandle.WaitTimeout) after 30000 ms.
					Int32 iReturnedEvent = WaitHandle.WaitAny(hWaitHandle,30000,false);
					if (0 == iReturnedEvent)
					{
						lErrorRequest = 0;
					}
					else if (1 == iReturnedEvent)
					{
						lErrorRequest = 1;
						objHTTPReq.Abort();
					}
					else
					{
						if (258 == iReturnedEvent)
						{
							// Return the rest state, the timeout
						lErrorRequest = 258;
						objHTTPReq.Abort();
						}
					}
					m_allDone.Reset();
				}
				// YOU NEED TO CLOSE YOUR WEBRESPONSE OBJECTS!!!!! YES YOU!
				WebResponse objResponse = (WebResponse) ck.response;
				if (objResponse!=null)
				{
					objResponse.Close();
				}
				// something arrived.
				if (ck.ResponseData.Length > 0)
				{
					// Null is returned when no data arrived, including after a timeout or a break.
					txrReturn = new StringReader(((StringBuilder) ck.ResponseData).ToString());
				}
				// Rethrow the exception caught during the async operation.
				Exception ex = (Exception) ck.eException;
				if (null != ex )
				{
					throw ex;
				}
			}
			return txrReturn;
		}
		
		private void ClearHandles()
		{
			ck.m_heventBreak.Reset();
		}
	#region IDisposable Support
		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
            if(disposing) {
			    // Do the dispose
			    ck.m_heventBreak.Reset();
            }
		}
		public void Dispose()
		{
		    Dispose(true);
		    GC.SuppressFinalize(this);
		}
	#endregion
	}
}
