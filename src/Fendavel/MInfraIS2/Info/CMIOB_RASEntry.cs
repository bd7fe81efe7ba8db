/*
 * Holds one Remote Access phone-book entry's settings: name, phone-book path, dialing location and
 * number, device, framing and protocol options, user, custom-dial and modem kinds. It merges a
 * newer read of the same entry into itself. Entries are matched by their Guid property, not by the
 * ID that init sets fresh on each construction. Merge passes every field except Guid through ch
 * with one shared counter, hands the base fields to MergeWithoutLastModifiedTrigger, and returns
 * the total.
 */
namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using Fendavel.MSystemHlp.Ras;


    [Serializable]
    [DataContractAttribute()]
    public sealed class CMIOB_RASEntry : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_RASEntry>
    {
        /// <summary>
        /// Sets the key that DBEqual compares. The parameterless constructor leaves Guid at
        /// Guid.Empty, so all entries built that way match one another.
        /// </summary>
        public CMIOB_RASEntry(System.Guid guid)
        {
            init();

            this.Guid = guid;
        }

        public CMIOB_RASEntry()
        {
            init();
        }


        // in XML: Guid
        [DataMember(Order = 1)]
        public System.Guid Guid { get; set; }

        // in XML: EntryName
        [DataMember(Order = 2)]
        public String EntryName { get; set; }

        // in XML: Public
        [DataMember(Order = 3)]
        public bool bAllUsers { get; set; }

        // in XML: PhonebookPath
        [DataMember(Order = 4)]
        public String PhonebookPath { get; set; }

        // in XML: Options
        [DataMember(Order = 5)]
        public RasEntryOptions dwfOptions { get; set; }

        // in XML: CountryID
        [DataMember(Order = 6)]
        public uint dwCountryID { get; set; }

        // in XML: CountryCode
        [DataMember(Order = 7)]
        public uint dwCountryCode { get; set; }

        // in XML: AreaCode
        [DataMember(Order = 8)]
        public String szAreaCode { get; set; }

        // in XML: LocalPhoneNumber
        [DataMember(Order = 9)]
        public String szLocalPhoneNumber { get; set; }

        // in XML: FrameSize
        [DataMember(Order = 10)]
        public uint dwFrameSize { get; set; }

        // in XML: ProtocolOptions
        [DataMember(Order = 11)]
        public RasEntryProtocolOptions dwfNetProtocols { get; set; }

        // in XML: FramingProtocol
        [DataMember(Order = 12)]
        public RasEntryFramingOptions dwFramingProtocol { get; set; }

        // in XML: DeviceType
        [DataMember(Order = 13)]
        public String szDeviceType { get; set; }

        // in XML: DeviceName
        [DataMember(Order = 14)]
        public String szDeviceName { get; set; }

        // in XML: EntryType
        [DataMember(Order = 15)]
        public RasEntryTypes dwType { get; set; }

        // in XML: TcpWindowSize
        [DataMember(Order = 16)]
        public uint dwTcpWindowSize { get; set; }

        // in XML: User
        [DataMember(Order = 17)]
        public String User { get; set; }

       // in XML: CustomDial
        [DataMember(Order = 18)]
        public RasCustomDialOptions CustomDial { get; set; }

        // in XML: ModemType
        [DataMember(Order = 19)]
        public RasModemType ModemType { get; set; }

        /// <summary>
        /// Guid.NewGuid binds to the System.Guid type, not to the Guid property, through C#'s rule
        /// for a member that shares its type's name, so the property keeps its value.
        /// DataContractSerializer skips constructors, so these defaults do not apply to a
        /// deserialized entry.
        /// </summary>
        void init()
        {
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.RASEntry;
            this.Description = "RAN Entry";
            this.Visibility = Visibility.NotInit;
            this.isSignaled = false;
        }

        public override string ToString()
        {
            // Uses the entry name or, when there is none, the Guid text. In both cases
            // CustomDial's text follows after a space.
            if (this.EntryName != null)
                return this.EntryName + " " + this.CustomDial.ToString();
            else
                return this.Guid.ToString() + " " + this.CustomDial.ToString();
        }


        // Address: Guid, Name: EntryName
        public override string ToExtString()
        {
            // Shows the name, entry type, modem type and custom-dial setting separated by
            // semicolons. A null EntryName yields an empty first field.
            return String.Format("{0}; {1}; {2}; {3}", this.EntryName, this.dwType.ToString(), this.ModemType.ToString(), this.CustomDial.ToString());
        }

        public bool DBEqual(CMIOB_RASEntry source)
        {
            bool rv = false;

            // Guid.CompareTo returns 0 only for identical values, so this is an exact match on the
            // entry Guid. source must be non-null.
            if (this.Guid.CompareTo(source.Guid) == 0)
                rv = true;

            return rv;
        }

        public int Merge(CMIOB_RASEntry source)
        {
            // Passed by ref through the eighteen field steps and the base step. Guid has no step
            // because it is the identity already matched.
            int cntMerge = 0;

            // in XML: Guid

            // in XML: EntryName
            this.EntryName = CMIOB_BaseOb.ch(this.EntryName, source.EntryName, ref cntMerge);

            // in XML: Public
            this.bAllUsers = CMIOB_BaseOb.ch<bool>(this.bAllUsers, source.bAllUsers, ref cntMerge);

            // in XML: PhonebookPath
            this.PhonebookPath = CMIOB_BaseOb.ch(this.PhonebookPath, source.PhonebookPath, ref cntMerge);

            // in XML: Options
            this.dwfOptions = CMIOB_BaseOb.ch<RasEntryOptions>(this.dwfOptions, source.dwfOptions, ref cntMerge);

            // in XML: CountryID
            this.dwCountryID = CMIOB_BaseOb.ch<uint>(this.dwCountryID, source.dwCountryID, ref cntMerge);

            // in XML: CountryCode
            this.dwCountryCode = CMIOB_BaseOb.ch<uint>(this.dwCountryCode, source.dwCountryCode, ref cntMerge);

            // in XML: AreaCode
            this.szAreaCode = CMIOB_BaseOb.ch(this.szAreaCode, source.szAreaCode, ref cntMerge);

            // in XML: LocalPhoneNumber
            this.szLocalPhoneNumber = CMIOB_BaseOb.ch(this.szLocalPhoneNumber, source.szLocalPhoneNumber, ref cntMerge);

            // in XML: FrameSize
            this.dwFrameSize = CMIOB_BaseOb.ch<uint>(this.dwFrameSize, source.dwFrameSize, ref cntMerge);

            // in XML: ProtocolOptions
            this.dwfNetProtocols = CMIOB_BaseOb.ch<RasEntryProtocolOptions>(this.dwfNetProtocols, source.dwfNetProtocols, ref cntMerge);

            // in XML: FramingProtocol
            this.dwFramingProtocol = CMIOB_BaseOb.ch<RasEntryFramingOptions>(this.dwFramingProtocol, source.dwFramingProtocol, ref cntMerge);

            // in XML: DeviceType
            this.szDeviceType = CMIOB_BaseOb.ch(this.szDeviceType, source.szDeviceType, ref cntMerge);

            // in XML: DeviceName
            this.szDeviceName = CMIOB_BaseOb.ch(this.szDeviceName, source.szDeviceName, ref cntMerge);

            // in XML: EntryType
            this.dwType = CMIOB_BaseOb.ch<RasEntryTypes>(this.dwType, source.dwType, ref cntMerge);

            // in XML: TcpWindowSize
            this.dwTcpWindowSize = CMIOB_BaseOb.ch<uint>(this.dwTcpWindowSize, source.dwTcpWindowSize, ref cntMerge);

            // in XML: User
            this.User = CMIOB_BaseOb.ch(this.User, source.User, ref cntMerge);

            // in XML: CustomDial
            this.CustomDial = CMIOB_BaseOb.ch<RasCustomDialOptions>(this.CustomDial, source.CustomDial, ref cntMerge);

            // The last data field, in declaration order (Order 19), so the steps follow the
            // data-contract order.
            this.ModemType = CMIOB_BaseOb.ch<RasModemType>(this.ModemType, source.ModemType, ref cntMerge);

            // BaseOb (generic) Values: ID, Typ, Description, Visibility


            MergeWithoutLastModifiedTrigger(source, ref cntMerge);


            // Returns the total collected by the field steps and the base step together.
            return cntMerge;
        }

        // dummy object
        public override void DBInit()
        {
            // Adds no placeholder values to the base initialisation.
            base.DBInit();

        }


        #region IDBHelper

        [Conditional("SHOWMERGEREASON")]
        void writeErrorField()
        {
        }

        /// <summary>
        /// Calls to these empty methods are compiled in only when SHOWMERGEREASON is defined.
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


    }
}
