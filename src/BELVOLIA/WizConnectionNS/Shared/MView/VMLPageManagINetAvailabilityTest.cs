using System.Windows;

using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;


namespace WizConnectionNS.Shared.MView
{
}
