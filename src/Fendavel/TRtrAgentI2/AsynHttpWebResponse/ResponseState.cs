/*
 * Holds per-request state that MakeAsyncResponse in CAsynHttpWebResponse creates fresh for each
 * call and passes to BeginGetResponse. Afterwards that method closes response, turns a non-empty
 * ResponseData into a StringReader and rethrows any eException.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;

namespace TRtrAgentI2.AsynHttpWebResponse
{
	public sealed class ResponseState
	{
		// Необходимо для сигнала о завершении
		public ManualResetEvent m_allDone = null;
		public int BUFFER_SIZE = 1024;

		// Буфер для храниения данных
		public StringBuilder ResponseData = null;
		public byte[] bufferRead = null;
		public Decoder decoder = Encoding.UTF8.GetDecoder();

		// поток запроса
		public WebRequest request = null;

		// поток ответа
		public WebResponse response = null;

		// поток, читающий ответ
		public Stream responseStream = null;
        public Exception eException = null;

		public ManualResetEvent m_heventBreak = null;

		public ResponseState(ManualResetEvent allDone)
		{

			// Field initialisers run before this body, so the buffer holds BUFFER_SIZE (1024)
			// bytes.
			bufferRead = new byte[BUFFER_SIZE];
			ResponseData = new StringBuilder("");
			request = null;
			responseStream = null;

			m_allDone = allDone;
		}
	}
}
