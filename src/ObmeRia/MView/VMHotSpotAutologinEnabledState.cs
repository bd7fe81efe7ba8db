namespace ObmeRia.MView
{
    /// <summary>
    /// Whether the hotspot auto-login is on.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMHotSpotAutologinEnabledState
    {
        Disabled = 0,
        Enabled,
        DisabledForSession,
        enabled = Enabled,
        On = Enabled
    }
}
