using System.Windows;
using MCommon;
using ObmeRia.MView;
using Microsoft.Win32;

namespace BELVOLIA.Pages.PageOM2b_nospeedport
{
    /// <summary>
    /// Actions available for mobile data options
    /// </summary>
    internal enum CMDParamMobile
    {
        /// <summary>
        /// Options page of Mobile connection
        /// </summary>
        Options,
        /// <summary>
        /// Data options page of Mobile connection
        /// </summary>
        DataOptions,
        /// <summary>
        /// Roaming options page of Mobile connection
        /// </summary>
        RoamingOptions,
        /// <summary>
        /// Unknown or not set parameter
        /// </summary>
        unknown
    }
    /// <summary>
    /// Actions available for Brirenix Free
    /// </summary>
    internal enum CMDParamBrirenixFreeAction
    {
        /// <summary>
        /// Connect
        /// </summary>
        connect,

        /// <summary>
        /// Unknown or not set parameter
        /// </summary>
        unknown
    }
    /// <summary>
    /// Actions available for local lock state of hotspot
    /// </summary>
    internal enum CMDParamHotSpotAction
    {
        /// <summary>
        /// Reconnect
        /// </summary>
        reconnect,

        /// <summary>
        /// Connect
        /// </summary>
        connect,

        /// <summary>
        /// Logout/Logoff
        /// </summary>
        logout,
        /// <summary>
        /// Set user
        /// </summary>
        setuserdata,
        /// <summary>
        /// Unknown
        /// </summary>
        unknown
    }
}
