using ObmeRia.MView;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Used as the event argument with the "MobileVolumeLimitationChanged" Event
    /// </summary>
    public class VolumeLimitNotificationEventArgs
    {
        /// <summary>
        /// Constructs the "VolumeEventLimitationArgs"
        /// </summary>
        /// <param name="usedPerc"></param>
        /// <param name="profileName"></param>
        public VolumeLimitNotificationEventArgs(int usedPerc, string profileName)
        {
            // Values are stored as given; usedPerc is not clamped to the range 0 to 100.
            this.UsedPerc = usedPerc;

            this.ProfileName = profileName;
        }

        /// <summary>
        /// The used volume in percentage
        /// </summary>
        public int UsedPerc { get; internal set; }

        /// <summary>
        /// Profile Name of the actual "Mobiles Volumen"
        /// </summary>
        public string ProfileName { get; internal set; }

    }
}
