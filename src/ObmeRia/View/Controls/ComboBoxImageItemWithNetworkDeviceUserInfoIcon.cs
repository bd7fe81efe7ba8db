namespace ObmeRia.View.Controls
{
    /// <summary>
    /// An image combo box entry for the icon the user chooses for a network device.
    /// </summary>
    public class ComboBoxImageItemWithNetworkDeviceUserInfoIcon : ComboBoxImageItem
    {
        public int UserInfoIconIndex { get; set; }
    }
}
