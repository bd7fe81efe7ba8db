// STAND-IN: the hidden-string decoder this card calls as
// A.Load(id) and A.LoadWD(id). It decodes nothing and hands on to the global R stand-in of 053 ("#" + id).
namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    internal static class A
    {
        internal static string Load(int id)
        {
            return global::R.B(id);
        }

        internal static string LoadWD(string id)
        {
            return global::R.S(id);
        }
    }
}
