namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// MBN_ACTIVATION_STATE of mbnapi.h: the state of a mobile broadband connection.
    /// </summary>
    public enum MbnConnectionState
    {
        None = 0,
        Activated = 1,
        Activating = 2,
        Deactivated = 3,
        Deactivating = 4
    }
}
