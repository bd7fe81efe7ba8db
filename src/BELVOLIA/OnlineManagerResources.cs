// STAND-IN: the online manager's resource table (router redirect
// page texts) is missing; like the decoders of 053 it decodes nothing, each text reads "#" + its name.
// The README names it.
namespace BELVOLIA
{
    /// <summary>Texts of the router redirect page that AAKBrowserCall and CallWizAccErr open.</summary>
    internal static class OnlineManagerResources
    {
        public static readonly string LORRAVEX_AAK_PAO_NOT_AVAILABLE = R.S("LORRAVEX_AAK_PAO_NOT_AVAILABLE");
        public static readonly string LORRAVEX_AAK_REDIRECT_SERVER_AVAILABLE = R.S("LORRAVEX_AAK_REDIRECT_SERVER_AVAILABLE");
    }
}
