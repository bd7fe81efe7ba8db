/*
 * Holds one mobile broadband device's state (SIM and subscriber data, connection and signal
 * values, hardware strings, home and visible providers) and folds a newer snapshot of the same
 * device into it. Two instances count as the same device when their InterfaceID strings compare
 * equal in DBEqual. The ID that init sets is new on every construction and plays no part in that
 * test. Merge walks every declared property except InterfaceID, passing the plain ones through ch
 * and the two provider properties through MergeProvider and MergeProviderList, all sharing one
 * counter. It then hands the base-class fields on and returns the total.
 */
namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using Fendavel.MSystemHlp.Mbn;

    [Serializable]
    [DataContractAttribute()]
    public sealed class CMIOB_MBDevice : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_MBDevice>
    {
        /// <summary>
        /// Stores the key that DBEqual matches on. init runs first, so ID, Typ, Description and
        /// Visibility are already set when this assignment happens.
        /// </summary>
        public CMIOB_MBDevice(String ID)
        {
            init();

            this.InterfaceID = ID;
        }

        public CMIOB_MBDevice()
        {
            init();
        }



        // in XML: InterfaceID
        [DataMember(Order = 1)]
        public String InterfaceID { get; set; }

        // Gets the InterfaceID as System.Guid
        public System.Guid InterfaceGUID
        {
            get
            {
                // Parses InterfaceID on every read. System.Guid's string constructor throws for a
                // null or badly formed string, so this works only while InterfaceID holds GUID
                // text.
                return new System.Guid(InterfaceID);
            }
        }

        // in XML: DeviceID
        [DataMember(Order = 2)]
        public String DeviceID { get; set; }

        // in XML: FriendlyName
        [DataMember(Order = 3)]
        public String FriendlyName { get; set; }

        // in XML: DeviceReadyState
        [DataMember(Order = 4)]
        public EnumWrapper<MbnReadyState> DeviceReadyState { get; set; }

        // in XML: Pin
        [DataMember(Order = 5)]
        public PinData[] Pin { get; set; }

        // in XML: SimIccID
        [DataMember(Order = 6)]
        public String SimIccID { get; set; }

        // in XML: SubscriberID
        [DataMember(Order = 7)]
        public String SubscriberID { get; set; }

        // in XML: TelephoneNumbers
        [DataMember(Order = 8)]
        public String[] TelephoneNumbers { get; set; }

        // in XML: ConnectionState
        [DataMember(Order = 9)]
        public EnumWrapper<MbnConnectionState> ConnectionState { get; set; }

        // in XML: SignalError
        [DataMember(Order = 10)]
        public uint SignalError { get; set; }

        // in XML: SignalStrength
        [DataMember(Order = 11)]
        public Int32 SignalStrength { get; set; }

        // in XML: Manufacturer
        [DataMember(Order = 12)]
        public String Manufacturer { get; set; }

        // in XML: Model
        [DataMember(Order = 13)]
        public String Model { get; set; }

        // in XML: Firmware
        [DataMember(Order = 14)]
        public String Firmware { get; set; }

        // in XML: HomeProvider
        [DataMember(Order = 15)]
        public MBProvider HomeProvider { get; set; }

        // in XML: VisibleProviders
        [DataMember(Order = 16)]
        public MBProviderList VisibleProviders { get; set; }

        /// <summary>
        /// Runs only from the two constructors. DataContractSerializer does not call constructors
        /// when it rebuilds an object, so none of these defaults apply to a deserialized device.
        /// </summary>
        void init()
        {
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.MBDevice;
            this.Description = "Mobile Broadband Device";
            this.Visibility = Visibility.NotInit;
            this.isSignaled = false;
        }


        public override string ToString()
        {
            // Falls back to InterfaceID when no friendly name is known, so the result is null only
            // when both values are null.
            if (this.FriendlyName != null)
            {
                return this.FriendlyName;
            }
            return this.InterfaceID;
        }


        // Address: InterfaceID, Name: FriendlyName
        public override string ToExtString()
        {
            // Needs a non-null InterfaceID, because ToString is called on it. A null FriendlyName
            // just leaves the part after the bracket empty.
            return String.Format("[{0}] {1}", this.InterfaceID.ToString(), this.FriendlyName);
        }

        public bool DBEqual(CMIOB_MBDevice source)
        {
            bool rv = false;

            // String.CompareTo is culture-aware, so equality follows the current culture's
            // comparison rules. this.InterfaceID and source must be non-null; a null
            // source.InterfaceID simply gives a nonzero result and no match.
            if (this.InterfaceID.CompareTo(source.InterfaceID) == 0)
                rv = true;

            return rv;
        }

        public int Merge(CMIOB_MBDevice source)
        {
            // Passed by ref to every step below, so each step can add to one total. InterfaceID
            // gets no step because it is the identity DBEqual already matched.
            int cntMerge = 0;

            // in XML: InterfaceID

            // in XML: DeviceID
            this.DeviceID = CMIOB_BaseOb.ch(this.DeviceID, source.DeviceID, ref cntMerge);

            // in XML: FriendlyName
            this.FriendlyName = CMIOB_BaseOb.ch(this.FriendlyName, source.FriendlyName, ref cntMerge);

            // in XML: DeviceReadyState
            this.DeviceReadyState = CMIOB_BaseOb.ch<MbnReadyState>(this.DeviceReadyState, source.DeviceReadyState, ref cntMerge);

            // in XML: Pin
            this.Pin = CMIOB_BaseOb.ch(this.Pin, source.Pin, ref cntMerge);

            // in XML: SimIccID
            this.SimIccID = CMIOB_BaseOb.ch(this.SimIccID, source.SimIccID, ref cntMerge);

            // in XML: SubscriberID
            this.SubscriberID = CMIOB_BaseOb.ch(this.SubscriberID, source.SubscriberID, ref cntMerge);

            // in XML: TelephoneNumbers
            this.TelephoneNumbers = CMIOB_BaseOb.ch(this.TelephoneNumbers, source.TelephoneNumbers, ref cntMerge);

            // in XML: ConnectionState
            this.ConnectionState = CMIOB_BaseOb.ch<MbnConnectionState>(this.ConnectionState, source.ConnectionState, ref cntMerge);

            // in XML: SignalError
            this.SignalError = CMIOB_BaseOb.ch<uint>(this.SignalError, source.SignalError, ref cntMerge);

            // in XML: SignalStrength
            this.SignalStrength = CMIOB_BaseOb.ch<Int32>(this.SignalStrength, source.SignalStrength, ref cntMerge);

            // in XML: Manufacturer
            this.Manufacturer = CMIOB_BaseOb.ch(this.Manufacturer, source.Manufacturer, ref cntMerge);

            // in XML: Model
            this.Model = CMIOB_BaseOb.ch(this.Model, source.Model, ref cntMerge);

            // in XML: Firmware
            this.Firmware = CMIOB_BaseOb.ch(this.Firmware, source.Firmware, ref cntMerge);

            // in XML: HomeProvider
            this.HomeProvider = MergeProvider(this.HomeProvider, source.HomeProvider, ref cntMerge);

            // in XML: VisibleProviders
            this.VisibleProviders = MergeProviderList(this.VisibleProviders, source.VisibleProviders, ref cntMerge);

            // BaseOb (generic) Values: ID, Typ, Description, Visibility


            MergeWithoutLastModifiedTrigger(source, ref cntMerge);


            // Returns the sum from all steps. Each provider step adds at most one, however many
            // inner provider fields differed.
            return cntMerge;
        }

        /// <summary>
        /// When this side has no list, the source list object is taken over as is and counted once.
        /// Otherwise MBProviderList.Merge reconciles the two, and a true result counts once; a null
        /// source there clears the Providers array but keeps this list object. Both null returns
        /// null with no count.
        /// </summary>
        static MBProviderList MergeProviderList(MBProviderList an, MBProviderList by, ref int cntMerge)
        {
            if (an == null)
            {
                if (by != null)
                {
                    an = by;
                    cntMerge++;
                }
            }
            else
            {
                if (an.Merge(by))
                    cntMerge++;
            }
            return an;
        }

        /// <summary>
        /// Works like MergeProviderList, except that a null source provider replaces the current
        /// one with null and counts one change. With both present, MBProvider.Merge updates the
        /// existing object in place, keeping its ProviderID, and any positive result adds one. Both
        /// null changes nothing.
        /// </summary>
        static MBProvider MergeProvider(MBProvider an, MBProvider by, ref int cntMerge)
        {
            if (an == null)
            {
                if (by != null)
                {
                    an = by;
                    cntMerge++;
                }
            }
            else
            {
                if (by == null)
                {
                    an = by;
                    cntMerge++;
                }
                else
                {
                    if (an.Merge(by) > 0)
                        cntMerge++;
                }
            }
            return an;
        }



        // ***********************************************************************
        #region IDBHelper

        [Conditional("SHOWMERGEREASON")]
        void writeErrorField()
        {
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to writeErrorField, this method and
        /// writeMergeError are compiled in only when SHOWMERGEREASON is defined. Their bodies are
        /// empty in either case.
        /// </summary>
        [Conditional("SHOWMERGEREASON")]
        void writeMergeReason(int num, String reason)
        {
        }

        [Conditional("SHOWMERGEREASON")]
        void writeMergeError()
        {
        }
        #endregion

        // dummy object
        public override void DBInit()
        {
            // Base initialisation runs first, so the SignalStrength value assigned next is the one
            // left in place.
            base.DBInit();

            this.SignalStrength = -120;
        }



    }
}
