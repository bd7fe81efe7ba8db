// STAND-IN: not the product's update server. A small HTTP server on 127.0.0.1 that serves the files the
// update components download (updates.ini, pidb.ini/PushInfos.xml/PushInfos.xsd/icons.zip, the firmware
// XML, the hotspot DB) from a folder of its own: the request path is the file's path under that folder.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
  public class UpdateFileServer : IDisposable
  {
    private readonly string _root;
    private readonly HttpListener _listener = new HttpListener();
    private Thread _thread;

    public UpdateFileServer(string rootFolder, int port)
    {
      _root = Path.GetFullPath(rootFolder);
      Port = port;
      BaseUri = string.Format("http://127.0.0.1:{0}/", port);
      _listener.Prefixes.Add(BaseUri);
    }

    public int Port { get; private set; }
    public string BaseUri { get; private set; }

    /// <summary>Raised for each request with "METHOD path status".</summary>
    public event Action<string> RequestServed;

    public void Start()
    {
      _listener.Start();
      _thread = new Thread(Serve) { IsBackground = true, Name = "UpdateFileServer" };
      _thread.Start();
    }

    public void Dispose()
    {
      if (_listener.IsListening)
      {
        _listener.Stop();
      }
      _listener.Close();
    }

    private void Serve()
    {
      while (_listener.IsListening)
      {
        HttpListenerContext ctx;
        try
        {
          ctx = _listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }
        Answer(ctx);
      }
    }

    private void Answer(HttpListenerContext ctx)
    {
      HttpListenerResponse resp = ctx.Response;
      string relPath = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
      string file = Path.GetFullPath(Path.Combine(_root, relPath.Replace('/', Path.DirectorySeparatorChar)));
      try
      {
        if (!file.StartsWith(_root, StringComparison.Ordinal) || !File.Exists(file))
        {
          resp.StatusCode = 404;
        }
        else if (ctx.Request.HttpMethod != "GET" && ctx.Request.HttpMethod != "HEAD")
        {
          resp.StatusCode = 405;
        }
        else
        {
          byte[] data = File.ReadAllBytes(file);
          resp.StatusCode = 200;
          resp.ContentType = "application/octet-stream";
          resp.ContentLength64 = data.Length;
          resp.Headers["Last-Modified"] = File.GetLastWriteTimeUtc(file).ToString("R");
          if (ctx.Request.HttpMethod == "GET")
          {
            resp.OutputStream.Write(data, 0, data.Length);
          }
        }
      }
      catch (Exception)
      {
        resp.StatusCode = 500;
      }
      Action<string> served = RequestServed;
      if (served != null)
      {
        served(string.Format("{0} /{1} {2}", ctx.Request.HttpMethod, relPath, resp.StatusCode));
      }
      try
      {
        resp.Close();
      }
      catch (Exception)
      {
      }
    }
  }
}
