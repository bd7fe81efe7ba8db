
using Fendavel.MSystemHlp.Container;

using System.Windows.Media.Animation;

using Microsoft.Win32;
using BELVOLIA.Shared;
using ObmeRia;
using BELVOLIA.Shared.MView;

using ObmeRia.MView;


namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    /// <summary>
    /// Possible return values of TRtrAgent methods (CheckRouterPWD, RouterReboot, RouterReconnect, SetEasySupportState)
    /// </summary>
    public enum TR64_ReturnValues
    {
        /// <summary>
        /// Method succeeded
        /// </summary>
        Success = 0,

        /// <summary>
        /// Error occured. (Prevents most potential error situations, e.g. isn't connected to router via LAN...)
        /// </summary>
        Error,

        /// <summary>
        /// Reboot successful and router is connected to internet again
        /// </summary>
        OnlineAfterReboot,

        /// <summary>
        /// Reboot successful and router isn't connected to internet
        /// because there is no connection to Brirenix's network.
        /// </summary>
        OfflineAfterReboot,

        /// <summary>
        /// PC is connected to a router but that one isn't equal to the
        /// (reconfigured) default gateway not long after the reboot.
        /// </summary>
        RouterNotFoundAfterReboot,

        /// <summary>
        /// Caused by a bad password / bad password / "bad" router
        /// </summary>
        Authorization_Error,

        /// <summary>
        /// Another instance of "Router configuration" is already doing something
        /// at the moment. Retry later.
        /// </summary>
        OtherConfigRunning,

        /// <summary>
        /// Could not verify if router and PC are in the same network,
        /// abort to check local password of router.
        /// </summary>
        AbortedBeforeCheck,

        /// <summary>
        /// An individual first level error, e.g. exception occured or 
        /// method called after the test is already finished.
        /// </summary>
        TRtrAgentError,

        /// <summary>
        /// VDSL stack wasn't showtime or fritzbox was not reachable after several minutes. A CPE is needed now for further analysis.
        /// </summary>
        CPEError,

        /// <summary>
        /// No TR-64 router found at all.
        /// </summary>
        RtrNotFound,

        /// <summary>
        /// The offline check found the router.
        /// </summary>
        OfflineCheckRouterFound
    }
}
