using Fendavel.MSystemHlp.Container;


using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared
{
}
