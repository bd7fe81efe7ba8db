using System.Windows;

using BELVOLIA.Shared;
using Pages.Shared.View;
using MViewIF;

using MCommon.Command;
using MCommon.Facade;
using MCommon;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;


namespace BELVOLIA.Pages.Card_Network_Speedport_Offline_Help
{
}
