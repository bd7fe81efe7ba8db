/*
 * Runs an HTTP request asynchronously but hands the result back synchronously.
 * CAsynHttpWebResponse starts BeginGetResponse with a ResponseState as the callback state, then
 * blocks on two events: its own completion event, which is also stored in that state, and an
 * external break event. Once one of them fires, or 30 seconds pass, it closes any response in the
 * state, wraps the collected text in a StringReader and rethrows any exception recorded there. The
 * completion event is reset before each request and after each wait, and every request shares the
 * one ResponseState, so one instance runs requests one after another, not two at once.
 */
#region Using and global defines

using System;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;
using FENLENOR.AsynHttpWebResponse;

#endregion

namespace FENLENOR.AsynHttpWebResponse
{
    /// <summary>
    /// Carries everything one request needs across threads: the request and response objects, the
    /// read buffer, the accumulated text, any caught exception and both events. MakeAsyncResponse
    /// reads response, ResponseData and eException from it after the wait.
    /// </summary>
    public sealed class ResponseState
    {
        #region public Properties
        /// <summary>
        /// This is the same event instance that CAsynHttpWebResponse keeps in its own m_allDone, so
        /// setting it through either reference releases the waiting thread.
        /// </summary>
        public ManualResetEvent m_allDone;

        #endregion public Properties

        #region public Members

        public StringBuilder ResponseData;
        /// <summary>
        /// Sized from the private iBufferSize of 1024, not from SharedState.BufferSize, so changing
        /// the latter does not affect it.
        /// </summary>
        public byte[] bufferRead;
        
        public WebRequest request;
        public WebResponse response;
        public Stream responseStream;

        public Exception eException;

        /// <summary>
        /// A Decoder keeps an incomplete UTF-8 byte sequence between GetChars calls, so a character
        /// split across two chunks decodes correctly as long as the chunks are passed in order to
        /// this one instance.
        /// </summary>
        public Decoder decoder = Encoding.UTF8.GetDecoder();

        /// <summary>
        /// Breakhandler ist gesetzt, wenn eine Aktion verworfen werden soll
        /// </summary>
        public ManualResetEvent m_heventBreak;

        #endregion public Members

        #region private members
        /// <summary>
        /// Read only once, in the constructor, to size bufferRead.
        /// </summary>
        int iBufferSize = 1024;
        #endregion private members

        #region public Contructors

        /// <summary>
        /// Constructor for the class
        /// 
        /// </summary>
        /// <param name="allDone"></param>
        public ResponseState(ManualResetEvent allDone)
        {
            // Create a buffer for reading response info
            bufferRead = new byte[iBufferSize];

            // Create a StringBuilder to hold the response for display
            ResponseData = new StringBuilder("");

            // The Request object for which we are retrieving the response
            request = null;

            // Stream object for reading from the response
            responseStream = null;

            // This ManualResetEvent is used to signal that we got the response
            m_allDone = allDone;
        } // public ResponseState(ManualResetEvent allDone)

        #endregion public Contructors
    } // public sealed class ResponseState

    /// <summary>
    /// CAsynHttpWebResponse class
    /// </summary>
    public sealed class CAsynHttpWebResponse : IDisposable
    {
        #region public Members

        /// <summary>
        /// Public and shared with m_Response.m_allDone. MakeAsyncResponse resets it before starting
        /// and after waiting, so a signal set from outside between calls has no effect on the next
        /// request.
        /// </summary>
        public ManualResetEvent m_allDone;

        #endregion

        #region private Members

        /// <summary>
        /// Created once by the constructor and reused by every call to MakeAsyncResponse on this
        /// instance.
        /// </summary>
        ResponseState m_Response;

        #endregion private Members


        #region public Contructors

        /// <summary>
        /// Private, so only code in this class can use it. It leaves m_heventBreak null, but
        /// MakeAsyncResponse puts that field into the WaitAny array, and WaitAny throws
        /// ArgumentNullException for a null handle, so requests need the public constructor's break
        /// event.
        /// </summary>
        CAsynHttpWebResponse()
        {
            m_allDone = new ManualResetEvent(false);
            m_Response = new ResponseState(m_allDone);
        } // CAsynHttpWebResponse()

        /// <summary>
        /// Constructor for the class
        /// 
        /// </summary>
        /// <param name="heventBreak"></param>
        public CAsynHttpWebResponse(ManualResetEvent heventBreak)
        {
            // The completion event starts unsignaled, and ResponseState receives this same
            // instance.
            m_allDone = new ManualResetEvent(false);

            // declare the status holder for two asynchron webrequests
            m_Response = new ResponseState(m_allDone);
            ResponseState myWebStateResponse;
            // The local is just another reference to m_Response, so the break event is stored in
            // the shared state that MakeAsyncResponse later reads.
            myWebStateResponse = m_Response;
            //memorize the Breakhandle if it is necessary for breaking the operation from outside of the class
            myWebStateResponse.m_heventBreak = heventBreak;
        } // CAsynHttpWebResponse()
        #endregion public Contructors

        #region public Methods

