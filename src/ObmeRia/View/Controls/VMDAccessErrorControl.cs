namespace ObmeRia.View.Controls
{
    /// <summary>
    /// What the access error picture shows: the own computer, the line to the router, the router
    /// and the line to the internet, each with its state and tooltip.
    /// </summary>
    public class VMDAccessErrorControl
    {
        public string OwnPCTooltip { get; set; }
        public OverlayState OwnPCState { get; set; }
        public string LinePC2RouterTooltip { get; set; }
        public OverlayState LinePC2RouterState { get; set; }
        public RouterImage RouterImage { get; set; }
        public string RouterTooltip { get; set; }
        public OverlayState RouterState { get; set; }
        public string LineRouter2InetTooltip { get; set; }
        public OverlayState LineRouter2InetState { get; set; }
        public string InetTooltip { get; set; }
    }
}
