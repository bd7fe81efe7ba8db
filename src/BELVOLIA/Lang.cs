// STAND-IN: the program's localized texts by number, hidden like the R.B texts; decodes nothing (see R.cs).
namespace BELVOLIA
{
    public static class Lang
    {
        public static string LocalizeUILateWithStaticProp(int id)
        {
            return global::R.B(id);
        }
    }
}
