/*
 * Commands for the internet-available page, with undefined as the zero default before NewConn and
 * NewEMailAddr.
 */
using System.Windows;

using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;


using WizConnectionNS.Shared.View.Helper;


namespace WizConnectionNS.Shared.MView
{
    public enum PageINetAvailableCMDType
    {
        undefined,
        NewConn,
        NewEMailAddr
    }

}
