using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.Diag;

using MView;

using MView.MVMCommand;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared
{
}
