using System;
using System.Text;
using System.Threading;
using System.Net;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Runtime.CompilerServices;

namespace FENLENOR.AsynHttpWebResponse
{
    class WebResponse_BeginGetResponse
    {
        //一次接受的数据包的大小
        public static int BUFFER_SIZE = 1024;
        //完成地发送和接受同步线程对象
        public ManualResetEvent m_allDone = null;
        public static void RespCallback(IAsyncResult asynchronousResult)  //  异步回应回调函数
        {
            ResponseState responseState = (ResponseState)(asynchronousResult.AsyncState);

            Stream responseStream;
            //超时处理
            //WaitOne方法阻止当前线程，直到当前 WaitHandle 收到信号。  
            int iWaitingResult;
            WaitHandle[] waitHandleObjects = new WaitHandle[1];

            waitHandleObjects[0] = responseState.m_heventBreak;
            //超时处理
            iWaitingResult = WaitHandle.WaitAny(waitHandleObjects, 10, false);

            // The response is taken only if the break event stays unsignaled for 10 ms; WaitAny
            // returns 0 when it was signaled.
            if (WaitHandle.WaitTimeout == iWaitingResult)
            {
                WebRequest request = responseState.request;
                //Get the original response object
                try
                {
                    WebResponse response = request.EndGetResponse(asynchronousResult);
                    responseState.response = response;
                    //Get the stream associated with the response.
                    responseStream = response.GetResponseStream();
                    // The stream is stored before reading starts so ReadCallBack and the catch
                    // below can reach and close it.
                    responseState.responseStream = responseStream;
                    //Begin reading the response
                    IAsyncResult readRequest = responseStream.BeginRead(responseState.bufferRead, 0,
                        1024, new AsyncCallback(ReadCallBack), responseState);
                }
                catch (Exception e)
                {
                    // This may still be unset if EndGetResponse or GetResponseStream threw, hence
                    // the null check.
                    responseStream = responseState.responseStream;
                    if (null != responseStream)
                    {
                        responseStream.Close();
                    }
                    responseState.eException = e;
                    responseState.m_allDone.Set();
                }
            }
            else if (0 == iWaitingResult)
            {
                //中断的话，关闭回应以尽快清除异步操作
                try
                {
                    responseState.request.EndGetResponse(asynchronousResult).Close();
                }
                catch (Exception)
                {
                    // The request was cancelled by the caller, so ending it may fail; that is no
                    // error of the response and the caller keeps its break result.
                }
                responseState.m_allDone.Set();
            }
        }
        public static void ReadCallBack(IAsyncResult asyncResult)   //异步读出反馈函数
        {
            ResponseState responseState = (ResponseState)asyncResult.AsyncState;

            Stream responseStream = (Stream)responseState.responseStream;
            //Read the data from the reponse stream
            try
            {
                int read = responseStream.EndRead(asyncResult);
                //if have some bytes to read.
                if (read > 0)
                {
                    // Each chunk of up to 1024 bytes is decoded with a decoder kept per response and
                    // appended, e.g. a 2500-byte body could arrive as 1024, 1024 and 452.
                    char[] chars = new char[responseState.decoder.GetCharCount(responseState.bufferRead, 0, read)];
                    int charCount = responseState.decoder.GetChars(responseState.bufferRead, 0, read, chars, 0);
                    string strval = new string(chars, 0, charCount);
                    responseState.ResponseData.Append(strval);

                    // Each read starts the next from its callback until EndRead returns 0 at end
                    // of stream.
                    IAsyncResult asynResult = responseStream.BeginRead(responseState.bufferRead, 0,
                        1024, new AsyncCallback(ReadCallBack), responseState);
                }
                else
                {
                    //4.所有数据读完
                    responseState.m_allDone.Set();
                    //5.关闭读流
                    responseStream.Close();

                }// end of if
            }
            catch (Exception e)
            {
                // m_allDone is set on a read error too so a waiting caller stops blocking; text
                // read so far stays in ResponseData.
                responseState.eException = e;
                responseState.m_allDone.Set();
                responseStream.Close();

            }// end of try-catch

        }//end of ReadCallBack func
    }
}
