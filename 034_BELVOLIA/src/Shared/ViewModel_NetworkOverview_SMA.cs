using System.Windows.Threading;

using Fendavel.MSystemHlp.Diag;
using Fendavel.MSystemHlp.OS.Display;
using MCommon;
using MCommon.Command;
using MCommon.Facade;
using MCommon.Helper;
using MCommon.Helper.Facade;
using MView.MVMCommand;

using MViewIF;

using TAHMN.MasterFramework;
using BELVOLIA.Shared;
using BELVOLIA.Shared.MView;
using ObmeRia.MView;
using Card_Network_Speedport.MMCommand;


namespace BELVOLIA.Shared
{
}
