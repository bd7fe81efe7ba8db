using System.Windows;
using MCommon;
using Pages.PageLOM2bX2.Cmdx;
using Fendavel.MSystemHlp.IO;
using Fendavel.MWindowsFormsHlp;
using Fendavel.MSystemHlp.OS.Display;
using MView.MVX2;
using Pages.PageLOM2bX2;
using MV.MV.MVX2;
using ObmeRia.MView;
using MCommon.Command;
using MCommon.Command.CommandNL;
using MCommon.Facade;
using MCommon.Helper.Facade;
using Microsoft.Win32;

namespace BELVOLIA.Pages.PageOM2b_nospeedport
{
    /// <summary>
    /// Actions available for mobile data options
    /// </summary>
    internal enum CMDParamMobile
    {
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
