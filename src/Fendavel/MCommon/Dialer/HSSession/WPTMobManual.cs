/*
 * A hotspot provider that does nothing extra: it passes both constructor arguments to
 * WLanProvider, and Logout reports NONE without sending any request.
 */
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;



namespace MCommon.Dialer.HSSession
    {
    class WPTMobManual : WLanProvider
        {

        public WPTMobManual ( IProviderEvents providerEvents,
	                        Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication hotspotAuth ) : base(providerEvents, hotspotAuth)
		    {
		    }

        public override WLANERRES Logout()
		    {
		    return WLANERRES.NONE;
		    }

        }

    }
