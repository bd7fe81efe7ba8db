/*
 * Carries out HttpWebRequest calls asynchronously and reports the outcome through events.
 * RequestState holds the request and an XML document; WriteCallBack ends the request-stream call,
 * saves the XML into the body and sets the static allReqDone. ResponseState holds a buffer, a
 * UTF-8 decoder, the text read so far and its own allDone event. RespCallback ends the response
 * call and starts a chain of 1024-byte reads through ReadCallBack, which appends decoded text
 * until the stream ends. Success and failure both set the event, so a waiter must check
 * eException.
 */
#define TRACE
#define DEBUG

namespace Fendavel.RtrAgent
{


  public sealed class RequestState
  {

    public System.Net.HttpWebRequest request;
    public System.Xml.XmlDocument xmlDocument;
    /// <summary>
    /// Set only when a callback fails, and stays null on success.
    /// </summary>
    public System.Exception eException;
    public RequestState()
    {
      this.request = null;
      this.xmlDocument = null;
    }

    private static int bufferSize = 1024;
  }


  public sealed class WebRequest_BeginGetRequest
  {

    private System.Threading.ManualResetEvent resetEvent = null;
    /// <summary>
    /// Static, so it is shared by every request: any WriteCallBack that sets it releases all
    /// waiters at once.
    /// </summary>
    public static System.Threading.ManualResetEvent allReqDone = new System.Threading.ManualResetEvent(false);
    public static int BUFFER_SIZE = 1024;
    public WebRequest_BeginGetRequest(System.Threading.ManualResetEvent bEvent)
    {
      this.resetEvent = bEvent;
    }
    public static void WriteCallBack(System.IAsyncResult asyncResult)
    {
      System.IO.StreamWriter StrmWriter;
      System.IO.Stream ReqStream;
      // AsyncState must be the RequestState given to BeginGetRequestStream, holding both the
      // request and the XML to send.
      RequestState rState = asyncResult.AsyncState as RequestState;
      System.Net.HttpWebRequest frmRequest = rState.request;
      System.Xml.XmlDocument xmlDoc = rState.xmlDocument;
      ReqStream = null;
      StrmWriter = null;
      try 
      {
        ReqStream = frmRequest.EndGetRequestStream(asyncResult);
        StrmWriter = new System.IO.StreamWriter(ReqStream);
        xmlDoc.Save(StrmWriter);
        // The writer is closed before the request stream, so its buffered XML is flushed into the
        // body first.
        StrmWriter.Close();
        ReqStream.Close();
        WebRequest_BeginGetRequest.allReqDone.Set();
      }
      catch (System.Exception e) 
      {
        // Either object may still be null if the failure came before it was created.
        if (null != StrmWriter)
          StrmWriter.Close();

        if (null != ReqStream)
          ReqStream.Close();

        // The exception is stored before the event is set, so a waiter that wakes up sees it.
        rState.eException = e;
        WebRequest_BeginGetRequest.allReqDone.Set();
      }
    }
  }

  public sealed class ResponseState
  {

    public System.Text.StringBuilder ResponseData;
    public byte[] bufferRead;
    public System.Net.WebRequest request;
    public System.Net.WebResponse response;
    public System.IO.Stream responseStream;
    public System.Exception eException;
    public System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
    /// <summary>
    /// Each response gets its own event, unlike the shared allReqDone on the request side.
    /// </summary>
    public System.Threading.ManualResetEvent allDone = new System.Threading.ManualResetEvent(false);
    public ResponseState()
    {
      this.eException = null;
      // The buffer length matches the 1024-byte count passed to every BeginRead.
      this.bufferRead = new byte[1024];
      this.ResponseData = new System.Text.StringBuilder("");
      this.request = null;
      this.responseStream = null;
    }

    private static int bufferSize = 1024;
  }


  public sealed class WebResponse_BeginGetResponse
  {

    private System.Threading.ManualResetEvent resetEvent = null;

    public static int BUFFER_SIZE = 1024;