        /// <summary>
        /// Makes async webresponse
        /// This function starts an asychnrone webrequest, the object ResponseState is used to collect all 
        /// necessary data to process the webresponse.
        /// </summary>
        /// <param name="objHTTPReq">
        /// Requestobject to answer
        /// </param>
        /// <param name="lErrorRequest">
        /// errorvalue of process: 0 = ok or<> 0 Error.
        /// </param>
        /// <returns>
        /// Return is a textreader with the requestdata. Return may be nothing!
        /// If lErrorRequest ist 0 or 1 (Break) the function successfully ends.
        /// </returns>
        public TextReader MakeAsyncResponse(HttpWebRequest objHTTPReq, ref Int32 lErrorRequest)
        {
            // the return, it is an empty reader as default
            TextReader treaderResponse = null;

            // BeginGetResponse below passes only m_Response to the callback, so the request is
            // stored in it for anything that works with that state.
            m_Response.request = objHTTPReq;

            // Reset first, so that a signal left from an earlier request cannot make the check
            // below report completion before this request has finished.
            bool fResetDone = m_allDone.Reset();
            // Starts the request; the callback gets m_Response as its state object.
            IAsyncResult r = (IAsyncResult)objHTTPReq.BeginGetResponse(new AsyncCallback(WebResponse_BeginGetResponse.RespCallback), m_Response);
            // When r is null, no wait happens and the method goes straight to reading the state.
            if (r != null)
            {
                CHTTPSOAPWebProxy.logstring("HTTPRequest invoking started+"); // async start

                // A zero timeout only tests the event without blocking. If it is already set, the
                // wait is skipped and lErrorRequest keeps the value the caller passed in.
                if (!m_allDone.WaitOne(0, false))
                {
                    // The body runs exactly once, because the loop condition is false.
                    do // bezüglich Abbruch prüfen
                    {
                        // now wait at most 30 sec for the response or the break
                        WaitHandle[] myHandles = new WaitHandle[2];
                        // Index 0 is completion and index 1 is the break event. WaitAny returns
                        // the lowest index among signaled handles, so completion wins when both
                        // are set.
                        myHandles[0] = m_allDone;
                        myHandles[1] = m_Response.m_heventBreak;

                        // Waits at most 30000 ms. For example, if the caller sets the break event
                        // after 5 seconds, WaitAny returns 1 and lErrorRequest becomes 1. If
                        // nothing happens for 30 seconds, it returns WaitHandle.WaitTimeout, which
                        // is 258.
                        int iSignal = ManualResetEvent.WaitAny(myHandles, 30000, false);
                        // wait success, break or time out
                        if (0 == iSignal)
                        {//Webresponse regular end
                            CHTTPSOAPWebProxy.logstring("HTTPRequest invoking success-wait");
                            lErrorRequest = 0; // successfull return
                        }
                        else if (1 == iSignal)
                        {//Webresponse break end
                            CHTTPSOAPWebProxy.logstring("HTTPRequest invoking timeout-wait");
                            lErrorRequest = 1; //async break
                        }
                        else if (258 == iSignal)
                        {//Timeout, che WebRequest muss mit abort bzw CRouterProxy.Dispose() bcancelt werden.
                            // This method does not abort the request on timeout; it only reports
                            // 258 and moves on.
                            lErrorRequest = 258; //async timeout
                        }

                        // After the call to EndGetResponse completes, you can make calls to fetch the
                        // data from the response using the returned ResponseState object.
                        // All the data we need is in that state object already and the Response
                        // member is in there too. No need to pull it out into local variables if we
                        // don't want to. But let's be more explicit and pull it out anyway.

                        bool fReset1 = m_allDone.Reset();
                    } while (false);
                }
                else
                {
                    CHTTPSOAPWebProxy.logstring("HTTPRequest invoking immediately success-wait");
                }
            }

            // This runs on every path, including break and timeout; if no response has been stored
            // in the state yet, nothing is closed. The text is taken from ResponseData afterwards,
            // so closing does not lose what was already collected.
            WebResponse webresp = m_Response.response;
            if (null != webresp)
            {
                webresp.Close();
            }

            // we don't need the webresponse anymore, it is closed for sure, now fetch the stream with the data
            if (m_Response.ResponseData.Length > 0)
                treaderResponse = new StringReader(m_Response.ResponseData.ToString());

            // throw exception when an error has occured and we will expect an return value
            if (null != m_Response.eException)
            {
                CHTTPSOAPWebProxy.logstring("Exception by HTTPRequest invoking occurred");
                // The exception check comes after the reader is built, so a recorded exception
                // wins and any partial text is dropped. Throwing the stored object replaces its
                // stack trace with this point.
                throw (m_Response.eException);
            }
            // This is null when ResponseData is empty, which includes a break or timeout with no
            // data yet.
            return treaderResponse;
        } // public TextReader MakeAsyncResponse(...)

        /// <summary>
        /// ResetCancelRequest
        /// </summary>
        private void ResetCancelRequest()
        {
            // Sets the break event back to unsignaled so that the next WaitAny does not return 1
            // at once.
            m_Response.m_heventBreak.Reset();
        } // private void ResetCancelRequest()

        #endregion

        #region public Methods of IDisposable

        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Disposing only resets the caller's break event to unsignaled, so a break set for
                // this request does not immediately end the next wait that uses the same event.
                bool fReset2 = m_Response.m_heventBreak.Reset();
            }
        } // protected void Dispose(bool disposing)

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } // public void Dispose()
        #endregion
    } // public sealed class CAsynHttpWebResponse : IDisposable
} // namespace FENLENOR.AsynHttpWebResponse
