namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Ready state of a mobile broadband device. The first eight carry the value of MBN_READY_STATE (mbnapi.h)
    /// that they stand for, so that the API value casts to them.
    /// </summary>
    public enum MbnReadyState
    {
        Off = 0,
        Initialized = 1,
        MBN_READY_STATE_INITIALIZED = Initialized,
        NoPack = 2,
        SimBlocked = 3,
        PackNotInitialized = 4,
        LockedByService = 5,
        LockedByPin = 6,
        FailurePuk = 7,
        FailurePin = 8,
        ExtMemoryInit = 9,
        None = 10
    }
}
