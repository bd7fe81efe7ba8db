/*
 * Defines PLC PHY rate entries keyed by PLC MAC and a dated list of them, plus a UPnP device
 * reference keyed by UDN and a lock-guarded list of UDN-keyed pairs. Both list types merge the
 * same way. An entry present on both sides keeps the target's instance, with the source's fields
 * merged into it. Target entries without a match are dropped and unmatched source entries are
 * appended, and each of these steps marks the merge as changed. Element merges run through
 * CMIOB_BaseOb.ch with a shared dbCompare value, and the lists treat a non-zero result as a
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Fendavel.MInfraIS2.Info
{
    [Serializable, DataContract]
    public sealed class PlcPhyRateList
    {
        /// <summary>
        /// PlcPhyRates starts null, which ToString reports as "Count:0." and which Merge treats as
        /// a different state from an empty array.
        /// </summary>
        public PlcPhyRateList()
        {
            this.PlcPhyRates = null;
        }
        [DataMember(Order = 1)]
        public PlcPhyRate[] PlcPhyRates { get; set; }

        [DataMember(Order = 2)]
        public DateTime LastRead { get; set; }

        public override string ToString()
        {
            if (this.PlcPhyRates != null)
            {
                return "Count:" + this.PlcPhyRates.Length.ToString() + ".";
            }
            else
            {
                return "Count:0.";
            }
        }

        /// <summary>
        /// Returns whether this list changed. If the source's array is null, this array becomes
        /// null. A non-null source array replaces a null local one by reference. When both are null
        /// nothing happens, and LastRead is merged only when both arrays are non-null.
        /// </summary>
        public bool Merge(PlcPhyRateList source)
        {
            bool changed = false;

            if(source != null)
            {
                if( (source.PlcPhyRates == null) && (this.PlcPhyRates != null) )
                {
                    this.PlcPhyRates = source.PlcPhyRates;
                    changed = true;
                }
                else if ((source.PlcPhyRates != null) && (this.PlcPhyRates == null))
                {
                    this.PlcPhyRates = source.PlcPhyRates;
                    changed = true;
                }
                else if ((source.PlcPhyRates != null) || (this.PlcPhyRates != null))
                {
                    // if there are null values in the array this might become a problem

                    List<PlcPhyRate> buffer = new List<PlcPhyRate>();
                    int dbCompare = 0;

                    // The first pass keeps each local rate that has a PlcMac match in the source,
                    // merged with the first match and kept as the same object, and leaves
                    // unmatched local rates out. Example: local [A tx=1, B] with source [A tx=2,
                    // C] gives buffer [A] after this pass, with A merged from tx=2.
                    foreach (PlcPhyRate sourel in this.PlcPhyRates)
                    {
                        foreach (PlcPhyRate modisel in source.PlcPhyRates)
                        {
                            if (sourel.DBEqual(modisel))
                            {
                                dbCompare = sourel.Merge(modisel);
                                if (dbCompare != 0)
                                    changed = true;

                                buffer.Add(sourel);
                                break;
                            }
                        }
                    }
                    // A shorter buffer means local rates were dropped, as B is in the example, and
                    // that counts as a change even when no field differed.
                    if (buffer.Count != this.PlcPhyRates.Length)
                        changed = true;

                    // The second pass appends source rates that match none of the original local
                    // rates, so C is added by reference and the example ends as [A, C]. Several
                    // unmatched source entries with the same MAC are each added.
                    foreach (PlcPhyRate modisel in source.PlcPhyRates)
                    {
                        bool tobeadded = false;

                        foreach (PlcPhyRate sourel in this.PlcPhyRates)
                        {
                            if (modisel.DBEqual(sourel))
                            {
                                tobeadded = true;
                                break;
                            }
                        }

                        if (tobeadded == false)
                        {
                            buffer.Add(modisel);
                            changed = true;
                        }
                    }

                    this.PlcPhyRates = buffer.ToArray();

                    dbCompare = 0;
                    // dbCompare is reset so only the LastRead comparison is seen here, and only a
                    // positive value counts, unlike the non-zero test used for the rates.
                    this.LastRead = CMIOB_BaseOb.ch(this.LastRead, source.LastRead, ref dbCompare);

                    if(dbCompare > 0)
                        changed = true;
                }
            }
            else
            {
                // A null source clears the array, and reports a change only if there was an array
                // to clear.
                if (this.PlcPhyRates != null)
                {
                    this.PlcPhyRates = null;
                    changed = true;
                }
            }

            return changed;
        }
    }

    [Serializable, DataContract]
    public sealed class PlcPhyRate : IDBHelper<PlcPhyRate>
    {
        public PlcPhyRate() { }

        [DataMember(Order = 1)]
        public string PlcMac {get; set;}

        [DataMember(Order = 2)]
        public int tx { get; set; }

        [DataMember(Order = 3)]
        public int rx { get; set; }

        /// <summary>
        /// Matches rates by PlcMac with an ordinal case-insensitive comparison, so "aa" matches
        /// "AA". Two null MACs match each other and a single null never matches.
        /// </summary>
        public bool DBEqual(PlcPhyRate source)
        {
            if (this.PlcMac == null && source.PlcMac == null)
                return true;

            if (this.PlcMac != null && source.PlcMac == null)
                return false;

            if (this.PlcMac == null && source.PlcMac != null)
                return false;

            return this.PlcMac.Equals(source.PlcMac, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Merges only tx and rx, since PlcMac is the key. Both calls share dbCompare, and
        /// PlcPhyRateList.Merge counts a non-zero result as a change.
        /// </summary>
        public int Merge(PlcPhyRate source)
        {
            int dbCompare = 0;

            this.tx = CMIOB_BaseOb.ch(this.tx, source.tx, ref dbCompare);
            this.rx = CMIOB_BaseOb.ch(this.rx, source.rx, ref dbCompare);

            return dbCompare;
        }

        /// <summary>
        /// Returns true only when both directions are 0, so a single non-zero rate returns false.
        /// </summary>
        public bool IsZero()
        {
            if (tx == 0 && rx == 0)
                return true;

            return false;
        }

        /// <summary>
        /// For example, MAC "M1" with tx 100 and rx 80 prints "P:M1, Tx:100, Rx:80.".
        /// </summary>
        public override string ToString()
        {
            return string.Format("P:{0}, Tx:{1}, Rx:{2}.", this.PlcMac, this.tx.ToString(), this.rx.ToString());
        }
    }

    [Serializable, DataContract]
    public sealed class UPnP_Ref
    {
        /// <summary>
        /// Sets only the UDN key, and every other field keeps its default until it is set or
        /// merged.
        /// </summary>
        public UPnP_Ref(string UPnP_UDN)
        {
            this.UPnP_UDNRef = UPnP_UDN;
        }

        public UPnP_Ref() { }

        [DataMember(Order = 1)]
        public string UPnP_UDNRef { get; set; }

        [DataMember(Order = 2)]
        public UPnPDetectType Device { get; set; }

        [DataMember(Order = 3)]
        public string FriendlyName { get; set; }

        [DataMember(Order = 4)]
        public Visibility VisibilityOnUPnP { get; set; }

        [DataMember(Order = 5)]
        public DateTime LastSeenDateTime { get; set; }

        [DataMember(Order = 6)]
        public string GatewayMacAddressLastSeen_Ref { get; set; }

        [DataMember(Order = 7)]
        public string MacAddressAdapterLastSeen_Ref { get; set; }

        [DataMember(Order = 8)]
        public string IPAdapterLastSeen_Ref { get; set; }

        [DataMember(Order = 9)]
        public string SubnetAdapterLastSeen_Ref { get; set; }

        /// <summary>
        /// Serialized backing store for DeviceEx. It is kept as a plain uint, so the stored number
        /// is preserved even when it names no UPnPDetectTypeEx member.
        /// </summary>
        [DataMember(Order = 10)]
        private uint UPnPDetectTypeExValue { get; set; }

        public UPnPDetectTypeEx DeviceEx
        {
            get
            {
                // A stored number with no matching enum member reads as none instead of as an
                // unnamed enum value.
                if(Enum.IsDefined(typeof(UPnPDetectTypeEx), this.UPnPDetectTypeExValue) == false)
                    return UPnPDetectTypeEx.none;

                return (UPnPDetectTypeEx)this.UPnPDetectTypeExValue;
            }

            // Stores the enum's numeric value, so writing DeviceEx writes the serialized backing
            // number.
            set { this.UPnPDetectTypeExValue = Convert.ToUInt32(value); }
        }
        
        public override string ToString()
        {
                return string.Format("Type:{0}, Name:{1}, UDN:{2}.", this.DeviceEx.ToString(), this.FriendlyName, this.UPnP_UDNRef);
        }

        /// <summary>
        /// Compares UPnP_UDNRef alone, ordinal and case-insensitive. A null source is unequal and
        /// two null UDNs are equal.
        /// </summary>
        public bool DBEqual(UPnP_Ref source)
        {
            if (source == null)
                return false;

            if (this.UPnP_UDNRef == null && source.UPnP_UDNRef == null )
                return true;

            if (this.UPnP_UDNRef != null && source.UPnP_UDNRef == null )
                return false;

            if (this.UPnP_UDNRef == null && source.UPnP_UDNRef != null)
                return false;

            return this.UPnP_UDNRef.Equals(source.UPnP_UDNRef, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies every field except the UDN key through CMIOB_BaseOb.ch, including the private
        /// DeviceEx backing number, which is reachable on a source of the same class. A null source
        /// returns 0 and changes nothing.
        /// </summary>
        public int Merge(UPnP_Ref source)
        {
            int dbCompare = 0;

            if (source == null)
                return 0;

            this.Device = CMIOB_BaseOb.ch(this.Device, source.Device, ref dbCompare);
            this.FriendlyName = CMIOB_BaseOb.ch(this.FriendlyName, source.FriendlyName, ref dbCompare);
            this.LastSeenDateTime = CMIOB_BaseOb.ch(this.LastSeenDateTime, source.LastSeenDateTime, ref dbCompare);
            this.VisibilityOnUPnP = CMIOB_BaseOb.ch(this.VisibilityOnUPnP, source.VisibilityOnUPnP, ref dbCompare);
            this.GatewayMacAddressLastSeen_Ref = CMIOB_BaseOb.ch(this.GatewayMacAddressLastSeen_Ref, source.GatewayMacAddressLastSeen_Ref, ref dbCompare);
            this.MacAddressAdapterLastSeen_Ref = CMIOB_BaseOb.ch(this.MacAddressAdapterLastSeen_Ref, source.MacAddressAdapterLastSeen_Ref, ref dbCompare);
            this.IPAdapterLastSeen_Ref = CMIOB_BaseOb.ch(this.IPAdapterLastSeen_Ref, source.IPAdapterLastSeen_Ref, ref dbCompare);
            this.SubnetAdapterLastSeen_Ref = CMIOB_BaseOb.ch(this.SubnetAdapterLastSeen_Ref, source.SubnetAdapterLastSeen_Ref, ref dbCompare);
            this.UPnPDetectTypeExValue = CMIOB_BaseOb.ch(this.UPnPDetectTypeExValue, source.UPnPDetectTypeExValue, ref dbCompare);

            return dbCompare;
        }
    }

    [Serializable, DataContract]
    public sealed class UPnP_RefList : IComparable
    {
        public UPnP_RefList()
        {
            lock (this.SyncRoot)
            {
                this.upnpdevices = null;
            }
        }

        /// <summary>
        /// Pairs are keyed by UDN string, and merges and lookups match keys with ==, which is
        /// ordinal and case-sensitive. A list assigned from outside may hold duplicate keys.
        /// </summary>
        [DataMember(Order=1)]
        public List<KeyValuePair<string, UPnP_Ref>> upnpdevices { get; set; }
        #region sync

        private Object _SyncRoot;

        /// <summary>
        /// Created lazily, so an instance built by deserialization, which skips the constructor,
        /// still gets a lock object on first use.
        /// </summary>
        public Object SyncRoot { get { if (this._SyncRoot == null) { this._SyncRoot = new Object(); } return this._SyncRoot; } }

        #endregion

        /// <summary>
        /// Prints "Count:-1." for a null list so it can be told apart from an empty one, which
        /// prints "Count:0". UPnP_RefsToStringShort locks the same SyncRoot again, and because
        /// Monitor locks are reentrant on the same thread this does not block.
        /// </summary>
        public override string ToString()
        {
            lock (this.SyncRoot) { 
            if (this.upnpdevices != null)
                return "Count:" + this.upnpdevices.Count + UPnP_RefsToStringShort(this);
            else
                return "Count:-1.";
            }
        }

        /// <summary>
        /// Orders lists by their ToString text using a culture-sensitive string compare. A null
        /// argument or one of another type returns 1, so this instance sorts after it.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            UPnP_RefList dev2 = obj as UPnP_RefList;

            if (dev2 == null)
                return 1;

            return this.ToString().CompareTo(dev2.ToString());
        }

        /// <summary>
        /// Each entry adds text like "\r\n-u1;noneCam (+);" for UDN u1, DeviceEx none, FriendlyName
        /// Cam and Detected visibility, with type and name joined without a separator. A null list
        /// or a null upnpdevices returns an empty string.
        /// </summary>
        public static string UPnP_RefsToStringShort(UPnP_RefList list)
        {
            StringBuilder buffer = new StringBuilder();
            string retVal = String.Empty;

            if (list != null)
            {
                lock (list.SyncRoot)
                {
                    if (list.upnpdevices != null)
                    {
                        foreach (KeyValuePair<string, UPnP_Ref> el in list.upnpdevices)
                        {
                            if (el.Value == null)
                            {
                                buffer.Append("\r\nnull");
                                continue;
                            }

                            buffer.Append("\r\n-");
                            buffer.Append(el.Value.UPnP_UDNRef);
                            buffer.Append(';');

                            buffer.Append(el.Value.DeviceEx.ToString());
                            buffer.Append(el.Value.FriendlyName);

                            // Maps Detected, Error, NotDetected and NotInit to (+), (x?), (-) and
                            // (n), and any other value prints (na).
                            buffer.Append((el.Value.VisibilityOnUPnP == Visibility.Detected) 
                                          ?
                                          " (+)"
                                          :
                                          (el.Value.VisibilityOnUPnP == Visibility.Error)
                                          ?
                                          " (x?)"
                                          :
                                          (el.Value.VisibilityOnUPnP == Visibility.NotDetected)
                                          ?
                                          " (-)"
                                          :
                                          (el.Value.VisibilityOnUPnP == Visibility.NotInit)
                                          ?
                                          " (n)"
                                          :
                                          " (na)");
                            buffer.Append(';');
                        }
                        retVal = buffer.ToString();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Resets the visibility of every non-null value to NotInit and removes pairs with a null
        /// key. Removals are collected first because removing from a List inside its own foreach
        /// throws InvalidOperationException.
        /// </summary>
        public void DBInit()
        {
            lock (SyncRoot)
            {
                if (this.upnpdevices != null)
                {
                    List<KeyValuePair<string, UPnP_Ref>> toberemovedElements = new List<KeyValuePair<string, UPnP_Ref>>();

                    foreach (KeyValuePair<string, UPnP_Ref> el in this.upnpdevices)
                    {
                        if (el.Key == null)
                        {
                            toberemovedElements.Add(el);
                            continue;
                        }

                        if (el.Value == null)
                            continue;
                        
                        el.Value.VisibilityOnUPnP = Visibility.NotInit;
                    }

                    foreach (KeyValuePair<string, UPnP_Ref> el in toberemovedElements)
                    {
                        // Remove deletes the first pair equal to el, and KeyValuePair equality
                        // compares both key and value, so each collected pair removes one matching
                        // entry.
                        this.upnpdevices.Remove(el);
                    }
                }
            }
        }

        /// <summary>
        /// The caller must use the returned list, since target may be replaced. A null target with
        /// a non-null source returns source and adds 1 to ChangesBitMask. Two nulls return null
        /// with no change. A non-null target with a null source returns null and adds 1. Otherwise
        /// target is merged in place, and 1 is added only if something changed.
        /// </summary>
        public static UPnP_RefList MergeUPnP_RefList(UPnP_RefList target, UPnP_RefList source, ref int ChangesBitMask)
        {
            if (target == null)
            {
                if (source != null)
                {
                    target = source;
                    ChangesBitMask++;
                }
            }
            else if (source == null)
            {
                target = source;
                ChangesBitMask++;
            }
            else
            {
                // if we got here both target and source are != null (target is this)

                if (target.MergeUPnP_RefList(source))
                    ChangesBitMask++;
            }

            return target;
        }

        /// <summary>
        /// Called from the static overload only when both lists are non-null. It locks this list
        /// only, not the source.
        /// </summary>
        private bool MergeUPnP_RefList(UPnP_RefList source)
        {
            bool changed = false; // return value

            // add/modify changes

            lock (this.SyncRoot)
            {
                // When just one side's list is null, this list takes the source's list or its null
                // by reference, and that counts as a change.
                if ((source.upnpdevices == null) && (this.upnpdevices != null))
                {
                    this.upnpdevices = source.upnpdevices;
                    changed = true;
                }
                else if ((source.upnpdevices != null) && (this.upnpdevices == null))
                {
                    this.upnpdevices = source.upnpdevices;
                    changed = true;
                }
                else if ((source.upnpdevices == null) && (this.upnpdevices == null))
                {
                    // just leave the upnpdevices member as it is
                }
                else //both are not null
                {
                    List<KeyValuePair<string, UPnP_Ref>> buffer = new List<KeyValuePair<string, UPnP_Ref>>();

                    int dbCompare = 0;

                    // Uses the same two-pass merge as PlcPhyRateList.Merge, but keys are compared
                    // with ==, so "UUID" and "uuid" are separate entries here although
                    // UPnP_Ref.DBEqual treats them as equal. Example: local {a, b} with source {a,
                    // c} keeps local a merged from source a, drops b and appends c, giving {a, c}
                    // with changed true.
                    foreach (KeyValuePair<string, UPnP_Ref> sourel in this.upnpdevices)
                    {
                        foreach (KeyValuePair<string, UPnP_Ref> modisel in source.upnpdevices)
                        {
                            if (sourel.Key == modisel.Key)
                            {
                                dbCompare = sourel.Value.Merge(modisel.Value);
                                if (dbCompare != 0)
                                    changed = true;

                                buffer.Add(sourel);
                                break;
                            }
                        }
                    }
                    if (buffer.Count != this.upnpdevices.Count)
                        changed = true;

                    foreach (KeyValuePair<string, UPnP_Ref> el in source.upnpdevices)
                    {
                        bool tobeadded = false;

                        foreach (KeyValuePair<string, UPnP_Ref> sourel in this.upnpdevices)
                        {
                            if (el.Key == sourel.Key)
                            {
                                tobeadded = true;
                                break;
                            }
                        }

                        if (tobeadded == false)
                        {
                            // The new pair shares the source's UPnP_Ref instance rather than a
                            // copy of it.
                            buffer.Add(new KeyValuePair<string, UPnP_Ref>(el.Key, el.Value));
                            changed = true;
                        }
                    }

                    // Replaces the list object, so a reference to the old upnpdevices held
                    // elsewhere no longer sees later updates.
                    this.upnpdevices = buffer;
                }
            }

            return changed;
        }

        /// <summary>
        /// Returns the value of the first pair whose key equals UDN exactly, or null when the list
        /// is null or no key matches.
        /// </summary>
        public UPnP_Ref Find(string UDN)
        {
            UPnP_Ref retUPnRef = null;

            lock (SyncRoot)
            {
                if (this.upnpdevices != null && this.FindKeyedPair(UDN, out retUPnRef) == false)
                    retUPnRef = null;
            }

            return retUPnRef;
        }

        /// <summary>
        /// Requires upnpdevices to be non-null and expects the caller to hold SyncRoot. List.Find
        /// returns a default pair with a null key when nothing matches, so a null Key means not
        /// found, and a stored pair whose own key is null is also reported as not found.
        /// </summary>
        private bool FindKeyedPair(string UDN, out UPnP_Ref outInstance)
        {
            try
            {
                KeyValuePair<string, UPnP_Ref> buffer = this.upnpdevices.Find(delegate(KeyValuePair<string, UPnP_Ref> source) { if (UDN == source.Key)return true; return false; });

                if (buffer.Key != null)
                {
                    outInstance = buffer.Value;
                    return true;
                }
                else
                {
                    outInstance = null;
                    return false;
                }
            }
            catch (ArgumentNullException)
            {
                outInstance = null;
                return false;
            }
        }

        /// <summary>
        /// Appends entry under its own UDN and creates the list if needed. When a pair with that
        /// UDN already exists, the stored instance is merged from entry and entry itself is not
        /// stored. An entry with a null UDN is never found by FindKeyedPair, so each such call
        /// appends another null-keyed pair, which DBInit later removes.
        /// </summary>
        public void Add(UPnP_Ref entry)
        {
            lock (this.SyncRoot)
            {
                if (this.upnpdevices == null)
                    this.upnpdevices = new List<KeyValuePair<string, UPnP_Ref>>();

                UPnP_Ref tmp = null;

                if (this.FindKeyedPair(entry.UPnP_UDNRef, out tmp))
                {
                    int dbCompare = tmp.Merge(entry);
                    return;
                }

                // a device with the same UDN is not in this list (probably the equivalent of a mac address for upnp)

                KeyValuePair<string, UPnP_Ref> pair = new KeyValuePair<string, UPnP_Ref>(entry.UPnP_UDNRef, entry);

                this.upnpdevices.Add(pair);
            }
        }
    }
}
