// model interface

// fendavel system help

// Master Framework

// LORRAVEX Stati Navig
using BELVOLIA.Shared;

using System.Windows.Controls;

using MCommon;

using BELVOLIA.Shared.View;
using Pages.Card_Network_Speedport_Offline;
using MCommon.Helper;
using BELVOLIA.Shared.MView;
using ObmeRia.MView;

using System.Windows;
using System.Windows.Threading;
using BELVOLIA.Pages.Card_Network_Speedport_Offline_Help;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using Fendavel.MSystemHlp.OS;

namespace Pages.Card_Network_Speedport_Offline
{
}
