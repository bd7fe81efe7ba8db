/*
 * Holds shared data types for import and export: a locked list of network references keyed by
 * normalized name, an adapter that reuses an HTTP info record's string fields as firmware
 * description fields, and a serializable base object with change-counting merge helpers. Merging
 * runs top-down: the list's static merge handles null lists, then merges each matching entry and
 * adds the new ones. The base object's merges pass one counter by reference through the static
 * ch/CheckChangeRef helpers, and each replaced field adds 1 to it. A nonzero total marks the
 * object dirty and copies the source's timestamp.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;

using Fendavel.MSystemHlp;

namespace Fendavel.MInfraIS2.Info {
    #region types-MImpExp

    [DataContract]
    [Serializable]
    public sealed class Network_RefList
    {
        /// <summary>
        /// recent saved and known networks or loaded from DB ; keys contain unique normalized text names for the networks
        /// </summary>
		[DataMember(Order = 1)]
        public List<KeyValuePair<String, Network_Ref>> networks { get; set; }

        /// <summary>
        /// Reading SyncRoot here creates the lock object, and the list starts out null instead of
        /// empty.
        /// </summary>
        public Network_RefList()
        { lock (SyncRoot) { networks = null; } }

        private object _SyncRoot;
        /// <summary>
        /// Created on first read, so instances built by deserialization, which skips constructors,
        /// still get a lock object.
        /// </summary>
        public object SyncRoot
        { get { if (_SyncRoot == null) _SyncRoot = new object(); return _SyncRoot; } }

        public override String ToString()
        {
            // Network_RefsToStringShort takes the same lock again; Monitor locks are reentrant, so
            // the same thread does not block itself.
            lock (SyncRoot)
            return (null != networks) ?
                    "networks :" + (networks.Count) + Network_RefsToStringShort(networks) :
                    "networks : null";
        }

        public String Network_RefsToStringShort(List<KeyValuePair<String, Network_Ref>> dict)
        {
            // Each keyed entry adds a line like "\r\n (mac/lastSeen/-D)": "/-" once initial
            // detection was processed, " /new" otherwise, then "D" for Detected or "?" for any
            // other visibility. An empty key adds only "!!KEY", with no line break.
            StringBuilder sb = new StringBuilder();
			String str = string.Empty;
            lock (SyncRoot) 
            if (null != dict) {
                foreach (KeyValuePair<String, Network_Ref> p in dict) {
                    if (String.IsNullOrEmpty(p.Key)) {
                        sb.Append("!!KEY");
                        continue;
                    }
                    Network_Ref ref1 = p.Value;

                    sb.Append("\r\n (").Append(ref1.GatewayMac.ToString());

                    sb.Append("/").Append(ref1.LastSeenDateTime.ToString()).Append((ref1.WasInitialDetectProcessed) ? "/-" : " /new");

                    sb.Append((ref1.VisibleState == Visibility.Detected) ? "D" : "?");

                    sb.Append(")");

                }
                str = sb.ToString();
            } // lock
            // Stays empty when dict is null.
            return str;
        }

        /// <summary>
        /// Same idea as Network_RefsToStringShort but only gateway MAC plus processed flag, with
        /// entries run together and no separator between them.
        /// </summary>
        public String Network_RefIDsToStringShort()
        {
            StringBuilder sb = new StringBuilder();
			String str = string.Empty;
            lock (SyncRoot) // lock (SyncRoot)  and release
            if (null != networks) {

                foreach (KeyValuePair<String, Network_Ref> p in networks) {
                    if (String.IsNullOrEmpty(p.Key)) {
                        sb.Append("\r\n !! no key !!");
                    } else {
                        Network_Ref ref1 = p.Value;
                        sb.Append(ref1.GatewayMac.ToString());
                        sb.Append((ref1.WasInitialDetectProcessed) ? "/-" : " /new");
                    }
                }
                str = sb.ToString();
            }
            return str;

        }

        /// <summary>
        /// Prepares the list after a database load: clears WasInitialDetectProcessed on every entry
        /// with a value, and drops entries whose key is null.
        /// </summary>
        public void DBInit()
        {
            lock (SyncRoot) { // lock (SyncRoot)  and release
                if (null != networks) {
                    List<KeyValuePair<String, Network_Ref>> neu = new List<KeyValuePair<string, Network_Ref>>();
                    foreach (KeyValuePair<String, Network_Ref> p in networks) {
                        // Null-keyed pairs are only collected here and removed after the loop,
                        // because removing from a List inside its own foreach would throw.
                        if (p.Key == null) {// special (NetworkCenter.NoGWserver_NetworkID)
                            neu.Add(p);
                            continue;
                        }
                        if (null != p.Value)
                            p.Value.WasInitialDetectProcessed = false;

                    }
                    // List.Remove uses KeyValuePair equality, so it removes the first pair that
                    // matches both key and value reference.
                    foreach (KeyValuePair<String, Network_Ref> p in neu)
                        networks.Remove(p);

                }
            }
        }

        /// <summary>
        /// Returns the list the caller must keep, which may be the source instance itself.
        /// ChangesBitMask goes up by 1 when the result differs, so it works as a running change
        /// count.
        /// </summary>
        public static Network_RefList MergeNetwork_RefList(Network_RefList target, Network_RefList source, ref int ChangesBitMask)
        {
            if (target == null)
            {
                if (source != null)
                {
                    target = source;
                    ChangesBitMask += 1;
                }
            }
            else if (source == null)
            {
                target = source;
                ChangesBitMask += 1;
            }
            else if (target.Merge(source))
                    ChangesBitMask += 1;

            return target;
        }

        /// <summary>
        /// Makes this list follow source: entries missing from source are dropped, shared keys are
        /// merged in place, and keys only in source are appended. Returns true if anything changed.
        /// A null source clears the list.
        /// </summary>
        public bool Merge(Network_RefList source)
        {
            bool result = false;
            lock (SyncRoot) // lock (SyncRoot)  and release
            if (source != null) {

                // A source with a null list makes this list null too.
                if (source.networks == null && networks != null) {
                    networks = source.networks;
                    result = true;
                } else if (source.networks != null) {
                    if (networks == null) {
                        // Takes over source's list instance instead of copying it.
                        networks = source.networks;
                        result = true;
                    } else {

                            List<KeyValuePair<String, Network_Ref>> merged = new List<KeyValuePair<string, Network_Ref>>();
                            int changes = 0;
                            // The result is built in this list's order. Example: this {A,B} and
                            // source {B,C} give merged {B,C}: A is dropped, B is merged, and C is
                            // appended.
                            foreach (KeyValuePair<String, Network_Ref> p in networks)
                            {
                                foreach (KeyValuePair<String, Network_Ref> p_do in source.networks) // source must also contain it then
                                    if (p.Key.Equals(p_do.Key)) {
                                        // Network_Ref.Merge returns a change count. Any nonzero
                                        // count marks the list as changed, but the entry kept is
                                        // still this list's own instance.
                                        changes = p.Value.Merge(p_do.Value);
                                        if (changes != 0) result = true;
                                        merged.Add(new KeyValuePair<String, Network_Ref>(p.Key, p.Value));
                                        break;
                                    }
                            }
                            // A smaller count means at least one local entry was not found in
                            // source and was dropped.
                            if (merged.Count != networks.Count) result = true;

                            foreach (KeyValuePair<String, Network_Ref> p in source.networks)
                            {

                                bool found = false;

                                foreach (KeyValuePair<String, Network_Ref> p_do in networks)
                                    if (p.Key.Equals(p_do.Key)) {
                                        found = true;
                                        break;
                                    }

                                if (found) continue;

                                // Entries that are new to this list get their change flags rebuilt
                                // from scratch: a flag is set for each transition date that is not
                                // DateTime.MinValue.
                                p.Value.Changes = IPMacChangeFlags.none;
                                if (DateTime.MinValue != p.Value.LastChangeToDetected) p.Value.Changes |= IPMacChangeFlags.LastChangeToDetected;
                                if (DateTime.MinValue != p.Value.LastActiveChangeToNotDetected) p.Value.Changes |= IPMacChangeFlags.LastActiveChangeToNotDetected;

                                merged.Add(new KeyValuePair<String, Network_Ref>(p.Key, p.Value));
                                result = true;
                            }
                            // Swaps in the new list only after both passes have run, so the second
                            // pass still checks keys against the old list.
                            networks = merged;
                    }
                }
            } else {
                if (networks != null) {
                    networks = null;
                    result = true;
                }
            }


            return result;
        }
        // checked: SyncRoot lock'd outside
        private bool Exists(String key)
        { return networks.Exists((p => p.Key == key)); }
        // checked: SyncRoot lock'd outside 
        private bool Exists(String key, out Network_Ref value)
        {
            try {
                // Find returns a default pair with a null Key when nothing matches, so a null Key
                // means "not found". This also means a stored null key can never be reported as
                // found.
                KeyValuePair<String, Network_Ref> p = networks.Find(p_do => p_do.Key == key);
                if (p.Key != null) {
                    value = p.Value;
                    return true;
                } else {
                    value = null;
                    return false;
                }
            } catch (ArgumentNullException) {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// USED for init from DB
        /// </summary>
        /// <param name="networkID"></param>
        /// <param name="vis"></param>
        /// <param name="detectedDTime"></param>
        /// <param name="initDToProcessed"></param>
        internal void add(String networkID, Visibility vis, DateTime detectedDTime, bool initDToProcessed)
        {
            // Null or empty IDs are ignored before the lock is taken.
            if (String.IsNullOrEmpty(networkID)) { return; }
            lock (SyncRoot) // lock (SyncRoot)  and release
            {
                // The list is created on first add.
                if (networks == null) networks = new List<KeyValuePair<string, Network_Ref>>();
                if (networks != null) {
                    Network_Ref value;
                    if (Exists(networkID, out value))
                    {
                        // For an existing entry, only visibility transitions stamp a date. Not
                        // detected → Detected sets LastChangeToDetected, and Detected → any other
                        // state becomes NotDetected with LastActiveChangeToNotDetected. A repeat
                        // of the same state changes neither.
                        Visibility oldVis = value.VisibleState;
                        if (vis == Visibility.Detected)
                        {
                            if (oldVis != Visibility.Detected)
                            {
                                value.VisibleState = Visibility.Detected;
                                value.LastChangeToDetected = detectedDTime;
                            }
                        } else if (oldVis == Visibility.Detected)
                        { value.VisibleState = Visibility.NotDetected; value.LastActiveChangeToNotDetected = detectedDTime; }

                        // The processed flag and last-seen time are overwritten on every call,
                        // transition or not.
                        value.WasInitialDetectProcessed = initDToProcessed;
                        value.LastSeenDateTime = detectedDTime;
                        return;
                    }
                    // The first call for an ID creates the entry directly from the given state and
                    // time.
                    Network_Ref r = new Network_Ref(networkID, vis, detectedDTime, initDToProcessed);
                    networks.Add(new KeyValuePair<string, Network_Ref>(networkID, r));
                }
            }
        }

		/// <summary>
        /// [lock SyncRoot] 
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        internal Network_Ref find(String mac)
        {

            // Looks up an entry by key, which callers pass as a MAC string. Returns null for an
            // empty key, a null list or no match.
            if (String.IsNullOrEmpty(mac))
                return null;

            Network_Ref RR = null;
            lock (SyncRoot) // lock (SyncRoot)  and release
            if (null != networks && !String.IsNullOrEmpty(mac) && !Exists(mac, out RR)) 
              RR = null;
            

            return RR;
        }

        /// <summary>
        /// Supports foreach over the instance. A null list is replaced by an empty one first, so
        /// enumerating never sees null.
        /// </summary>
        public List<KeyValuePair<String, Network_Ref>>.Enumerator GetEnumerator()
        {
            
            lock (SyncRoot) { // lock (SyncRoot)  and release
                if (null == networks)
                    networks = new List<KeyValuePair<string, Network_Ref>>();

                // Only creating the enumerator happens under the lock. The loop that uses it runs
                // after the lock is released.
                return networks.GetEnumerator();

            }
        }
    }

    /// <summary>
    /// Wraps an HttpInfo and keeps no state of its own: every property reads or writes a field of
    /// the wrapped record, often one with an unrelated name.
    /// </summary>
    [Serializable]
    public sealed class HttpInfoSpecial : Fendavel.MSystemHlp.SELROLIA.Firmware.IFirmwareDescriptor
    {
        private HttpInfo _info;
        public HttpInfoSpecial(HttpInfo info)
        { this._info = info; }

        public HTTPSpecialDetectType SpecialType
        {
            // SpecialType is stored as the enum's name text. Null text and any text that is not a
            // member name (Enum.Parse throws ArgumentException) both read as none.
            get
            { try { return (HTTPSpecialDetectType)System.Enum.Parse(typeof(HTTPSpecialDetectType), _info.SpecialType);  }
              catch (ArgumentNullException) { return HTTPSpecialDetectType.none;  }
              catch (ArgumentException) { return HTTPSpecialDetectType.none; } // ArgumentOutOfRangeException
            }

            // Setting a special type also resets the record's Device to none.
            set { _info.Device = HTTPDeviceType.none; _info.SpecialType = value.ToString(); }
        }
        /// <summary>
        /// reqResult and SpecialType are redundant here !!!
        /// </summary>
        public HttpReqResult ReqResult
        { 
            get { return _info.ReqResult;  }
            set { _info.ReqResult = value; }
        }
        public String Title
        { get { return _info.StartPageTitle; } set { _info.StartPageTitle = value; } }

        public String SerialNumber
        { 
            // The serial number is kept in the start-page content field.
            get { return _info.StartPageContent; } 
            set { _info.StartPageContent = value; } // may-be control for prefixes in cltry
        }
        public String FirmwareVersion
        { 
            // The firmware version is kept in the content-type field.
            get { return _info.StartPageContentType; }
            set { _info.StartPageContentType = value; } //possibly control for Firmware Version when updates happen in seldom future
        }

        public String ModelName // which should be always have a value(should be a phys device)
        { get { return _info.HttpPort; } set { _info.HttpPort = value; } }

        public override String ToString()
        { return SpecialType.ToString() + " " + ((String.IsNullOrEmpty(Title)) ? ReqResult.ToString() : (" /" + Title + "/")); }

        #region IFirmwareDescriptor
        /// <summary>
        /// The explicit interface members hide the public ones of the same name. Callers using
        /// IFirmwareDescriptor get these derived values, and callers using the class get the stored
        /// fields.
        /// </summary>
        String Fendavel.MSystemHlp.SELROLIA.Firmware.IFirmwareDescriptor.ProductClass
        { get {
            // Any special type except Speedport_W_100_Repeater reports "Devolo", including none.
            return (SpecialType == HTTPSpecialDetectType.Speedport_W_100_Repeater) ? "Speedport" : "Devolo";
        } }
        String Fendavel.MSystemHlp.SELROLIA.Firmware.IFirmwareDescriptor.ModelName
        { get {
            return (SpecialType == HTTPSpecialDetectType.Speedport_W_100_Repeater) ? "Speedport" : "Untested";
        } }
        String Fendavel.MSystemHlp.SELROLIA.Firmware.IFirmwareDescriptor.FirmwareVersion
        { get {
            // A null stored version reports "Speedport". An empty string is passed through
            // unchanged.
            return (null == FirmwareVersion) ?  "Speedport" : FirmwareVersion;
        } }
        
        #endregion

    }

	[Serializable]
	[DataContract]
	public class CMIOB_BaseOb
	{
        #region Constructors
        /// <summary>
        /// No fields are initialized here beyond the declared default of _LastModifiedDateTime.
        /// </summary>
        public CMIOB_BaseOb()
        { }

        #endregion

		#region TransportObject: ---Serializee-Members
		#endregion
		#region Serializee-Members: Normal

		[DataMember(Order = 1)]
		public Guid ID { get; set; }

		[DataMember(Order = 2)]
		public CMIOBObjectType Typ { get; set; }

		[DataMember(Order = 3)]
		public String Description { get; set; }

		[DataMember(Order = 5)]
		public DateTime FirstSeenDateTime { get; set; }

        [DataMember(Order = 6)]
        public UserInfo UserInfo { get; set; }

        [DataMember(Order = 7)]
        public long DBVersion { get; set; } // diff version counter

        [DataMember(Order = 8)]
        public long ContOfSignals { get; set; }

		#endregion
		#region Serializee-Members: Shadow

		[DataMember(Order = 9)]
		public DateTime timeStamp_bis;
		[DataMember(Order = 10)]
		public Boolean isDirty;
		[DataMember(Order = 11)]
		public Boolean isDatabaseEntry;
		/// <summary>
		/// Kept private so that writes from outside go through isSignaled, which stamps transition
		/// times.
		/// </summary>
		[DataMember(Order = 12)]
		private Boolean _isSignaled;
        [DataMember(Order = 13)]
        public Boolean DeletionPending { get; set; } // temporary tag for the OB

        [DataMember(Order = 14)]
        public DateTime LastSignaledDateTime { get; set; }
        [DataMember(Order = 15)]
        public DateTime LastNotSignaledDateTime { get; set; }

        [DataMember(Order = 16)]
        public DateTime CurrentFirstSeenDateTime { get; set; }
		#endregion
		#region TransportObject: ---Non-Serializees

        /// <summary>
        /// Serialized as member 4, between Description and FirstSeenDateTime, despite its region
        /// label.
        /// </summary>
        [DataMember(Order = 4)]
        private DateTime _LastModifiedDateTime = DateTime.MinValue;

		#endregion
		#region Non-Serializee-Members: Normal
		#endregion
		#region Non-Serializee-Members: Shadow
		#endregion

		#region Properties

		#region Serializee-Properties

		public DateTime LastModifiedDateTime {
			get { return _LastModifiedDateTime; }
			// Every assignment clears DeletionPending, even one that writes the same date. Because
			// of this, both merge methods always clear it.
			set { if (DeletionPending) DeletionPending = false; // restores the OB in database 
				_LastModifiedDateTime = value; }
		}
        public Boolean isSignaled {
            get { return _isSignaled; }
            set {
                // Only a real transition stamps a time, using local DateTime.Now: true → false
                // sets LastNotSignaledDateTime, and false → true sets LastSignaledDateTime.
                if (_isSignaled == value) return; // no changes
                if (_isSignaled) // and new is false
                    LastNotSignaledDateTime = DateTime.Now;
                else // new is true
                    LastSignaledDateTime = DateTime.Now;

                _isSignaled = value;
            }
        }

		#endregion
		#region Serializee-Shadow-Properties
		#endregion
		#region Non-Serializee-Properties
		#endregion
		#region Non-Serializee-Shadow-Properties
		#endregion

		#endregion properties


		public override String ToString()
		{
			// Example: Typ X with Description "d" gives "X, d". Without a description it gives "X
			// no decription".
			return (!String.IsNullOrEmpty(Description)) ? Typ.ToString() + ", " + (Description.ToString()) : Typ.ToString() + " no decription";
		}

        /// <summary>
        /// Subclasses can override this for longer output. The base version returns ToString.
        /// </summary>
        public virtual String ToExtString()
        {
            return ToString();
        }

		#region Normal-Methods
		#endregion

		#region Shadow-Private-Methods

		/// <summary>
		/// Copies each tracked field from source and adds 1 to ChangesBitMask per replaced value.
		/// </summary>
		protected void Merge(CMIOB_BaseOb source, ref int ChangesBitMask)
		{
            LastModifiedDateTime = Fendavel.MInfraIS2.Info.CMIOB_BaseOb.ch<DateTime>(LastModifiedDateTime, source.LastModifiedDateTime, ref ChangesBitMask);
            FirstSeenDateTime = Fendavel.MInfraIS2.Info.CMIOB_BaseOb.ch<DateTime>(FirstSeenDateTime, source.FirstSeenDateTime, ref ChangesBitMask);

            // A missing UserInfo on either side is replaced by source's value, counted once. When
            // both are present, UserInfo.Merge combines them and updates the same counter.
            if (UserInfo == null) { if (UserInfo != source.UserInfo) { UserInfo = source.UserInfo; ChangesBitMask += 1; } } 
            else if (source.UserInfo == null) { UserInfo = source.UserInfo; ChangesBitMask += 1; } 
            else { UserInfo.Merge(source.UserInfo, ref ChangesBitMask); }

            DBVersion = ch<long>(DBVersion, source.DBVersion, ref ChangesBitMask);
            ContOfSignals = ch<long>(ContOfSignals, source.ContOfSignals, ref ChangesBitMask);

            // Goes through the isSignaled setter, so a changed value also stamps the transition
            // time.
            isSignaled = ch<bool>(isSignaled, source.isSignaled, ref ChangesBitMask);
            CurrentFirstSeenDateTime = ch<DateTime>(CurrentFirstSeenDateTime, source.CurrentFirstSeenDateTime, ref ChangesBitMask);

            // Tests the total counter, so a nonzero value passed in by the caller marks this
            // object dirty even when no field here changed.
            if (ChangesBitMask != 0)  { this.isDirty = true; this.timeStamp_bis = source.timeStamp_bis; }

		}

        /// <summary>
        /// Same as Merge, except a changed LastModifiedDateTime is counted in a local throwaway
        /// counter. That date alone therefore never marks the object dirty.
        /// </summary>
        protected void MergeWithoutLastModifiedTrigger(CMIOB_BaseOb source, ref int ChangesBitMask)
        {
            int nonTriggerMask = 0;
            
            LastModifiedDateTime = Fendavel.MInfraIS2.Info.CMIOB_BaseOb.ch<DateTime>(LastModifiedDateTime, source.LastModifiedDateTime, ref nonTriggerMask);
            FirstSeenDateTime = Fendavel.MInfraIS2.Info.CMIOB_BaseOb.ch<DateTime>(FirstSeenDateTime, source.FirstSeenDateTime, ref ChangesBitMask);

            if (UserInfo == null) { if (UserInfo != source.UserInfo) { UserInfo = source.UserInfo; ChangesBitMask += 1; } } 
            else if (source.UserInfo == null) { UserInfo = source.UserInfo;  ChangesBitMask += 1; } 
            else { UserInfo = Fendavel.MInfraIS2.Info.CMIOB_BaseOb.CheckChangeRef<UserInfo>(UserInfo, source.UserInfo, ref ChangesBitMask); }

            DBVersion = ch<long>(DBVersion, source.DBVersion, ref ChangesBitMask);

            ContOfSignals = ch<long>(ContOfSignals, source.ContOfSignals, ref ChangesBitMask);
            isSignaled = ch<bool>(isSignaled, source.isSignaled, ref ChangesBitMask);
            CurrentFirstSeenDateTime = ch<DateTime>(CurrentFirstSeenDateTime, source.CurrentFirstSeenDateTime, ref ChangesBitMask);

            if (ChangesBitMask != 0) { isDirty = true; timeStamp_bis = source.timeStamp_bis; }

        }

        /// <summary>
        /// for all OBs during database iitialization
        /// </summary>
        public virtual void DBInit()
        {
            // Resets the runtime signal state loaded from the database and marks the object as a
            // database entry.
            DeletionPending = false;
            ContOfSignals = 0;
            isDatabaseEntry = true;
            // Written to the field directly to bypass the setter, so no transition time is stamped
            // before the times are cleared below.
            _isSignaled = false;
            LastSignaledDateTime = DateTime.MinValue;
            LastNotSignaledDateTime = DateTime.MinValue;
            CurrentFirstSeenDateTime = DateTime.MinValue;
        }

        /// <summary>
        /// Returns the value to keep and counts a change when the text differs. Example: p "a", n
        /// "b" gives "b" and +1. p "a", n null gives null and +1. Both null gives no change.
        /// </summary>
        internal static String ch(String p, String n, ref int ChangesBitMask)
        {
            if (p == null) { if (n != null) { p = n; ChangesBitMask += 1; } } 
            else if (n == null || !n.Equals(p)) { p = n; ChangesBitMask += 1; }

            return p;
        }

        internal static T0 ch<T0>(T0 p, T0 n, ref int ChangesBitMask, StringComparison StringComparison_OrdinalType) where T0 : struct
        {
            // Compares the ToString text of both values using the given comparison, so values that
            // format the same way count as equal.
            if (!n.ToString().Equals(p.ToString(), StringComparison_OrdinalType)) { p = n; ChangesBitMask += 1; }
            return p;
        }

        /// <summary>
        /// p = old , n = new
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="p"></param>
        /// <param name="n"></param>
        /// <param name="ChangesBitMask"></param>
        internal static T0 ch<T0>(T0 p, T0 n, ref int ChangesBitMask) where T0 : struct
        {
            // Compares ToString text with ordinal string equality. Two DateTimes that differ only
            // below the precision of their default format count as unchanged, and p is kept.
            if (n.ToString() != p.ToString()) { p = n; ChangesBitMask += 1; }
            return p;
        }

        internal static T0 CheckChangeRef<T0>(T0 p, T0 n, ref int ChangesBitMask) where T0 : class
        {
            // Uses reference inequality, because no other equality is available under the class
            // constraint.
            if (n != p) { p = n; ChangesBitMask += 1; }
            return p;
        }

        /// <summary>
        /// Arrays of different length are replaced outright. Arrays of equal length are compared
        /// element by element, and the first difference replaces the whole array. Pairs where
        /// either element is null are not compared.
        /// </summary>
        internal static String[] ch(String[] p, String[] n, ref int ChangesBitMask)
        {
            if (p == null) { if (n != null) { p = n; ChangesBitMask += 1; } } 
            else if (n == null || n.Length != p.Length) { p = n; ChangesBitMask += 1; } 
            else {
                System.Collections.IEnumerator pe = p.GetEnumerator(), ne = n.GetEnumerator();
                if (pe == null) return p; if (ne == null) return p;
                Boolean notDiff = true;
                // The lengths are already equal here, so both enumerators run out together.
                while (ne.MoveNext() && pe.MoveNext()) {
                    String ne_c = (String)ne.Current; String pe_c = (String)pe.Current;
                    if (ne_c != null && pe_c != null && !ne_c.Equals(pe_c)) { notDiff = false; break; }
                }
                // When nothing differs, the old array instance is kept and returned.
                if (!notDiff) { p = n; ChangesBitMask += 1; }
            }
            return p;
        }

        /// <summary>
        /// Same as the string array version, but it compares Int32 values directly, since they can
        /// never be null.
        /// </summary>
        internal static Int32[] ch(Int32[] p, Int32[] n, ref int ChangesBitMask)
        {
            if (p == null) { if (n != null) { p = n; ChangesBitMask += 1; } } 
            else if (n == null || n.Length != p.Length) { p = n; ChangesBitMask += 1; }
            else {
                System.Collections.IEnumerator pe = p.GetEnumerator(), ne = n.GetEnumerator();
                if (pe == null) return p; if (ne == null) return p;
                bool notDiff = true;
                while (ne.MoveNext() && pe.MoveNext()) {
                    Int32 ne_c = (Int32)ne.Current; Int32 pe_c = (Int32)pe.Current;
                    if (!ne_c.Equals(pe_c)) { notDiff = false; break; }
                }
                if (!notDiff) { p = n; ChangesBitMask += 1; }
            }
            return p;
        }

		/// <summary>
		/// Elements are compared with CompareTo, so two objects count as equal when CompareTo
		/// returns 0, even if they are different instances.
		/// </summary>
		internal static T0[] ch<T0>(T0[] p, T0[] n, ref int ChangesBitMask) where T0 : class, System.IComparable
		{
			if (p == null) { if (n != null) { p = n; ChangesBitMask += 1; } } 
			else if (n == null || n.Length != p.Length) { p = n; ChangesBitMask += 1; } 
			else {
				System.Collections.IEnumerator pe = p.GetEnumerator(), ne = n.GetEnumerator();
				if (pe == null) return p; if (ne == null) return p;
				bool notDiff = true;
                while (ne.MoveNext() && pe.MoveNext()) {
                    T0 ne_c = (T0)ne.Current; T0 pe_c = (T0)pe.Current;
                    if (ne_c != null && pe_c != null && ne_c.CompareTo(pe_c) != 0) { notDiff = false; break; }
                }
                if (!notDiff) { p = n; ChangesBitMask += 1; }
			}
			return p;
		}

        /// <summary>
        /// Same as the generic class version, without the class constraint, so arrays of value
        /// types such as enums also work.
        /// </summary>
        internal static T0[] CheckChangeRef<T0>(T0[] p, T0[] n, ref int ChangesBitMask) where T0 : System.IComparable
        {
            if (p == null) { if (n != null) { p = n; ChangesBitMask += 1; } } 
            else if (n == null || n.Length != p.Length) { p = n; ChangesBitMask += 1; } 
            else {
                System.Collections.IEnumerator pe = p.GetEnumerator(), ne = n.GetEnumerator();
                if (pe == null) return p; 
                if (ne == null) return p;
                bool notDiff = true;
                while (ne.MoveNext() && pe.MoveNext()) {
                    T0 ne_c = (T0)ne.Current; T0 pe_c = (T0)pe.Current;
                    if (ne_c != null && pe_c != null && ne_c.CompareTo(pe_c) != 0) { notDiff = false; break; }
                }
                if (!notDiff) { p = n; ChangesBitMask += 1; }
            }
            return p;
        }

		/// <summary>
		/// Conditional: calls are compiled only where ADMIN_DATES is defined. When defined, it
		/// writes "Typ ID@action".
		/// </summary>
		[System.Diagnostics.Conditional("ADMIN_DATES")]
		private void TraceAction(String ActionStr)
		{ Fendavel.MSystemHlp.OutputHelper.WriteLine(Typ.ToString() + " " + ID + "@" + ActionStr); }

		#endregion

	}

	#endregion
}
