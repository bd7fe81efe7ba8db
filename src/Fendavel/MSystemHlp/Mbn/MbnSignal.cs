namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Signal of a mobile broadband device (IMbnSignal): strength in steps of MBN_RSSI and error rate.
    /// </summary>
    public class MbnSignal
    {
        public uint SignalStrength;
        public uint SignalError;
    }
}
