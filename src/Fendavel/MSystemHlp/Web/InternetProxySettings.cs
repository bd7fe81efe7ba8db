using System;
using System.Net;
using System.Runtime.Serialization;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>
    /// The user's proxy settings as WinINet keeps them (INTERNET_PER_CONN_* options). The program
    /// reads them in the user's session and sends them to the service, which runs as another user
    /// and uses them for its own requests.
    /// </summary>
    [DataContract]
    public class InternetProxySettings
    {
        /// <summary>PROXY_TYPE_DIRECT: direct connection.</summary>
        public const int PROXY_TYPE_DIRECT = 0x1;
        /// <summary>PROXY_TYPE_PROXY: through ProxyServer.</summary>
        public const int PROXY_TYPE_PROXY = 0x2;
        /// <summary>PROXY_TYPE_AUTO_PROXY_URL: through the script at AutoConfigUrl.</summary>
        public const int PROXY_TYPE_AUTO_PROXY_URL = 0x4;
        /// <summary>PROXY_TYPE_AUTO_DETECT: automatically detected (WPAD).</summary>
        public const int PROXY_TYPE_AUTO_DETECT = 0x8;

        public InternetProxySettings()
        {
            Flags = PROXY_TYPE_DIRECT;
        }

        /// <summary>PROXY_TYPE_* flags.</summary>
        [DataMember]
        public int Flags { get; set; }

        /// <summary>"host:port", or "http=host:port;https=host:port".</summary>
        [DataMember]
        public string ProxyServer { get; set; }

        /// <summary>Addresses that bypass the proxy, separated by ';' ("&lt;local&gt;" = names without a dot).</summary>
        [DataMember]
        public string ProxyBypass { get; set; }

        [DataMember]
        public string AutoConfigUrl { get; set; }

        /// <summary>
        /// The proxy for HttpWebRequest: a WebProxy for a fixed proxy server; the system's proxy when
        /// the settings ask for a script or detection; none for a direct connection.
        /// </summary>
        public IWebProxy CreateWebProxy()
        {
            if ((Flags & PROXY_TYPE_PROXY) != 0 && !string.IsNullOrEmpty(ProxyServer))
            {
                string server = ProxyServer;
                foreach (string part in ProxyServer.Split(';'))
                {
                    string p = part.Trim();
                    if (p.StartsWith("http=", StringComparison.OrdinalIgnoreCase))
                        server = p.Substring(5);
                }
                if (server.IndexOf('=') >= 0)
                    server = server.Substring(server.IndexOf('=') + 1);
                string[] bypass = string.IsNullOrEmpty(ProxyBypass) ? new string[0] : ProxyBypass.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                bool bypassLocal = Array.Exists(bypass, b => b.Trim() == "<local>");
                bypass = Array.ConvertAll(Array.FindAll(bypass, b => b.Trim() != "<local>"),
                    b => "^" + System.Text.RegularExpressions.Regex.Escape(b.Trim()).Replace("\\*", ".*") + "$");
                return new WebProxy(server.Contains("://") ? server : "http://" + server, bypassLocal, bypass);
            }
            if ((Flags & (PROXY_TYPE_AUTO_PROXY_URL | PROXY_TYPE_AUTO_DETECT)) != 0)
                return WebRequest.GetSystemWebProxy();
            return null;
        }

        public override string ToString()
        {
            return string.Format("Flags=0x{0:X}, ProxyServer={1}, ProxyBypass={2}, AutoConfigUrl={3}", Flags, ProxyServer, ProxyBypass, AutoConfigUrl);
        }
    }
}
