/*
 * Runs an asynchronous HTTP download through two static callbacks that share one ResponseState
 * object, passed to each as AsyncState. RespCallback completes the response, stores the response
 * and its stream on the state, and starts the first read. ReadCallBack decodes each chunk into
 * ResponseData and issues the next read on the same buffer until the stream reports zero bytes.
 * When the data ends or an exception is stored in eException, m_allDone is set. The state's
 * m_heventBreak is checked once, before the response is completed.
 */
namespace TRtrAgentI2.AsynHttpWebResponse
{
    using System;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.IO;

    internal class WebResponse_BeginGetResponse
	{
        #region public members
        static public void RespCallback(IAsyncResult asynchronousResult) 
        {
            ResponseState myRequestState = asynchronousResult.AsyncState as ResponseState;
            int WhichEvent;
            WaitHandle[] HandleArr = new WaitHandle[1];
            HandleArr[0] = myRequestState.m_heventBreak;

            // Waits at most 10 ms on the break event. WaitAny returns WaitTimeout when the event
            // stays unsignalled, which lets the download continue. It returns 0, the event's index
            // in HandleArr, when a break was requested.
            WhichEvent = WaitHandle.WaitAny(HandleArr, 10, false);

            if (WaitHandle.WaitTimeout == WhichEvent)
            {
                WebRequest myWebRequest = myRequestState.request;
                try 
                {
                    // Complete the BeginGetResponse() asynchronous operation and
                    // set the Response property of the state object to the
                    // WebResponse object.
                    WebResponse resp = myWebRequest.EndGetResponse(asynchronousResult);

                    myRequestState.response = resp;

                    // Read the response into a Stream object.
                    Stream responseStream = resp.GetResponseStream();
                    myRequestState.responseStream = responseStream;
                    // Reads at most BUFFER_SIZE bytes into bufferRead from offset 0. Every later
                    // read reuses the same buffer, so each chunk must be decoded before the next
                    // BeginRead starts, as ReadCallBack does.
                    IAsyncResult readResult = responseStream.BeginRead(myRequestState.bufferRead, 0, myRequestState.BUFFER_SIZE, new AsyncCallback(WebResponse_BeginGetResponse.ReadCallBack), myRequestState);
                    return;
                }
                catch (Exception excp)
                {
                    // A stream is stored only after GetResponseStream has run, so it is closed
                    // here mainly when BeginRead itself threw.
                    Stream respStream = myRequestState.responseStream;
                    if (null != respStream)
                    {
                        respStream.Close();
                    }
                    myRequestState.eException = excp;
                    myRequestState.m_allDone.Set();
                    return;
                }
            }
            else if (0 == WhichEvent)
            {
                if (null != myRequestState.response)
                {
                    myRequestState.response.Close();
                }
            }
        }


        static public void ReadCallBack(IAsyncResult asyncResult)
        {
            ResponseState myResState = asyncResult.AsyncState as ResponseState;
            Stream responseStream = myResState.responseStream;

            try 
            {
                // EndRead returns the number of bytes this read placed in bufferRead, and returns
                // 0 only at the end of the stream.
                int read = responseStream.EndRead(asyncResult);
                if (read > 0) 
                {
                    try 
                    {
                        // The decoder of the response keeps a multi-byte UTF-8 character split
                        // across two reads until its last byte has come.
                        char[] chars = new char[myResState.decoder.GetCharCount(myResState.bufferRead, 0, read)];
                        String str1 = new String(chars, 0, myResState.decoder.GetChars(myResState.bufferRead, 0, read, chars, 0));
                        myResState.ResponseData.Append(str1);

                        // continue the reading operation
                        IAsyncResult asynchronousResult = responseStream.BeginRead(myResState.bufferRead, 0, myResState.BUFFER_SIZE, new AsyncCallback(WebResponse_BeginGetResponse.ReadCallBack), myResState);
                        return;
                   }
                    catch (System.Exception excp)
                    {
                        // On any failure, the exception is kept and waiters are released before the
                        // stream is closed, so the request finishes with the error recorded.
                        myResState.eException = excp;
                        myResState.m_allDone.Set();
                        responseStream.Close();
                        return;
                    }
                } 
                else 
                {
                    // true EOF
                    myResState.m_allDone.Set();
                    responseStream.Close();
                    return;
                }
            } 
            catch (System.Exception excp)
            {
                // Reached when EndRead fails. The error is recorded and waiters are released, as
                // in the inner handler.
                myResState.eException = excp;
                myResState.m_allDone.Set();
                responseStream.Close();
            }
        }
        #endregion    // public members

        public ManualResetEvent m_allDone;
    }
}
