using System.Windows.Input;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// The commands of the connections control (internet, this computer, network device, disconnect, red X);
    /// the connection overview page binds them.
    /// </summary>
    public class ConnectionsCtrl
    {
        #region members
        public static readonly RoutedCommand CMDInternetClicked = new RoutedCommand("CMDInternetClicked", typeof(ConnectionsCtrl));
        public static readonly RoutedCommand CMDLocalhostClicked = new RoutedCommand("CMDLocalhostClicked", typeof(ConnectionsCtrl));
        public static readonly RoutedCommand CMDNetworkDeviceClicked = new RoutedCommand("CMDNetworkDeviceClicked", typeof(ConnectionsCtrl));
        public static readonly RoutedCommand CMDConnectionTypeDisconnectClicked = new RoutedCommand("CMDConnectionTypeDisconnectClicked", typeof(ConnectionsCtrl));
        public static readonly RoutedCommand CMDInternetConnectionRedXClicked = new RoutedCommand("CMDInternetConnectionRedXClicked", typeof(ConnectionsCtrl));
        #endregion members
    }
}
