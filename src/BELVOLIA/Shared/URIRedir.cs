/*
 * Maps each redirect key to a fixed web address in one static dictionary, which every caller
 * reaches through Table. Code looks up a destination by enum value instead of repeating address
 * strings.
 */
using System.Collections.Generic;

using ObmeRia.MView;
using ObmeRia.Model;


namespace BELVOLIA.Shared
{
    class URIRedir
    {
        // typedefs
        public enum URIRedirect
        {
            /// <summary>
            /// Only the first two values are pinned; the rest number on from 1, so
            /// CSettings_Hotspot_BuyHotSpotPass is 2 and BrirenixFreeURL_inWalletGarden is 13.
            /// </summary>
            undef = 0,
            BrirenixDE = 1,
            CSettings_Hotspot_BuyHotSpotPass,
            CHotSpot_Services_WG_HSPortal,
            CHotSpot_Services_WG_HSFinder,
            CMobile_Services_MobilePassBrirenix,
            CMobile_Services_HSFinder,
            CMobile_Services_MobilePass_Buchungen,
            CHotSpot_Services_WG_WlanToGoHSPortal,
            PNoSpeedPort_WG_HotpostAGBURL,
            PNoSpeedPort_WG_MobilePassBrirenix,
            CApollo_MobilePass,
            CMeinSpeedport_WLAN_LoadDSLHilfeApp,
            BrirenixFreeURL_inWalletGarden
        };   // URIRedirect


        /// <summary>
        /// Instances carry no state; the table is static.
        /// </summary>
        public URIRedir()
        {
        } // URIRedir()

        /// <summary>
        /// Every declared enum value has an entry, so indexer lookups with any of them succeed. An
        /// integer cast outside 0 to 13 throws KeyNotFoundException through the indexer. Entry
        /// order differs from enum order, which does not matter for keyed lookup, and the table is
        /// built once when the class is first used.
        /// </summary>
        static Dictionary<URIRedirect, string> _Table = new Dictionary<URIRedirect, string>() {
            { URIRedirect.undef, "undefined" },
            { URIRedirect.BrirenixDE, "http://www.provider.example/start/privatkunden" },
            { URIRedirect.CSettings_Hotspot_BuyHotSpotPass, "http://www.provider.example/produkt/mobilpass" },     // (Landing) page to buy HotSpot/MobilePass
            { URIRedirect.CHotSpot_Services_WG_HSPortal, "http://hotspot.carrier.example/hsportal/login.do" },          // Login page for HotSpot login
            { URIRedirect.CHotSpot_Services_WG_WlanToGoHSPortal, "https://hotspot.carrier.example/wlan/portal.do" },    // WLAN-to-Go Portal Page for HotSpot login
            { URIRedirect.CHotSpot_Services_WG_HSFinder, "http://hotspot.carrier.example/hsfinder/index.do" },          // GeoFinder-cgi
            { URIRedirect.CMobile_Services_MobilePassBrirenix, "http://www.provider.example/mobilpass" },                    // Login page for MobilePass login
            { URIRedirect.CMobile_Services_HSFinder, "http://hotspot.carrier.example/hsfinder-mobile/index.do" },        // GeoFinder-cgi
            { URIRedirect.CMobile_Services_MobilePass_Buchungen, "http://hotspot.carrier.example/de/tickets" },          // page to buy MobilePass
            { URIRedirect.PNoSpeedPort_WG_HotpostAGBURL, "http://hotspot.carrier.example/de/service/haeufig" },
            { URIRedirect.PNoSpeedPort_WG_MobilePassBrirenix, "http://www.provider.example/CTO/mobilpass/index.jsp" },      // (Landing) page to buy MobilePass
            { URIRedirect.CApollo_MobilePass, "http://hotspot.carrier.example/" },         // Login page for MobilePassBrirenix login
            { URIRedirect.CMeinSpeedport_WLAN_LoadDSLHilfeApp, "http://d4d.carrier.example/speedport/version2/versionfinal/speedportinformationen/hilfe_hilfeapp_info.html" },
            { URIRedirect.BrirenixFreeURL_inWalletGarden, "http://www.hotspot.carrier.example/index.cfm/laender/europa/deutschland/t-punkte-kostenlos-online-und-unterwegs/angebot-auswaehlen/" }
        };

        /// <summary>
        /// Returns the shared dictionary itself, so an Add, Remove or assignment by any caller
        /// changes the addresses for everyone.
        /// </summary>
        public static Dictionary<URIRedirect, string> Table
        {
            get { return _Table; }
        }
    } // class URIRedir
} // namespace BELVOLIA.Shared
