using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// Class encapsulates a list of UPNPServices
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UPnPServiceList
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public UPnPServiceList()
        {
            this.Services = null;
        }

        /// <summary>
        /// Liste, speichert die von diesem (embedded)Gerät angebotenen UPnPServices
        /// </summary>
        [DataMember(Order = 1)]
        public UPnPService[] Services { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            if (this.Services != null)
            {
                System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
                sb1.Append("[NumberOfEntries: " + this.Services.Length);
                foreach (UPnPService anItem in this.Services)
                {
                    if (anItem != null)
                        sb1.Append(", ServiceId: " + anItem.Id);
                    else
                        sb1.Append(", ServiceId: NULL");
                }
                return sb1.ToString();
            }
            else
                return "No Services.";
        }

        /// <summary>
        /// merge the data of source in this instance below the following conditions
        /// <br />- if the element does not exist in this instance, the element will be added
        /// <br />- if the element already exists and the values of the properties are different, then the source switch with the target (this instance)
        /// 
        /// </summary>
        /// <param name="source">data which should merge to this instance</param>
        public Boolean Merge(UPnPServiceList source)
        {
            // True whenever Services now differs from before the call.
            Boolean merged = false;

            if (source != null)
            {
                if (source.Services == null && this.Services == null)
                    return merged;

                // A source holding a null array clears the stored services.
                if (source.Services == null && this.Services != null)
                {
                    this.Services = source.Services;
                    merged = true;
                    return merged;
                }
                if (source.Services != null && this.Services == null)
                {
                    this.Services = source.Services;
                    merged = true;
                    return merged;
                }

                // Create intermediate list
                List<UPnPService> targetIntermediateList = new List<UPnPService>();
                // Following intermediate list (for source) is not needed, because the elements can be clable transposted to the targetIntermediateList

                // 1) Compare and merge source to target and build target intermediate list (union)
                int diff = 0;
                // Pass 1 keeps target services that have a source match and merges fields into
                // them; target services missing from the source are dropped and set merged.
                foreach (UPnPService element1 in this.Services)
                {
                    foreach (UPnPService element2 in source.Services)
                    {
                        if (element1.DBEqual(element2))
                        {
                            diff = element1.Merge(element2);
                            if (diff != 0)
                                merged = true;
                            // Add element (enriched with new information) to target
                            targetIntermediateList.Add(element1);
                            break;
                        }
                    }
                }
                if (targetIntermediateList.Count != this.Services.Length)
                    merged = true;

                // 2) Fetch elements from source to target intermediate list which are unique (complement)
                foreach (UPnPService element1 in source.Services)
                {
                    bool found = false;
                    foreach (UPnPService element2 in this.Services)
                    {
                        if (element1.DBEqual(element2))
                        {
                            found = true;
                            break;
                        }
                    }
                    // Repeated new ids in the source are all added, since only the original target
                    // is searched.
                    if (!found)
                    {
                        targetIntermediateList.Add(element1);
                        merged = true;
                    }
                }
                // 3) Transfer target intermediate list to Services
                this.Services = targetIntermediateList.ToArray();
            }
            else
            {
                // A null source list clears any stored services.
                if (this.Services != null)
                {
                    this.Services = null;
                    merged = true;
                }
            }

            return merged;
        }
    }
}
