// STAND-IN: not a real router and not the product's firmware. A small HTTP server on 127.0.0.1 that serves a TR-064
// device description (tr64desc.xml) and answers the SOAP actions the router clients send to the control URLs it
// lists, from its own parameter state: Get actions return the service's parameters, Set actions store theirs, the
// host table is indexed, DeviceConfig keeps the configuration session and counts reboots, and the RPC service reads and
// writes a parameter tree. Control URLs require HTTP Basic authentication; a wrong password is refused with 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Router
{
  public class RouterServer : IDisposable
  {
    private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
    private static readonly string[] Services = { "DeviceInfo", "DeviceConfig", "LANConfigSecurity", "ManagementServer", "WLANConfiguration", "Hosts", "WANCommonInterfaceConfig", "WANDSLInterfaceConfig", "WANPPPConnection", "X_VoIP", "RPC" };

    private readonly object _lock = new object();
    private readonly Dictionary<string, Dictionary<string, string>> _state = new Dictionary<string, Dictionary<string, string>>();
    private readonly SortedDictionary<int, Dictionary<string, string>> _hosts = new SortedDictionary<int, Dictionary<string, string>>();
    private readonly HttpListener _listener = new HttpListener();
    private Thread _thread;
    private string _password;

    public RouterServer(int port, string password, IEnumerable<string> stateLines)
    {
      Port = port;
      _password = password;
      foreach (string service in Services)
      {
        _state[service] = new Dictionary<string, string>();
      }
      foreach (string line in stateLines)
      {
        if (line.Length == 0 || line[0] == '#')
        {
          continue;
        }
        string[] parts = line.Split(new[] { ' ' }, line.StartsWith("Hosts ") ? 3 : 2);
        int eq = parts[parts.Length - 1].IndexOf('=');
        string name = parts[parts.Length - 1].Substring(0, eq), value = parts[parts.Length - 1].Substring(eq + 1);
        if (parts.Length == 3)
        {
          int index = int.Parse(parts[1]);
          if (!_hosts.ContainsKey(index))
          {
            _hosts[index] = new Dictionary<string, string>();
          }
          _hosts[index][name] = value;
        }
        else
        {
          _state[parts[0]][name] = value;
        }
      }
      _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
    }

    public int Port { get; private set; }
    public string DescriptionUri { get { return string.Format("http://127.0.0.1:{0}/tr64desc.xml", Port); } }
    public int RebootCount { get; private set; }
    public string SessionID { get; private set; }

    /// <summary>The value of a parameter, as the clients have left it.</summary>
    public string Value(string service, string name)
    {
      lock (_lock)
      {
        string value;
        return _state[service].TryGetValue(name, out value) ? value : null;
      }
    }

    public void Start()
    {
      _listener.Start();
      _thread = new Thread(Serve) { IsBackground = true, Name = "Router stand-in" };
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
        HttpListenerContext context;
        try
        {
          context = _listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }
        try
        {
          Handle(context);
        }
        catch (Exception e)
        {
          Reply(context.Response, 500, "text/plain", e.Message);
        }
      }
    }

    private void Handle(HttpListenerContext context)
    {
      HttpListenerRequest request = context.Request;
      string path = request.Url.AbsolutePath;
      if (request.HttpMethod == "GET" && path == "/tr64desc.xml")
      {
        Reply(context.Response, 200, "text/xml", Description());
        return;
      }
      string service = Services.FirstOrDefault(s => path == "/upnp/control/" + s.ToLowerInvariant());
      if (request.HttpMethod != "POST" || service == null)
      {
        Reply(context.Response, 404, "text/plain", "not found");
        return;
      }
      if (!Authorized(request.Headers["Authorization"]))
      {
        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"router\"");
        Reply(context.Response, 401, "text/plain", "unauthorized");
        return;
      }
      string soapAction = (request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
      string action = soapAction.Substring(soapAction.IndexOf('#') + 1);
      XmlElement call = null;
      string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
      try
      {
        XmlDocument document = new XmlDocument();
        document.LoadXml(body);
        XmlNode soapBody = document.GetElementsByTagName("Body", SoapNs).Cast<XmlNode>().FirstOrDefault();
        call = soapBody == null ? null : soapBody.ChildNodes.OfType<XmlElement>().FirstOrDefault();
      }
      catch (XmlException)
      {
      }
      Dictionary<string, string> args = call == null ? new Dictionary<string, string>()
        : call.ChildNodes.OfType<XmlElement>().GroupBy(e => e.LocalName).ToDictionary(g => g.Key, g => g.First().InnerText);
      string serviceType = "urn:dslforum-org:service:" + service + ":1";
      string result;
      int faultCode;
      lock (_lock)
      {
        result = service == "RPC" ? Rpc(action, call, out faultCode) : Action(service, action, args, out faultCode);
      }
      if (result == null)
      {
        Reply(context.Response, 500, "text/xml", Envelope("<s:Fault><faultcode>s:Client</faultcode><faultstring>UPnPError</faultstring><detail>"
          + "<UPnPError xmlns=\"urn:dslforum-org:control-1-0\"><errorCode>" + faultCode + "</errorCode><errorDescription>" + action
          + "</errorDescription></UPnPError></detail></s:Fault>"));
        return;
      }
      Reply(context.Response, 200, "text/xml", Envelope("<u:" + action + "Response xmlns:u=\"" + serviceType + "\">" + result + "</u:" + action + "Response>"));
    }

    private bool Authorized(string header)
    {
      if (header == null || !header.StartsWith("Basic "))
      {
        return false;
      }
      string userAndPassword = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
      return userAndPassword.Substring(userAndPassword.IndexOf(':') + 1) == _password;
    }

    /// <summary>The output arguments of a TR-064 action, or null with the UPnP error code.</summary>
    private string Action(string service, string action, Dictionary<string, string> args, out int faultCode)
    {
      Dictionary<string, string> state = _state[service];
      faultCode = 401;
      switch (service + "#" + action)
      {
        case "DeviceConfig#ConfigurationStarted":
          SessionID = args.ContainsKey("NewSessionID") ? args["NewSessionID"] : string.Empty;
          return string.Empty;
        case "DeviceConfig#ConfigurationFinished":
          SessionID = null;
          return Arguments(new Dictionary<string, string> { { "NewStatus", "ChangesApplied" } });
        case "DeviceConfig#Reboot":
        case "DeviceConfig#FactoryReset":
          RebootCount++;
          return string.Empty;
        case "DeviceConfig#X_GenerateUUID":
          return Arguments(new Dictionary<string, string> { { "NewUUID", "uuid:" + Guid.NewGuid() } });
        case "LANConfigSecurity#SetConfigPassword":
          _password = args.ContainsKey("NewConfigPassword") ? args["NewConfigPassword"] : _password;
          return string.Empty;
        case "WANPPPConnection#ForceTermination":
          state["NewConnectionStatus"] = "Disconnected";
          return string.Empty;
        case "WANPPPConnection#RequestConnection":
          state["NewConnectionStatus"] = "Connected";
          return string.Empty;
        case "Hosts#GetHostNumberOfEntries":
          return Arguments(new Dictionary<string, string> { { "NewHostNumberOfEntries", _hosts.Count.ToString() } });
        case "Hosts#GetGenericHostEntry":
          int index;
          faultCode = 713;
          return args.ContainsKey("NewIndex") && int.TryParse(args["NewIndex"], out index) && index >= 0 && index < _hosts.Count
            ? Arguments(_hosts.Values.ElementAt(index)) : null;
        case "Hosts#GetSpecificHostEntry":
          faultCode = 714;
          Dictionary<string, string> host = _hosts.Values.FirstOrDefault(h => args.ContainsKey("NewMACAddress")
            && string.Equals(h["NewMACAddress"], args["NewMACAddress"], StringComparison.OrdinalIgnoreCase));
          return host == null ? null : Arguments(host);
      }
      if (action.StartsWith("Set") && args.Count > 0)
      {
        foreach (KeyValuePair<string, string> arg in args)
        {
          state[arg.Key] = arg.Value;
        }
        return string.Empty;
      }
      return action.StartsWith("Get") && state.Count > 0 ? Arguments(state) : null;
    }

    /// <summary>The RPC service: the parameter tree (ParameterValueStruct lists), reboot, method list.</summary>
    private string Rpc(string action, XmlElement call, out int faultCode)
    {
      Dictionary<string, string> tree = _state["RPC"];
      faultCode = 9000;
      IEnumerable<XmlElement> items = call == null ? Enumerable.Empty<XmlElement>() : call.GetElementsByTagName("*").OfType<XmlElement>();
      StringBuilder result = new StringBuilder();
      switch (action)
      {
        case "GetRPCMethods":
          result.Append("<MethodList>");
          foreach (string method in new[] { "GetRPCMethods", "GetParameterNames", "GetParameterValues", "SetParameterValues", "Reboot", "FactoryReset" })
          {
            result.Append("<string>").Append(method).Append("</string>");
          }
          return result.Append("</MethodList>").ToString();
        case "GetParameterNames":
          string path = items.Where(e => e.LocalName == "ParameterPath").Select(e => e.InnerText).FirstOrDefault() ?? string.Empty;
          result.Append("<ParameterList>");
          foreach (string name in tree.Keys.Where(n => n.StartsWith(path)))
          {
            result.Append("<ParameterInfoStruct><Name>").Append(name).Append("</Name><Writable>1</Writable></ParameterInfoStruct>");
          }
          return result.Append("</ParameterList>").ToString();
        case "GetParameterValues":
          faultCode = 9005;
          List<string> names = items.Where(e => e.LocalName == "string").Select(e => e.InnerText).ToList();
          if (names.Any(n => !tree.ContainsKey(n)))
          {
            return null;
          }
          result.Append("<ParameterList>");
          foreach (string name in names)
          {
            result.Append("<ParameterValueStruct><Name>").Append(name).Append("</Name><Value xsi:type=\"xsd:string\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">")
              .Append(SecurityElement.Escape(tree[name])).Append("</Value></ParameterValueStruct>");
          }
          return result.Append("</ParameterList>").ToString();
        case "SetParameterValues":
          faultCode = 9005;
          List<XmlElement> structs = items.Where(e => e.LocalName == "ParameterValueStruct").ToList();
          Func<XmlElement, string, string> child = (e, n) => e.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName == n).Select(c => c.InnerText).FirstOrDefault();
          if (structs.Any(s => !tree.ContainsKey(child(s, "Name") ?? string.Empty)))
          {
            return null;
          }
          foreach (XmlElement s in structs)
          {
            tree[child(s, "Name")] = child(s, "Value");
          }
          return "<Status>0</Status>";
        case "Reboot":
        case "FactoryReset":
          RebootCount++;
          return string.Empty;
      }
      return null;
    }

    private static string Arguments(Dictionary<string, string> arguments)
    {
      return string.Concat(arguments.Select(a => "<" + a.Key + ">" + SecurityElement.Escape(a.Value) + "</" + a.Key + ">"));
    }

    private static string Envelope(string body)
    {
      return "<?xml version=\"1.0\"?><s:Envelope xmlns:s=\"" + SoapNs + "\" s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><s:Body>"
        + body + "</s:Body></s:Envelope>";
    }

    private string Description()
    {
      StringBuilder services = new StringBuilder();
      foreach (string service in Services)
      {
        string lower = service.ToLowerInvariant();
        services.Append("<service><serviceType>urn:dslforum-org:service:").Append(service).Append(":1</serviceType><serviceId>urn:")
          .Append(service).Append("-com:serviceId:").Append(service).Append("1</serviceId><controlURL>/upnp/control/").Append(lower)
          .Append("</controlURL><eventSubURL>/upnp/control/").Append(lower).Append("</eventSubURL><SCPDURL>/").Append(lower).Append("SCPD.xml</SCPDURL></service>");
      }
      return "<?xml version=\"1.0\"?><root xmlns=\"urn:dslforum-org:device-1-0\"><specVersion><major>1</major><minor>0</minor></specVersion><device>"
        + "<deviceType>urn:dslforum-org:device:InternetGatewayDevice:1</deviceType><friendlyName>" + Value("DeviceInfo", "NewDescription")
        + "</friendlyName><manufacturer>" + Value("DeviceInfo", "NewManufacturerName") + "</manufacturer><modelName>" + Value("DeviceInfo", "NewModelName")
        + "</modelName><UDN>uuid:00000000-0000-0000-0000-000000000001</UDN><serviceList>" + services + "</serviceList></device></root>";
    }

    private static void Reply(HttpListenerResponse response, int status, string contentType, string text)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(text);
      response.StatusCode = status;
      response.ContentType = contentType;
      response.ContentLength64 = bytes.Length;
      response.OutputStream.Write(bytes, 0, bytes.Length);
      response.OutputStream.Close();
    }
  }
}
