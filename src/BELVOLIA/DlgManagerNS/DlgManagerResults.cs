/*
 * Declares the result codes returned by the dialog manager's dialogs, along with the dial
 * connection kinds, message box button sets and wiring image choices that those dialogs use. The
 * enums hold no logic. Their explicit numeric values are what any integer conversion of them
 * yields.
 */
namespace DlgManagerNS
{
    public enum CreateOwnShareResult
    {
        None = 0,
        OK = 1,
    }

    public enum DlgConnectionStatisticsResult
    {
        None = 0,
    }

    public enum DlgDialConnectionResult
    {
        None = 0,
        Dial = 1,
        Cancel = 2,
    }

    public enum DlgDialConnectionType
    {
        None = 0,
        WLAN = 1,
        RASPPPoE = 2,
        RASISDNMODEM = 3,
        UMTS = 4,
    }

    public enum DlgEditNetworkDeviceResult
    {
        /// <summary>
        /// None starts at 1 here, while the other results use 0 for None. So the default value 0 of
        /// this enum matches no named member.
        /// </summary>
        None = 1,
        Cancel = 2,
        OK = 3,
    }

    public enum DlgHotSpotSettingsResult
    {
        None = 0,
        Cancel = 2,
        OK = 1,
    }

    /// <summary>
    /// DiscardingConfirmed is 0, so a value that was never assigned reads as DiscardingConfirmed.
    /// </summary>
    public enum DlgOM_om_exit_overlayResult
    {
        DiscardingConfirmed = 0,
        Canceled = 1,
    }

    public enum DlgPasswordResult
    {
        None = 0,
        Cancel = 2,
        OK = 1,
        Skip = 3,
    }

    public enum DlgRouterWiringImagesResult
    {
        None = 0,
    }

    public enum DlgRouterWiringSelectorResult
    {
        None = 0,
        Continue = 1,
        Abort = 2,
    }

    public enum DlgTemplateResult
    {
        /// <summary>
        /// OK, Cancel, Yes and No use 1, 2, 6 and 7, the same numbers as the WPF MessageBoxResult
        /// members of those names.
        /// </summary>
        Cancel = 2,
        No = 7,
        None = 0,
        OK = 1,
        Yes = 6,
    }

    public enum OM2MessageBoxButton
    {
        /// <summary>
        /// The first four members share their numbers with the WPF MessageBoxButton members of the
        /// same names. Value 2 is unused, and CancelCheck adds 5.
        /// </summary>
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
        CancelCheck = 5,
    }

    public enum SolveOwnSharesProblemsResult
    {
        None = 0,
        Cancel = 2,
        OK = 1,
    }

    public enum SolveWlanProblemsResult
    {
        None = 0,
        Cancel = 2,
        OK = 1,
    }

    public enum WiringImage
    {
        None = 0,
        Standard = 1,
        Universal = 2,
        IP = 3,
        StandardWLAN = 4,
        UniversalWLAN = 5,
        IPWLAN = 6,
    }
}
