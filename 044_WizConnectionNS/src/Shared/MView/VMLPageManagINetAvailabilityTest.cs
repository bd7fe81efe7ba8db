using System.Windows;

using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;

using INetTools;
using DlgMiscNS.MView.BaseClasses;
using DlgMiscNS.MView.DlgMessageTimer;

namespace WizConnectionNS.Shared.MView
{
}
