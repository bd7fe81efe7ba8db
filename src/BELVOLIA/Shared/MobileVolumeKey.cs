using ObmeRia.MView;
using System;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Combines the mobile volume profile selected / or used at last to "newMobileVolume" (eg. active connection key) with an expire date
    /// </summary>
    internal class MobileVolumeKey
    {
        /// <summary>
        /// Constructs "MobileVolumeKey"
        /// </summary>
        public MobileVolumeKey()
        {

        }

        /// <summary>
        /// eg. Connection key
        /// </summary>
        internal string ConnectionKey { get; set; }

        /// <summary>
        /// Expire date in DateTime, DateTimeUtc
        /// </summary>
        internal DateTime ExpDate { get; set; }


        /// <summary>
        /// Used for logging; ExpDate is formatted with the current culture and its Kind is not
        /// shown.
        /// </summary>
        public override string ToString()
        {
            return String.Format("ConnectionKey: {0}, ExpDate {1}", ConnectionKey, ExpDate);
        }
    }
}
