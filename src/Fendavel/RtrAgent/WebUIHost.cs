using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Collections;
using App.Discovery;
namespace Fendavel.RtrAgent
{
	using EmbeddedResources = App.Discovery.EmbeddedResources;
	#region WebUIHost
	/// <summary>
	/// workhorse crawler class for getting web pages.
	/// </summary>
	public sealed class WebUIHost : IDisposable
	{
		private ManualResetEvent m_cancelEvent;
		private System.Collections.Hashtable m_hashUIPages;
		#region Socket members

		//  HTTP over TCP
		//  RFC 2616, RFC 2068

		// ManualResetEvent instances signal completion.
		private ManualResetEvent m_connectDone;
		private ManualResetEvent m_sendDone;
		private ManualResetEvent m_receiveDone;

		// The response from the remote device.
		private static string m_response;

		#endregion

		/// <summary>
		/// default constructor for webuihost
		/// </summary>
		/// <param name="bEvent">manual thread reset event</param>
		public WebUIHost(ManualResetEvent bEvent)
		{
			m_cancelEvent = bEvent;
			m_connectDone = new ManualResetEvent(false);
			m_sendDone = new ManualResetEvent(false);
			m_receiveDone = new ManualResetEvent(false);
			m_hashUIPages = new System.Collections.Hashtable();
			m_response = String.Empty;
		}

		/// <summary>
		/// gets a webpage
		/// </summary>
		/// <param name="strUri">string containing webpage</param>
		/// <returns>TextReader</returns>
		public TextReader getWebPage(string strUri)
		{
			Exception eError = null;
			if(m_hashUIPages.Contains(strUri))
				return new StringReader(m_hashUIPages[strUri] as string);
			TextReader webPage = null;

			//if we havent gotten it before, get it.
			HttpWebRequest objHTTPReq = (HttpWebRequest)WebRequest.Create(strUri);
			objHTTPReq.Proxy = new WebProxy();
			objHTTPReq.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
			//add certificate support for Password Manager uri's
			if(strUri.Contains(EmbeddedResources.GetString(1)))
			{
				objHTTPReq.ServerCertificateValidationCallback = delegate { return true; };
				ServicePointManager.CheckCertificateRevocationList = false;
			}

			//async call.
			CAsynHttpWebResponse crawler = new CAsynHttpWebResponse();
			objHTTPReq.Timeout = 10000;
			webPage = crawler.MakeAsyncResponse(objHTTPReq, ref eError, m_cancelEvent);
			return webPage;
		}

		/// <summary>
		/// clears the UI page cache
		/// </summary>
		public void ClearPageTable()
		{
			if(null != m_hashUIPages)
			{//clear the hash
				m_hashUIPages.Clear();
			}
		}

		/// <summary>
		/// This function takes a host name (without any URL prefix) and a URL
		/// parameter containing query parameters.
		/// </summary>
		/// <param name="strIP">the ip address of the server</param>
		/// <param name="strURL">uri of the get request</param>
		/// <param name="port">port of the server</param>
		/// <returns>TextReader</returns>
		public TextReader SocketSendReceive(String strIP, String strURL, int port)
		{
			StateObject state;
			String[] header = new String[]{"GET ", strURL, " HTTP/1.0\r\nHost: ", strIP, "\r\n\r\n"};
			
			String request = string.Concat(header);
			byte[] requestBytes = Encoding.ASCII.GetBytes(request);

			// Create a TCP/IP socket and connect.
			Socket handler = this.Connect(strIP, port);

			if(handler == null) return null;

			// Send the request to the remote device.
			m_sendDone.Reset();
			IAsyncResult hRslt = handler.BeginSend(requestBytes, 0, requestBytes.Length, 0,
												   new AsyncCallback(MyBeginSendCallback), handler);
			ManualResetEvent[] events = new ManualResetEvent[]{m_sendDone, m_cancelEvent};
			int retValue = WaitHandle.WaitAny(events, 10000, false);
			if(retValue != 0)
			{
				handler.Close();
				return null;
			}

			String response = "";

			state = new StateObject();
			state.workSocket = handler;

			m_receiveDone.Reset();
			// Begin receiving the data from the remote device.
			handler.BeginReceive(state.buffer, 0, state.BufferSize, 0,
								 new AsyncCallback(MyBeginReceiveCallback), state);

			ManualResetEvent[] reads = new ManualResetEvent[]{m_receiveDone, m_cancelEvent};
			int index = WaitHandle.WaitAny(reads, 30000, false);
			switch(index)
			{//done; timeout and cancel leave the response empty.
				case 0:
					if(state.sb.Length > 1)
					{
						response = state.sb.ToString();
					}
					break;
				default:
					break;
			}

			handler.Close();
			return new StringReader(response);
		}

		/// <summary>
		/// Connect to a remote device.
		/// </summary>
		private Socket Connect(String strIP, int port)
		{
			IPAddress dest = new IPAddress((long)0);
			bool bRslt = IPAddress.TryParse(strIP, out dest);
			IPEndPoint remoteEP = new IPEndPoint(dest, port);

			// Create a TCP/IP socket.
			Socket handler = new Socket(remoteEP.AddressFamily, SocketType.Stream,
						 ProtocolType.Tcp);

			// Connect to the remote endpoint.
			m_connectDone.Reset();
			IAsyncResult a = handler.BeginConnect(remoteEP,
												   new AsyncCallback(MyBeginConnectCallback),
												   handler);
			ManualResetEvent[] deviceEvents = new ManualResetEvent[]{m_connectDone, m_cancelEvent};
			int retValue = WaitHandle.WaitAny(deviceEvents, 10000, false);
			if(retValue != 0)
			{
				return null;
			}
		    //if we are connected we are done.
			if(handler.Connected)
				return handler;

			return null;
		}

		private void MyBeginConnectCallback(IAsyncResult ar)
		{
			// Complete the connection.
			try 
			{

				Socket client = (Socket) ar.AsyncState;
				client.EndConnect(ar);
			} 
			catch (Exception e)
			{
			}
			finally
			{
				// Signal that the connection attempt has finished.
				bool bRslt = m_connectDone.Set();
			}
			return;
		}

		private void MyBeginSendCallback(IAsyncResult ar)
		{
			try 
			{
				Socket client = (Socket) ar.AsyncState;

				// Complete sending the data to the remote device.
				int bytesSent = client.EndSend(ar);
				// Signal that all bytes have been sent.
				bool bRslt = m_sendDone.Set();
			}
			catch (Exception e) 
			{
				bool bRslt = m_sendDone.Set();
			}
		}

		private void MyBeginReceiveCallback(IAsyncResult ar)
		{
			try 
			{
				StateObject so = (StateObject) ar.AsyncState;
				int bytesRead;
				Socket s = so.workSocket;
				// Read data from the remote device.
				bytesRead = s.EndReceive(ar);

				if (bytesRead > 0) 
				{
					// There might be more data, so store the data received so far.
					so.sb.Append(Encoding.ASCII.GetString(so.buffer, 0, bytesRead));

					// Get the rest of the data.
					s.BeginReceive(so.buffer, 0, so.BufferSize, 0,
								   new AsyncCallback(MyBeginReceiveCallback), so);
				} 
				else 
				{
					// Signal that all bytes have been received.
					bool bRslt2 = m_receiveDone.Set();
				}
			} 
			catch (Exception e)
			{
				bool bRslt = m_receiveDone.Set();
			}
		}
		#region IDisposable Members
		void DisposeAll() {}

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
