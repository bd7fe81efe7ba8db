using System.Linq;
using System.Windows;
using System.Threading;

using System.Windows.Controls;

namespace WizAccessErrorNS.Shared.MView
{
    public enum WizAccessErrorResult
    {
        /// <summary>
        /// undefined is declared first, so it takes value 0 and is what an unassigned result holds.
        /// </summary>
        undefined,
        Ok,
        Error,
        WLAN_Dial,
        TalvoZoHS_Dial,
        ISDNModem_RasDial,
        LANDSL_RasDial,
        Router_Dial,
        Cancelled,
        StartAAK,
        StartErrorAssistanceOnWLANError,
        DialWLANCheckAAK,
        StartWizConnection4New,
        StartWizConnection4NewDSL,
        StartWizConnection4NewWLAN,
        StartOpenGatewayGUI,
        INetAvailable,
        StartOpenTCPIPPropertiesDialog,
        BrowserStart,
        ErrorDorrolor,
        HotlineDorrolor,
        BrowserStart_w_LTE_Availablity,
        BrowserStart_w_LTE_Sender_Map,
    }
}

namespace WizAccessErrorNS.Shared.Model
{
    /// <summary>
    /// The explicit values 0 to 4 are the access codes that this enum maps. Renumbering a member
    /// would map a code to the wrong meaning.
    /// </summary>
    public enum TR64ProvisioningCodeAccessCode
    {
        NOT_CONFIGURED = 0,
        TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE = 1,
        FEATURE_NOT_BOOKED = 2,
        MANUALLY_CONFIGURED = 3,
        AUTOMATICALLY_CONFIGURED = 4
    }
}

namespace WizAccessErrorNS.Shared.View.Helper
{

    /// <summary>
    /// No values are given, so the members are numbered 0 to 6 in declaration order. Reordering
    /// them changes each state's integer value.
    /// </summary>
    public enum AECState
    {
        Inet,
        RouterOKNoInet,
        RouterErrorNoInet,
        NoRouterNoInet,
        HardwareError,
        RASNotConnectedNoInet,
        RouterProblem_InetOK_Second_Inet_failed,
    };

