/*
 * Finishes an asynchronous request-stream operation by writing a request's XML document into the
 * HTTP request body, or ends the operation at once if a break event is already signalled.
 * WriteCallBack receives the shared RequestState through AsyncState. m_allReqDone is set after
 * each write attempt, whether it succeeded or failed, and any exception is stored in eException.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Runtime.CompilerServices;

namespace FENLENOR.AsynHttpWebRequest
{
    class WebRequest_BeginGetRequest
    {
        //一次发送数据包的大小
        public static int BUFFER_SIZE = 1024;
        public static void WriteCallBack(IAsyncResult asyncResult)   //异步写回调方法
        {
            RequestState requestState = (RequestState)(asyncResult.AsyncState);

            //超时处理
            //WaitOne方法阻止当前线程，直到当前 WaitHandle 收到信号。  
            int iWaitingResult;
            WaitHandle[] waitHandleObjects = new WaitHandle[1];

            waitHandleObjects[0] = requestState.m_heventBreak;
            //超时处理
            iWaitingResult = WaitHandle.WaitAny(waitHandleObjects, 10, false);

            if (WaitHandle.WaitTimeout == iWaitingResult)
            {
                XmlDocument xmlDocument = requestState.xmlDocument;
                HttpWebRequest webRequest = requestState.request;
                Stream requestStream = null; //your request stream
                StreamWriter streamWriter = null;

                try
                {
                    requestStream = webRequest.EndGetRequestStream(asyncResult);
                    streamWriter = new StreamWriter(requestStream);

                    // The whole document is serialized through the writer, and closing the writer
                    // flushes its buffered text into the body.
                    xmlDocument.Save(streamWriter);
                    streamWriter.Close();
                    requestStream.Close();

                    requestState.m_allReqDone.Set();
                }
                catch (Exception e)
                {
                    //关闭所用流
                    if (null != streamWriter)
                    {
                        streamWriter.Close();
                    }
                    if (null != requestStream)
                    {
                        requestStream.Close();
                    }

                    requestState.eException = e;
                    requestState.m_allReqDone.Set();
                }
            }
            else if (0 == iWaitingResult)  //中断则调用endRequest以尽快清除异步操作
            {
                try
                {
                    // On break the stream is still ended and closed so the asynchronous operation
                    // completes, but m_allReqDone is not set on this path.
                    requestState.request.EndGetRequestStream(asyncResult).Close();
                }
                catch (Exception e)
                {
                    requestState.eException = e;
                }
            }
        }

    }
}
