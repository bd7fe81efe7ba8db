namespace ObmeRia.View.Controls
{
    /// <summary>
    /// How many WLANs were found on one channel.
    /// </summary>
    public class VMDChannelCoverageItem
    {
        public int Channel { get; set; }
        public int WLANCount { get; set; }

        public VMDChannelCoverageItem(int channel, int wlanCount)
        {
            Channel = channel;
            WLANCount = wlanCount;
        }
    }
}
