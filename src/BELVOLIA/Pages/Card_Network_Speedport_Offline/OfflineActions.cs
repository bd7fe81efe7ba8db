/*
 * Lists the states that the offline main content card can take, from the initial state through the
 * reboot and reconnect steps to the cable, router, hotline and access-data outcomes.
 */
using System.Windows;

using BELVOLIA.Shared;
using ObmeRia.MView;

using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using BELVOLIA.Pages.Card_Network_Speedport_Offline_Help;
using Pages.Card_Network_Speedport_Offline;

using Fendavel.MSystemHlp.OS;
using BELVOLIA.Pages.PageSettings;
using BELVOLIA.Shared.MView;
using BELVOLIA.Pages.PageConnTest;
using MCommon;

namespace BELVOLIA.Pages.Card_Network_Speedport_Offline
{
    /// <summary>
    /// Possible states of main content card
    /// </summary>
    public enum OfflineActions
    {
        /// <summary>
        /// Init is zero, so a field of this type that is never assigned holds Init.
        /// </summary>
        Init = 0,
        Reboot,
        Reconnect,
        CheckCable,
        NoRouter,
        HotlineCall,
        RTR_not_Configured,
        WrongAccessData,
        WrongAccessDataHotlineNeeded,
        WrongAccess
    }
}
