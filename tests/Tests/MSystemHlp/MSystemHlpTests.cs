using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.NMUpdate;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;
using Xunit;

namespace Tests.MSystemHlp {
  /// <summary>MACAddress as the CMIOB_* contracts and the router pages read and compare it.</summary>
  public class MACAddressTests {
    [Theory]
    [InlineData("00:1a:2B:3c:4D:5e")]
    [InlineData("00-1A-2B-3C-4D-5E")]
    [InlineData("001A2B3C4D5E")]
    [InlineData("0:1a:2b:3c:4d:5e")]
    public void ParseReadsTheUsualNotationsAndWritesColonHex(string text) {
      MACAddress mac = MACAddress.Parse(text);
      Assert.Equal("00:1A:2B:3C:4D:5E", mac.ToString());
      Assert.Equal(new MACAddress(new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E }), mac);
      Assert.False(mac.IsNull());
    }

    [Theory]
    [InlineData("")]
    [InlineData("00:1A:2B:3C:4D")]
    [InlineData("00:1A:2B:3C:4D:5E:6F")]
    [InlineData("00:1A:2B:3C:4D:XY")]
    [InlineData("00:1A:2B:3C:4D:5E0")]
    public void ParseRejectsWhatIsNoAddress(string text) {
      Assert.Throws<ArgumentException>(() => MACAddress.Parse(text));
    }

    [Fact]
    public void ParseTakesTheCallersSeparator() {
      Assert.Equal("AA:BB:CC:DD:EE:FF", MACAddress.Parse("aa.bb.cc.dd.ee.ff", '.').ToString());
      Assert.Throws<ArgumentException>(() => MACAddress.Parse("aa-bb-cc-dd-ee-ff", ':'));
    }

