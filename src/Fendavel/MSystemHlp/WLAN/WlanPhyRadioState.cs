namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_PHY_RADIO_STATE: the software and hardware radio state of one PHY.
    /// </summary>
    public struct WlanPhyRadioState
    {
        public uint dwPhyIndex;
        public WLanDot11RadioState dot11SoftwareRadioState;
        public WLanDot11RadioState dot11HardwareRadioState;
    }
}
