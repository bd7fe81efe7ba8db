/*
 * Keeps a node's list of adapter references, each identified by its adapter ID string, and a
 * per-gateway network record, Network_Ref, that tracks visibility changes with timestamps. The
 * list lives in one adapters array that is shared by every operation. Add, Merge and DBInit
 * replace that array with a newly built one rather than editing it in place. Most methods take the
 * SyncRoot lock. ToString and Adapter_RefsToStringShort read the array without it. DBInit is meant
 * to run on a freshly loaded list: it resets detection state and drops entries whose IDs are too
 * short before other calls use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// List of all adpaters which are or were detected. Used in Nodes.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class Adapter_RefList : IComparable
    {
        /// <summary>
        /// ctor
        /// </summary>
        public Adapter_RefList()
        {
            // A null array stands for "no adapters"; every method here checks for null before
            // looping, so an empty list and a null list behave alike except in ToString.
            adapters = null;
        }

        #region dataelements

        /// <summary>
        /// for udpdates always use the adapter name
        /// </summary>
        [DataMember(Order = 1)]
        public Adapter_Ref[] adapters { get; set; }


        /// <summary>
        /// Lock object is not a DataMember, so a deserialized instance starts with null here and
        /// gets a new object on first SyncRoot access.
        /// </summary>
        object _SyncRoot;

        public object SyncRoot
        {
            // Created lazily on first access, so each instance locks on its own private object
            // rather than on itself.
            get { if (_SyncRoot == null) { _SyncRoot = new Object(); } return _SyncRoot; }
        }

        #endregion dataelements



        #region printalargelistofAdpaters


        public override string ToString()
        {
            // Produces "(" + count + entry texts. For two entries this gives "(2" followed by the
            // two "\r\t\t[...]" blocks from Adapter_RefsToStringShort.
            if (adapters == null) return "--no adapters--"; else return ("(" + adapters.Length.ToString() + Adapter_RefsToStringShort(adapters));
        }

        /// <summary>
        /// Ordering comes from culture-sensitive comparison of the ToString texts. A null or
        /// non-Adapter_RefList argument returns 1, so this instance sorts after it.
        /// </summary>
        int IComparable.CompareTo(Object obj)
        {
            Adapter_RefList otherob = obj as Adapter_RefList;
            if (otherob == null) { return 1; }

            //currently just generate a string representation to compare 
            return (this.ToString().CompareTo(otherob.ToString()));
        }

        /// <summary>
        /// to generate a char representation for quick view functions.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public string Adapter_RefsToStringShort(Adapter_Ref[] list)
        {
            // Null list yields string.Empty and null entries yield "-". For example, ID "A",
            // gateway "G", processed and Detected gives "\r\t\t[A/G+ detected]". A visibility
            // outside the four named values prints "??".
            StringBuilder sb = new StringBuilder();
            string resas = string.Empty;
            if (list != null)
            {
                for (int n = 0; n < list.Length; n++)
                {
                    if (list[n] == null) { sb.Append("-"); continue; }
                    sb.Append("\r\t\t[");
                    sb.Append(list[n].DeviceIDAdapterLastSeen_Ref.ToString());
                    sb.Append("/");
                    sb.Append(list[n].GatewayMacAddressLastSeen_Ref.ToString());
                    sb.Append(list[n].WasInitialDetectProcessed == true ? "+ " : "- ");
                    
                    sb.Append(list[n].IPMacVisibilityOnAdapter== Visibility.Detected ? "detected" :
                        list[n].IPMacVisibilityOnAdapter == Visibility.Error ? "error" :
                        list[n].IPMacVisibilityOnAdapter == Visibility.NotDetected ? "not-detected" :
                        list[n].IPMacVisibilityOnAdapter == Visibility.NotInit ? "not-init" :
                        /* default */ "??");
                    sb.Append("]");
                }
                resas = sb.ToString();
            }
            return resas;
        }

        /// <summary>
        /// to generate a char representation for quick view functions.
        /// </summary>
        /// <returns></returns>
        public string Adapter_RefIDsToStringShort()
        {
            // Compact form holding only IDs and the processed flag, e.g. two entries A (processed)
            // and B (not processed) give "A+ B- ". It is built under the lock, unlike
            // Adapter_RefsToStringShort.
            StringBuilder sb = new StringBuilder();
            string resas = string.Empty;

            lock (SyncRoot)
            {
                if (this.adapters != null)
                {
                    for (int n = 0; n < this.adapters.Length; n++)
                    {
                        if (this.adapters[n] == null) { sb.Append("-"); continue; }
                        sb.Append(this.adapters[n].DeviceIDAdapterLastSeen_Ref.ToString());
                        sb.Append(this.adapters[n].WasInitialDetectProcessed == true ? "+ " : "- ");
                    }
                }
                resas = sb.ToString();
            }
            return resas;
        }
 
        #endregion printalargelistofAdpaters

        #region DBRelatedOperations

        /// <summary>
        /// To filter adapters which don't have a proper AdapaterId 
        /// </summary>
        public void DBInit()
        {
            // Every entry loses its processed flag and gets visibility NotInit, so detection must
            // be redone after loading. Entries with IDs shorter than 32 characters are then
            // removed.
            lock (SyncRoot)
            {
                if (this.adapters != null)
                {
                    bool detected = false;
                    int n = 0;
                    for (; n < this.adapters.Length; n++)
                    {
                        this.adapters[n].WasInitialDetectProcessed = false;
                        this.adapters[n].IPMacVisibilityOnAdapter = Visibility.NotInit;

                        // The first pass only records whether any short ID exists, so the array is
                        // rebuilt only when filtering will actually remove something. Otherwise
                        // the same array reference is kept.
                        if (!detected &&
                            this.adapters[n].DeviceIDAdapterLastSeen_Ref.Length < 32)
                        {
                            detected = true;
                        }
                    }

                    if (detected)
                    {
                        List<Adapter_Ref> newlst = new List<Adapter_Ref>();
                        foreach (Adapter_Ref ad in this.adapters)
                        {
                            // Example: IDs of 38 and 5 characters leave only the 38-character
                            // entry; order of the kept entries is preserved.
                            if (ad.DeviceIDAdapterLastSeen_Ref.Length >= 32)
                            {
                                newlst.Add(ad);
                            }
                        }
                        this.adapters = newlst.ToArray();
                    }
                }
            }
        }
        #endregion DBRelatedOperations

        //here also the merge of adapter lists for the containing nodes
        public static Adapter_RefList MergeAdapter_RefList(Adapter_RefList target , Adapter_RefList source, ref int ChangesBitMask)
        {
            // Four cases. If target is null, it adopts the source object itself and the counter
            // rises by one. If source is null, target becomes null and the counter rises by one.
            // If both exist, target is merged in place and the counter rises by one only when
            // Merge reports a change. If both are null, nothing happens. Callers must store the
            // returned value, since the target reference itself may change.
            if (target == null)
            {
                if (source != null) { target = source; ChangesBitMask++; }
            }
            else
            {
                if (source == null)
                {
                    target = source; ChangesBitMask++;
                }
                else
                {
                    if (target.Merge(source) == true)
                    {
                        ChangesBitMask++;
                    }
                }
            }
            return target;
        }

       

        public bool Merge(Adapter_RefList source)
        {
            // Result is true whenever this list's contents changed. The lock covers only this
            // instance, not source.
            bool retas = false;
            lock (SyncRoot)
            {
                if (source != null)
                {
                    // A source without an array clears this list. A null source clears it as well,
                    // further down.
                    if (source.adapters == null)
                    {
                        if (this.adapters != null) { this.adapters = source.adapters; retas = true; }
                    }
                    else
                    {
                        if (this.adapters == null)
                        {
                            // This list now shares the source's array object, so later changes to
                            // the array's entries are seen by both lists.
                            this.adapters = source.adapters; retas = true;
                        }
                        else
                        { //both not null, means more or equal, build new alist should have more or equal information.

                            if ((source.adapters != null) ||
                                (this.adapters != null))
                            {
                                // Intersection step: a target entry is kept, merged with its first
                                // DBEqual match in source, only if such a match exists. Unmatched
                                // target entries are dropped, which the count check below turns
                                // into a reported change.
                                List<Adapter_Ref> newlst = new List<Adapter_Ref>();
                                int retaschg = 0;

                                foreach (Adapter_Ref targetav in this.adapters)
                                {
                                    foreach (Adapter_Ref sourceav in source.adapters)
                                    {
                                        if (targetav.DBEqual(sourceav))
                                        {
                                            // Adapter_Ref.Merge returns a non-zero int when it
                                            // altered the target entry; the loop breaks after the
                                            // first match, so duplicates in source are not merged
                                            // twice.
                                            retaschg = targetav.Merge(sourceav);
                                            if (retaschg != 0) { retas = true; }
                                            newlst.Add(targetav);
                                            break;
                                        }
                                    }
                                }
                                if (newlst.Count != this.adapters.Length) { retas = true; }

                                //and now add from source what is missing in this. Virtual UNION.
                                foreach (Adapter_Ref sourceav in source.adapters)
                                {
                                    bool contains = false;
                                    foreach (Adapter_Ref targetav in this.adapters)
                                    {
                                        if (sourceav.DBEqual(targetav))
                                        {
                                            contains = true;
                                            break;
                                        }
                                    }
                                    if (contains == true) { continue; }

                                    newlst.Add(sourceav);
                                    retas = true;
                                }

                                this.adapters = newlst.ToArray();
                            }
                        }
                    }
                }
                else
                {
                    if (this.adapters != null) { this.adapters = null; retas = true; }
                }
            }
            return retas;

        }



        /// <summary>
        /// Add or update an Adapter Referenc based on its ID
        /// </summary>
        /// <param name="adapterID"></param>
        /// <param name="dateTime"></param>
        /// <param name="visibility"></param>
        /// <param name="gatewayMacAddress"></param>
        public void Add(string adapterID , DateTime dateTime, Visibility visibility, string gatewayMacAddress, bool wasInitialDetectProcessed, 
            string macAddressAdapter, string iPAdapter, string subnetAdapter)
        {
            // The first entry whose ID equals adapterID (ordinal, case-sensitive ==) is replaced
            // by a new Adapter_Ref built from the arguments and moved to the front. Later entries
            // with the same ID are skipped and so removed. Example: [X, A, Y, A] with Add("A")
            // gives [newA, X, Y].
            Adapter_Ref add2this = null;
            lock (SyncRoot)
            {
                List<Adapter_Ref> newlst = new List<Adapter_Ref>();
                bool found = false;

                if (this.adapters != null )
                {
                    foreach (Adapter_Ref ad in this.adapters)
                    {
                        if (ad.DeviceIDAdapterLastSeen_Ref == adapterID)
                        {
                            if (found) { continue; }
                            found = true;

                            add2this = new Adapter_Ref(adapterID, dateTime, visibility, gatewayMacAddress, wasInitialDetectProcessed,
                                macAddressAdapter, iPAdapter, subnetAdapter);
                            newlst.Insert(0, add2this);
                        }
                        else
                        {
                            //when old list contains the no longer defined adapter it still might be left there, to clean this up call DBInit
                            newlst.Add(ad);
                        }
                    }
                }

                // No entry matched, or the list was null: the new entry becomes the first element.
                if (add2this == null)
                {
                    add2this = new Adapter_Ref(adapterID, dateTime, visibility, gatewayMacAddress, wasInitialDetectProcessed,
                                macAddressAdapter, iPAdapter, subnetAdapter);

                    newlst.Insert(0, add2this);
                }
                this.adapters = newlst.ToArray();
            }
        }


        /// <summary>
        /// Returns the first entry with exactly this ID, or null. The loop continues after a hit,
        /// but the retas == null check keeps the first one.
        /// </summary>
        public Adapter_Ref Find(string adapterID)
        {
            lock (SyncRoot)
            {
                Adapter_Ref retas = null;
                if (this.adapters != null)
                {
                    foreach (Adapter_Ref ad in this.adapters)
                    {
                        if ((ad.DeviceIDAdapterLastSeen_Ref == adapterID) && (retas == null)) { retas = ad; }
                    }
                }
                return retas;
            }
        }




        public bool IsDetectedOnAdapter(string adapterID)
        {
            bool retas = false;
            lock (SyncRoot)
            {
                // Find takes the same lock again. Monitor locks are re-entrant for the owning
                // thread, so this nested lock does not block.
                Adapter_Ref find = Find(adapterID);
                if (find != null) { 
                    // An unknown adapter ID yields false, the same as a known adapter that is not
                    // Detected.
                    retas = find.IPMacVisibilityOnAdapter == Visibility.Detected; }
            }
            return retas;
        }
        /// <summary>
        /// Only the first entry with the matching ID gets the new visibility. An unknown ID changes
        /// nothing and adds no entry.
        /// </summary>
        public void UpdateState(string adapterID, Visibility visibility)
        {
            
            bool reasfound = false; 
            lock (SyncRoot)
            {
                if (this.adapters != null) { 
                    foreach (Adapter_Ref ad in this.adapters)
                    {
                        if (ad.DeviceIDAdapterLastSeen_Ref == adapterID)
                        {
                            if (reasfound) { continue; }
                            reasfound = true;
                            ad.IPMacVisibilityOnAdapter = visibility;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// True only when some entry other than excludeadapterID is both processed and Detected. A
        /// null or empty list gives false. Example: [A processed+Detected, B processed+Detected]
        /// with exclude A gives true because of B, and [A only] with exclude A gives false.
        /// </summary>
        public bool IsDetectedStillInList(string excludeadapterID)
        {
            bool retas = true;
            bool detectedinlist = false;
            lock (SyncRoot)
            {
                if (this.adapters != null) { 
                    foreach (Adapter_Ref refob in this.adapters)
                    {
                        if (refob.DeviceIDAdapterLastSeen_Ref != excludeadapterID)
                        {
                            if (detectedinlist == false)
                            {
                                if (refob.WasInitialDetectProcessed) 
                                {
                                    if (refob.IPMacVisibilityOnAdapter == Visibility.Detected)
                                    {
                                        detectedinlist = true; break;
                                    }
                                }
                                else
                                {
                                    detectedinlist = false;
                                }
                            }
                        }
                    }                
                }
            }
            if (detectedinlist == false) { retas = false; }
            return retas;
        }

        /// <summary>
        /// Uses the same filter as IsDetectedStillInList but returns every match in list order, or
        /// an empty array. The returned entries are the list's own objects, so changing them
        /// changes this list.
        /// </summary>
        public Adapter_Ref[] GetDetectedOnAdapter(string excludeadapterID)
        {
            List<Adapter_Ref> retlst = new List<Adapter_Ref>();
            lock (SyncRoot)
            {
                if (this.adapters != null) { 
                    foreach (Adapter_Ref refob in this.adapters)
                    {
                        if (refob.DeviceIDAdapterLastSeen_Ref != excludeadapterID)
                        {
                            if (refob.WasInitialDetectProcessed)
                            {
                                if (refob.IPMacVisibilityOnAdapter == Visibility.Detected)
                                { retlst.Add(refob); }
                            }
                        }
                    }                
                }
            }
            return retlst.ToArray();
        }
    }



    /// <summary>
    /// Visibility record for one network, identified by its gateway MAC. It stores the time of the
    /// latest change to Detected and to NotDetected, plus flags saying which of these differed at
    /// the last merge.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class Network_Ref : IDBHelper<Network_Ref>
    {
        /// <summary>
        /// constructor with values.
        /// </summary>
        /// <param name="gatewayMacAddress"></param>
        /// <param name="visibility"></param>
        /// <param name="dateTime"></param>
        /// <param name="wasInitialDetectProcessed"></param>
        public Network_Ref(string gatewayMacAddress, Visibility visibility, DateTime dateTime, bool wasInitialDetectProcessed)
        {
            GatewayMac = gatewayMacAddress;
            VisibleState = visibility;
            // Only the timestamp matching the starting state is set and the other stays
            // default(DateTime). Changes marks which one was set. Any non-Detected visibility
            // counts as a change to not-detected here.
            if (VisibleState == Visibility.Detected) { LastChangeToDetected = dateTime; LastActiveChangeToNotDetected = default(DateTime); Changes = IPMacChangeFlags.LastChangeToDetected; }
            else { LastChangeToDetected = default(DateTime); LastActiveChangeToNotDetected = dateTime; Changes = IPMacChangeFlags.LastActiveChangeToNotDetected; }
            // LastSeenDateTime is set from the same timestamp whatever the visibility.
            LastSeenDateTime = dateTime;
            this.WasInitialDetectProcessed = wasInitialDetectProcessed;
        }

        /// <summary>
        /// constructor 
        /// </summary>
        public Network_Ref()
        {
            // Other members keep their default values, so both timestamps are default(DateTime)
            // until set.
            GatewayMac = string.Empty;
        }

    #region dataelements
        /// <summary>
        /// string GatewayMac  for updates alwasys use at this level the gateway mac as ubdate identification.
        /// Sadly datacontracts must not be CMIOB but one-liner classes
        /// </summary>
        [DataMember(Order = 1)]
        public string GatewayMac { get; set; }

        [DataMember(Order = 2)]
        public Visibility VisibleState { get; set; }

        /// <summary>
        /// Time the state last moved to Detected; set by the constructor and by
        /// ChangeVisibleState2Detected.
        /// </summary>
        [DataMember(Order = 3)]
        public DateTime LastChangeToDetected { get; set; }

        /// <summary>
        /// Time the state last moved from Detected to NotDetected; set by the constructor and by
        /// ChangeVisibleState2NotDetect.
        /// </summary>
        [DataMember(Order = 4)]
        public DateTime LastActiveChangeToNotDetected { get; set; }

        /// <summary>
        /// Reset to none at the start of each Merge and then rebuilt from that merge's timestamp
        /// comparisons.
        /// </summary>
        [DataMember(Order = 5)]
        public IPMacChangeFlags Changes { get; set; }

        [DataMember(Order = 6)]
        public DateTime LastSeenDateTime { get; set; }

        [DataMember(Order = 7)]
        public bool WasInitialDetectProcessed { get; set; }
        #endregion dataelements

        #region ToString


        /// <summary>
        /// override to string method.
        /// </summary>
        /// <returns>string representation</returns>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append(GatewayMac);
            ret.Append(": ");
            ret.Append(VisibleState.ToString());
            ret.Append(" @ ");
            DateTime dt = LastChangeToDetected;
            if (VisibleState == Visibility.Detected) { dt = LastActiveChangeToNotDetected; }
            // Shows only the time when the timestamp's day of year equals today's, otherwise only
            // the short date; both use current-culture formats.
            if (DateTime.Today.DayOfYear == dt.DayOfYear) { ret.Append(dt.ToShortTimeString()); }
            else { ret.Append(dt.ToShortDateString()); }

            ret.Append(" seen: ");
            if (DateTime.Today.DayOfYear == LastSeenDateTime.DayOfYear) { ret.Append(LastSeenDateTime.ToShortTimeString()); }
            else { ret.Append(LastSeenDateTime.ToShortDateString()); }
            // Trailing "+" or "-" shows WasInitialDetectProcessed.
            ret.Append(WasInitialDetectProcessed == true ? "+" : "-");
            return ret.ToString();
        }

        public string ToFullString()
        {
            // Same fields as ToString, but with a "Network on GW:" prefix, "+" between MAC and
            // state, and a labelled processed flag.
            StringBuilder ret = new StringBuilder("Network on GW:");
            ret.Append(GatewayMac);
            ret.Append("+");
            ret.Append(VisibleState.ToString());
            ret.Append(" @ ");
            DateTime dt = LastChangeToDetected;
            if (VisibleState == Visibility.Detected) { dt = LastActiveChangeToNotDetected; }
            if (DateTime.Today.DayOfYear == dt.DayOfYear) { ret.Append(dt.ToShortTimeString()); }
            else { ret.Append(dt.ToShortDateString()); }
            ret.Append(" seen:");
            if (DateTime.Today.DayOfYear == LastSeenDateTime.DayOfYear) { ret.Append(LastSeenDateTime.ToShortTimeString()); }
            else { ret.Append(LastSeenDateTime.ToShortDateString()); }
            ret.Append(" last-processed: ");
            ret.Append(WasInitialDetectProcessed == true ? "+" : "-");
            return ret.ToString();
        }

        #endregion ToString
        #region MERGE

        /// <summary>
        /// Compare of prefix for DB to ensure correct init
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public bool DBEqual(Network_Ref source)
        {
            // Null source is never equal. Two null MACs are equal, and one null against a non-null
            // MAC is not. Otherwise the comparison is ordinal ignoring case, so "AA-BB" matches
            // "aa-bb".
            if (source == null) { return false; }
            if ((this.GatewayMac == null) && (source.GatewayMac == null)) { return true; }
            if ((this.GatewayMac != null) && (source.GatewayMac == null)) { return false; }
            if ((this.GatewayMac == null) && (source.GatewayMac != null)) { return false; }
            return (this.GatewayMac.Equals(source.GatewayMac, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Compare of dataelemen between this and source.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int Merge(Network_Ref source)
        {
            // A null source leaves this record untouched and returns 0. Otherwise every field
            // passes through CMIOB_BaseOb.ch with retas by reference, and the final retas is
            // returned.
            int retas = 0;
            if (source == null)
            {
                return 0;
            }
            this.VisibleState = CMIOB_BaseOb.ch(this.VisibleState, source.VisibleState, ref retas);

            // Earlier flags are discarded, so Changes describes only this merge.
            this.Changes = IPMacChangeFlags.none;

            // Timestamps are compared before the ch call for the same field. Example: if only
            // LastChangeToDetected differs, Changes ends as LastChangeToDetected alone.
            if (!this.LastChangeToDetected.Equals(source.LastChangeToDetected))
            {
                this.Changes |= IPMacChangeFlags.LastChangeToDetected;

            }
            this.LastChangeToDetected = CMIOB_BaseOb.ch(this.LastChangeToDetected, source.LastChangeToDetected, ref retas);

            if (!this.LastActiveChangeToNotDetected.Equals(source.LastActiveChangeToNotDetected))
            {
                this.Changes |= IPMacChangeFlags.LastActiveChangeToNotDetected;
            }
            this.LastActiveChangeToNotDetected = CMIOB_BaseOb.ch(this.LastActiveChangeToNotDetected, source.LastActiveChangeToNotDetected, ref retas);

            this.LastSeenDateTime = CMIOB_BaseOb.ch(this.LastSeenDateTime, source.LastSeenDateTime, ref retas);
            this.WasInitialDetectProcessed = CMIOB_BaseOb.ch(this.WasInitialDetectProcessed, source.WasInitialDetectProcessed, ref retas);

            return retas;
        }

        /// <summary>
        /// helper for action provider
        /// </summary>
        public void ChangeVisibleState2NotDetect(DateTime timestamp)
        {
            // Only a Detected record moves to NotDetected. Records in NotInit, Error or
            // NotDetected keep their state and timestamp, and LastSeenDateTime and Changes are
            // never touched here.
            if (VisibleState == Visibility.Detected)
            {
                VisibleState = Visibility.NotDetected;
                LastActiveChangeToNotDetected = timestamp;
            }
        }

        public void ChangeVisibleState2Detected(DateTime timestamp)
        {
            // Any non-Detected state becomes Detected with this timestamp. An already Detected
            // record keeps its earlier LastChangeToDetected.
            if (VisibleState != Visibility.Detected)
            {
                VisibleState = Visibility.Detected;
                LastChangeToDetected = timestamp;
            }
        }



        #endregion MERGE
    }
}