    [Fact]
    public void AllZeroAndMissingBytesAreTheNullAddress() {
      Assert.True(new MACAddress().IsNull());
      Assert.True(new MACAddress(new byte[6]).Equals(MACAddress.Null));
      Assert.Equal("00:00:00:00:00:00", MACAddress.Null.ToString());
      Assert.Equal(MACAddress.Null.GetHashCode(), new MACAddress().GetHashCode());
      Assert.NotEqual(MACAddress.Null, MACAddress.Parse("00:00:00:00:00:01"));
    }
  }

  /// <summary>StateMachine as the agent, push-info and main state machines derive from it.</summary>
  public class StateMachineTests {
    enum S { Idle, Checking, Dialing, Online }

    class Machine : StateMachine<S> {
      public readonly List<string> Trace = new List<string>();
      public Machine() : base(S.Idle) {
        Allow(S.Idle, S.Checking, "start");
        Allow(S.Checking, S.Dialing, "dial");
        Allow(S.Checking, S.Idle, "cancel");
        Allow(S.Dialing, S.Online, "online");
        Allow(S.Online, S.Online, "recheck");
      }
      public override void TransitionDebugOut(string str) { Trace.Add(str); }
    }

    [Fact]
    public void OnlyRegisteredTransitionsAreTaken() {
      var m = new Machine();
      Assert.False(m.ChangeState(S.Dialing));
      Assert.Equal(S.Idle, m.CurrentState);
      Assert.True(m.ChangeState(S.Checking));
      Assert.True(m.ChangeState(S.Dialing));
      Assert.Equal(S.Dialing, m.CurrentState);
      Assert.Equal(S.Checking, m.LastState);
      Assert.False(m.ChangeState(S.Idle));
      Assert.Equal(S.Dialing, m.CurrentState);
      Assert.True(m.ChangeState(S.Online));
      Assert.True(m.ChangeState(S.Online));
      Assert.Equal(S.Online, m.LastState);
      Assert.Contains(m.Trace, t => t.Contains("Checking -> Dialing (dial)"));
    }

    [Fact]
    public void ForceChangeStateIgnoresTheTable() {
      var m = new Machine();
      m.ForceChangeState(S.Online);
      Assert.Equal(S.Online, m.CurrentState);
      Assert.Equal(S.Idle, m.LastState);
    }

    [Fact]
    public void AHeldStateLockKeepsOtherThreadsFromChangingTheState() {
      var m = new Machine();
      m.AcquireStateLock();
      bool changed = false;
      var other = new Thread(() => changed = m.ChangeState(S.Checking));
      try {
        other.Start();
        Assert.False(other.Join(300));
        Assert.Equal(S.Idle, m.CurrentState); // reentrant for the holder
      } finally {
        m.ReleaseStateLock();
      }
      Assert.True(other.Join(5000));
      Assert.True(changed);
      Assert.Equal(S.Checking, m.CurrentState);
    }
  }

  /// <summary>The notification queue and the grouped network notifications.</summary>
  public class ContainerTests {
    [Fact]
    public void PriorityQueueGivesTheLowestPriorityFirstAndEqualOnesInOrder() {
      var q = new PriorityQueue<long, string>();
      q.Enqueue(long.MaxValue, "default");
      q.Enqueue(-1, "first -1");
      q.Enqueue(-2, "top");
      q.Enqueue(-1, "second -1");
      Assert.Equal(new[] { "top", "first -1", "second -1", "default" }, q.ToList());
      Assert.Equal("top", q.Peek());
      Assert.True(q.Remove("first -1"));
      Assert.False(q.Remove("first -1"));
      Assert.Equal("top", q.Dequeue());
      Assert.Equal("second -1", q.Dequeue());
      Assert.Equal("default", q.Dequeue());
      Assert.Null(q.Dequeue());
      Assert.Null(q.Peek());
    }

    [Fact]
    public void GroupedListKeepsGroupsInArrivalOrderAndItsCloneApart() {
      var g = new GroupedList<string, int>();
      g.Add("share", 1);
      g.Add("device", 2);
      g.Add("share", 3);
      Assert.Equal(new[] { "share", "device" }, g.GetGroups());
      Assert.Equal(new[] { 1, 3 }, g.GetList("share"));
      Assert.Empty(g.GetList("printer"));

      var copy = (GroupedList<string, int>)g.Clone();
      g.RemoveGroup("share");
      g.Add("share", 4);
      Assert.Equal(new[] { "device", "share" }, g.GetGroups());
      Assert.Equal(new[] { 4 }, g.GetList("share"));
      Assert.Equal(new[] { 1, 3 }, copy.GetList("share"));
      g.RemoveAll();
      Assert.Empty(g.GetGroups());
      Assert.Equal(2, copy.GetGroups().Count);
    }
  }

  /// <summary>A small HTTP server on 127.0.0.1 for the web classes.</summary>
  sealed class LoopbackServer : IDisposable {
    readonly HttpListener _listener = new HttpListener();
    public readonly string Prefix;
    public readonly List<string> Requests = new List<string>();
    public LoopbackServer(Func<HttpListenerRequest, string, Tuple<int, byte[]>> answer) {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Prefix = "http://127.0.0.1:" + port + "/";
      _listener.Prefixes.Add(Prefix);
      _listener.Start();
      new Thread(() => {
        while (_listener.IsListening) {
          HttpListenerContext ctx;
          try { ctx = _listener.GetContext(); } catch (Exception) { return; }
          string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
          lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + body);
          var a = answer(ctx.Request, body);
          ctx.Response.StatusCode = a.Item1;
          ctx.Response.ContentLength64 = a.Item2.Length;
          ctx.Response.OutputStream.Write(a.Item2, 0, a.Item2.Length);
          ctx.Response.Close();
        }
      }) { IsBackground = true }.Start();
    }
    public void Dispose() { _listener.Close(); }
  }

  public class HttpRequestTests {
    static LoopbackServer Server() {
      return new LoopbackServer((req, body) => {
        if (req.Url.AbsolutePath == "/missing")
          return Tuple.Create(404, Encoding.UTF8.GetBytes("not here"));
        if (req.Url.AbsolutePath == "/echo")
          return Tuple.Create(200, Encoding.UTF8.GetBytes("got:" + body));
        return Tuple.Create(200, Encoding.UTF8.GetBytes("SoftwareVersion|1.2\nSerialNumber|X"));
      });
    }

    static HttpRequest.ResultEventArgs Run(HttpRequest request, Uri uri, List<HttpRequest.WebCBEventArgs> calls, HttpRequest.WebCBRet first = HttpRequest.WebCBRet.CONTINUE) {
      HttpRequest.ResultEventArgs result = null;
      var done = new ManualResetEvent(false);
      bool started = request.Start(
        (s, e) => { calls.Add(e); return e.IsResponseNotRead ? first : HttpRequest.WebCBRet.APPLICATIONDATA; },
        (s, e) => { result = e; done.Set(); }, "test", uri, null);
      Assert.True(started);
      Assert.True(done.WaitOne(20000));
      return result;
    }

    [Fact]
    public void APostReachesTheServerAndItsAnswerComesToTheCallback() {
      using (var server = Server())
      using (var request = new HttpRequest()) {
        request.Method = HttpRequest.HTTP_VERB.HTTP_VERB_POST;
        request.PostDataRaw = Encoding.ASCII.GetBytes("InternetGatewayDevice.DeviceInfo,SoftwareVersion");
        request.DontUseProxy = true;
        var calls = new List<HttpRequest.WebCBEventArgs>();
        var result = Run(request, new Uri(server.Prefix + "echo"), calls);
        Assert.True(result.Success);
        Assert.Equal(HttpRequest.EndHttpRequestReason.Success, result.Reason);
        Assert.Equal(1, result.RequestCounter);
        Assert.Equal(2, calls.Count);
        Assert.True(calls[0].IsResponseNotRead);
        Assert.False(calls[1].IsResponseNotRead);
        Assert.Equal("got:InternetGatewayDevice.DeviceInfo,SoftwareVersion", calls[1].RequestReadData.ToString());
        Assert.Equal(HttpStatusCode.OK, ((HttpWebResponse)calls[1].Response).StatusCode);
      }
    }

    [Fact]
    public void AnErrorStatusIsStillAResponseAndAbortStopsBeforeSending() {
      using (var server = Server())
      using (var request = new HttpRequest()) {
        request.DontUseProxy = true;
        var calls = new List<HttpRequest.WebCBEventArgs>();
        Run(request, new Uri(server.Prefix + "missing"), calls);
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)calls[1].Response).StatusCode);
        Assert.Equal("not here", calls[1].RequestReadData.ToString());

        calls.Clear();
        var aborted = Run(request, new Uri(server.Prefix + "other"), calls, HttpRequest.WebCBRet.ABORT);
        Assert.False(aborted.Success);
        Assert.Equal(HttpRequest.EndHttpRequestReason.Aborted, aborted.Reason);
        Assert.Equal(2, aborted.RequestCounter);
        Assert.Single(calls);
        Assert.DoesNotContain(server.Requests, r => r.Contains("/other"));
      }
    }

    [Fact]
    public void NoServerEndsWithAWebError() {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      using (var request = new HttpRequest()) {
        request.DontUseProxy = true;
        request.ReadTimeout = 5;
        var result = Run(request, new Uri("http://127.0.0.1:" + port + "/"), new List<HttpRequest.WebCBEventArgs>());
        Assert.False(result.Success);
        Assert.Equal(HttpRequest.EndHttpRequestReason.WebError, result.Reason);
        Assert.Equal(WebExceptionStatus.ConnectFailure, result.Status);
      }
    }
  }

  public class FileRequestTests {
    static readonly byte[] Content = Encoding.ASCII.GetBytes(new string('x', 200000));

    static LoopbackServer Server() {
      return new LoopbackServer((req, body) => req.Url.AbsolutePath == "/PushInfos.xml"
        ? Tuple.Create(200, Content)
        : Tuple.Create(req.Url.AbsolutePath == "/forbidden" ? 403 : 404, new byte[0]));
    }

    [Fact]
    public void SyncDownloadWritesTheFileAndMapsHttpErrors() {
      string dir = Path.Combine(Path.GetTempPath(), "fms-" + Guid.NewGuid().ToString("N"));
      try {
        using (var server = Server())
        using (var request = new FileRequest()) {
          Assert.Equal(SystemErrorCodes.ERROR_SUCCESS,
            request.SyncDownloadFile(server.Prefix + "PushInfos.xml", dir, "PushInfos.xml", "t", "Online Manager", 20, null, true));
          Assert.Equal(Content, File.ReadAllBytes(Path.Combine(dir, "PushInfos.xml")));
          Assert.False(File.Exists(Path.Combine(dir, "PushInfos.xml.part")));

          Assert.Equal(SystemErrorCodes.ERROR_FILE_NOT_FOUND,
            request.SyncDownloadFile(server.Prefix + "PushInfos.xsd", dir, "PushInfos.xsd", "t", null, 20, null, true));
          Assert.Equal(SystemErrorCodes.ERROR_ACCESS_FORBIDDEN,
            request.SyncDownloadFile(server.Prefix + "forbidden", dir, "PushInfos.xml", "t", null, 20, null, true));
          Assert.False(File.Exists(Path.Combine(dir, "PushInfos.xsd")));
          Assert.Equal(Content, File.ReadAllBytes(Path.Combine(dir, "PushInfos.xml"))); // a failed download keeps the old file
        }
      } finally {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void StartDownloadReportsProgressAndItsResult() {
      string dir = Path.Combine(Path.GetTempPath(), "fms-" + Guid.NewGuid().ToString("N"));
      try {
        using (var server = Server())
        using (var request = new FileRequest()) {
          var progress = new List<long>();
          FileRequest.DownloadResultEventArgs result = null;
          var done = new ManualResetEvent(false);
          request.WriteStreamToFile += (s, e) => { Assert.Equal(Content.Length, e.BytesExpected); progress.Add(e.BytesProcessed); };
          request.DownloadResult += (s, e) => { result = e; done.Set(); };
          Assert.Equal(SystemErrorCodes.ERROR_SUCCESS,
            request.StartDownloadFile(server.Prefix + "PushInfos.xml", dir, "manual.pdf", null, null, 20, null, true));
          Assert.True(done.WaitOne(20000));
          Assert.True(result.Success);
          Assert.Equal(HttpRequest.DownloadResultError.NoError, result.DownloadError);
          Assert.Equal(Path.Combine(dir, "manual.pdf"), result.LocalFilename);
          Assert.Equal(Content.Length, progress[progress.Count - 1]);
        }
      } finally {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
      }
    }
  }

  /// <summary>The INI files (pidb.ini, AppBaseData.ini, updates.ini) and the XML/DataTable helpers of the push info database.</summary>
  [Collection("ProcessWide")] // AppBaseIniData.Load sets the process-wide setup data
  public class FileHelperTests : IDisposable {
    readonly string _dir = Path.Combine(Path.GetTempPath(), "fms-" + Guid.NewGuid().ToString("N"));
    public FileHelperTests() { Directory.CreateDirectory(_dir); }
    public void Dispose() { Directory.Delete(_dir, true); }

    [Fact]
    public void IniValuesAreWrittenAndReadBackWithoutTouchingTheOtherLines() {
      string ini = Path.Combine(_dir, "pidb.ini");
      File.WriteAllLines(ini, new[] { "; push infos", "[Version]", "PushNotificationVersion = \"3\"", "[Other]", "Key=1" });
      string value = null;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, IniFileHandler.GetPrivateProfileString("version", "pushnotificationversion", null, ini, ref value));
      Assert.Equal("3", value);

      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, IniFileHandler.WritePrivateProfileString("Version", "PushNotificationVersion", "4", ini));
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, IniFileHandler.WritePrivateProfileString("Version", "PushNotificationIconsVersion", "7", ini));
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, IniFileHandler.WritePrivateProfileString("New", "A", "b", ini));
      Assert.Equal(new[] { "; push infos", "[Version]", "PushNotificationVersion=4", "PushNotificationIconsVersion=7", "[Other]", "Key=1", "[New]", "A=b" },
        File.ReadAllLines(ini));

      value = "x";
      Assert.Equal(SystemErrorCodes.ERROR_NOT_FOUND, IniFileHandler.GetPrivateProfileString("Other", "Missing", "dflt", ini, ref value));
      Assert.Equal("dflt", value);
      Assert.Equal(SystemErrorCodes.ERROR_FILE_NOT_FOUND, IniFileHandler.GetPrivateProfileString("Version", "Key", null, Path.Combine(_dir, "none.ini"), ref value));
      Assert.Null(value);
    }

    [Fact]
    public void SetupAndUpdateInisAreReadFromWhicheverSectionHoldsTheKey() {
      string setup = Path.Combine(_dir, "AppBaseData.ini");
      File.WriteAllLines(setup, new[] { "[General]", "Version=2.101", "Silent=yes", "[Test]", "EnableApolloTest=1" });
      AppBaseIniData.Load(setup);
      Assert.True(AppBaseIniData.IsInit);
      Assert.Equal("2.101", AppBaseIniData.Version);
      Assert.Equal("yes", AppBaseIniData.Silent);
      Assert.True(AppBaseIniData.EnableApolloTest);
      Assert.Null(AppBaseIniData.Title);

      string updates = Path.Combine(_dir, "updates.ini");
      File.WriteAllLines(updates, new[] { "[OnlineManager]", "OnlineManagerUpdateVersion=2.110", "NextLoad=86400", "Phone1=0800 1", "[Push]", "PushNotificationTrigger=5" });
      var ini = new UpdatesIni();
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, ini.Load(updates));
      Assert.Equal(86400u, ini.NextLoad);
      Assert.Equal("0800 1", ini.Phone1);
      Assert.Equal("5", ini.PushNotificationTrigger);
      Assert.True(ini.IsNewerThan("2.101"));
      Assert.False(ini.IsNewerThan("2.110"));
      File.WriteAllLines(updates, new[] { "[OnlineManager]", "NextLoad=1" });
      Assert.Equal(SystemErrorCodes.ERROR_INVALID_DATA, new UpdatesIni().Load(updates));
    }

    const string Xsd = @"<?xml version=""1.0""?>
