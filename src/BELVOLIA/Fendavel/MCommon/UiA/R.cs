// STAND-IN: hidden-string decoder that decodes nothing (see the global R in src/BELVOLIA/R.cs).
namespace Fendavel.MCommon.UiA
{
    public static class R
    {
        public static string B(int id)
        {
            return global::R.B(id);
        }
    }
}
