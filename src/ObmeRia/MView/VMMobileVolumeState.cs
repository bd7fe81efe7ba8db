namespace ObmeRia.MView
{
    /// <summary>
    /// State of the mobile data volume.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMMobileVolumeState
    {
        Unknown = 0,
        Normal,
        AwaitingData,
        OverEightyPercent,
        VolumeConsumed,
        StepDown,
        StepDown80Wait3Days,
        LowSpeed,
        SpeedOn,
        ActiveSpeed,
        CutOff,
        BudgetExceeded,
        Roaming,
        RoamingEuroPurchase,
        Chargable,
        Charged,
        Simulation,
        stepDown_Warning_80 = OverEightyPercent
    }
}
