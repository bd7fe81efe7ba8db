/*
 * Modes for the TR64 router config page; ConnectDiconnect has SwitchOFF's value.
 */
using System.Windows;

using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;
using System.Security;


namespace WizConnectionNS.Shared.MView
{
    public enum PageCnfTR64RouterConfigMode
    {
        undefined,
        Edit,
        SwitchON,
        SwitchOFF,
        ConnectDiconnect=SwitchOFF
    }



}
