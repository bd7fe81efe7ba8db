using System.Windows.Threading;

using MCommon;
using MCommon.Helper;


using BELVOLIA.Shared;
using BELVOLIA.Shared.MView;
using ObmeRia.MView;


namespace BELVOLIA.Shared
{
}
