using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MCommon.Dialer;
using MCommon.Dialer.HSSession;
using Xunit;

namespace Tests.MCommon {
  /// <summary>
  /// Hotspot login flow through the program's own HttpSession and WISPr clients, against a
  /// loopback portal: the portal gives the WISPr redirect, takes the posted credentials, redirects to its
  /// status page and answers there with the WISPr poll reply (login success, or the FON error code).
  /// </summary>
  [CollectionDefinition("WebProxy", DisableParallelization = true)]
  public class WebProxyCollection { }

  /// <remarks>Runs alone: one test sets the process-wide default proxy.</remarks>
  [Collection("WebProxy")]
  public class WisprLoginTests : IDisposable {
    readonly HttpListener _listener = new HttpListener();
    readonly string _base;
    public string LastPost;

    public WisprLoginTests() {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      _base = "http://127.0.0.1:" + port + "/";
      // any host: the portal also answers the probe that a client sends to its internet address
      _listener.Prefixes.Add("http://*:" + port + "/");
      _listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose() { _listener.Close(); }

    static string Wispr(string inner) {
      return "<html><head><title>Portal</title></head><body><!--<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
             "<WISPAccessGatewayParam xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" + inner +
             "</WISPAccessGatewayParam>--></body></html>";
    }

    void Serve() {
      while (_listener.IsListening) {
        HttpListenerContext ctx;
        try { ctx = _listener.GetContext(); } catch (Exception) { return; }
        string path = ctx.Request.Url.AbsolutePath, body = string.Empty;
        if (ctx.Request.HttpMethod == "POST") {
          using (var r = new StreamReader(ctx.Request.InputStream)) body = r.ReadToEnd();
          LastPost = body;
        }
        if (ctx.Request.Url.Host == "www.t-update.de") {
          ctx.Response.RedirectLocation = _base + "portal";
          // this gateway puts the WISPr XML into a comment as the first node of the page
          Reply(ctx, 302, "<html><!--<?xml version=\"1.0\" encoding=\"UTF-8\"?><WISPAccessGatewayParam><Redirect>" +
            "<AccessProcedure>1.0</AccessProcedure><AccessLocation>cafe</AccessLocation><LocationName>Cafe</LocationName>" +
            "<LoginURL>" + _base + "login</LoginURL><MessageType>100</MessageType><ResponseCode>0</ResponseCode>" +
            "</Redirect></WISPAccessGatewayParam>--><body>Login</body></html>");
        } else if (path == "/start" || path == "/start-direct") {
          string login = path == "/start" ? "login" : "login-direct";
          Reply(ctx, 200, Wispr("<Redirect><AccessProcedure>1.0</AccessProcedure><AccessLocation>cafe</AccessLocation>" +
            "<LocationName>Cafe</LocationName><LoginURL>" + _base + login + "?res=login&amp;uamip=10.0.0.1</LoginURL>" +
            "<AbortLoginURL>" + _base + "abort</AbortLoginURL><MessageType>100</MessageType><ResponseCode>0</ResponseCode></Redirect>"));
        } else if (path == "/login") {
          bool ok = body.Contains("UserName=alice%40example") && body.Contains("Password=s%26cret");
          ctx.Response.RedirectLocation = _base + (ok ? "status/ok" : "status/denied");
          Reply(ctx, 302, string.Empty);
        } else if (path == "/login-direct") {
          // this portal answers the credentials itself, without a redirect to a status page
          Reply(ctx, 200, Wispr("<AuthenticationPollReply><MessageType>140</MessageType><ResponseCode>100</ResponseCode>" +
            "<ReplyMessage>No such user</ReplyMessage><FONResponseCode>902</FONResponseCode></AuthenticationPollReply>"));
        } else if (path == "/status/ok") {
          Reply(ctx, 200, Wispr("<AuthenticationPollReply><MessageType>140</MessageType><ResponseCode>50</ResponseCode>" +
            "<ReplyMessage>Welcome</ReplyMessage><LogoffURL>" + _base + "logoff</LogoffURL></AuthenticationPollReply>"));
        } else if (path == "/status/denied") {
          Reply(ctx, 200, Wispr("<AuthenticationPollReply><MessageType>140</MessageType><ResponseCode>100</ResponseCode>" +
            "<ReplyMessage>No such user</ReplyMessage><FONResponseCode>902</FONResponseCode></AuthenticationPollReply>"));
        } else {
          Reply(ctx, 404, string.Empty);
        }
      }
    }

    static void Reply(HttpListenerContext ctx, int status, string text) {
      byte[] data = Encoding.UTF8.GetBytes(text);
      ctx.Response.StatusCode = status;
      ctx.Response.ContentType = "text/html; charset=utf-8";
      ctx.Response.ContentLength64 = data.Length;
      ctx.Response.OutputStream.Write(data, 0, data.Length);
      ctx.Response.Close();
    }

    [Fact]
    public void FonLogin_PostsCredentials_FollowsRedirect_AndCompletes() {
      var auth = new TkFONWISPrAuth(new HttpSession());
      Assert.Equal(WLANERRES.NONE, auth.GetLoginAction(_base + "start"));
      Assert.Equal(_base + "login?res=login&uamip=10.0.0.1", auth.m_strAction);

      auth.SetCredentials("alice@example", "s&cret");
      Assert.Equal(WLANERRES.NONE, auth.Login());
      Assert.Equal("res=login&uamip=10.0.0.1&UserName=alice%40example&Password=s%26cret", LastPost);
      Assert.True(auth.IsLoginCompleted());
      Assert.Equal(_base + "logoff", auth.m_strLogoutURL);
    }

    [Fact]
    public void FonLogin_Refused_GivesTheFonErrorAndReplyMessage() {
      var auth = new TkFONWISPrAuth(new HttpSession());
      Assert.Equal(WLANERRES.NONE, auth.GetLoginAction(_base + "start"));
      auth.SetCredentials("mallory", "guess");
      Assert.Equal(WLANERRES.SELROLIA_FON_LOGINFAILED_902_USER_NOT_FOUND, auth.Login());
      string text;
      Assert.Equal(WLANERRES.SELROLIA_FON_LOGINFAILED_902_USER_NOT_FOUND, auth.GetAuthenticateError(out text));
      Assert.Equal("No such user", text);
      Assert.False(auth.IsLoginCompleted());
    }

    [Fact]
    public void FonLogin_RefusedInTheLoginAnswer_IsNoLogin() {
      var auth = new TkFONWISPrAuth(new HttpSession());
      Assert.Equal(WLANERRES.NONE, auth.GetLoginAction(_base + "start-direct"));
      auth.SetCredentials("mallory", "guess");
      Assert.Equal(WLANERRES.SELROLIA_FON_LOGINFAILED_902_USER_NOT_FOUND, auth.Login());
      Assert.False(auth.IsLoginCompleted());
    }

    [Fact]
    public void TalvoZoLogin_ProbeIsIntercepted_AndCredentialsGoOnlyToTheHotspotDomain() {
      // the hotspot intercepts every plain http request: here as the proxy of the client's requests
      IWebProxy previous = WebRequest.DefaultWebProxy;
      WebRequest.DefaultWebProxy = new WebProxy(_base, true);
      try {
        var auth = new TalvoZoWISPrAuth(new HttpSession());
        Assert.Equal(WLANERRES.NONE, auth.GetLoginAction(_base + "ignored"));
        Assert.Equal(_base + "login", auth.m_strAction);
        auth.SetCredentials("alice", "secret");
        Assert.Equal(WLANERRES.PROVIDERHTTPDOMAININVALID, auth.Login());
        Assert.Null(LastPost);
        Assert.False(auth.IsLoginCompleted());
      } finally {
        WebRequest.DefaultWebProxy = previous;
      }
    }

    [Fact]
    public void FonLogin_PortalDown_IsANetworkError() {
      _listener.Stop();
      var auth = new TkFONWISPrAuth(new HttpSession());
      Assert.Equal(WLANERRES.UNEXP_NET_ERR, auth.GetLoginAction(_base + "start"));
      Assert.NotEqual(WebExceptionStatus.Success, auth.GetErrorFromInternet());
    }
  }
}
