/*
 * Holds the last-seen record of a network adapter as a data contract: device ID, visibility,
 * timestamp, gateway MAC, IP, subnet and MAC. It offers two text renderings and the DBEqual/Merge
 * pair from IDBHelper. DBEqual matches records by device ID alone. Merge then copies the other
 * seven properties from the matched source through CMIOB_BaseOb.ch and returns the dbCompare value
 * those calls accumulate.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// The DataMember Order values fix the serialized member order from 1 to 8, which differs from
    /// the constructor's parameter order, so renumbering changes the order members are written in.
    /// </summary>
    [Serializable, DataContract]
    public sealed class Adapter_Ref : IDBHelper<Adapter_Ref>
    {
        public Adapter_Ref(string adapterID, DateTime dateTime, Visibility visibility, string gatewayMacAddress, bool wasInitialDetectProcessed, string macAddressAdapter
            , string iPAdapter, string subnetAdapter)
        {
            this.DeviceIDAdapterLastSeen_Ref = adapterID;
            this.LastSeenDateTime = dateTime;
            this.IPMacVisibilityOnAdapter = visibility;
            this.GatewayMacAddressLastSeen_Ref = gatewayMacAddress;
            this.WasInitialDetectProcessed = wasInitialDetectProcessed;
            this.MacAddressAdapterLastSeen_Ref = macAddressAdapter;
            this.IPAdapterLastSeen_Ref = iPAdapter;
            this.SubnetAdapterLastSeen_Ref = subnetAdapter;
        }

        /// <summary>
        /// Only the device ID is set, to an empty string. The other strings stay null, the
        /// timestamp stays DateTime.MinValue and the enum keeps its default.
        /// </summary>
        public Adapter_Ref()
        {
            this.DeviceIDAdapterLastSeen_Ref = String.Empty;
        }

        [DataMember(Order = 1)]
        public string DeviceIDAdapterLastSeen_Ref { get; set; }

        [DataMember(Order = 2)]
        public Visibility IPMacVisibilityOnAdapter { get; set; }

        [DataMember(Order = 3)]
        public DateTime LastSeenDateTime { get; set; }
        
        [DataMember(Order = 4)]
        public string GatewayMacAddressLastSeen_Ref { get; set; }

        [DataMember(Order = 5)]
        public bool WasInitialDetectProcessed { get; set; }

        [DataMember(Order = 6)]
        public string MacAddressAdapterLastSeen_Ref { get; set; }

        [DataMember(Order = 7)]
        public string IPAdapterLastSeen_Ref { get; set; }
 
        [DataMember(Order = 8)]
        public string SubnetAdapterLastSeen_Ref { get; set; }

        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            buffer.Append(this.DeviceIDAdapterLastSeen_Ref); //  cca 20 chars
            buffer.Append(" - ");
            buffer.Append(this.IPMacVisibilityOnAdapter.ToString());
            buffer.Append(";");
            // Only the day-of-year number is compared, not the year, so a timestamp with the same
            // day number in another year also prints as a time.
            if( DateTime.Today.DayOfYear == this.LastSeenDateTime.DayOfYear )
                buffer.Append(this.LastSeenDateTime.ToShortTimeString());
            else
                buffer.Append(this.LastSeenDateTime.ToShortDateString());
            buffer.Append(";");
            buffer.Append(this.GatewayMacAddressLastSeen_Ref);
            buffer.Append(this.WasInitialDetectProcessed ? " (ip)" : " (mac)");
            buffer.Append(this.IPAdapterLastSeen_Ref); /* IP        */
            buffer.Append('\\');
            buffer.Append(this.SubnetAdapterLastSeen_Ref); /* subnet    */
            buffer.Append('\\');
            buffer.Append(this.MacAddressAdapterLastSeen_Ref); /* MAC Addr */
            return buffer.ToString();
        }

        public string ToFullString()
        {
            StringBuilder buffer = new StringBuilder("(");
            buffer.Append(this.DeviceIDAdapterLastSeen_Ref);
            buffer.Append(';');
            buffer.Append(this.IPMacVisibilityOnAdapter.ToString());
            buffer.Append(" - ");
            if (DateTime.Today.DayOfYear == this.LastSeenDateTime.DayOfYear)
                buffer.Append(this.LastSeenDateTime.ToShortTimeString());
            else
                buffer.Append(this.LastSeenDateTime.ToShortDateString());
            buffer.Append(';');
            buffer.Append(this.GatewayMacAddressLastSeen_Ref);
            buffer.Append(")");
            buffer.Append((this.WasInitialDetectProcessed) ? " (ip) - " : " (mac) - ");
            buffer.Append(this.IPAdapterLastSeen_Ref);
            buffer.Append('\\');
            buffer.Append(this.SubnetAdapterLastSeen_Ref);
            buffer.Append('\\');
            buffer.Append(this.MacAddressAdapterLastSeen_Ref);
            buffer.Append(")");

            return buffer.ToString();
        }
        
        /// <summary>
        /// Only DeviceIDAdapterLastSeen_Ref is compared, with ordinal case-sensitive string
        /// equality. Two null IDs count as equal, a single null ID as unequal, and a null source
        /// never matches.
        /// </summary>
        public bool DBEqual(Adapter_Ref source)
        {
            if (source == null)
                return false;

            if (this.DeviceIDAdapterLastSeen_Ref == null && source.DeviceIDAdapterLastSeen_Ref == null)
                return true;

            if (this.DeviceIDAdapterLastSeen_Ref != null && source.DeviceIDAdapterLastSeen_Ref == null)
                return false;

            if (this.DeviceIDAdapterLastSeen_Ref == null && source.DeviceIDAdapterLastSeen_Ref != null)
                return false;

            return this.DeviceIDAdapterLastSeen_Ref == source.DeviceIDAdapterLastSeen_Ref;
        }

        /// <summary>
        /// Merges field by field and skips the device ID that DBEqual keys on. A null source
        /// changes nothing and returns 0. One dbCompare is passed by ref through every ch call, so
        /// the result covers all seven fields together.
        /// </summary>
        public int Merge(Adapter_Ref source)
        {
            int dbCompare = 0;

            if (source == null)
                return 0;

            this.IPMacVisibilityOnAdapter = CMIOB_BaseOb.ch(this.IPMacVisibilityOnAdapter, source.IPMacVisibilityOnAdapter, ref dbCompare);
            this.LastSeenDateTime = CMIOB_BaseOb.ch(this.LastSeenDateTime, source.LastSeenDateTime, ref dbCompare);
            this.GatewayMacAddressLastSeen_Ref = CMIOB_BaseOb.ch(this.GatewayMacAddressLastSeen_Ref, source.GatewayMacAddressLastSeen_Ref, ref dbCompare);
            this.WasInitialDetectProcessed = CMIOB_BaseOb.ch(this.WasInitialDetectProcessed, source.WasInitialDetectProcessed, ref dbCompare);
            this.MacAddressAdapterLastSeen_Ref = CMIOB_BaseOb.ch(this.MacAddressAdapterLastSeen_Ref, source.MacAddressAdapterLastSeen_Ref, ref dbCompare);
            this.IPAdapterLastSeen_Ref = CMIOB_BaseOb.ch(this.IPAdapterLastSeen_Ref, source.IPAdapterLastSeen_Ref, ref dbCompare);
            this.SubnetAdapterLastSeen_Ref = CMIOB_BaseOb.ch(this.SubnetAdapterLastSeen_Ref, source.SubnetAdapterLastSeen_Ref, ref dbCompare);

            return dbCompare;
        }
    }
}
