// STAND-IN: the program's name as its missing text table holds it;
// like the decoders of 053 it decodes nothing, the text reads "#" + its name. The README names it.
namespace BELVOLIA
{
    /// <summary>The program's name, the caption of the connection test's file error message.</summary>
    internal static class TAHoma
    {
        public static readonly string AppName = R.S("AppName");
    }
}
