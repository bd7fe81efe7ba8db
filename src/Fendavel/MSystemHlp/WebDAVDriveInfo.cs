using System.Runtime.Serialization;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// What the WebDAV server of the media center reports about the user's drive (the DAV properties
    /// displayname, quota-available-bytes and quota-used-bytes); sent from the program to the service.
    /// </summary>
    [DataContract]
    public class WebDAVDriveInfo
    {
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>Free bytes.</summary>
        [DataMember]
        public long QuotaAvailable { get; set; }

        /// <summary>Used bytes.</summary>
        [DataMember]
        public long QuotaUsed { get; set; }
    }
}
