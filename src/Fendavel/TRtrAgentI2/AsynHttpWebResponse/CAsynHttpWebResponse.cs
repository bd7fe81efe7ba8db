using System;
using System.Net;
using System.IO;
using System.Threading;
using DeviceInterop;

namespace TRtrAgentI2.AsynHttpWebResponse
{
	/// <summary>
	/// Класс реализует поточный метод запроса и получения ответа от указанного УРЛ.
	/// </summary>
	public sealed class CAsynHttpWebResponse : IDisposable
	{
		// Необходимо для сигнала о завершении
		public ManualResetEvent m_allDone = null;


		ResponseState m_State = null;

		/// <summary>
		/// Конструктор экземпляра класса CAsynHttpWebResponse.
		/// <param name="heventBreak">Событие для асинхронного прерывания.</param>
		/// </summary>
		public CAsynHttpWebResponse(ManualResetEvent heventBreak)
		{
			m_allDone = new ManualResetEvent(false);
			m_State = new ResponseState(m_allDone);
			m_State.m_heventBreak = heventBreak;
		}

		//Скрываем конструктор по умолчанию
		private CAsynHttpWebResponse()
		{
			m_allDone = new ManualResetEvent(false);
			m_State = new ResponseState(m_allDone);
		}

		/// <summary>
		/// Метод реализует выполнения запроса.
		/// <param name="objHTTPReq">Запрос.</param>
		/// <param name="lErrorRequest">0: Все Ok, 1: Прерывание, 258: время истекло.</param>
		/// </summary>
		public TextReader MakeAsyncResponse(HttpWebRequest objHTTPReq, ref int lErrorRequest)
		{
			TextReader reader = null;
			ManualResetEvent heventBreak = m_State.m_heventBreak;
			m_State = new ResponseState(m_allDone);
			m_State.m_heventBreak = heventBreak;
			m_State.request = objHTTPReq;

			// Cleared before the request so a signal left from an earlier call cannot end this
			// wait early.
			m_allDone.Reset();

			//START ASYN REQUEST
			IAsyncResult result = objHTTPReq.BeginGetResponse(new AsyncCallback(WebResponse_BeginGetResponse.RespCallback), m_State);
			if (result != null)
			{
				int WaitHandle2WaitPrim;
				// The wait runs even when the request reports completed, since the callback may
				// still be reading the response body.
				{
					WaitHandle[] bHandles = new WaitHandle[2];
					bHandles[0] = m_allDone;
					bHandles[1] = m_State.m_heventBreak;
					// Waits up to 30 s. WaitAny returns the index of the signalled handle, or 258
					// (WaitHandle.WaitTimeout) on timeout, which lErrorRequest passes through.
					WaitHandle2WaitPrim = WaitHandle.WaitAny(bHandles, 30000, false);

					if (0 == WaitHandle2WaitPrim)
					{
						lErrorRequest = 0;
					}
					else if (1 == WaitHandle2WaitPrim)
					{
						lErrorRequest = 1;
					}
					else if (258 == WaitHandle2WaitPrim)
					{
						lErrorRequest = 258;
					}

					if (0 != WaitHandle2WaitPrim)
					{
						objHTTPReq.Abort();
					}

					m_allDone.Reset();
				}
			}

			if (m_State.response != null) m_State.response.Close();

			// Nothing received gives a null reader.
			if (m_State.ResponseData.Length > 0)
			{
				String strResponse = m_State.ResponseData.ToString();
				reader = new StringReader(strResponse);
			}	
				
			// STOP ASYN REQUEST
			if (m_State.eException != null)
			{
				// A stored exception wins over any data already read; the reader built above is
				// dropped.
				throw m_State.eException;
			}
			return reader;
		}

		private void AbortRequest()
		{
			m_State.m_heventBreak.Reset();
		}

		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool alsoManaged)
		{
			if (alsoManaged)
			{
				m_State.m_heventBreak.Reset();
			}
		}
		public void Dispose()
		{

			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
