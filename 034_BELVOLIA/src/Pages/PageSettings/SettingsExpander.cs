using MView;
using Fendavel.MSystemHlp.Util;
using Fendavel.MSystemHlp.Diag;
using Fendavel.MSystemHlp.OS.Display;
using Microsoft.Win32;
using Fendavel.MWindowsFormsHlp;
using System.Windows;
using MCommon.Facade;
using Pages.Card_Network_Speedport_Offline.Helpers;
using BELVOLIA.Pages.Dialog_VoIP_Settings.FSMS_VoIP_Settings;
using Pages.Card_Settings_General.MCommand;
using BELVOLIA.Shared.MView;
using Pages.Card_Network_Apollo_Timing.Card_Helper;
using BELVOLIA.Pages.Card_Settings_Hotspot.MCommand;
using BELVOLIA.Shared;
using ObmeRia.MView;
using MMCommand;

namespace BELVOLIA.Pages.PageSettings
{
    /// <summary>
    /// None is the first member and so the default value, which reads as no expander being
    /// selected.
    /// </summary>
    internal enum SettingsExpander
    {
        None,
        General,
        Connections,
        SELROLIAServices,
        BandwidthTest,
        NetworkScan
    }
}
