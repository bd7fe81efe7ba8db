// STAND-IN: the table of the hotspot operators' login host names
// is missing; like the decoders of 053 it decodes nothing, each entry reads "#" + its name. The README names it.
namespace BELVOLIA.Shared
{
    /// <summary>Host names the hotspot dialer resolves before the portal login (DialerWithDlg).</summary>
    internal static class HotSpotURL
    {
        public static readonly string login_brirenix = R.S("login_brirenix");
        public static readonly string web_ssophz_ecit_de = R.S("web_ssophz_ecit_de");
    }
}
