namespace ObmeRia.MView
{
    /// <summary>
    /// Ready state of a mobile broadband interface.
    /// </summary>
    public enum VMMbnInterfaceState
    {
        MBN_READY_STATE_OFF = 0
    }
}
