namespace ObmeRia.MView
{
    /// <summary>
    /// State of the mobile data session.
    /// </summary>
    public enum VMSessionState
    {
        Normal = 0,
        InvalidEU_APN
    }
}
