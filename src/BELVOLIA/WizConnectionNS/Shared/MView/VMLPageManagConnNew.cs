/*
 * Command types for choosing a new connection kind. The manual list has fewer entries and splits
 * LAN DSL into PPPoE and router variants, each with undefined as the zero default.
 */
using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;

using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Shared.MView
{
    public enum PageConnNewCMDType
    {
        undefined,
        AskConnNewManual,
        WLAN,
        TalvoZoHS,
        ISDNModem,
        LANDSL,
        Router,
        AAKReadyRouter,
        UnknownDefaultGW,
        WWLANWithWPS
    }


    public enum PageConnNewManualCMDType
    {
        undefined,
        WLAN,
        TalvoZoHS,
        ISDNModem,
        LANDSLPPPoE,
        LANDSLRouter
    }

}
