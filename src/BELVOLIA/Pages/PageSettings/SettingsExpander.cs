/*
 * Identifies a settings page expander section; None comes first, so it is the value 0 and the
 * default.
 */
using Microsoft.Win32;
using System.Windows;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared;
using ObmeRia.MView;

namespace BELVOLIA.Pages.PageSettings
{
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
