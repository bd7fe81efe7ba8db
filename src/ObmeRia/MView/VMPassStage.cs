namespace ObmeRia.MView
{
    /// <summary>
    /// Speed stage of a mobile data pass.
    /// </summary>
    public enum VMPassStage
    {
        Unknown = 0,
        FullSpeed,
        ReducedSpeed
    }
}
