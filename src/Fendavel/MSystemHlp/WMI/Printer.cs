using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp.WMI
{
    public static class Printer
    {
        /// <summary>Adds the printers of this PC (Win32_Printer) to list.</summary>
        public static void GetLocalPrinter(List<Local_Printer> list)
        {
            try
            {
                foreach (ManagementBaseObject p in SystemInfos.Query(@"root\cimv2", "SELECT Name, DeviceID, DriverName, ShareName, Shared, Default, Local, Network FROM Win32_Printer"))
                {
                    list.Add(new Local_Printer
                    {
                        _Name = p["Name"] as string,
                        _DeviceID = p["DeviceID"] as string,
                        _DriverName = p["DriverName"] as string,
                        _ShareName = p["ShareName"] as string,
                        _Shared = SystemInfos.AsBool(p["Shared"]),
                        _DefaultPrinter = SystemInfos.AsBool(p["Default"]),
                        _Local = SystemInfos.AsBool(p["Local"]),
                        _Network = SystemInfos.AsBool(p["Network"]),
                    });
                }
            }
            catch (ManagementException ex)
            {
                OutputHelper.WriteLine("Printer.GetLocalPrinter: " + ex.Message);
            }
            catch (COMException ex)
            {
                OutputHelper.WriteLine("Printer.GetLocalPrinter: " + ex.Message);
            }
        }
    }
}
