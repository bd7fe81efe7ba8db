/*
 * Defines two data holders for powerline adapter readings: a version record and a device parameter
 * record, each carrying its own LastRead time. Both merge in place the same way. Every member,
 * LastRead included, goes through CMIOB_BaseOb.ch into a local counter, and that counter is added
 * to the caller's counter only when it is positive. HomePlugInfo calls these merges when both its
 * old and new nested objects exist.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    [Serializable]
    [DataContract]
    public sealed class PlcVersion
    {
        public PlcVersion()
        {
            
        }

        [DataMember(Order = 1)]
        public string hardware
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public string firmware
        {
            get;
            set;
        }

        [DataMember(Order = 3)]
        public PlcStatus status
        {
            get;
            set;
        }

        [DataMember(Order = 4)]
        public DateTime LastRead
        {
            get;
            set;
        }

        /// <summary>
        /// Produces "hardware &gt;&gt; firmware [status]". A null hardware or firmware string
        /// appends nothing, so a version with only firmware 1.2 and status text S gives " &gt;&gt;
        /// 1.2 [S]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(hardware); 
            result.Append(" >> "); 
            result.Append(firmware);
            result.Append(" [");
            result.Append(status.ToString());
            result.Append("]");
            return result.ToString();
        }

        /// <summary>
        /// LastRead goes through the same ch call as the other members, so it can add to the count
        /// on its own even when hardware, firmware and status match.
        /// </summary>
        public bool merge_PlcVersion(PlcVersion source, ref int ChangesBitMask)
        {
            bool mask = false;
            int TempChangesBitMask = 0;

            hardware = CMIOB_BaseOb.ch(hardware, source.hardware, ref TempChangesBitMask);
            firmware = CMIOB_BaseOb.ch(firmware, source.firmware, ref TempChangesBitMask);
            status = CMIOB_BaseOb.ch<PlcStatus>(status, source.status, ref TempChangesBitMask);
            LastRead = CMIOB_BaseOb.ch<DateTime>(LastRead, source.LastRead, ref TempChangesBitMask);

            if (TempChangesBitMask > 0)
            {
                ChangesBitMask += TempChangesBitMask;
                mask = true;
            }

            return mask;
        }
    }

    /// <summary>
    /// Member names are kept as given; HomePlugInfo reports mfg as its model name.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class PlcInfo
    {
        public PlcInfo()
        { 
        }

        [DataMember(Order = 1)]
        public string pib_version
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public string dak
        {
            get;
            set;
        }

        [DataMember(Order = 3)]
        public string mfg
        {
            get;
            set;
        }

        [DataMember(Order = 4)]
        public string usr
        {
            get;
            set;
        }

        [DataMember(Order = 5)]
        public string nmk
        {
            get;
            set;
        }

        [DataMember(Order = 6)]
        public string net
        {
            get;
            set;
        }

        [DataMember(Order = 7)]
        public string nid
        {
            get;
            set;
        }

        [DataMember(Order = 8)]
        public string cco
        {
            get;
            set;
        }

        [DataMember(Order = 9)]
        public string mdu
        {
            get;
            set;
        }

        [DataMember(Order = 10)]
        public DateTime LastRead
        {
            get;
            set;
        }

        /// <summary>
        /// Merges the ten members in order into a local count, then returns true and adds that
        /// count to ChangesBitMask only if it is positive. source must be non-null, as its
        /// properties are read without a check.
        /// </summary>
        public bool merge_PlcInfo(PlcInfo source, ref int ChangesBitMask)
        {
            bool mask = false;

            int TempChangesBitMask = 0;
            pib_version = CMIOB_BaseOb.ch(pib_version, source.pib_version, ref TempChangesBitMask);
            dak = CMIOB_BaseOb.ch(dak, source.dak, ref TempChangesBitMask);
            mfg = CMIOB_BaseOb.ch(mfg, source.mfg, ref TempChangesBitMask);
            usr = CMIOB_BaseOb.ch(usr, source.usr, ref TempChangesBitMask);
            nmk = CMIOB_BaseOb.ch(nmk, source.nmk, ref TempChangesBitMask);
            net = CMIOB_BaseOb.ch(net, source.net, ref TempChangesBitMask);
            nid = CMIOB_BaseOb.ch(nid, source.nid, ref TempChangesBitMask);
            cco = CMIOB_BaseOb.ch(cco, source.cco, ref TempChangesBitMask);
            mdu = CMIOB_BaseOb.ch(mdu, source.mdu, ref TempChangesBitMask);
            LastRead = CMIOB_BaseOb.ch<DateTime>(LastRead, source.LastRead, ref TempChangesBitMask);

            if (TempChangesBitMask > 0)
            {
                ChangesBitMask += TempChangesBitMask;
                mask = true;
            }
            return mask;
        }
    }
}
