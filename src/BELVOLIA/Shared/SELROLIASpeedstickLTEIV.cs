#define DEBUG_OUT

using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using System;
using System.Diagnostics;
using System.Net;

namespace BELVOLIA.Shared
{
	/// <summary>
	/// This is really horrible ... the Speedstick identifies itselves only by 
	/// the magic string "Remote NDIS based Internet Sharing Device" as 
	/// returned by GetAdaptersAddresses()/IP_ADAPTER_ADDRESSES.Description,
	/// using an adapter name check would be much more preferable.
	/// The Speedstick needs to be detected that way, as it exposes two 
	/// network adapters, although there is obviously only one device plugged in.
	/// Accessing a web site is the simplest way to check which adapter really is
	/// connected ... port forwarding / multi port rule / DMZ / etc. are out,
	/// because the firewall needs to be disabled for that. Using a flash plugin
	/// or ActiveX is out, because we do it with a plain HTTP GET request.
	/// As there is absolutely no FW port opening and the firewall does not 
	/// need to be configured in any manner by using LORRAVEX this is absulutely 
	/// innocent, because whats inside the HTTP request is totally under our
	/// control and is not used to really reach target sites.
	/// </summary>
	public static class SELROLIASpeedstickLTEIV
	{
		// The required adapter name of the SPeedstick LTEIV.
		private const string AdapterName = @"Remote NDIS based Internet Sharing Device";
		// Maximum time, in seconds, to wait for a reply from the Speedstick when polling for connection.
		private const int HTTP_TIMEOUT = 20;
		// User agent to send with polling for connection.
		private const string HTTP_USER_AGENT = @"Mozilla/4.0 (compatible; Online Manager V2.101)";
		// HTTP URLs for checking if a Speedstick LTEIV is attached.
		private static readonly string[] HTTP_URLS = new[]
		{
			// Check if our device is available - should be the first URL we check:
			@"https://{0}/purple/html/connections-manager.html",
			// In case the Speedstick web interface should be active already ... the dumb default URL of the Speedstick LTE IV web interface.
			@"https://{0}/purple/html/login.html?v=1.0&ran={1}",
			// Occurs while Speedstick web interface was just starting up - the dumb default URL of the Speedstick web interface before it was renamed: 
			@"https://{0}/cgi?timestamp={1}&r=cmd(9)",
		};

		/// <summary>
		/// Shared across all calls; supplies the {1} cache-busting value in the URLs that have that
		/// placeholder, and URLs without {1} ignore it.
		/// </summary>
		private static Random m_rnd = new Random();

		/// <summary>
		/// Always null, so every request is sent without a request ID.
		/// </summary>
		private static string HttpReqID
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Checks if the specified Adapter name is used by the Speedstick LTE.
		/// <param name="adapterName">[IN] String containing the name of the Adapter to check.</param>
		/// <returns>true if the Speedstick LTE is used, false if not.</returns>
		/// </summary>
		public static bool CheckSpeedstickLTEIV(string adapterName)
		{
			var returnVal = false;

			// Exact, case-sensitive match against the adapter description; a null adapterName
			// throws here instead of returning false.
			if (adapterName.Equals(AdapterName))
			{
				returnVal = true;
			}

			return returnVal;
		}

		/// <summary>
		/// Checks if the Speedstick LTEIV is really in use.
		/// <param name="adapterName">[IN] String containing the name of the Adapter to check.</param>
		/// <param name="ipv4Gateway">[IN] IP address of the router/Gateway to be used when surfing the web ... retrieved by GetBestInterface(dest IP = 8.8.8.8) until now. Not too bad a hack, adding HTTP_URLS[2] (where IP obviously cannot be used, because when being used, we need a host name for the HTTP Host: header) would be a way to get rid of that, too.</param>
		/// <returns>true if the Speedstick LTE is used, false if not.</returns>
		/// </summary>
		public static bool IsSpeedstickLTEIV(string adapterName, IPAddress ipv4Gateway)
		{
			var returnVal = false;

			// Any adapter that is not this description is rejected at once, without network
			// traffic.
			if (adapterName.Equals(AdapterName))
			{
				// One URL that answers is enough; the first one that does ends the loop and the
				// result becomes true. Each request can take up to HTTP_TIMEOUT seconds, so a worst case
				// is several times that.
				foreach (var httpUrl in HTTP_URLS)
				{
					var code = RequestHTTPData(string.Format(httpUrl, ipv4Gateway, m_rnd.Next().ToString()));
					// An invalid server response still counts as the stick being present, since
					// only a reachable web server produces one; timeouts, refusals and empty
					// content count as absent.
					if ((code == SystemErrorCodes.ERROR_HTTP_INVALID_SERVER_RESPONSE) || (code == SystemErrorCodes.ERROR_SUCCESS))
					{
						returnVal = true;
						break;
					}
				}
			}

			return returnVal;
		}

		/// <summary>
		/// Performs the actual HTTP request to the specified URL.
		/// <param name="HttpUrl">[IN] String containing the URL to request.</param>
		/// <returns>SystemErrorCodes, possibly containing an error message.</returns>
		/// </summary>
		private static SystemErrorCodes RequestHTTPData(string HttpUrl)
		{
			// Stays ERROR_SUCCESS only when navigation succeeded and the body is non-empty.
			SystemErrorCodes returnVal = SystemErrorCodes.ERROR_SUCCESS;

			using (var httpSession = new Fendavel.MSystemHlp.Web.HttpSession())
			{
				var httpReqID = HttpReqID;
				var httpFile = httpSession.Navigate(
					Fendavel.MSystemHlp.Web.HttpRequest.HTTP_VERB.HTTP_VERB_GET, HttpUrl, HTTP_USER_AGENT, httpReqID, null, null, null, HTTP_TIMEOUT, null, true, System.Text.Encoding.UTF8, false);

				// A null result from Navigate is mapped to ERROR_INVALID_FUNCTION so the caller
				// can tell it apart from network errors.
				if (httpFile == null)
				{
					Debugout("  Speedstick: httpFile == null");
					returnVal = SystemErrorCodes.ERROR_INVALID_FUNCTION;
					return returnVal;
				}
				if (httpFile.NavigateCode != SystemErrorCodes.ERROR_SUCCESS)
				{
					returnVal = httpFile.NavigateCode;
					Debugout(string.Format("  Speedstick: httpFile.NavigateCode = {0} != SystemErrorCodes.ERROR_SUCCESS", returnVal));
					return returnVal;
				}
				// A reply with an empty body is reported as ERROR_INVALID_DATA, which
				// IsSpeedstickLTEIV treats as not present.
				if (string.IsNullOrEmpty(httpFile.Content))
				{
					returnVal = SystemErrorCodes.ERROR_INVALID_DATA;
					Debugout("  Speedstick: RequestHTTPData(): string.IsNullOrEmpty()");
					return returnVal;
				}
			}

			return returnVal;
		}
		/// <summary>
		/// The call and its argument formatting vanish from builds without the DEBUG_OUT symbol,
		/// which this file defines at its top.
		/// </summary>
		[Conditional("DEBUG_OUT")]
		private static void Debugout(string str)
		{
			Fendavel.MSystemHlp.OutputHelper.WriteLine("C# Output " + str);
		}
	}
}
