// model interface
using MViewIF;

// fendavel system help
using Fendavel.MSystemHlp.Diag;
using Fendavel.MSystemHlp.Util;

// Master Framework
using TAHMN.MasterFramework;

// LORRAVEX Stati Navig
using BELVOLIA.Shared;

using System.Windows.Controls;
using Pages.Shared.View;

using MCommon;

using BELVOLIA.Shared.View;
using Pages.Card_Network_Speedport_Offline;
using MCommon.Helper;
using MView.MV.FSM.OfflineContentPageStates;
using Pages.Card_Network_Speedport_Offline.Animation;
using BELVOLIA.Shared.MView;
using ObmeRia.MView;
using MCommon.Command;
using MCommon.Facade;
using MCommon.Helper.Facade;

using System.Windows;
using System.Windows.Threading;
using BELVOLIA.Pages.Card_Network_Speedport_Offline_Help;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using Card_Network_Speedport.MMCommand;
using MCommon.Command.CommandNL;
using Fendavel.MSystemHlp.OS;

namespace Pages.Card_Network_Speedport_Offline
{
}
