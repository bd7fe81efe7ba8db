using ObmeRia.MView;
using ObmeRia.View.Helper;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The icon of a network device: the one the user chose for it (its user info icon index),
    /// else the one of its device type, in the icon numbering of NetworkDeviceUserInfoIconHelper.
    /// </summary>
    public static class HelperNetworkDevice2ImageEnum
    {
        private const int IconComputer = 2;
        private const int IconRouter = 3;
        private const int IconPrinter = 4;
        private const int IconRepeater = 5;
        private const int IconMediaReceiver = 6;
        private const int IconStorageCard = 7;
        private const int IconPowerline = 10;
        private const int IconServer = 14;
        private const int WhiteIconOffset = 1000;

        /// <summary>
        /// useUserIcon false shows the icon of the device type even when the user chose one.
        /// </summary>
        public static ImagesEnum? NetworkDevice2ImageEnum(VMDNetworkDevice device, bool useUserIcon)
        {
            if (device == null)
                return null;
            return NetworkDeviceUserInfoIconHelper.GetImageFromIconIndex(IconIndex(device, useUserIcon));
        }

        /// <summary>
        /// The white icon (for dark backgrounds), with the user's choice; bselected as the
        /// selected look.
        /// </summary>
        public static ImagesEnum? NetworkDeviceWite2ImageEnum(VMDNetworkDevice device, bool bselected)
        {
            if (device == null)
                return null;
            return NetworkDeviceUserInfoIconHelper.GetImageFromIconWhiteIndex(WhiteIconOffset + IconIndex(device, true), bselected);
        }

        private static int IconIndex(VMDNetworkDevice device, bool useUserIcon)
        {
            if (useUserIcon && device.UserInfoIconIndex > 0)
                return device.UserInfoIconIndex % WhiteIconOffset;
            switch (device.Type)
            {
                case MVNetworkDeviceType.Router:
                case MVNetworkDeviceType.TR064Router:
                case MVNetworkDeviceType.DefaultGateway:
                case MVNetworkDeviceType.GWNotKnown:
                case MVNetworkDeviceType.Switch:
                    return IconRouter;
                case MVNetworkDeviceType.Printer:
                case MVNetworkDeviceType.LocalUspPrinter:
                    return IconPrinter;
                case MVNetworkDeviceType.WLanBridge:
                    return IconRepeater;
                case MVNetworkDeviceType.HomePlug:
                    return IconPowerline;
                case MVNetworkDeviceType.DLNAServer:
                    return IconMediaReceiver;
                case MVNetworkDeviceType.USB:
                case MVNetworkDeviceType.LocalDrive:
                    return IconStorageCard;
                case MVNetworkDeviceType.NAS:
                case MVNetworkDeviceType.FB_Storage:
                    return IconServer;
                default:
                    return IconComputer;
            }
        }
    }
}
