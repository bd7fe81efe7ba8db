/*
 * Describes one mobile broadband provider (ID, data class, name, state) as public data-contract
 * fields. The ID match is case-insensitive, and the field merge is used by both the device merge
 * and the provider-list merge. Merge never changes ProviderID, which serves as the identity.
 */
namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using Fendavel.MSystemHlp.Mbn;

    [Serializable]
    [DataContractAttribute()]
    public sealed class MBProvider : IDBHelper<MBProvider>

    {


        [DataMember(Order = 1)]
        public String ProviderID;

        // in XML: DataClass
        [DataMember(Order = 2)]
        public EnumWrapper<MbnDataClass> DataClass;

        // in XML: ProviderName
        [DataMember(Order = 3)]
        public String ProviderName;

        // in XML: ProviderState
        [DataMember(Order = 4)]
        public EnumWrapper<MbnProviderState> ProviderState;

        public MBProvider() { }


        /// <summary>
        /// Puts the ID on its own line, then appends name, state and class. ProviderState and
        /// DataClass must be non-null, because ToString is called on them.
        /// </summary>
        public override string ToString() {

            var sb = new StringBuilder();
            sb.Append("ProviderID: " + this.ProviderID);
            sb.Append(Environment.NewLine);

            sb.Append("Description: " + this.ProviderName);
            sb.Append("State: " + this.ProviderState.ToString());
            sb.Append("Class: " + this.DataClass.ToString());

            return sb.ToString();
        }

        public bool DBEqual(MBProvider source)
        {

            // Two null IDs match, and exactly one null ID never matches. Otherwise the IDs compare
            // ordinally ignoring case, so "abc" and "ABC" match. source must be non-null.
            if (this.ProviderID == null && source.ProviderID == null)
                return true;

            if (this.ProviderID != null) {
                if(source.ProviderID == null)
                    return false;
            }
            if (this.ProviderID == null) {
                if(source.ProviderID != null)
                    return false;
            }
            return this.ProviderID.Equals(source.ProviderID, StringComparison.OrdinalIgnoreCase);
        }

        public int Merge(MBProvider source)
        {
            // Each of the three non-key fields passes through ch with this counter.
            // MBProviderList.Merge and MergeProvider read a nonzero total as a change.
            var cntMerge = 0;

            this.DataClass = CMIOB_BaseOb.ch<EnumWrapper<MbnDataClass>>(this.DataClass, source.DataClass, ref cntMerge);
            this.ProviderName = CMIOB_BaseOb.ch(this.ProviderName, source.ProviderName, ref cntMerge);
            this.ProviderState = CMIOB_BaseOb.ch<EnumWrapper<MbnProviderState>>(this.ProviderState, source.ProviderState, ref cntMerge);

            return cntMerge;
        }


    }

}
