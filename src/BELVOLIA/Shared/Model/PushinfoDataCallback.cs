/*
 * Answers state queries from the push notification logic through IPushinfoDataCallback, using
 * three kinds of source. The OS type, user name and version number are fixed when the object is
 * built. Configuration-based answers, including a bandwidth class derived from the last measured
 * downstream, are read from IConfiguration on each call. Network and device checks are forwarded
 * unchanged to the client info object on each call.
 */
namespace BELVOLIA.Shared.Model
{
    using System;
    using Common;
    using System.Runtime.CompilerServices;
    using Fendavel.MSystemHlp.OS;
    using MCommon;
    using ObmeRia.Model;
    using NotificationSystem;
    using System.Diagnostics.CodeAnalysis;


    public class PushinfoDataCallback : IPushinfoDataCallback
    {
        private readonly IAppX4PushinfoData m_appx;
        private readonly MInfraISClientInfoMain m_clientInfoMain;
        private readonly IConfiguration m_config;
        /// <summary>
        /// Supplied by the caller and handed back unchanged by the version query.
        /// </summary>
        private readonly Decimal m_nmVersion;
        private readonly SystemStateOS m_os;
        /// <summary>
        /// Taken once at construction, so a later change of the logged-on user is not reflected.
        /// </summary>
        private readonly String m_currentUser;

        /// <summary>
        /// All three references are required and nmVersion is unchecked. A missing reference throws
        /// NullReferenceException with the constructor's name as its message, before any field is
        /// set.
        /// </summary>
        public PushinfoDataCallback(IAppX4PushinfoData appx,  MInfraISClientInfoMain clientInfoMain, IConfiguration config, Decimal nmVersion)
        {
            if (clientInfoMain == null || config == null || appx == null)
                throw new NullReferenceException("PushinfoDataCallback-ctor");

            m_appx = appx;
            m_clientInfoMain = clientInfoMain;
            m_config = config;
            m_nmVersion = nmVersion;
            m_os = GetOS();
            m_currentUser = Environment.UserName;
        }

        /// <summary>
        /// The order of the tests decides the result. The explicit Windows XP, Vista and 7 checks
        /// come first. The major-version-10 test comes before the Windows 8 check, so it decides
        /// first for any system that passed neither earlier test. Anything matching none of them is
        /// reported as WinFut.
        /// </summary>
        static SystemStateOS GetOS()
        {
            SystemStateOS osType;

            if (OSInfo.IsOSWinXP())
                osType = SystemStateOS.WinXP;
            else if (OSInfo.IsOSWinVista())
                osType = SystemStateOS.WinVista;
            else if (OSInfo.IsOsWin7())
                osType = SystemStateOS.Win7;
            else if (10 == Environment.OSVersion.Version.Major)
                osType = SystemStateOS.Win10;
            else if (OSInfo.IsOsWin8())
                osType = SystemStateOS.Win8;
            else
                osType = SystemStateOS.WinFut;
            return osType;
        }

        /// <summary>
        /// Maps the last measured downstream onto a bandwidth class. Without any analysis the
        /// result stays _Undef.
        /// </summary>
        static SystemStateBandwidth GetBookedBandwidth(IConfiguration config)
        {
            SystemStateBandwidth bandwidthBooked = SystemStateBandwidth._Undef;
            // DateTime.MinValue marks that no bandwidth analysis has been done, which leaves the
            // result _Undef.
            if (config.LastBandbreitenAnalyse != DateTime.MinValue)
            {
                // The thresholds read as kbit/s.
                long lastDownstream = config.LastDownstream;
                // Upper bounds are exclusive. 5999 and any zero or negative value give _1M, 20000
                // gives _16M, and 49999 gives _25M. Only exactly 50000 gives _50M, and 50001 and
                // above give _Hi.
                if (lastDownstream < 6000)
                {
                    bandwidthBooked = SystemStateBandwidth._1M;
                }
                else if (lastDownstream < 16000)
                {
                    bandwidthBooked = SystemStateBandwidth._6M;
                }
                else if (lastDownstream < 25000)
                {
                    bandwidthBooked = SystemStateBandwidth._16M;
                }
                else if (lastDownstream < 50000)
                {
                    bandwidthBooked = SystemStateBandwidth._25M;
                }
                else if (lastDownstream == 50000)
                {
                    bandwidthBooked = SystemStateBandwidth._50M;
                }
                else
                {
                    bandwidthBooked = SystemStateBandwidth._Hi;
                }
            }

            return bandwidthBooked;
        }

