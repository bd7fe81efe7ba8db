/*
 * Holds one user's media center account data (user name, display name, used and available quota,
 * validity flag) and merges a newer snapshot of the same account into it. DBEqual identifies an
 * account by an exact, case-sensitive userName. Merge passes every other data field through ch
 * with one counter, hands the base fields to a two-argument Merge overload, and returns the total.
 */
namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using Fendavel.MSystemHlp.Mbn;

    [Serializable]
    [DataContractAttribute()]
    public sealed class CMIOB_MedienCenter : CMIOB_BaseOb, IDBHelper<CMIOB_MedienCenter>
    {
        public CMIOB_MedienCenter(String username)
        {
            init();

            // A new account starts out marked invalid until a merge or a copy sets isValid.
            this.isValid = false;
            this.userName = username;
        }

        public CMIOB_MedienCenter()
        {
            init();

            this.isValid = false;
        }

        /// <summary>
        /// Copies the five data fields, but init gives the copy a new ID. The copy therefore
        /// matches the original in DBEqual while being a distinct object by ID.
        /// </summary>
        public CMIOB_MedienCenter(CMIOB_MedienCenter rhs)
        {
            init();

            this.userName = rhs.userName;
            this.quotaAvailable = rhs.quotaAvailable;
            this.quotaUsed = rhs.quotaUsed;
            this.displayName = rhs.displayName;
            this.isValid = rhs.isValid;
        }


        // in XML: UserName
        [DataMember(Order = 1)]
        public String userName { get; set; }

        // in XML: QuotaAvailable
        [DataMember(Order = 2)]
        public ulong quotaAvailable { get; set; }

        // in XML: QuotaUsed
        [DataMember(Order = 3)]
        public ulong quotaUsed { get; set; }

        // in XML: DisplayName
        [DataMember(Order = 4)]
        public String displayName { get; set; }

        // in XML: isValid
        [DataMember(Order = 5)]
        public bool isValid { get; set; }

        void init()
        {
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.MedienCenter;
            this.Description = "Medien Center";
            this.isSignaled = false;
        }

        public override string ToString()
        {
            // Never returns null: a missing user name yields an empty string.
            if (userName != null)
                return userName;
            else
                return "";
        }

        // Address: username, Name: displayName
        public override string ToExtString()
        {
            return String.Format("[{0}] {1}", userName, displayName);
        }

        public bool DBEqual(CMIOB_MedienCenter source)
        {
            // String.Equals here is ordinal and case-sensitive. source and this.userName must be
            // non-null, while a null source.userName just yields false.
            return userName.Equals(source.userName);
        }

        public int Merge(CMIOB_MedienCenter source)
        {
            int cntMerge = 0;

            // in XML: UserName

            // in XML: DisplayName
            this.displayName = CMIOB_BaseOb.ch(this.displayName, source.displayName, ref cntMerge);

            // in XML: QuotaAvailable
            this.quotaAvailable = CMIOB_BaseOb.ch<ulong>(this.quotaAvailable, source.quotaAvailable, ref cntMerge);

            // in XML: QuotaUsed
            this.quotaUsed = CMIOB_BaseOb.ch<ulong>(this.quotaUsed, source.quotaUsed, ref cntMerge);

            // in XML: isValid
            this.isValid = CMIOB_BaseOb.ch<bool>(this.isValid, source.isValid, ref cntMerge);

            // BaseOb (generic) Values: ID, Typ, Description, Visibility
            this.Merge(source,ref cntMerge);


            // The base step above resolves to a Merge overload that takes the counter by ref, not
            // to this method, so there is no recursion. Its additions land in the same total
            // returned here.
            return cntMerge;
        }

        // dummy object
        public override void DBInit()
        {
            base.DBInit();
        }


        #region IDBHelper

        [Conditional("SHOWMERGEREASON")]
        void writeErrorField()
        {
        }

        /// <summary>
        /// Calls to these empty methods exist only in builds that define SHOWMERGEREASON.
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
