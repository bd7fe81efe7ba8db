using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Table returned by GetFootprintTable: named values of an agent for the requested label
    /// (-1 all, 0 only 'Ver' and 'ChangeFlag', any other value the entries with that label).
    /// </summary>
    [DataContract]
    public sealed class Footprint
    {
        [DataMember]
        public int Label;

        [DataMember]
        public Dictionary<string, string> Table = new Dictionary<string, string>();
    }
}
