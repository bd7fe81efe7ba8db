// Typed access to the Resource1 resources of the web-UI dialers (page addresses and parse markers). The .resx
// file is not in the repository, so no resource set is embedded: each lookup throws MissingManifestResourceException,
// which the dialers' errorHandler turns into their error code.
namespace Fendavel.RtrAgent
{
    using System.Globalization;
    using System.Resources;

    internal class Resource1
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (null == resourceMan)
                {
                    resourceMan = new ResourceManager("Fendavel.RtrAgent.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string CRstring
        {
            get { return ResourceManager.GetString("CRstring", Culture); }
        }

        internal static string MAXSTR
        {
            get { return ResourceManager.GetString("MAXSTR", Culture); }
        }

        internal static string OPTIONSURLW502
        {
            get { return ResourceManager.GetString("OPTIONSURLW502", Culture); }
        }

        internal static string Patchlevel
        {
            get { return ResourceManager.GetString("Patchlevel", Culture); }
        }

        internal static string T
        {
            get { return ResourceManager.GetString("T", Culture); }
        }

        internal static string W501URLInitialSuffix
        {
            get { return ResourceManager.GetString("W501URLInitialSuffix", Culture); }
        }

        internal static string W501URLSuffix
        {
            get { return ResourceManager.GetString("W501URLSuffix", Culture); }
        }

        internal static string delimited_by_slashes_the_following_is_reported_by_getInetStatus_smiley_loginPage
        {
            get { return ResourceManager.GetString("delimited_by_slashes_the_following_is_reported_by_getInetStatus_smiley_loginPage", Culture); }
        }

        internal static string delimited_by_slashes_the_following_is_reported_by_getInetStatus_smiley_loginPage_W502
        {
            get { return ResourceManager.GetString("delimited_by_slashes_the_following_is_reported_by_getInetStatus_smiley_loginPage_W502", Culture); }
        }

        internal static string fmt_That_Is
        {
            get { return ResourceManager.GetString("fmt_That_Is", Culture); }
        }

        internal static string fmt_That_Is_W502
        {
            get { return ResourceManager.GetString("fmt_That_Is_W502", Culture); }
        }

        internal static string marker_ADSLLineUpstreamRate
        {
            get { return ResourceManager.GetString("marker_ADSLLineUpstreamRate", Culture); }
        }

        internal static string marker_ADSL_LinkStatus
        {
            get { return ResourceManager.GetString("marker_ADSL_LinkStatus", Culture); }
        }

        internal static string marker_BildInet
        {
            get { return ResourceManager.GetString("marker_BildInet", Culture); }
        }

        internal static string marker_BildInet3_15
        {
            get { return ResourceManager.GetString("marker_BildInet3_15", Culture); }
        }

        internal static string marker_BildInet5
        {
            get { return ResourceManager.GetString("marker_BildInet5", Culture); }
        }

        internal static string marker_BildInet9
        {
            get { return ResourceManager.GetString("marker_BildInet9", Culture); }
        }

        internal static string marker_Connection
        {
            get { return ResourceManager.GetString("marker_Connection", Culture); }
        }

        internal static string marker_DSLAccessDownline
        {
            get { return ResourceManager.GetString("marker_DSLAccessDownline", Culture); }
        }

        internal static string marker_DSLAccessUpline
        {
            get { return ResourceManager.GetString("marker_DSLAccessUpline", Culture); }
        }

        internal static string marker_End
        {
            get { return ResourceManager.GetString("marker_End", Culture); }
        }

        internal static string marker_FirmwareEnd
        {
            get { return ResourceManager.GetString("marker_FirmwareEnd", Culture); }
        }

        internal static string marker_HTMLBOXUnknownFlag
        {
            get { return ResourceManager.GetString("marker_HTMLBOXUnknownFlag", Culture); }
        }

        internal static string marker_InetStatus
        {
            get { return ResourceManager.GetString("marker_InetStatus", Culture); }
        }

        internal static string marker_Kilo
        {
            get { return ResourceManager.GetString("marker_Kilo", Culture); }
        }

        internal static string marker_ProviderAT
        {
            get { return ResourceManager.GetString("marker_ProviderAT", Culture); }
        }

        internal static string marker_ProviderConnectSpeed
        {
            get { return ResourceManager.GetString("marker_ProviderConnectSpeed", Culture); }
        }

        internal static string marker_ProviderEstablishedConnectSpeed
        {
            get { return ResourceManager.GetString("marker_ProviderEstablishedConnectSpeed", Culture); }
        }

        internal static string marker_RouterFirmware
        {
            get { return ResourceManager.GetString("marker_RouterFirmware", Culture); }
        }

        internal static string marker_StatusEnd
        {
            get { return ResourceManager.GetString("marker_StatusEnd", Culture); }
        }

        internal static string marker_W502LoginFlag
        {
            get { return ResourceManager.GetString("marker_W502LoginFlag", Culture); }
        }

        internal static string marker_WANOnePara
        {
            get { return ResourceManager.GetString("marker_WANOnePara", Culture); }
        }

        internal static string marker_WANTableStart
        {
            get { return ResourceManager.GetString("marker_WANTableStart", Culture); }
        }

        internal static string marker_WAN_connection_detail
        {
            get { return ResourceManager.GetString("marker_WAN_connection_detail", Culture); }
        }

        internal static string marker_WAN_connection_established
        {
            get { return ResourceManager.GetString("marker_WAN_connection_established", Culture); }
        }

        internal static string marker_authfail
        {
            get { return ResourceManager.GetString("marker_authfail", Culture); }
        }

        internal static string marker_internet_connection_is_blocked
        {
            get { return ResourceManager.GetString("marker_internet_connection_is_blocked", Culture); }
        }

        internal static string marker_loginPage
        {
            get { return ResourceManager.GetString("marker_loginPage", Culture); }
        }

        internal static string marker_vs
        {
            get { return ResourceManager.GetString("marker_vs", Culture); }
        }

        internal static string marker_working
        {
            get { return ResourceManager.GetString("marker_working", Culture); }
        }
    }
}
