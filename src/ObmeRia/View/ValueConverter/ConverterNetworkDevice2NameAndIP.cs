using ObmeRia.MView;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The name of a network device for the lists: its name, else its IP address.
    /// </summary>
    public static class ConverterNetworkDevice2NameAndIP
    {
        public static string NetworkDevice2NameOrIP(VMDNetworkDevice device)
        {
            if (device == null)
                return string.Empty;
            if (!string.IsNullOrEmpty(device.Name))
                return device.Name;
            return device.IP ?? string.Empty;
        }
    }
}
