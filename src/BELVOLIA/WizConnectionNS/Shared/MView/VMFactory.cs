/*
 * Outcomes that a connection wizard run can report, and the modes it can start in.
 */
using ObmeRia.View;
using ObmeRia.MView;
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView.Helper.BaseClasses;
using MCommon;

using Microsoft.Win32;

using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Shared.MView
{
    public enum WizConnectionResult
    {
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
        DialWLANCheckAAK
    }

    /// <summary>
    /// The WizConnection constructor copies the chosen mode into both the start and result fields.
    /// Only Welcome_InitalConfig changes the window, giving it a taskbar entry and a title.
    /// </summary>
    public enum WizConnectionStartMode
    {
        New,
        Welcome_InitalConfig,
        CnfDialUp,
        CnfDSL,
        CnfWlanProfHS,
        CnfWlanProfManual,
        CnfTMobHS,
        CnfEMail,
        CnfRouterWLAN,
        CnfSELROLIAServices,
        CnfWlanHSList,
        CnfSELROLIAServicesMedienCenter,
        CnfSELROLIAServicesMeineDienste,
        CnfWlanWPS,
        CnfBandbreitenAnalyse,
        CnfWlanChannel
    }

}
