using System;
using System.Linq;
using System.Timers;
using System.Windows.Threading;
using System.Windows;

using BELVOLIA.Shared;

using ObmeRia.MView;


using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using BELVOLIA.Pages.Card_Network_Speedport_Offline;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageConnTest
{
    /// <summary>
    /// State of the connection test header control
    /// </summary>
    internal enum ConnectionTestHeader1
    {
        /// <summary>
        /// Connection test was not yet started
        /// </summary>
        NotYetTested1a,
        /// <summary>
        /// Connection test interrupted
        /// </summary>
        Breaked1a,
        /// <summary>
        /// The connection test is processing right now (with some notifications in it)
        /// </summary>
        Testing1b,
        /// <summary>
        /// Test ran through successfully.
        /// </summary>
        TestSuccessful1c,
        /// <summary>
        /// Test was performed but (un-)surprisedly results in not having a successful internet connection.
        /// </summary>
        TestNOTSuccessful1d,
        /// <summary>
        /// Already online when connection test was performed.
        /// </summary>
        AlreadyOnline1e
    }

    /// <summary>
    /// Types of the connection test
    /// </summary>
    internal enum ConnectionTestHeader2
    {
        /// <summary>
        /// Not Tested Yet (1)
        /// </summary>
        NoResults10,
        /// <summary>
        /// PPPoE (now online) successfull but no router at all. (1)
        /// </summary>
        PPPoEOKNoRouter5,
        /// <summary>
        /// Normal "success" (1)
        /// </summary>
        NoErrorOnline1,
        /// <summary>
        /// No adapter state is connected (2)
        /// </summary>
        ErrorNoAdapter2,
        /// <summary>
        /// No link layer detected (no cable or driver error) (3)
        /// </summary>
        ErrorNoLink3,
        /// <summary>
        /// PPPoE failed and no router, too (1)
        /// </summary>
        ErrorPPPoENoRouter4,
        /// <summary>
        /// Known router is of type TR-64 but is not configured (1)
        /// </summary>
        ErrorTR64RouterNotConfigured7a,
        /// <summary>
        /// Type of connected router is TR-64, configured by by ISP and the display 
        /// password is different from the default speedport password. (1)
        /// </summary>
        ErrorTR64RouterWrongConfigured6,
        /// <summary>
        /// AAK had an unknown status (error). (1)
        /// </summary>
        ErrorTR64RouterAAKFailed7b,
        /// <summary>
        /// TR64 router type isn't configured and PPPoE connect failed (1)
        /// </summary>
        ErrorPPoEFailedAndTR64RouterFailed9a,
        /// <summary>
        /// PPPoE now successfull but router type wasn't determineted. (1)
        /// </summary>
        ErrorPPPoEOKUnknownRouter8,
        /// <summary>
        /// Specific combined error, cause of the CPE try when the first try fails (1)
        /// </summary>
        ErrorPPoEFailedAndUnknownRouterFailed9b
    }

    /// <summary>
    /// TR-069 provisioning & TR-064 access possibility combinations
    /// </summary>
    public enum TR64ProvisioningCodeAccessCode
    {
        /// <summary>
        /// TR-064 access not allowed
        /// </summary>
        NOT_CONFIGURED,

        /// <summary>
        /// TR-064 access not allowed
        /// </summary>
        TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE,

        /// <summary>
        /// TR-064 access not configured or allowed
        /// </summary>
        FEATURE_NOT_BOOKED,

        /// <summary>
        /// TR-064 access allowed
        /// </summary>
        MANUALLY_CONFIGURED,

        /// <summary>
        /// TR-064 access allowed
        /// </summary>
        AUTOMATICALLY_CONFIGURED,

        /// <summary>
        /// The router gave no provisioning code that parses
        /// </summary>
        UNKNOWN
    }

    /// <summary>
    /// Reasons for interrupting the Connection Test
    /// </summary>
    public enum ConnTestAdapterErrorStates
    {
        /// <summary>
        /// WLAN adapter isn't connected to any network
        /// </summary>
        NOTConnected,

        /// <summary>
        /// WLAN adapter is disabled
        /// </summary>
        Disabled,

        /// <summary>
        /// DHCP disabled after a few tries to reenable DHCP
        /// </summary>
        DHCPDisabled
    }
}
