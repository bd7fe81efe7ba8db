using System;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ServiceModel;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// UserInfo represents additional informationen about the user. 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UserInfo
    {
       /// <summary>
       /// UserInfo default constructor with DataMember Attributes
       /// </summary>
        public UserInfo()
        {
        }

       /// <summary>
       /// Suppresses the Garbage Collector to delete
       /// the UserInfo Object if set to <i>true</i> 
       /// </summary>
        [DataMember(Order = 1)]
        public bool SuppressGarbageAutoDeletion { get; set; }
       /// <summary>
       /// The Index Number (Index into an Icon Array) of the related User Icon 
       /// </summary>
        [DataMember(Order = 2)]
        public int IconIndex { get; set; }


        [DataMember(Order = 3)]
        public string Description { get; set; }

        /// <summary>
        /// Show the users description, index and suppress flag  
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // A null or empty Description falls back to the fixed label so the line never starts
            // with the separator.
            if (string.IsNullOrEmpty(Description))
            {
                sb.Append("User");
            }
            else
            {
                sb.Append(Description);
            }
            sb.Append(";   IconIndex = ");
            sb.Append(IconIndex.ToString());
            sb.Append(";   Suppress garbage auto deletion = ");
            sb.Append(SuppressGarbageAutoDeletion.ToString());
            return sb.ToString();
        }


        // Will update Properties from Source UserInfo 
        // Modification Flags 
        public void Merge(UserInfo source,  ref int ChangesBitMask)
        {
            // Each assignment compares the stored and incoming values of one property and updates
            // the shared counter through ref, so the caller sees all changes in one total.
            this.SuppressGarbageAutoDeletion = CMIOB_BaseOb.ch(this.SuppressGarbageAutoDeletion, source.SuppressGarbageAutoDeletion, ref ChangesBitMask);
            this.IconIndex  = CMIOB_BaseOb.ch(this.IconIndex, source.IconIndex, ref ChangesBitMask);
            this.Description = CMIOB_BaseOb.ch(this.Description, source.Description, ref ChangesBitMask);
            // UserInfo does not override Equals, so this is reference equality and holds only when
            // source is this same instance.
            if (this.Equals(source))
                ChangesBitMask += 1;
        }

    }
}