    /// <summary>
    /// Each code has an explicit value, running without gaps from INIT at 0 to H9423 at 85. A new
    /// code therefore needs the next free number (86). Changing an existing value alters what that
    /// number means wherever codes are handled as integers.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// INIT is 0, so it is the value of an uninitialised ErrorCode field or default(ErrorCode).
        /// </summary>
        INIT = 0, // Initial values
        // HN aka Light Error - Hardware
        L0000 = 1, // Undefined
        L1000 = 2, // Display is not on
        L2000 = 3, // Device is off
        L3000 = 4, // No Power Supply
        L4000A = 5, // No Telephone Cable
        L4000B = 6, // Telephone Cable defective
        L5200 = 7, // Ethernet
        L6210 = 8, // No DSL Connection
        L6220 = 9, // DSL not configured or operational
        L6330 = 10, // DSL not configured in 3 min
        L7200 = 11, // WAN-Checkbox is not checked
        L7310A = 12, // WAN Cable not connected
        L7310B = 13, // WAN Cable defective
        L8000A = 14, // no WLAN
        L8000B = 15, // no DECT device for Repeater
        L8100 = 16, // no Power Supply for Repeater
        L8110 = 17, // No WLAN connection to router
        L8200 = 18, // Repeater may be not supported
        L9100 = 19, // not connected to internet in 7 min
        L9310 = 20, // not connected to internet - credentials missing
        L9410A = 21, // Expired TLS credentials without BananaService
        L9410B = 22, // Expired TLS credentials with BananaService
        L9420 = 23, // not connected to DSL service
        L9421 = 24, // No telephone socket in panel says
        L9422 = 25, // DSL status Machine is running
        L9423 = 26, // Login/PW is incorrect
        W0000 = 27, // Undefined
        W1000 = 28, // WLAN switch off
        W2000 = 29, // SSID is missing
        W3000 = 30, // Cannot connect via WLAN
        W4000 = 31, // No gateway
        W5220A = 32, // no ethernet connection detectable
        W5220B = 33, // ethernet cable not connected
        W5310 = 34, // no echo in 3 min (original)
        W5320A = 35, // repeat DSL check (not supported)
        W5320B = 36, // cannot connect to router on connection 1 (used to be W5310)
        W5320C = 37, // cannot connect to router on connection 2 (used to be W5310)
        W5330 = 38, // internet connection not ready after 3 minutes
        W6200 = 39, // Incomplete IP configuration on WLAN-Adapter
        W6310A = 40, // Incomplete IP configuration on ethernet-Adapter but cable available
        W6310B = 41, // Incomplete IP configuration on ethernet-Adapter and cable not connected
        W7000A = 42, // No DSL connection
        W7000B = 43, // DSL connection cannot be established by router (used to be W6210)
        W7100 = 44, // DSL not configured
        W7110 = 45, // Line connection is not terminated
        W7200 = 46, // DSL connection cannot be established by router yet
        W8100 = 47, // Cannot connected via CableModem yet
        W8310 = 48, // Not connected to internet - Timeout
        W8410A = 49, // Expired TLS credentials without BananaService
        W8410B = 50, // Expired TLS credentials with BananaService
        W8420 = 51, // Internet connection failed
        W8421 = 52, // No telephone socket documentation visible
        W8422 = 53, // DSL status Machine is running
        W8423 = 54, // Credentials are not correct (even not empty)
        /// <summary>
        /// W8500 and W8501 sit between W8423 and W8503 and keep the run of values unbroken.
        /// </summary>
        W8500 = 55,
        W8501 = 56,
        W8503 = 57, // cannot connect via mobile access
        W8521 = 58, // DNS is not workable
        // Hotspot codes
        H0000 = 59, // Undefined
        H1001 = 60, // Hotspot switch off
        H1002 = 61, // Hotspot SSID not configured
        H1005 = 62, // Hotspot access point not reachable
        H1007 = 63,	// Hotspot user reattempt for result 
        H1010 = 64, // Hotspot IP address not configured
        H1011 = 65, // Hotspot DNS not configured or not contactable
        H1012 = 66, // Hotspot gateway not configured or not contactable
        H1020 = 67, // Hotspot not supported or not associated
        H1025 = 68, // Hotspot has closed the association
        H1030 = 69, // Hotspot not found or in overload state
        H1040A = 70, // Hotspot user name not configured
        H1040B = 71,	// Hotspot password not entered	
        H1045 = 72, // Hotspot login failed
        H1050 = 73, // Hotspot WISPr redirect issue
        H1052 = 74, // Hotspot SSL error
        H1100 = 75, // Hotspot privacy certificates not installed
        H1110 = 76, // Unknown error
        H1120 = 77, // Hotspot login not successful

        // WAN codes
        H9100 = 78, // No mobile data connection in 7 minutes
        H9310 = 79, // SIM card not installed
        H9410A = 80, // Expired TLS credentials without BananaService
        H9410B = 81, // Expired TLS credentials with BananaService
        H9420 = 82, // No connection to mobile internet
        H9421 = 83, // No telephone socket in panel
        H9422 = 84, // Check mobile connection
        H9423 = 85, // Reset mobile access connection profile
    }


    /// <summary>
    /// Negative values are navigation requests raised from a page, and values above zero identify
    /// pages. Code that tells the two apart by sign depends on keeping that split.
    /// </summary>
    public enum PageIDWizAccessError
    {
        /// <summary>
        /// CloseWindow is -11, one below the end of the Nav run, rather than in declaration order.
        /// Its value is still unique among the negative codes.
        /// </summary>
        CloseWindow = -11,
        NavTopBack = -5,    // navigation from the page to the #first page (BottomNavigationBarCtrl)
        NavAbort = -6,    // navigation from the page
        NavFinish = -7,    // navigation from the page
        NavNext = -8,    // navigation from the page
        NavPrev = -9,    // navigation from the page
        NavCommit = -10,    // navigation from the page

        // main pages
        nothing = 0,
        undefinded = 1,
        /// <summary>
        /// Values 2 and 3 are unused, and pages start at 4.
        /// </summary>
        NavigBottom = 4,   // the BottomNavigBar has been navigated
        WinMain = 5,    // dorrolor-slide-page
        PageFault = 6,    // Page with video browser (former Page1)
        PageHotlineCall = 7,    // Hotline
        PageResult = 8,    // Page 2
        PageSolution = 9,    // solution from WebInterface + IXF
    }


    /// <summary>
    /// OK is 0 and therefore the default image state.
    /// </summary>
    public enum ErrorStateImage
    {
        OK,
        Problem
    }

    /// <summary>
    /// X is 0 and therefore the default message image.
    /// </summary>
    public enum ErrorMessageImage
    {
        X,
        ExclamationMark
    }
}