        //*************************************global pushinfo state info*********
        SystemStateOS IPushinfoDataCallback.GetOS()
        {
            return m_os;
        }

        Decimal IPushinfoDataCallback.GeobleNorManagerVersion()
        {
            return m_nmVersion;
        }

        String IPushinfoDataCallback.GetCurrentUser()
        {
            return m_currentUser;
        }

        Boolean IPushinfoDataCallback.IsFirstUse()
        {
            return m_appx.IsFirstSession();
        }

        Boolean IPushinfoDataCallback.ShowMasterNotifOnly()
        {
            // Inverted setting: with push notifications switched off, only master notifications
            // are to be shown.
            return !m_config.ShowPushNotifications;
        }

        Boolean IPushinfoDataCallback.MedienCenterLoginStatusValidated()
        {
            // Compares the numeric value of the status with 1; every other value counts as not
            // validated.
            return (int)m_config.MedienCenterLoginStatus == 1;
        }

        Boolean IPushinfoDataCallback.MeineDiensteLoginStatusValidated()
        {
            return (int)m_config.MeineDiensteLoginStatus == 1;
        }

        Boolean IPushinfoDataCallback.HotspotLoginDataExists()
        {
            // Both the user and the password must be non-empty; a user without a password gives
            // false.
            if (!String.IsNullOrEmpty(m_config.EMailUser))
                return !String.IsNullOrEmpty(m_config.EMailKennwort);

            return false;
        }

        UInt64 IPushinfoDataCallback.NumberOfOnlineManagerStarts()
        {
            return m_config.NumberOfOnlineManagerStarts;
        }

        SystemStateBandwidth IPushinfoDataCallback.GetBookedBandwidth()
        {
            // Recomputed from the current configuration on each call, unlike the OS value fixed in
            // the constructor.
            return GetBookedBandwidth(m_config);
        }

        //*************************CPE diag pushinfo states
        Boolean IPushinfoDataCallback.UserCreatedWLanProfileExists()
        {
            // This and the following checks are passed straight to the client info object with no
            // caching here.
            return m_clientInfoMain.UserCreatedWLanProfileExists();
        }

        Boolean IPushinfoDataCallback.UserCreatedHotspotProfileExists()
        {
            return m_clientInfoMain.UserCreatedHotspotProfileExists();
        }

        Boolean IPushinfoDataCallback.ActiveLANConnectionExists()
        {
            return m_clientInfoMain.ActiveLANConnectionExists();
        }

        Boolean IPushinfoDataCallback.NetworkShareExists()
        {
            return m_clientInfoMain.NetworkShareExists();
        }

        Boolean IPushinfoDataCallback.LocalShareExists()
        {
            return m_clientInfoMain.LocalShareExists();
        }

        Boolean IPushinfoDataCallback.UserCreatedLocalShareExists()
        {
            return m_clientInfoMain.UserCreatedLocalShareExists();
        }

        Boolean IPushinfoDataCallback.SpeedportRouterExists()
        {
            return m_clientInfoMain.SpeedportRouterExists();
        }

        Boolean IPushinfoDataCallback.SpeedportBridgeExists()
        {
            return m_clientInfoMain.SpeedportBridgeExists();
        }

        Boolean IPushinfoDataCallback.SpeedportPowerlanExists()
        {
            return m_clientInfoMain.SpeedportPowerlanExists();
        }

        Boolean IPushinfoDataCallback.NetworkPrinterExists()
        {
            return m_clientInfoMain.NetworkPrinterExists();
        }
    }
}
