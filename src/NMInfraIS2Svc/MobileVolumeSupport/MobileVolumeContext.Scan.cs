using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.SELROLIA.Apollo;
using MInfraIS2Agents;

namespace MobileVolumeSupport
{
    /// <summary>
    /// The scan half of MobileVolumeContext: starts the volume scanner for one mobile connection
    /// and writes each volume it reads to that connection's object (CMIOB_Connection.MobileVolData)
    /// in the object database. The scan key the scanner reads from is the override URL of the
    /// volume service, changed by a forced refresh.
    /// </summary>
    internal sealed partial class MobileVolumeContext
    {
        private string overrideUrl;

        private DateTime lastUpdateTime;

        private string statistics = "";

        private string Label
        {
            get { return MobileVolumeTag + ShortUUID; }
        }

        internal AgentReturn StartVolumeScan(AgentPrio prio, string key, ConnectionType type, DateTime nextUpdate, string httpOverrideUrl)
        {
            if (string.IsNullOrEmpty(key))
            {
                return AgentReturn.ErrorParameter;
            }
            lock (syncLock)
            {
                connectionKey = key;
                connectionType = type;
                nextUpdateTime = nextUpdate;
                overrideUrl = httpOverrideUrl;
            }
            return Start(prio, new ScanStartParams(MobileVolumeTag + ShortUUID, this, nextUpdate, httpOverrideUrl));
        }

        /// <summary>
        /// Reads the volume at once; a new override URL is taken when given. Without forceReload
        /// a scan that is running keeps its turn.
        /// </summary>
        internal void RefreshVolume(string httpOverrideUrl, bool forceReload)
        {
            lock (syncLock)
            {
                if (!string.IsNullOrEmpty(httpOverrideUrl))
                {
                    overrideUrl = httpOverrideUrl;
                }
                if (!forceReload && !string.IsNullOrEmpty(pendingKey))
                {
                    return;
                }
            }
            ForceRefresh(MainAgent.GetAbortTimeout());
        }

        private void SetStatistics(string databaseStatistics)
        {
            lock (syncLock)
            {
                statistics = databaseStatistics ?? "";
            }
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = MainAgent.GetState().actState.ToString();
            footprint.Table["Prio"] = Prio == null ? "" : Prio.Prio.ToString();
            lock (syncLock)
            {
                footprint.Table["Connection"] = connectionType + " " + connectionKey;
                footprint.Table["NextUpdate"] = nextUpdateTime.ToString("s");
                footprint.Table["LastUpdate"] = lastUpdateTime.ToString("s");
                footprint.Table["Database"] = statistics;
            }
            return footprint;
        }

        string IMobileVolumeScanSignals.GetScanKey()
        {
            lock (syncLock)
            {
                return overrideUrl;
            }
        }

        void IMobileVolumeScanSignals.OnScanStatusChanged(MobileVolumeScanner.ScanStatusEventArgs status)
        {
            lock (syncLock)
            {
                pendingKey = status.Kind == MobileVolumeScanner.ScanEventKind.Started ? connectionKey : string.Empty;
            }
        }

        void IMobileVolumeScanSignals.OnScanResult(MobileVolumeScanner.ScanResultEventArgs result)
        {
            DBCMIOBWorker worker = databaseWorker;
            ApolloData data = result.Data;
            string key;
            ConnectionType type;
            lock (syncLock)
            {
                key = connectionKey;
                type = connectionType;
                lastUpdateTime = result.EndTime;
                nextUpdateTime = result.EndTime.AddHours(1);
            }
            if (worker == null || data == null)
            {
                return;
            }
            DateTime next = result.EndTime.AddHours(1);
            worker.TA_ConnectionFindWriteData(type, key, Label, delegate(ref CMIOB_Connection ob)
            {
                MobileVolumeData volume = ob.MobileVolData ?? new MobileVolumeData();
                volume.Title = data.Title;
                volume.PassName = data.PassName;
                volume.Subscriptions = data.Subscriptions;
                volume.IsRoaming = data.IsRoaming;
                volume.InitialVolume = data.InitialVolume;
                volume.UsedVolume = data.UsedVolume;
                volume.UsedPercentage = data.UsedPercentage;
                volume.RemainingSeconds = data.RemainingSeconds;
                volume.LastUpdate = result.EndTime;
                volume.UsedAt = result.EndTime;
                volume.NextUpdate = next;
                ob.MobileVolData = volume;
                ob.SELROLIAApolloServiceAvailable = (int)SELROLIAApolloServiceAvailability.Available;
                ob.LastModifiedDateTime = DateTime.Now;
                return true;
            });
        }
    }
}
