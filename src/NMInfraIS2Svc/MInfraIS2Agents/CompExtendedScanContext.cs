using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2.NetBios;
using Fendavel.MSystemHlp.OS;
using MInfraIS2Agents.Scan;
using NetBiosAgentHost;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The work of the shares and drives agent: each refresh writes the local computer's
    /// CMIOB_ComputerExtended (keyed by a Guid made from the machine name): its shares (NetShareEnum
    /// of this computer through the NetBios agent's ShareEnumNative) and its drives
    /// (System.IO.DriveInfo; a network drive's path from MapDrive), and calls back Finished. A list
    /// that cannot be read is left as the database holds it and its error becomes the agent's last
    /// error (ERROR_NOT_SUPPORTED where netapi32 is missing).
    /// </summary>
    internal sealed class CompExtendedScanContext : ScanContextBase<CompExtendedScanner, ThreadScannerStartParams, IAgentCompExtendedCallback>
    {
        /// <summary>Milliseconds between two refreshes when StartWatching names no interval.</summary>
        internal const int DefaultInterval = 60000;

        private const string TemplateForMIOBs = "CompExti";
        private const int ERROR_NOT_SUPPORTED = 50;

        private IAgentCompExtendedCallback Callback;
        private DBCMIOBWorker TheCMIOBWorker = new DBCMIOBWorker();
        private readonly Guid computerGuid = ComputerGuid();

        private readonly object syncRoot = new object();
        private int interval = DefaultInterval;
        private bool shareRefreshAsked;
        private bool drivesRefreshAsked;

        // scanner thread only
        private int shareCount = -1;
        private int driveCount = -1;

        internal CompExtendedScanContext(IAgentBaseMainProtected<IAgentCompExtendedCallback> agent) : base(agent, "CompExtended")
        {
            this.AllowThreadAbortOnScanner = false;
            this.Callback = this.MainAgent.GetCallbackInstance();
            this.MainAgent.SetCapabilities(CapabilitiesFlags.AbortSupported | CapabilitiesFlags.PauseSupported | CapabilitiesFlags.ChangePrioSupported);
            this.MainAgent.SetAbortTimeout(5000);
        }

        internal int Interval
        {
            get { lock (this.syncRoot) return this.interval; }
        }

        protected override void OnDispose()
        {
            this.Callback = null;
            this.TheCMIOBWorker = null;
        }

        protected override AgentReturn OnInit()
        {
            this.TheCMIOBWorker.StartManagMIOBs(TemplateForMIOBs + this.ShortUUID);
            return AgentReturn.OK;
        }

        protected override AgentReturn OnCleanup()
        {
            if (this.TheCMIOBWorker != null)
                this.TheCMIOBWorker.StopManagMIOBs();
            return AgentReturn.OK;
        }

        #region operations

        internal AgentReturn StartWatching(int timerInterval)
        {
            lock (this.syncRoot)
            {
                this.interval = timerInterval > 0 ? timerInterval : DefaultInterval;
                this.shareRefreshAsked = false;
                this.drivesRefreshAsked = false;
            }
            return this.Start(this.Prio, new ThreadScannerStartParams(TemplateForMIOBs + this.ShortUUID, this));
        }

        internal void ForceListRefresh(bool shares, bool drives)
        {
            lock (this.syncRoot)
            {
                this.shareRefreshAsked |= shares;
                this.drivesRefreshAsked |= drives;
            }
            this.ForceRefresh(this.MainAgent.GetAbortTimeout());
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = this.MainAgent.GetState().actState.ToString();
            footprint.Table["Prio"] = this.Prio == null ? "" : this.Prio.Prio.ToString();
            footprint.Table["Interval"] = this.Interval.ToString(CultureInfo.InvariantCulture);
            footprint.Table["Computer"] = this.computerGuid.ToString();
            footprint.Table["Shares"] = this.shareCount.ToString(CultureInfo.InvariantCulture);
            footprint.Table["Drives"] = this.driveCount.ToString(CultureInfo.InvariantCulture);
            footprint.Table["LastError"] = this.MainAgent.GetState().lastError.ToString(CultureInfo.InvariantCulture);
            return footprint;
        }

        #endregion

        #region refresh (scanner thread)

        /// <summary>
        /// One refresh: both lists when periodic, else the lists asked for since the last one.
        /// </summary>
        internal void Refresh(bool periodic)
        {
            DBCMIOBWorker worker = this.TheCMIOBWorker;
            if (worker == null)
                return;
            bool shares, drives;
            lock (this.syncRoot)
            {
                shares = periodic || this.shareRefreshAsked;
                drives = periodic || this.drivesRefreshAsked;
                this.shareRefreshAsked = false;
                this.drivesRefreshAsked = false;
            }

            int error = 0;
            Local_Share[] shareList = null;
            if (shares)
            {
                error = ReadShares(out shareList);
                this.shareCount = shareList == null ? -1 : shareList.Length;
            }
            Local_Mapped_Drive[] driveList = drives ? ReadDrives() : null;
            if (driveList != null)
                this.driveCount = driveList.Length;

            try
            {
                worker.TA_ComputerExtendedCreateWriteData(this.computerGuid, TemplateForMIOBs, delegate (ref CMIOB_ComputerExtended ob)
                {
                    ob.MachineName = Environment.MachineName;
                    ob.User = Environment.UserName;
                    ob.WorkGroupOrDomain = Environment.UserDomainName;
                    if (shareList != null)
                    {
                        ob.LocShareList = new Local_Share_List() { LocalShares = shareList };
                        ob.Wind32_ShareList = shareList.Select(s => s.Name).ToArray();
                    }
                    if (driveList != null)
                        ob.LocDriveList = new Local_Mapped_Drive_List() { LocalDrives = driveList };
                    ob.Visibility = Visibility.Detected;
                    ob.isSignaled = true;
                    return true;
                });
            }
            catch (Exception exc)
            {
                // the object database did not answer: the next refresh tries again
                this.DebugTrace("refresh failed: " + exc);
            }
            this.MainAgent.SetLastError(error);

            var callback = this.Callback;
            if (callback != null)
                callback.Finished();
        }

        /// <returns>0, or the error of NetShareEnum (shares stays null then).</returns>
        private static int ReadShares(out Local_Share[] shares)
        {
            shares = null;
            List<ShareInfo> found = new List<ShareInfo>();
            int error;
            try
            {
                // null: this computer
                error = ShareEnumNative.Enum(null, NetShareEnumLevel.Level2, found);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                error = ERROR_NOT_SUPPORTED;
            }
            if (error != 0)
                return error;
            shares = found.Select(ToLocalShare).ToArray();
            return 0;
        }

        internal static Local_Share ToLocalShare(ShareInfo info)
        {
            Local_Share share = new Local_Share();
            share.Name = info.shareName ?? string.Empty;
            share.Path = info.shareLocalPath ?? string.Empty;
            share.Description = info.shareRemark ?? string.Empty;
            share.Type = (ShareType)(uint)info.sharetype;
            share.Status = "OK";
            // max uses -1: as many users as the system allows
            share.AllowMaximum = info.shareMax_uses == uint.MaxValue;
            share.MaximumAllowed = share.AllowMaximum ? string.Empty : info.shareMax_uses.ToString(CultureInfo.InvariantCulture);
            share.CurrentConnectedUser = info.shareCurrent_uses.ToString(CultureInfo.InvariantCulture);
            share.Path_accessible = share.Path.Length > 0 && Directory.Exists(share.Path);
            if (share.Path_accessible)
            {
                try
                {
                    DriveInfo drive = new DriveInfo(Path.GetPathRoot(share.Path));
                    if (drive.IsReady)
                    {
                        share.iSize = (ulong)drive.TotalSize;
                        share.iFreeSpace = (ulong)drive.AvailableFreeSpace;
                        share.Size = share.iSize.ToString(CultureInfo.InvariantCulture);
                        share.FreeSpace = share.iFreeSpace.ToString(CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException)
                {
                }
            }
            return share;
        }

        /// <summary>The drives of this computer; sizes and volume data of the drives that are ready.</summary>
        internal static Local_Mapped_Drive[] ReadDrives()
        {
            List<Local_Mapped_Drive> drives = new List<Local_Mapped_Drive>();
            foreach (DriveInfo info in DriveInfo.GetDrives())
            {
                Local_Mapped_Drive drive = new Local_Mapped_Drive();
                drive.Name = info.Name;
                // "C:\" → "C:" as the drive letter is written elsewhere (a mount point stays as it is)
                drive.DeviceID = info.Name.Length == 3 && info.Name[1] == ':' ? info.Name.Substring(0, 2) : info.Name;
                drive.DriveType = (LogicalDiskInfo_DiskType)(int)info.DriveType;
                drive.Description = drive.DriveType.ToString().Replace('_', ' ');
                try
                {
                    if (info.DriveType == DriveType.Network && drive.DeviceID.Length == 2)
                        drive.Providername = MapDrive.GetRemoteName(drive.DeviceID) ?? string.Empty;
                    if (info.IsReady)
                    {
                        drive.VolumeName = info.VolumeLabel ?? string.Empty;
                        drive.FileSystem = info.DriveFormat ?? string.Empty;
                        drive.SizeBytes = (ulong)info.TotalSize;
                        drive.FreeSpaceBytes = (ulong)info.AvailableFreeSpace;
                        drive.Size = drive.SizeBytes.ToString(CultureInfo.InvariantCulture);
                        drive.FreeSpace = drive.FreeSpaceBytes.ToString(CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
                {
                    // the drive went away or may not be read: listed without its volume data
                }
                drives.Add(drive);
            }
            return drives.ToArray();
        }

        #endregion

        /// <summary>The key of this computer's object: stays the same as long as its name does.</summary>
        private static Guid ComputerGuid()
        {
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant())));
        }

        [Conditional("DEBUG_OUT")]
        private void DebugTrace(string message)
        {
            MTraceBase.Trace("[AGENT]CompExtended-" + this.ShortUUID + ": " + message);
        }
    }
}
