namespace ObmeRia.MView
{
    /// <summary>
    /// Validity period of a mobile volume or hotspot pass.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMValidityPeriod
    {
        Unknown = 0,
        EndOfDay,
        EndOfMonth,
        UntilNextMonday,
        OneDay,
        Duration,
        Custom,
        Inherited,
        TodoDebug,
        NOTSET = Unknown,
        VALIDITY_PERIOD_DAY = EndOfDay,
        VALIDITY_PERIOD_MONTH = EndOfMonth,
        VALIDITY_PERIOD_24_HOURS = OneDay
    }
}
