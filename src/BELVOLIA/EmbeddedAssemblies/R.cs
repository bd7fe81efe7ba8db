// STAND-IN: hidden-string decoder that decodes nothing (see the global R in 053_BELVOLIAResources/src/R.cs).
namespace EmbeddedAssemblies
{
    public static class R
    {
        public static string B(int id)
        {
            return global::R.B(id);
        }
    }
}
