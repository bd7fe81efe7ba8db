using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Ras;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The work of the RAS agent. Each refresh reads the entries of the all-users phone book and of
    /// each user's phone book (RasHelper.RasEnumEntries, RasGetEntryProperties) into CMIOB_RASEntry,
    /// keyed by the entry's Guid; entries of a phone book that no longer hold them, or of a phone
    /// book taken off the list, become NotDetected. Then the active connections
    /// (RasHelper.RasEnumConnections) go to CMIOB_Connection (type RAS, key the entry's Guid), and
    /// each connection that came or went is called back, as is the list of the detected entries.
    /// Where RAS is missing (no rasapi32) the watch ends with ERROR_NOT_SUPPORTED as the agent's
    /// last error.
    /// </summary>
    internal sealed class RasScanContext : ScanContextBase<RasScanner, ThreadScannerStartParams, IAgentRasCallback>
    {
        /// <summary>Milliseconds between two refreshes that nobody asked for.</summary>
        internal const int RefreshInterval = 20000;

        private const string TemplateForMIOBs = "RASi";

        private IAgentRasCallback Callback;
        private DBCMIOBWorker TheCMIOBWorker = new DBCMIOBWorker();

        private readonly object syncRoot = new object();
        /// <summary>user → phone book path</summary>
        private Dictionary<string, string> phonebooks = new Dictionary<string, string>();
        private string[] customDllPaths = new string[0];
        /// <summary>Entry names asked for by ForceRefresh since the last refresh; "" asks for all.</summary>
        private readonly List<string> forcedEntries = new List<string>();

        // scanner thread only
        private HashSet<Guid> connected = new HashSet<Guid>();
        private int entryCount;

        internal RasScanContext(IAgentBaseMainProtected<IAgentRasCallback> agent) : base(agent, "RAS")
        {
            // the scanner ends on its own at the next wait; RAS calls are not cut off
            this.AllowThreadAbortOnScanner = false;
            this.Callback = this.MainAgent.GetCallbackInstance();
            this.MainAgent.SetCapabilities(CapabilitiesFlags.AbortSupported | CapabilitiesFlags.PauseSupported | CapabilitiesFlags.ChangePrioSupported);
            this.MainAgent.SetAbortTimeout(5000);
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

        internal AgentReturn StartRasScan(AgentPrio prio, Dictionary<string, string> phonebookList, string[] customDllPathsTOSw, string customDllPathTOSwAD)
        {
            List<string> dlls = new List<string>();
            if (customDllPathsTOSw != null)
                dlls.AddRange(customDllPathsTOSw.Where(p => !string.IsNullOrEmpty(p)));
            if (!string.IsNullOrEmpty(customDllPathTOSwAD))
                dlls.Add(customDllPathTOSwAD);
            lock (this.syncRoot)
            {
                this.phonebooks = CopyList(phonebookList);
                this.customDllPaths = dlls.ToArray();
                this.forcedEntries.Clear();
            }
            return this.Start(prio, new ThreadScannerStartParams(TemplateForMIOBs + this.ShortUUID, this));
        }

        /// <summary>Replaces the phone books (null: none but the all-users one).</summary>
        internal AgentReturn SetPhonebookList(Dictionary<string, string> phonebookList)
        {
            lock (this.syncRoot)
                this.phonebooks = CopyList(phonebookList);
            this.ForceRefresh(null);
            return AgentReturn.OK;
        }

        /// <summary>Sets the phone book of the user (a user has one).</summary>
        internal AgentReturn AddPhonebook(string user, string phonebook)
        {
            if (string.IsNullOrEmpty(phonebook))
                return AgentReturn.ErrorParameter;
            lock (this.syncRoot)
                this.phonebooks[user ?? string.Empty] = phonebook;
            this.ForceRefresh(null);
            return AgentReturn.OK;
        }

        /// <summary>Takes the user's phone book off the list; the path must be the one listed.</summary>
        internal AgentReturn RemovePhonebook(string user, string phonebook)
        {
            lock (this.syncRoot)
            {
                string listed;
                if (!this.phonebooks.TryGetValue(user ?? string.Empty, out listed)
                    || !string.Equals(listed, phonebook, StringComparison.OrdinalIgnoreCase))
                    return AgentReturn.ErrorParameter;
                this.phonebooks.Remove(user ?? string.Empty);
            }
            this.ForceRefresh(null);
            return AgentReturn.OK;
        }

        internal void ForceRefresh(string entryName)
        {
            lock (this.syncRoot)
                this.forcedEntries.Add(entryName ?? string.Empty);
            this.ForceRefresh(this.MainAgent.GetAbortTimeout());
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = this.MainAgent.GetState().actState.ToString();
            footprint.Table["Prio"] = this.Prio == null ? "" : this.Prio.Prio.ToString();
            lock (this.syncRoot)
                footprint.Table["Phonebooks"] = string.Join(";", this.phonebooks.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
            footprint.Table["Entries"] = this.entryCount.ToString();
            footprint.Table["Connections"] = this.connected.Count.ToString();
            footprint.Table["LastError"] = this.MainAgent.GetState().lastError.ToString();
            return footprint;
        }

        private static Dictionary<string, string> CopyList(Dictionary<string, string> phonebookList)
        {
            Dictionary<string, string> copy = new Dictionary<string, string>();
            if (phonebookList != null)
            {
                foreach (KeyValuePair<string, string> p in phonebookList)
                    if (!string.IsNullOrEmpty(p.Value))
                        copy[p.Key ?? string.Empty] = p.Value;
            }
            return copy;
        }

        #endregion

        #region refresh (scanner thread)

        /// <summary>
        /// One refresh: all entries when periodic or when ForceRefresh asked for all, else only the
        /// entries asked for; the connections each time.
        /// </summary>
        /// <returns>0, or ERROR_NOT_SUPPORTED when this system has no RAS.</returns>
        internal int Refresh(bool periodic)
        {
            DBCMIOBWorker worker = this.TheCMIOBWorker;
            if (worker == null)
                return 0;
            KeyValuePair<string, string>[] books;
            string[] dlls;
            HashSet<string> wanted;
            lock (this.syncRoot)
            {
                // null stands for the all-users phone book
                books = new[] { new KeyValuePair<string, string>(null, null) }.Concat(this.phonebooks).ToArray();
                dlls = this.customDllPaths;
                wanted = new HashSet<string>(this.forcedEntries, StringComparer.OrdinalIgnoreCase);
                this.forcedEntries.Clear();
            }
            bool all = periodic || wanted.Count == 0 || wanted.Contains(string.Empty);

            try
            {
                RasError entriesError = RasError.ERROR_SUCCESS;
                HashSet<Guid> seen = new HashSet<Guid>();
                HashSet<string> readBooks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                Dictionary<string, Guid> keys = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, string> book in books)
                {
                    string[] names;
                    RasError ret = RasHelper.RasEnumEntries(book.Value, out names);
                    if (ret != RasError.ERROR_SUCCESS)
                    {
                        entriesError = ret;
                        continue;
                    }
                    readBooks.Add(book.Value ?? string.Empty);
                    foreach (string name in names)
                    {
                        if (!all && !wanted.Contains(name))
                            continue;
                        Guid key;
                        ret = this.WriteEntry(worker, book.Key, book.Value, name, dlls, out key);
                        if (ret != RasError.ERROR_SUCCESS)
                        {
                            entriesError = ret;
                            continue;
                        }
                        seen.Add(key);
                        keys[(book.Value ?? string.Empty) + "|" + name] = key;
                    }
                }
                if (all)
                {
                    HashSet<string> listed = new HashSet<string>(books.Select(b => b.Value ?? string.Empty), StringComparer.OrdinalIgnoreCase);
                    this.MarkGoneEntries(worker, seen, readBooks, listed);
                    this.entryCount = seen.Count;
                }

                RasError connectionsError = this.RefreshConnections(worker, keys);

                if (entriesError == RasError.ERROR_NOT_SUPPORTED && connectionsError == RasError.ERROR_NOT_SUPPORTED)
                {
                    this.DebugTrace("RAS is not available on this system");
                    return (int)RasError.ERROR_NOT_SUPPORTED;
                }
                this.MainAgent.SetLastError((int)(entriesError != RasError.ERROR_SUCCESS ? entriesError : connectionsError));
                this.SignalEntryList(worker);
            }
            catch (Exception exc)
            {
                // the object database did not answer: the next refresh tries again
                this.DebugTrace("refresh failed: " + exc);
            }
            return 0;
        }

        private RasError WriteEntry(DBCMIOBWorker worker, string user, string phonebook, string name, string[] dlls, out Guid key)
        {
            key = Guid.Empty;
            RasEntry entry = new RasEntry();
            string[] deviceNames = null;
            RasError ret = RasHelper.RasGetEntryProperties(phonebook, name, ref entry, ref deviceNames);
            if (ret != RasError.ERROR_SUCCESS)
                return ret;
            key = entry.guidId != Guid.Empty ? entry.guidId : KeyOf(phonebook, name);
            bool isNew;
            worker.TA_RASEntryCreateWriteData(key, out isNew, TemplateForMIOBs, delegate (ref CMIOB_RASEntry ob)
            {
                ob.EntryName = name;
                ob.bAllUsers = phonebook == null;
                ob.PhonebookPath = phonebook;
                ob.User = user;
                ob.dwfOptions = entry.dwfOptions;
                ob.dwCountryID = entry.dwCountryID;
                ob.dwCountryCode = entry.dwCountryCode;
                ob.szAreaCode = entry.szAreaCode;
                ob.szLocalPhoneNumber = entry.szLocalPhoneNumber;
                ob.dwFrameSize = entry.dwFrameSize;
                ob.dwfNetProtocols = entry.dwfNetProtocols;
                ob.dwFramingProtocol = entry.dwFramingProtocol;
                ob.szDeviceType = entry.szDeviceType;
                ob.szDeviceName = entry.szDeviceName;
                ob.dwType = entry.dwType;
                ob.dwTcpWindowSize = entry.dwTcpWindowSize;
                ob.CustomDial = CustomDialOf(entry.szCustomDialDll, dlls);
                ob.ModemType = ModemTypeOf(entry.szDeviceType);
                ob.Visibility = Visibility.Detected;
                ob.isSignaled = true;
                return true;
            });
            return RasError.ERROR_SUCCESS;
        }

        /// <summary>
        /// Entries that were detected and are gone: their phone book was read without them, or is no
        /// longer listed.
        /// </summary>
        private void MarkGoneEntries(DBCMIOBWorker worker, HashSet<Guid> seen, HashSet<string> readBooks, HashSet<string> listed)
        {
            worker.TA_RASEntryIterateListWriteData(TemplateForMIOBs, delegate (ref CMIOB_RASEntry ob, out bool toContinue)
            {
                toContinue = true;
                string book = ob.PhonebookPath ?? string.Empty;
                if (ob.Visibility != Visibility.Detected || seen.Contains(ob.Guid) || (listed.Contains(book) && !readBooks.Contains(book)))
                    return false;
                ob.Visibility = Visibility.NotDetected;
                ob.isSignaled = false;
                return true;
            });
        }

        private RasError RefreshConnections(DBCMIOBWorker worker, Dictionary<string, Guid> keys)
        {
            RasConn[] connections;
            RasError ret = RasHelper.RasEnumConnections(out connections);
            if (ret != RasError.ERROR_SUCCESS)
                return ret;
            HashSet<Guid> now = new HashSet<Guid>();
            foreach (RasConn conn in connections)
            {
                Guid key;
                if (conn.guidEntry != Guid.Empty)
                    key = conn.guidEntry;
                else if (!keys.TryGetValue((conn.szPhonebook ?? string.Empty) + "|" + conn.szEntryname, out key))
                    key = KeyOf(string.IsNullOrEmpty(conn.szPhonebook) ? null : conn.szPhonebook, conn.szEntryname);
                now.Add(key);
                if (!this.connected.Contains(key))
                    this.WriteConnection(worker, key, true, conn.szEntryname, conn.szDeviceName);
            }
            foreach (Guid gone in this.connected)
            {
                if (!now.Contains(gone))
                    this.WriteConnection(worker, gone, false, null, null);
            }
            this.connected = now;
            return RasError.ERROR_SUCCESS;
        }

        private void WriteConnection(DBCMIOBWorker worker, Guid key, bool up, string entryName, string deviceName)
        {
            CMIOB_Connection written = null;
            worker.TA_ConnectionCreateWriteData(ConnectionType.RAS, key.ToString(), TemplateForMIOBs, delegate (ref CMIOB_Connection ob)
            {
                ob.RASGuidEntry_Key = key;
                ob.RASConnected = up;
                if (up)
                {
                    ob.RASEntryName = entryName;
                    ob.RASDeviceName = deviceName;
                }
                ob.Visibility = Visibility.Detected;
                ob.isSignaled = true;
                written = ob;
                return true;
            });
            var callback = this.Callback;
            if (callback != null && written != null)
                callback.ConnectionStateReceived(written);
        }

        private void SignalEntryList(IManagMIOBDatabase db)
        {
            var callback = this.Callback;
            if (callback == null)
                return;
            CMIOB_RASEntry[] list = db.GetCMIOB_RASEntryList() ?? new CMIOB_RASEntry[0];
            callback.EntryListReceived(list.Where(e => e.Visibility == Visibility.Detected).ToArray());
        }

        #endregion

        /// <summary>
        /// The key of an entry whose Guid the phone book does not hold: made from phone book and
        /// name, so it stays the same from one refresh to the next.
        /// </summary>
        internal static Guid KeyOf(string phonebook, string entryName)
        {
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(((phonebook ?? string.Empty) + "|" + entryName).ToLowerInvariant())));
        }

        /// <summary>
        /// Entries of one of the given custom dial DLLs are dialed through Windows and that DLL;
        /// entries without one by the program itself; entries of another DLL belong to that DLL.
        /// </summary>
        internal static RasCustomDialOptions CustomDialOf(string customDialDll, string[] dlls)
        {
            if (string.IsNullOrEmpty(customDialDll))
                return RasCustomDialOptions.UseBuildInNdisUio;
            if (dlls.Any(d => string.Equals(d, customDialDll, StringComparison.OrdinalIgnoreCase)))
                return RasCustomDialOptions.UseWin32Dialer;
            return RasCustomDialOptions.None;
        }

        internal static RasModemType ModemTypeOf(string deviceType)
        {
            switch ((deviceType ?? string.Empty).ToLowerInvariant())
            {
                case "": return RasModemType.Unknown;
                case "modem": return RasModemType.Modem;
                case "isdn": return RasModemType.Isdn;
                case "pppoe": return RasModemType.PPPoE;
                case "vpn": return RasModemType.Vpn;
                default: return RasModemType.Other;
            }
        }

        [Conditional("DEBUG_OUT")]
        private void DebugTrace(string message)
        {
            MTraceBase.Trace("[AGENT]RAS-" + this.ShortUUID + ": " + message);
        }
    }
}
