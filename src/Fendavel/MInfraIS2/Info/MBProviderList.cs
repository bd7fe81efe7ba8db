/*
 * Wraps an array of providers and reconciles it with a newer list so that the result follows the
 * source. A null source, or a source with a null array, clears the array; when only this side's
 * array is null, it takes the source array. When both exist, matching providers (by
 * MBProvider.DBEqual) are merged in place, current ones with no match are dropped, and new source
 * ones are appended. Merge reports whether anything changed.
 */
namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Fendavel.MSystemHlp.Mbn;

    [Serializable]
    [DataContractAttribute()]
    public sealed class MBProviderList
    {
        public MBProviderList()
        {
            // Null, not an empty array, stands for no providers; ToString and Merge both handle
            // it.
            this.Providers = null;
        }


        // in XML: Providers
        [DataMember(Order = 1)]
        public MBProvider[] Providers { get; set; }

        public override string ToString()
        {
            if (Providers != null)
            {
                // Shows only the count, for example "(3)", or "()" for null.
                return "(" + Providers.Length.ToString() + ")";
            }
            return "()";
        }

        // returns 'true' if source results in a changed (merged) list
        public bool Merge(MBProviderList source)
        {
            bool changed = false;

            if (source != null)
            {
                if (source.Providers == null)
                {
                    if (this.Providers != null)
                    {
                        // source.Providers is null on this branch, so this assignment clears the
                        // current array.
                        this.Providers = source.Providers;
                        changed = true;
                    }
                }
                else if (source.Providers != null && this.Providers == null)
                {
                    this.Providers = source.Providers;
                    changed = true;
                }
                else if (source.Providers != null && this.Providers != null)
                {
                    // Worked case: this holds [A, B] and source holds [B2, C], where B and B2
                    // share an ID. The first loop merges B2 into B, keeps B and drops A; a count
                    // of 1 against a length of 2 marks a change. The second loop skips B2 and
                    // appends C, giving [B, C].
                    int cnt;
                    // Generate list of objets that are the same
                    List<MBProvider> ListResult = new List<MBProvider>();

                    cnt = 0; 
                    foreach (MBProvider a1 in this.Providers)
                    {

                        foreach (MBProvider a2 in source.Providers)
                        {
                            // The break means only the first equal source entry is merged into
                            // each current one. Current objects are kept, so existing references
                            // to them stay valid.
                            if (a1.DBEqual(a2))
                            {
                                cnt = a1.Merge(a2);
                                if (cnt != 0) changed = true;

                                ListResult.Add(a1);
                                break;
                            }
                        }
                    }
                    // A shorter result means some current providers had no match in the source and
                    // have been removed.
                    if (ListResult.Count != this.Providers.Length) changed = true;
                    // Add objects that are new in source list
                    foreach (MBProvider a1 in source.Providers)
                    {
                        // "unique" becomes true when the source entry already has a match on this
                        // side. Only entries left false are appended as new.
                        bool unique = false;
                        foreach (MBProvider a2 in this.Providers)
                        {
                            if (a1.DBEqual(a2))
                            {
                                unique = true;
                                break;
                            }
                        }
                        if (!unique)
                        {
                            ListResult.Add(a1);
                            changed = true;
                        }
                    }
                    // Replaces the array with a new one, so a caller still holding the old array
                    // keeps the old contents.
                    this.Providers = ListResult.ToArray();
                }
            }
            else
            {
                if (this.Providers != null)
                {
                    // A null source list clears the providers, just like a source whose array is
                    // null.
                    this.Providers = null;
                    changed = true;
                }
            }
            return changed;
        }


    }
}
