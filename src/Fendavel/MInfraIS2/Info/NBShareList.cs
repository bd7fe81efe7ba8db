/*
 * Holds the network shares found on one device in three forms: plain names, detailed NBShare
 * entries, and an MD5 hash of the entries' full text. The static MergeNBShareList is the entry
 * point and either adopts, clears or merges the list. The private Merge matches entries by name,
 * merges the matching ones, appends new ones and rebuilds the name array and hash. Seen entries
 * that appear for the first time get LastChangeToDetected from LastSeenDateTime. Instance changes
 * run under a lazily created SyncRoot lock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using Fendavel.MSystemHlp;

namespace Fendavel.MInfraIS2.Info
{
    [Serializable]
    [DataContract]
    public sealed class NBShareList : IComparable
    {
        /// <summary>
        /// Created on first use by the SyncRoot getter; it is not a data member.
        /// </summary>
        object _SyncRoot = null;

        public NBShareList()
        {
            lock (SyncRoot)
            {
                Shares = null;
                SharesEx = null;
            }
        }

        /// <summary>
        /// The hash depends on entry order and on each ToFullString text, because entries are
        /// concatenated without separators before hashing.
        /// </summary>
        public static string GenerateShareHash(NBShare[] nbSharesEx)
        {
            return CMIOB_IPMac.ComputeMD5Hash(SharesExToStringFull(nbSharesEx));  
        }

        [DataMember(Order = 1)]
        public string[] Shares
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public string SharesHash
        {
            get;
            set;
        }

        [DataMember(Order = 3)]
        public NBShare[] SharesEx
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Uses the plain name array, not SharesEx; three names give "entries:3 >> a,b,c".
            if (Shares != null)
                return "entries:" + Shares.Length.ToString() + " >> " + SharesToStringShort(Shares);
            return "entries:zero";
        }

        /// <summary>
        /// Names longer than 10 characters are cut to their first 10 plus "...". Null entries or
        /// empty names become "unknown", and items are comma-separated. A 12-character name
        /// PublicFilesX followed by a null entry gives "PublicFile...,unknown", and a null array
        /// gives an empty string.
        /// </summary>
        public string SharesToStringShort(NBShare[] SharesEx)
        {
            StringBuilder printnames = new StringBuilder();
            string result = string.Empty;

            if (SharesEx != null)
            {
                for (int i = 0; i < SharesEx.Length; i++)
                {
                    if (SharesEx[i] != null && !string.IsNullOrEmpty(SharesEx[i].Name))
                    {
                        if (SharesEx[i].Name.Length > 10)
                        {
                            printnames.Append(SharesEx[i].Name.Substring(0, 10));
                            printnames.Append("...");
                        }
                        else
                            printnames.Append(SharesEx[i].Name);
                    }
                    else
                        printnames.Append("unknown");

                    if (i < SharesEx.Length - 1)
                        printnames.Append(",");
                }
                result = printnames.ToString();
            }

            return result;
        }

        /// <summary>
        /// Same format as the NBShare overload, applied to bare names.
        /// </summary>
        public string SharesToStringShort(string[] Shares)
        {
            StringBuilder printnames = new StringBuilder();
            string result = string.Empty;

            if (Shares != null)
            {
                for (int i = 0; i < Shares.Length; i++)
                {
                    if (Shares[i] != null && Shares[i].Length > 0)
                    {
                        if (Shares[i].Length > 10)
                        {
                            printnames.Append(Shares[i].Substring(0, 10));
                            printnames.Append("...");
                        }
                        else
                            printnames.Append(Shares[i]);
                    }
                    else
                        printnames.Append("unknown");

                    if (i < Shares.Length - 1)
                        printnames.Append(",");


                }
                result = printnames.ToString();
            }

            return result;
        }

        /// <summary>
        /// Concatenates each entry's ToFullString with no separator, using "unknown" for null
        /// entries; this string drives both the hash and CompareTo.
        /// </summary>
        public static string SharesExToStringFull(NBShare[] SharesEx)
        {
            StringBuilder printnames = new StringBuilder();
            string result = string.Empty;

            if (SharesEx != null)
            {
                for (int i = 0; i < SharesEx.Length; i++)
                {
                    if (SharesEx[i] == null)
                        printnames.Append("unknown");
                    else
                        printnames.Append(SharesEx[i].ToFullString());
                }
                result = printnames.ToString();
            }
            return result;
        }


        int IComparable.CompareTo(object other)
        {
            NBShareList xotherinfo = other as NBShareList;

            // A null or non-NBShareList argument sorts this list after it.
            if (xotherinfo == null)
                return 1;

            // Orders by the culture-sensitive string comparison of the two full texts, so lists
            // with equal full texts compare as 0.
            return SharesExToStringFull(this.SharesEx).CompareTo(SharesExToStringFull(xotherinfo.SharesEx));
        }

        public void DBInit()
        {
            lock (SyncRoot)
            {
                // A list that already has a hash is kept as loaded; only lists without one are
                // cleared.
                if (!string.IsNullOrEmpty(SharesHash))
                    return;

                Shares = null;
                SharesEx = null;
            }
        }

        public static NBShareList MergeNBShareList(NBShareList target, NBShareList source, ref int ChangesBitMask)
        {
            if (target == null)
            {
                if (source != null)
                {
                    // First data for this device: the source object itself becomes the target, and
                    // each seen entry is stamped as changed at its LastSeenDateTime. The hash is
                    // rebuilt only when there are entries, and the whole adoption counts as one
                    // change.
                    target = source; //new data, new node
                    if (target.SharesEx != null)
                    {
                        foreach (NBShare nbshare in target.SharesEx)
                        {
                            if (!nbshare.IsSeen)
                                continue;

                            nbshare.LastChangeToDetected = nbshare.LastSeenDateTime;
                            nbshare.Changes = NBShareChangeFlags.LastChangeToDetected;
                        }
                        target.Shares = source.Shares;
                        target.SharesHash = GenerateShareHash(target.SharesEx);
                    }

                    ChangesBitMask++;
                }
            }
            else
            {
                if (source == null)
                {
                    // The source no longer has a list, so the target becomes null and one change
                    // is counted.
                    target = source;
                    ChangesBitMask++;
                }
                else //target != null && source != null
                {
                    // Any change found by the entry-wise merge adds exactly 1 to ChangesBitMask.
                    if (target.Merge(source))
                        ChangesBitMask++;
                }
            }
            return target;
        }

        /// <summary>
        /// Forwards unchanged, so printer lists follow the same merge rules as share lists.
        /// </summary>
        public static NBShareList MergeNBPrinter(NBShareList target, NBShareList source, ref int ChangesBitMask)
        {
            return MergeNBShareList(target, source, ref ChangesBitMask);
        }

        public object SyncRoot
        {
            get
            {
                if (_SyncRoot == null)
                    _SyncRoot = new object();

                return _SyncRoot;
            }
        }

        /// <summary>
        /// Only this list is locked; source is read without taking its SyncRoot.
        /// </summary>
        private bool Merge(NBShareList source)
        {
            bool mask = false;
            lock (SyncRoot)
            {
                // Source has no entries while this list has some: all three members are copied
                // from source, including its stored hash rather than a recomputed one.
                if (source.SharesEx == null && SharesEx != null) //not seen / seen
                {
                    SharesEx = source.SharesEx;
                    Shares = source.Shares;
                    SharesHash = source.SharesHash;
                    mask = true;
                    return mask;
                }
                else
                    if (source.SharesEx != null && SharesEx == null) //seen / not anymore seen
                    {
                        // This list had no entries and source has some: the entries are adopted,
                        // seen ones are stamped, and the hash is recomputed.
                        SharesEx = source.SharesEx;
                        foreach (NBShare nbshare in SharesEx)
                        {
                            if (!nbshare.IsSeen)
                                continue;

                            nbshare.LastChangeToDetected = nbshare.LastSeenDateTime;
                            nbshare.Changes = NBShareChangeFlags.LastChangeToDetected;
                        }
                        Shares = source.Shares;
                        SharesHash = GenerateShareHash(SharesEx);
                        mask = true;
                        return mask;
                    }
                    else
                        if (source.SharesEx == null && SharesEx == null) //not seen / not seen
                            return false; //no need for further check


                /* part 1: base for change identification */
                List<NBShare> shares = new List<NBShare>();
                List<string> strshares = new List<string>();
                int TempChangesBitMask = 0;
                // Keeps only own entries whose name also appears in source, each merged with the
                // first source entry of that name; own entries missing from source are left out.
                // Names are compared with ==, so matching is ordinal and case-sensitive.
                foreach (NBShare studentSource in SharesEx)
                {
                    foreach (NBShare studentTarget in source.SharesEx)
                        if (studentSource.Name == studentTarget.Name)
                        {
                            // The per-entry counter stays local; only the boolean result reaches
                            // the caller.
                            if (studentSource.Merge(studentTarget, ref TempChangesBitMask))
                                mask = true;

                            shares.Add(studentSource);
                            strshares.Add(studentSource.Name);
                            break;
                        }
                }
                /* part 2: base for new entries identification */
                //all unknown from source are new to target
                foreach (NBShare targetElements in source.SharesEx)
                {
                    bool gotit = false;
                    foreach (NBShare studentTarget in SharesEx)
                        if (targetElements.Name == studentTarget.Name)
                        {
                            gotit = true;
                            break;
                        }
                    // Source entries whose name this list lacks are appended after the matched
                    // ones, in source order: own A,B and source B,C give B (merged), then C.
                    if (!gotit)
                    {
                        if (targetElements.IsSeen)
                        {
                            targetElements.LastChangeToDetected = targetElements.LastSeenDateTime;
                            targetElements.Changes = NBShareChangeFlags.LastChangeToDetected;
                        }
                        shares.Add(targetElements);
                        strshares.Add(targetElements.Name);
                        mask = true;
                    }
                }

                // All three members are rebuilt together so names, entries and hash stay aligned.
                SharesEx = shares.ToArray();
                Shares = strshares.ToArray();
                SharesHash = GenerateShareHash(SharesEx);
            }

            return mask;
        }
    }
}