    public WebResponse_BeginGetResponse(System.Threading.ManualResetEvent bEvent)
    {
      this.resetEvent = bEvent;
    }

    public static void RespCallback(System.IAsyncResult asynchronousResult)
    {
      ResponseState rState = asynchronousResult.AsyncState as ResponseState;
      System.IO.Stream ReadStream;
      System.Net.WebResponse webResp;
      System.Net.WebRequest wrReq = rState.request;
      try 
      {
        // EndGetResponse raises any failure of the request, such as a WebException for an HTTP
        // error status, and the catch below records it.
        webResp = wrReq.EndGetResponse(asynchronousResult);
        rState.response = webResp;
        ReadStream = webResp.GetResponseStream();
        rState.responseStream = ReadStream;
        // Starts the read chain. allDone is set only when ReadCallBack reaches the end of the
        // stream or a step fails.
        ReadStream.BeginRead(rState.bufferRead, 0, 1024, new System.AsyncCallback(WebResponse_BeginGetResponse.ReadCallBack), rState);
      }
      catch (System.Exception ex) 
      {
        ReadStream = rState.responseStream;
        if (null != ReadStream)
          ReadStream.Close();

        rState.eException = ex;
        rState.allDone.Set();
      }
    }

    public static void ReadCallBack(System.IAsyncResult asyncResult)
    {
      System.IO.Stream ReadStream;
      ResponseState rState = asyncResult.AsyncState as ResponseState;
      ReadStream = rState.responseStream;
      try 
      {
        int read = ReadStream.EndRead(asyncResult);
        // A zero-length read marks the end of the stream. For example, a 2500-byte body arrives as
        // reads of 1024, 1024 and 452 bytes, then 0.
        if (read > 0) 
        {
          try 
          {
            // The decoder keeps incomplete multi-byte UTF-8 sequences between reads, so a character
            // split across two 1024-byte reads is decoded whole.
            char[] chars = new char[rState.decoder.GetCharCount(rState.bufferRead, 0, read)];
            int charCount = rState.decoder.GetChars(rState.bufferRead, 0, read, chars, 0);
            string strResp = new string(chars, 0, charCount);
            rState.ResponseData.Append(strResp);
            // Each callback issues at most one new read, so reads run in sequence and never
            // overlap on bufferRead.
            ReadStream.BeginRead(rState.bufferRead, 0, 1024, new System.AsyncCallback(WebResponse_BeginGetResponse.ReadCallBack), rState);
          }
          catch (System.Exception ex) 
          {
            ReadStream.Close();
            rState.eException = ex;
            rState.allDone.Set();
          }
        }
        else 
        {
          // Normal end: the event is set while eException is still null.
          ReadStream.Close();
          rState.allDone.Set();
        }
      }
      catch (System.Exception ex) 
      {
        ReadStream.Close();
        rState.eException = ex;
        rState.allDone.Set();
      }
    }
  }


  public sealed class Ouput
  {
    /// <summary>
    /// False by default, so WriteLine prints nothing until a caller sets it.
    /// </summary>
    public static bool TraceOn = false;
    public Ouput()
    {
    }
    static Ouput()
    {


    }
    public static void WriteLine(string message)
    {
      // Trace.WriteLine stays compiled because TRACE is defined at the top of this file.
      if (Ouput.TraceOn)
        System.Diagnostics.Trace.WriteLine(message);
    }
  }


  public sealed class TR64ModelNameListEntry
  {

    public string m_strModelName;
    public MTOCFG_ROUTERTYP m_eRouterTyp;
    /// <summary>
    /// Pairs a model name with its router type. The parameterless constructor leaves the name null.
    /// </summary>
    public TR64ModelNameListEntry(string strModelName, MTOCFG_ROUTERTYP eRouterTyp)
    {
      this.m_strModelName = strModelName;
      this.m_eRouterTyp = eRouterTyp;
    }

    public TR64ModelNameListEntry()
    {

    }

  }
}
