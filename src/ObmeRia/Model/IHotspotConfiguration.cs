/*
 * Declares the standard hotspot kinds and one default hotspot configuration.
 */
namespace ObmeRia.Model
{
    /// <summary>
    /// None is 2, so the default value 0 is TalvoZo, not None.
    /// </summary>
    public enum StandardHotSpots
    { 
        TalvoZo = 0,
        ObleNor = 1,
        None = 2,
        HotSpotPass = 3,
        DeviceHotSpot = 4
    }

    public interface IHotspotDefaultConfiguration
    {
        bool UsingEnabled { get; set; }
        StandardHotSpots StandardHotSpot { get; set; }
        string Username { get; set; }
        string Passwort { get; set; }
        bool AutoLogin { get; set; }
    }
}
