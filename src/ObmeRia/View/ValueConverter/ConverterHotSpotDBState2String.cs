using Fendavel.MSystemHlp.HSDB;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The state of the hotspot database as the hotspot settings and the hotspot search show it
    /// after a failed update check. The state texts belong to the language dictionaries, which are
    /// not in the repository, so the state is named as the database reports it.
    /// </summary>
    public static class ConverterHotSpotDBState2String
    {
        public static string HotSpotDBInvalidState2String(HotspotDB.HSDBState state)
        {
            return state.ToString();
        }
    }
}
