using System.Windows;

using BELVOLIA.Shared;

using MCommon;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;


namespace BELVOLIA.Pages.Card_Network_Speedport_Offline_Help
{
}
