using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// Class encapsulates informations about the offered UPnPService of a EmbeddedDevice.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UPnPService : IDBHelper<UPnPService>
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public UPnPService()
        {
        }

        /// <summary>
        /// the serviceId property is a URN representing the Service Identifier, which uniquely identifies the service
        /// </summary>
        [DataMember(Order = 1)]
        public String Id { get; set; }
        /// <summary>
        /// Diese Information fehlt auch in X_SERVICELIST
        /// </summary>
        [DataMember(Order = 2)]
        public String ServiceTypeIdentifier { get; set; }
        /// <summary>
        /// relative URL to the Service Description (XML file), particular for this service
        /// </summary>
        [DataMember(Order = 3)]
        public String SCPDURL { get; set; }
        /// <summary>
        /// relative URL for control
        /// </summary>
        [DataMember(Order = 4)]
        public String ControlURL { get; set; }
        /// <summary>
        /// relative URL for eventing
        /// </summary>
        [DataMember(Order = 5)]
        public String EventSubURL { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb1 = new StringBuilder();
            sb1.Append("[Id: " + this.Id);
            // The second label reads "ID" but prints ServiceTypeIdentifier, not Id.
            sb1.Append(", ID: " + this.ServiceTypeIdentifier);
            sb1.Append(", SCPDURL: " + this.SCPDURL);
            sb1.Append(", ControlURL: " + this.ControlURL);
            sb1.Append(", EventSubURL: " + this.EventSubURL);

            return sb1.ToString();
        }

        #region IDBHelper Members
        public Boolean DBEqual(UPnPService source)
        {
            // Two null ids are equal, so services without an id merge into one another.
            if (this.Id == null)
                if (source.Id == null)
                    return true;

            if (this.Id != null && source.Id == null)
                return false;
            if (this.Id == null && source.Id != null)
                return false;

            // Ids match ignoring case under ordinal comparison, independent of culture.
            return this.Id.Equals(source.Id, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Id is the match key and is not merged; the result counts only changed fields.
        /// </summary>
        public Int32 Merge(UPnPService source)
        {
            Int32 nr = 0;
            this.ServiceTypeIdentifier = CMIOB_BaseOb.ch(this.ServiceTypeIdentifier, source.ServiceTypeIdentifier, ref nr);
            this.SCPDURL = CMIOB_BaseOb.ch(this.SCPDURL, source.SCPDURL, ref nr);
            this.ControlURL = CMIOB_BaseOb.ch(this.ControlURL, source.ControlURL, ref nr);
            this.EventSubURL = CMIOB_BaseOb.ch(this.EventSubURL, source.EventSubURL, ref nr);
            return nr;
        }
        #endregion
    }
}
