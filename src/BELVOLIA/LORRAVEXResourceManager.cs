// STAND-IN: the named resource tables that 034 reads are missing;
// like the decoders of 053 it decodes nothing, each text reads "#" + its name. The README names it.
namespace BELVOLIA
{
    /// <summary>Named texts of the resource tables (online manager, identity authorization) that the data volume card reads.</summary>
    internal static class LORRAVEXResourceManager
    {
        public static string GetString_online_manager(string name)
        {
            return R.S(name);
        }

        public static string GetString_OnlineManager(string name)
        {
            return R.S(name);
        }

        public static string GetString_IdentityAuthorization_manager(string name)
        {
            return R.S(name);
        }
    }
}
