// STAND-IN: the program's global text table is missing; like the
// decoders of 053 it decodes nothing, each text reads "#" + its name. The README names it.
namespace BELVOLIA
{
    /// <summary>Global texts that 034 reads by name (MedienCenterInformationProvider's argument error).</summary>
    internal static class CGlobal
    {
        public static readonly string sOnlineManagerError = R.S("sOnlineManagerError");
    }
}
