namespace ObmeRia.View.Controls
{
    /// <summary>
    /// View model of the connection control: local device and its connection state, the
    /// connected device, up to three internet access types with their states, and the globe.
    /// OMConnectionCtrlManager.UpdateViewModel fills it. Every cell is created up front.
    /// </summary>
    public class VMOMConnectionCtrl
    {
        public const int InetConnCount = 3;

        public ImageCellContainer ImageLocalDevice { get; set; }
        public ImageCellContainer ImageLocalConnState { get; set; }
        public TextCellContainerColored TextLocalConn { get; set; }
        public ImageCellContainer ImageConnDevice { get; set; }
        public TextCellContainerColored[] TextInetConn { get; set; }
        public ImageCellContainer[] ImageInetConnState { get; set; }
        public ImageCellContainer ImageInet { get; set; }

        public VMOMConnectionCtrl()
        {
            ImageLocalDevice = new ImageCellContainer();
            ImageLocalConnState = new ImageCellContainer();
            TextLocalConn = new TextCellContainerColored();
            ImageConnDevice = new ImageCellContainer();
            TextInetConn = new TextCellContainerColored[InetConnCount];
            ImageInetConnState = new ImageCellContainer[InetConnCount];
            for (int i = 0; i < InetConnCount; i++)
            {
                TextInetConn[i] = new TextCellContainerColored();
                ImageInetConnState[i] = new ImageCellContainer();
            }
            ImageInet = new ImageCellContainer();
        }
    }
}
