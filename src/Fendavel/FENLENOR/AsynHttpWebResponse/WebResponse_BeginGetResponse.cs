/*
 * Reads an HTTP response asynchronously into a ResponseState. RespCallback ends the response call,
 * logs the request and response headers, and starts a chain of BeginRead calls of BUFFER_SIZE
 * bytes. Each completed read lands in ReadCallBack, which decodes the bytes, appends them to
 * ResponseData and starts the next read, until a read returns 0. The caller waits on the state's
 * m_allDone, which is set at the end of the body or when a callback catches an error, with that
 * error kept in eException. If the break event is already set, RespCallback only ends and closes
 * the response.
 */
using System;
using System.Data;
using System.Net;
using System.Text;
using System.IO;
using System.Runtime;
using System.Threading;

namespace FENLENOR.AsynHttpWebResponse
    {
     #region XmlHTTPResponseHelperClasses

     class WebResponse_BeginGetResponse
        {
         public static int BUFFER_SIZE = 1024;
         public ManualResetEvent m_allDone;

         /// <summary>
         /// AsyncState must be a ResponseState whose bufferRead holds at least BUFFER_SIZE bytes,
         /// since every BeginRead asks for that many.
         /// </summary>
         public static void RespCallback(IAsyncResult asynchronousResult)
            {
                ResponseState myResponseState = (ResponseState)asynchronousResult.AsyncState;

                 WaitHandle[] myWaitHanlde = new WaitHandle[] { myResponseState.m_heventBreak };

                // Polls the break event for 10 ms: WaitTimeout means no break, so the response is
                // processed, while 0 means the event was set.
                int nResult = WaitHandle.WaitAny(myWaitHanlde, 10, false);

                if (WaitHandle.WaitTimeout == nResult)
                   {
                        WebRequest myWebRequest = myResponseState.request;
    
                        CHTTPSOAPWebProxy.logstring("******** Request: ******** ");
                        CHTTPSOAPWebProxy.logstring(myWebRequest.Method  + " " + myWebRequest.RequestUri.ToString());
                        CHTTPSOAPWebProxy.logstring(myWebRequest.Headers.ToString());
                        CHTTPSOAPWebProxy.logstring("******** Request end ******** ");
                        
                      try
                         {
                           // EndGetResponse throws, typically a WebException, for failures such as
                           // an unreachable host or, with HttpWebRequest, an error status code;
                           // the catch below records it.
                           myResponseState.response = myWebRequest.EndGetResponse(asynchronousResult); 
                           CHTTPSOAPWebProxy.logstring("******** Response: ******** ");
                           CHTTPSOAPWebProxy.logstring(myResponseState.response.ResponseUri.ToString());
                           CHTTPSOAPWebProxy.logstring(myResponseState.response.Headers.ToString());
                           CHTTPSOAPWebProxy.logstring("******** Response End ******** ");
                          
                           Stream responseStream = myResponseState.response.GetResponseStream();
                           // The stream is stored in the state before BeginRead because
                           // ReadCallBack takes it from there, not from the response.
                           myResponseState.responseStream = responseStream;
                           // Only the first read starts here; each following read is started by
                           // ReadCallBack, so the returned IAsyncResult is not needed.
                           IAsyncResult asyncReturn = responseStream.BeginRead(myResponseState.bufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), myResponseState);
                         } // try
                      catch (Exception e)
                         {
                           // Closes the stored stream when one was set, for example when BeginRead
                           // failed after GetResponseStream succeeded.
                           Stream responseStream = myResponseState.responseStream;
                           if (null != responseStream)
                              {
                                 responseStream.Close();
                              }
                           CHTTPSOAPWebProxy.logstring("Exception in RespCallback. Typ of Exception: " + e.GetType().ToString() + " : " + e.Message);
                           myResponseState.eException = e;
                           myResponseState.m_allDone.Set();
                         } // Catch
                   } // if break event is not present
                else if (0 == nResult)
                   {                       
                        // The response is ended and closed here when the break event is seen;
                        // m_allDone is not set on this path.
                        try
                           {
                             // Closing the response releases its connection even though its body
                             // is never read.
                             myResponseState.response = myResponseState.request.EndGetResponse(asynchronousResult);
                             myResponseState.response.Close();
                           }
                        catch (Exception e)
                           {
                             CHTTPSOAPWebProxy.logstring("Exception in RespCallback. Typ of Exception: " + e.GetType().ToString() + " : " + e.Message);
                           }
                       CHTTPSOAPWebProxy.logstring(" AsynHttpWebResponse:  RespCallback break event detected exit without cleanup, thread breaked");
                   }
            } // method RespCallback

            

           /// <summary>
           /// Called once per completed read. The state carries the stream, buffer, decoder and
           /// collected text between calls, and since each read starts only after the previous one
           /// completes, reads of one response never overlap.
           /// </summary>
           public static void ReadCallBack(IAsyncResult asyncResult)
             {
               ResponseState myResponseState = (ResponseState)asyncResult.AsyncState;
               Stream responseStream = myResponseState.responseStream;
               try
                  {
                        // EndRead returns the number of bytes actually read, which can be fewer
                        // than BUFFER_SIZE; 0 means the end of the body.
                        int read = responseStream.EndRead( asyncResult );
                        // Read der Antwort liefert Bytes zurueck also noch mindestens Stream nicht ganz gelesen
                        if (read > 0)
                           {
                              try
                                 {
                                    // The decoder of the response keeps a UTF-8 character split
                                    // across two 1024-byte reads until its last byte has come.
                                    char[] chars = new char[myResponseState.decoder.GetCharCount(myResponseState.bufferRead, 0, read)];
                                    // GetChars returns how many chars it wrote, and that count
                                    // sizes the string. For example, 1023 ASCII bytes plus the
                                    // first byte of a two-byte character give 1023 chars, and the
                                    // pending byte joins the next read.
                                    String s = new String(chars, 0, myResponseState.decoder.GetChars(myResponseState.bufferRead, 0, read, chars, 0));
                                    myResponseState.ResponseData.Append(s);
                                    CHTTPSOAPWebProxy.logstring(s);
                                    // The next read may reuse the same buffer because its bytes
                                    // were already decoded into s above.
                                    IAsyncResult asynchronousResult = responseStream.BeginRead( myResponseState.bufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), myResponseState);
                                 }
                              catch (Exception e)      // log this exception
                                 {
                                    // Every exit path sets m_allDone, either at the end of the
                                    // body or on error, so the waiting caller is always released;
                                    // the error is kept, as the data read so far is not the whole body.
                                    myResponseState.eException = e;
                                    myResponseState.m_allDone.Set();
                                    CHTTPSOAPWebProxy.logstring("expected Exception in ReadCallBack. Typ of Exception: " + e.GetType().ToString() + " : " + e.Message);
                                    responseStream.Close();     
                             }
                        }
                        // Read der Antwort liefert 0 Bytebuffer komplett gelesen
                        else
                        {
                            // A body of only one character is logged as if nothing was read;
                            // m_allDone is set in both branches.
                            if (myResponseState.ResponseData.Length > 1)
                               {
                                 CHTTPSOAPWebProxy.logstring("******** The Contents are: ******** ");     
                                 CHTTPSOAPWebProxy.logstring( myResponseState.ResponseData.ToString() );
                                 CHTTPSOAPWebProxy.logstring("******** End of Contents ******** ");
                               }
                              else
                              {
                              CHTTPSOAPWebProxy.logstring("**** No Content read. ***");
                              }
                             // The signal comes before the stream is closed, so the waiting thread
                             // may resume while Close is still running.
                             myResponseState.m_allDone.Set();    // Signalisierung ueber Input voll gelesen
                             responseStream.Close();        
                        }
                  }
                catch (Exception e)
                    {
                    // Covers failures of EndRead itself, such as a dropped connection, which leave
                    // the body incomplete.
                    myResponseState.eException = e;
                    myResponseState.m_allDone.Set();
                    CHTTPSOAPWebProxy.logstring("Exception in ReadCallBack. Typ of Exception: " + e.GetType().ToString() + " : " + e.Message);
                    responseStream.Close();
                    }
             } // method ReadCallBack
        } // Class WebResponse_BeginGetResponse
     #endregion
    } // Namespace FENLENOR.AsynHttpWebResponse