<xs:schema id=""PushInfos"" xmlns:xs=""http://www.w3.org/2001/XMLSchema"" xmlns:msdata=""urn:schemas-microsoft-com:xml-msdata"">
  <xs:element name=""PushInfos"" msdata:IsDataSet=""true"">
    <xs:complexType><xs:choice minOccurs=""0"" maxOccurs=""unbounded"">
      <xs:element name=""PushInfo""><xs:complexType><xs:sequence>
        <xs:element name=""ID"" type=""xs:unsignedLong"" />
        <xs:element name=""Prio"" type=""xs:unsignedLong"" />
        <xs:element name=""Txt1"" type=""xs:string"" minOccurs=""0"" />
      </xs:sequence></xs:complexType></xs:element>
    </xs:choice></xs:complexType>
  </xs:element>
</xs:schema>";

    [Fact]
    public void XmlFilesAreCheckedAgainstTheSchemaAndLoadedTyped() {
      File.WriteAllText(Path.Combine(_dir, "PushInfos.xsd"), Xsd);
      File.WriteAllText(Path.Combine(_dir, "PushInfos.xml"),
        "<PushInfos><PushInfo><ID>1</ID><Prio>5</Prio><Txt1>a</Txt1></PushInfo><PushInfo><ID>2</ID><Prio>1</Prio></PushInfo></PushInfos>");
      File.WriteAllText(Path.Combine(_dir, "Bad.xml"), "<PushInfos><PushInfo><ID>x</ID><Prio>5</Prio></PushInfo></PushInfos>");

      List<string> errors = null;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, AdoDBHelper.ValidateXMLs(_dir, new[] { "PushInfos.xml" }, Path.Combine(_dir, "PushInfos.xsd"), ref errors));
      Assert.Empty(errors);
      errors = null;
      Assert.Equal(SystemErrorCodes.ERROR_INVALID_DATA, AdoDBHelper.ValidateXMLs(_dir, new[] { "Bad.xml" }, "PushInfos.xsd", ref errors));
      Assert.NotEmpty(errors);

      DataTable table = null;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, AdoDBHelper.LoadXmlsIntoDataTable(_dir, new[] { "PushInfos.xml" }, "PushInfos.xsd", ref table));
      Assert.Equal(2, table.Rows.Count);
      Assert.Equal(typeof(ulong), table.Columns["Prio"].DataType);
      Assert.Null(AdoDBHelper.DBValToString(table.Rows[1]["Txt1"]));
      Assert.Equal(SystemErrorCodes.ERROR_FILE_NOT_FOUND, AdoDBHelper.LoadXmlsIntoDataTable(_dir, new[] { "None.xml" }, "PushInfos.xsd", ref table));

      var view = new DataView(table) { Sort = "Prio ASC" };
      DataTable selected = null;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, AdoDBHelper.SelIntoDataTbl(view, "Prio < 10", ref selected));
      Assert.Equal(new object[] { 2UL, 1UL }, new[] { selected.Rows[0]["ID"], selected.Rows[1]["ID"] });
    }

    [Fact]
    public void ATableSavedAsBinaryComesBackWithItsColumns() {
      var states = new DataTable("States");
      states.Columns.Add(AdoDBHelper.CreateUniqueColumn("ID", typeof(ulong), DBNull.Value));
      states.Columns.Add(AdoDBHelper.CreateColumn("Master", typeof(bool), false));
      states.Rows.Add(7UL);
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, AdoDBHelper.SaveDataTableToBin(_dir, "PushInfoStates_u.bin", states));
      DataTable loaded = null;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, AdoDBHelper.LoadBinIntoDataTable(_dir, "PushInfoStates_u.bin", ref loaded));
      Assert.Equal(7UL, loaded.Rows[0]["ID"]);
      Assert.Equal(false, loaded.Rows[0]["Master"]);
      Assert.Throws<ConstraintException>(() => loaded.Rows.Add(7UL));
      Assert.Equal(SystemErrorCodes.ERROR_FILE_NOT_FOUND, AdoDBHelper.LoadBinIntoDataTable(_dir, "none.bin", ref loaded));
    }
  }
}
