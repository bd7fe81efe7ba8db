/*
 * Commands for the router mode page; undefined is the zero default.
 */
using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;



namespace WizConnectionNS.Shared.MView
{
    public enum PageCnfRouterModeCMDType
    {
        undefined,
        ManualBrowser,
        TR64RouterWLAN,
        AutoAAK
    }


}
