/*
 * Shows a progress dialog that checks whether AAK is available, turns its AakAvailabilityResult
 * into a text for the browser, and starts the browser set in the application settings with that
 * text as its argument. An empty text means no browser is started and false is returned.
 */
using Fendavel.MSystemHlp.AakHelper;
using Fendavel.MSystemHlp.OS;
using System.Diagnostics;
using static BELVOLIA.Shared.MView.TAHMVMStatic;

namespace BELVOLIA.Shared
{
	class AAKBrowserCall
	{
		public AAKBrowserCall()
		{
		}

		/// <summary>
		/// Prüft über den Fortschrittsdialog die AAK-Verfügbarkeit
		/// und Startet dann über den Browser die AAK-Seite
		/// </summary>
		/// <param name="AAKRoutersIPAddr">IP-Adresse des Routers für die AAK-Seite</param>
		public static bool AAKActiveCheckRedirectStartBrowser(string AAKRoutersIPAddr)
		{
			var AAKAvailCheckStatusMsg = string.Empty;
			var retVal = false;

			// Blocks until the progress dialog, owned by the main window, closes; its result alone
			// decides which text goes to the browser.
			var waitAAKActiveResult = new DlgMisc.DlgTProgressAAK().WaitShowDlgTProgresAAK(ViewModelFactory.MainWnd);

			switch (waitAAKActiveResult)
			{
				case AakAvailabilityResult.AAK_AVAIL_MANUAL_SEARCH:
				case AakAvailabilityResult.AAK_AVAIL_NONE:
				case AakAvailabilityResult.AAK_AVAIL_WAN:
					AAKAvailCheckStatusMsg = OnlineManagerResources.LORRAVEX_AAK_PAO_NOT_AVAILABLE;
					break;
				
				case AakAvailabilityResult.AAK_AVAIL_LAN_DIRECT:
				case AakAvailabilityResult.AAK_AVAIL_LAN_ROUTER:
				case AakAvailabilityResult.AAK_AVAIL_LAN_ROUTER_DNS_MANUAL_ONL_WLAN:
				case AakAvailabilityResult.AAK_AVAIL_LAN_ROUTER_DNS_MANUAL_ONL_WLAN_MOZ:

					// If the router IP is null or empty, these LAN results leave the text empty.
					// No browser starts, as for AAK_AVAIL_DSLAM and any unlisted result.
					if (!string.IsNullOrEmpty(AAKRoutersIPAddr))
					{
						AAKAvailCheckStatusMsg = string.Format(OnlineManagerResources.LORRAVEX_AAK_REDIRECT_SERVER_AVAILABLE, AAKRoutersIPAddr);
					}
					break;

				case AakAvailabilityResult.AAK_AVAIL_DSLAM:
					break;
			}

			if (!string.IsNullOrEmpty(AAKAvailCheckStatusMsg))
			{
				// The returned process is not inspected: true only means Process.Start returned
				// without throwing.
				var browserStart = Process.Start(Properties.Settings.Default.DefaultBrowser, AAKAvailCheckStatusMsg);
				retVal = true;
			}

			return retVal;
		}

	}
}
