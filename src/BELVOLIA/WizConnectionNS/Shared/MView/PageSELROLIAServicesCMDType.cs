using System.Windows;


using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;

namespace WizConnectionNS.Shared.MView
{
    /// <summary>
    /// Command related to the services page
    /// </summary>
    public enum PageSELROLIAServicesCMDType
    {
        /// <summary>
        /// Each service has a command for creating a new login and a command for changing an
        /// existing one.
        /// </summary>
        undefined,
        NewMediencenterLogin,
        ChangeMediencenterLogin,
        NewMeineDiensteLogin,
        ChangeMeineDiensteLogin
    }
}
