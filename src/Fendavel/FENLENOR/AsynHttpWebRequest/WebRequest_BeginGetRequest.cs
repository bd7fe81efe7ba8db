/*
 * Sends an XML document as the body of an asynchronous HTTP request. The callback takes a
 * RequestState and checks its break event. If no break is signalled, it writes the state's
 * XmlDocument into the request stream and sets m_allReqDone. On failure it stores the exception in
 * eException before setting the same signal, so the waiting thread must check that field after it
 * wakes.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Runtime;
using System.Threading;

namespace FENLENOR.AsynHttpWebRequest
    {
     #region XmlHTTPRequestHelperClasses

     class WebRequest_BeginGetRequest
        {
         public static int BUFFER_SIZE = 1024;

         /// <summary>
         /// Runs when the request stream is ready. asyncResult.AsyncState must be a RequestState,
         /// or the cast throws before any handling.
         /// </summary>
         public static void WriteCallBack(IAsyncResult asyncResult)
           {
               RequestState myRequestState = (RequestState)asyncResult.AsyncState;
               StreamWriter myStreamWriter = null;
               Stream postStream = null;
               WaitHandle[] myWaitHanlde = new WaitHandle[] { myRequestState.m_heventBreak };

                // Waits up to 10 ms on the break event alone: WaitTimeout means no break was
                // requested, and index 0 means the event is set.
                int nResult = WaitHandle.WaitAny(myWaitHanlde, 10, false);

                if (WaitHandle.WaitTimeout == nResult)
                   {
                       HttpWebRequest myHttpWebRequest = myRequestState.request;
                       XmlDocument doc = myRequestState.xmlDocument;
                       try
                          {
                            postStream = myHttpWebRequest.EndGetRequestStream(asyncResult);
                            CHTTPSOAPWebProxy.logstring("Nach EndGetRequestStream");                        
                            myStreamWriter = new StreamWriter(postStream);
                            // Save serializes the whole document through the writer. Closing the
                            // writer first flushes its buffered text, and closing the stream ends
                            // the request body.
                            doc.Save(myStreamWriter);
                            myStreamWriter.Close();
                            postStream.Close();
                            CHTTPSOAPWebProxy.logstring("Nach requestStream closed");
                            myRequestState.m_allReqDone.Set();
                          } // try
                       catch (Exception e)
                          {
                            // Either object may still be null when EndGetRequestStream or the
                            // StreamWriter constructor threw, hence the checks.
                            if (null != myStreamWriter)
                               {
                                  myStreamWriter.Close();
                               }
                            if (null != postStream)
                               {
                                  postStream.Close();
                               }
                            CHTTPSOAPWebProxy.logstring("Exception in WriteCallBack. Typ of Exception: " + e.GetType().ToString() + " : " + e.Message);
                            // The exception is stored before the signal, so the waiting thread
                            // sees it as soon as it wakes.
                            myRequestState.eException = e;
                            myRequestState.m_allReqDone.Set();
                          } // Catch
                   }
                else if (0 == nResult)
                   {
                       // On break the async operation is still ended and its stream closed, but
                       // m_allReqDone is not set; a failure of the cancelled request is only logged.
                       try
                          {
                            myRequestState.request.EndGetRequestStream(asyncResult).Close();
                          }
                       catch (Exception e)
                          {
                            CHTTPSOAPWebProxy.logstring("Exception in WriteCallBack. Typ of Exception: " + e.GetType().ToString() + " : " + e.Message);
                          }
                       CHTTPSOAPWebProxy.logstring(" AsynHttpWebResponse:  RespCallback break event detected exit without cleanup, thread breaked");
                   }
           } // method WriteCallBack
        } // class WebRequest_BeginGetRequest
     #endregion
    } // Namespace  FENLENOR.AsynHttpWebRequest
