using System;
using System.IO;
using System.Linq;
using System.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using MInfraIS2Agents.Helper;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The firmware upgrade of a powerline device through the driver library (UpgradeFirmware),
    /// reported in the form of the clients' LEASpeedportFWUpgrade callback: Started, Uploading,
    /// then Finished with the result (Success, or what failed with its error code).
    /// </summary>
    public static class HomePlugFirmwareUpgrade
    {
        /// <summary>
        /// Upgrades the device plcMac behind the Ethernet adapter adapterMac with the firmware in
        /// fwPath (a firmware image, or the folder with the image *.nvm and its parameter file
        /// *.pib) on a thread of its own; report gets each step.
        /// </summary>
        public static void StartLEASpeedportFWUpgrade(MACAddress plcMac, MACAddress adapterMac, string fwPath, Action<HomeplugUpgradeProgress, SystemErrorCodes, LEAUpgradeResult, MACAddress> report)
        {
            Thread thread = new Thread(() => Run(plcMac, adapterMac, fwPath, report));
            thread.Name = "HomePlugFWUpgrade";
            thread.IsBackground = true;
            thread.Start();
        }

        internal static void Run(MACAddress plcMac, MACAddress adapterMac, string fwPath, Action<HomeplugUpgradeProgress, SystemErrorCodes, LEAUpgradeResult, MACAddress> report)
        {
            try
            {
                report(HomeplugUpgradeProgress.Started, SystemErrorCodes.ERROR_SUCCESS, LEAUpgradeResult.Pending, plcMac);
                if (plcMac == null || plcMac.IsNull() || adapterMac == null || adapterMac.IsNull())
                {
                    report(HomeplugUpgradeProgress.Finished, SystemErrorCodes.ERROR_INVALID_PARAMETER, LEAUpgradeResult.AdapterNotFound, plcMac);
                    return;
                }
                string image;
                string parameters;
                if (!FindFirmware(fwPath, out image, out parameters))
                {
                    report(HomeplugUpgradeProgress.Finished, SystemErrorCodes.ERROR_FILE_NOT_FOUND, LEAUpgradeResult.FirmwareRejected, plcMac);
                    return;
                }
                report(HomeplugUpgradeProgress.Uploading, SystemErrorCodes.ERROR_SUCCESS, LEAUpgradeResult.Pending, plcMac);
                UpgradeResult result = UpgradeResult.UnknownError;
                int status;
                try
                {
                    status = SoftPlugDriver.UpgradeFirmware(adapterMac.ToString(), plcMac.ToString(), image, parameters, ref result);
                }
                catch (Exception ex) when (SoftPlugDriver.IsMissing(ex))
                {
                    OutputHelper.WriteLine("HomePlug firmware upgrade: driver missing: " + ex.Message);
                    report(HomeplugUpgradeProgress.Finished, SystemErrorCodes.ERROR_NOT_SUPPORTED, LEAUpgradeResult.ConnectionFailed, plcMac);
                    return;
                }
                if (status == 0 && result == UpgradeResult.Success)
                {
                    report(HomeplugUpgradeProgress.Restarting, SystemErrorCodes.ERROR_SUCCESS, LEAUpgradeResult.Pending, plcMac);
                    report(HomeplugUpgradeProgress.Finished, SystemErrorCodes.ERROR_SUCCESS, LEAUpgradeResult.Success, plcMac);
                }
                else
                {
                    report(HomeplugUpgradeProgress.Finished, SystemErrorCodes.GeneralError, ToLeaResult(result), plcMac);
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("HomePlug firmware upgrade failed: " + ex);
            }
        }

        /// <summary>The image and the parameter file (empty when there is none) of fwPath.</summary>
        internal static bool FindFirmware(string fwPath, out string image, out string parameters)
        {
            image = null;
            parameters = string.Empty;
            if (string.IsNullOrEmpty(fwPath))
            {
                return false;
            }
            if (File.Exists(fwPath))
            {
                image = fwPath;
                return true;
            }
            if (!Directory.Exists(fwPath))
            {
                return false;
            }
            image = Directory.GetFiles(fwPath, "*.nvm").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).FirstOrDefault();
            parameters = Directory.GetFiles(fwPath, "*.pib").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).FirstOrDefault() ?? string.Empty;
            return image != null;
        }

        internal static LEAUpgradeResult ToLeaResult(UpgradeResult result)
        {
            switch (result)
            {
                case UpgradeResult.Success:
                    return LEAUpgradeResult.Success;
                case UpgradeResult.Canceled:
                    return LEAUpgradeResult.Off;
                case UpgradeResult.NetworkError:
                case UpgradeResult.NmkMismatch:
                case UpgradeResult.DakMismatch:
                    return LEAUpgradeResult.ConnectionFailed;
                case UpgradeResult.NetworkTimeout:
                    return LEAUpgradeResult.Timeout;
                case UpgradeResult.MacMismatch:
                    return LEAUpgradeResult.AdapterNotFound;
                case UpgradeResult.VersionMismatch:
                    return LEAUpgradeResult.FirmwareRejected;
                default:
                    return LEAUpgradeResult.ProtocolError;
            }
        }
    }
}
