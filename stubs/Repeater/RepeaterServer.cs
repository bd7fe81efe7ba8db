// STAND-IN: a W100 repeater's web interface as the firmware update wizard (SPW100RepeaterHelper) uses it, on
// 127.0.0.1. getstatus.cgi answers the requested device-info parameters from the repeater's own state; uploadimage.cgi
// stores the uploaded image in the image folder and restarts the repeater: while it restarts every page answers 503,
// then it runs the firmware version written in the image ("version=<v>" on its first line; otherwise the old one).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Repeater
{
  public sealed class RepeaterServer : IDisposable
  {
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _imageFolder;
    private readonly object _lock = new object();
    private DateTime _restartedAt = DateTime.MinValue;
    private string _pendingVersion;

    public RepeaterServer(int port, string serialNumber, string firmwareVersion, string imageFolder)
    {
      Port = port;
      SerialNumber = serialNumber;
      FirmwareVersion = firmwareVersion;
      ModelName = "Speedport W 100 Repeater";
      _imageFolder = imageFolder;
      RestartTime = TimeSpan.FromSeconds(20);
      _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public int Port { get; private set; }
    public string SerialNumber { get; set; }
    public string ModelName { get; set; }
    public TimeSpan RestartTime { get; set; }

    /// <summary>The address the wizard is given for the repeater (host and port).</summary>
    public string Address
    {
      get { return "127.0.0.1:" + Port; }
    }

    private string _firmwareVersion;
    public string FirmwareVersion
    {
      get { lock (_lock) { Restarted(); return _firmwareVersion; } }
      set { lock (_lock) { _firmwareVersion = value; } }
    }

    /// <summary>Whether the repeater is restarting after an upload.</summary>
    public bool IsRestarting
    {
      get { lock (_lock) { return !Restarted(); } }
    }

    private bool Restarted()
    {
      if (DateTime.UtcNow < _restartedAt)
      {
        return false;
      }
      if (_pendingVersion != null)
      {
        _firmwareVersion = _pendingVersion;
        _pendingVersion = null;
      }
      return true;
    }

    public void Start()
    {
      _listener.Start();
      Thread thread = new Thread(Serve);
      thread.IsBackground = true;
      thread.Start();
    }

    private void Serve()
    {
      while (_listener.IsListening)
      {
        HttpListenerContext context;
        try
        {
          context = _listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }
        ThreadPool.QueueUserWorkItem(_ => Answer(context));
      }
    }

    private void Answer(HttpListenerContext context)
    {
      int status = 200;
      string reply;
      try
      {
        byte[] body;
        using (MemoryStream ms = new MemoryStream())
        {
          context.Request.InputStream.CopyTo(ms);
          body = ms.ToArray();
        }
        string path = context.Request.Url.AbsolutePath;
        if (IsRestarting)
        {
          status = 503;
          reply = "restarting";
        }
        else if (path == "/html/getstatus.cgi" && context.Request.HttpMethod == "POST")
        {
          reply = Status(Encoding.ASCII.GetString(body).Trim());
          if (reply == null)
          {
            status = 400;
            reply = "bad request";
          }
        }
        else if (path == "/html/management/uploadimage.cgi" && context.Request.HttpMethod == "POST")
        {
          reply = Upload(context.Request.ContentType, body);
          if (reply == null)
          {
            status = 400;
            reply = "no image";
          }
        }
        else
        {
          status = 404;
          reply = "not found";
        }
      }
      catch (Exception ex)
      {
        status = 500;
        reply = ex.Message;
      }
      byte[] bytes = Encoding.ASCII.GetBytes(reply);
      try
      {
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.OutputStream.Close();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// "&lt;object&gt;,&lt;name&gt;|&lt;name&gt;..." → "&lt;object&gt;,\"&lt;value&gt;\"|\"&lt;value&gt;\"|...": each requested
    /// parameter of InternetGatewayDevice.DeviceInfo, quoted and ended by '|'; null for an unknown object.
    /// </summary>
    private string Status(string request)
    {
      int comma = request.IndexOf(',');
      if (comma < 0 || request.Substring(0, comma) != "InternetGatewayDevice.DeviceInfo")
      {
        return null;
      }
      StringBuilder sb = new StringBuilder(request.Substring(0, comma) + ",");
      foreach (string name in request.Substring(comma + 1).Split('|'))
      {
        string value;
        switch (name)
        {
          case "SoftwareVersion": value = FirmwareVersion; break;
          case "SerialNumber": value = SerialNumber; break;
          case "ModelName": value = ModelName; break;
          default: value = string.Empty; break;
        }
        sb.Append('"').Append(value).Append("\"|");
      }
      return sb.ToString();
    }

    /// <summary>Stores the file part of the multipart form and starts the restart; null when there is none.</summary>
    private string Upload(string contentType, byte[] body)
    {
      int b = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.Ordinal);
      if (b < 0)
      {
        return null;
      }
      string boundary = "--" + contentType.Substring(b + 9).Trim('"');
      string text = Encoding.GetEncoding(28591).GetString(body);
      foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
      {
        int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
        if (head < 0)
        {
          continue;
        }
        string headers = part.Substring(0, head);
        int fn = headers.IndexOf("filename=\"", StringComparison.Ordinal);
        if (fn < 0)
        {
          continue;
        }
        string fileName = Path.GetFileName(headers.Substring(fn + 10, headers.IndexOf('"', fn + 10) - fn - 10));
        string content = part.Substring(head + 4);
        if (content.EndsWith("\r\n", StringComparison.Ordinal))
        {
          content = content.Substring(0, content.Length - 2);
        }
        Directory.CreateDirectory(_imageFolder);
        byte[] image = Encoding.GetEncoding(28591).GetBytes(content);
        File.WriteAllBytes(Path.Combine(_imageFolder, fileName), image);
        using (StringReader reader = new StringReader(content))
        {
          string first = reader.ReadLine();
          lock (_lock)
          {
            _pendingVersion = first != null && first.StartsWith("version=", StringComparison.Ordinal) ? first.Substring(8).Trim() : _firmwareVersion;
            _restartedAt = DateTime.UtcNow + RestartTime;
          }
        }
        return "upload ok: " + fileName + " (" + image.Length + " bytes)";
      }
      return null;
    }

    public void Dispose()
    {
      try
      {
        _listener.Stop();
        _listener.Close();
      }
      catch (Exception)
      {
      }
    }
  }
}
