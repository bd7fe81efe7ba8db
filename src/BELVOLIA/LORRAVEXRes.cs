// STAND-IN: the message table the router helper reads is missing;
// like the decoders of 053 it decodes nothing, each text reads "#" + its name. The README names it.
namespace BELVOLIA
{
    /// <summary>Message texts of the router helper (034 VMLOM2SpeedportHelper).</summary>
    internal static class LORRAVEXRes
    {
        public static readonly string MsgId_EasySupportGeneralFailure = R.S("MsgId_EasySupportGeneralFailure");
    }
}
