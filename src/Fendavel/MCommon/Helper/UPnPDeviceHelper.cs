using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;

namespace MCommon.Helper
{
    /// <summary>
    /// What the UPnP devices found at one node are: printer, media server/renderer or internet gateway
    /// by their UPnP device type, and the known router models by their model name and number.
    /// </summary>
    public static class UPnPDeviceHelper
    {
        private static IEnumerable<UPnPEmbeddedDevice> Devices(CMIOB_UPnPDevice device)
        {
            if (device != null && device.EmbeddedDevices != null && device.EmbeddedDevices.Devices != null)
            {
                foreach (UPnPEmbeddedDevice each in device.EmbeddedDevices.Devices)
                {
                    if (each != null)
                    {
                        yield return each;
                    }
                }
            }
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool Any(List<CMIOB_UPnPDevice> list, Func<UPnPEmbeddedDevice, bool> test)
        {
            if (list != null)
            {
                foreach (CMIOB_UPnPDevice device in list)
                {
                    foreach (UPnPEmbeddedDevice each in Devices(device))
                    {
                        if (test(each))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static bool IsDeviceType(UPnPEmbeddedDevice device, string type)
        {
            return Contains(device.DeviceTypeURI, ":device:" + type + ":");
        }

        /// <summary>
        /// A FRITZ!Box of the given model number: the model name names the FRITZ!Box and the model
        /// name, number or friendly name holds the number.
        /// </summary>
        private static bool IsFritzBox(List<CMIOB_UPnPDevice> list, string number)
        {
            return Any(list, d => (Contains(d.ModelName, IPMacHelper.FritzBoxName) || Contains(d.FriendlyName, IPMacHelper.FritzBoxName))
                && (Contains(d.ModelName, number) || Contains(d.ModelNumber, number) || Contains(d.FriendlyName, number)));
        }

        public static bool IsFritzBox3170(List<CMIOB_UPnPDevice> list) { return IsFritzBox(list, "3170"); }
        public static bool IsFritzBox3270(List<CMIOB_UPnPDevice> list) { return IsFritzBox(list, "3270"); }
        public static bool IsFritzBox3370(List<CMIOB_UPnPDevice> list) { return IsFritzBox(list, "3370"); }
        public static bool IsFritzBox7170(List<CMIOB_UPnPDevice> list) { return IsFritzBox(list, "7170"); }
        public static bool IsFritzBox7270(List<CMIOB_UPnPDevice> list) { return IsFritzBox(list, "7270"); }
        public static bool IsFritzBox7390(List<CMIOB_UPnPDevice> list) { return IsFritzBox(list, "7390"); }

        public static bool IsPrinter(List<CMIOB_UPnPDevice> list)
        {
            return Any(list, d => IsDeviceType(d, "Printer"));
        }

        public static bool IsPrinter(CMIOB_UPnPDevice device)
        {
            return IsPrinter(new List<CMIOB_UPnPDevice> { device });
        }

        public static bool ContainsMediaDevice(List<CMIOB_UPnPDevice> list)
        {
            return Any(list, d => IsDeviceType(d, "MediaServer") || IsDeviceType(d, "MediaRenderer"));
        }

        public static bool IsRouter(List<CMIOB_UPnPDevice> list)
        {
            return Any(list, d => IsDeviceType(d, "InternetGatewayDevice"));
        }

        public static bool IsSpeedportW102Bridge(CMIOB_UPnPDevice device)
        {
            foreach (UPnPEmbeddedDevice each in Devices(device))
            {
                if (Contains(each.ModelName, IPMacHelper.SpeedportW102BridgeName) || Contains(each.FriendlyName, IPMacHelper.SpeedportW102BridgeName))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
