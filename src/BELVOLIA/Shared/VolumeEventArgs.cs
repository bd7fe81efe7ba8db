using ObmeRia.MView;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Used as the event argument with the "MobileVolumeChanged" Event
    /// </summary>
    public class VolumeEventArgs
    {
        /// <summary>
        /// Constructs the "VolumeEventArgs"
        /// </summary>
        /// <param name="isMobileConn"></param>
        /// <param name="usedPerc"></param>
        /// <param name="reducedSpeed"></param>
        /// <param name="cutOff"></param>
        /// <param name="profileName"></param>
        /// <param name="validityPeriod"></param>
        /// <param name="remainingTimeStr"></param>
        /// <param name="totalChargeStr"></param>
        public VolumeEventArgs(bool isMobileConn, int usedPerc, bool reducedSpeed, bool cutOff, string profileName, VMValidityPeriod validityPeriod, string remainingTimeStr, string totalChargeStr)
        {
            // All values are passed in already formatted or computed, and none are checked or
            // validated here.
            this.IsMobileConn = isMobileConn;
            this.UsedPerc = usedPerc;
            this.ReducedSpeed = reducedSpeed;
            this.CutOff = cutOff;

            this.ProfileName = profileName;
            this.ValidityPeriod = validityPeriod;

            this.RemainingTimeStr = remainingTimeStr;
            this.TotalChargeStr = totalChargeStr;
        }
        /// <summary>
        /// Constructs the "VolumeEventArgs"
        /// </summary>
        /// <param name="profileName"></param>
        /// <param name="totalChargeStr"></param>
        public VolumeEventArgs(string profileName, string totalChargeStr)
        {
            // IsMobileConn, UsedPerc, ReducedSpeed and CutOff stay at their defaults, so handlers
            // must not read them as real values.
            this.ProfileName = profileName;

            this.TotalChargeStr = totalChargeStr;
        }

        /// <summary>
        /// Flag when "Mobiles Volumen" is actually in use already
        /// </summary>
        public bool IsMobileConn { get; internal set; }

        /// <summary>
        /// The used volume in percentage
        /// </summary>
        public int UsedPerc { get; internal set; }

        /// <summary>
        /// Flag if the Speed reduction is already activated
        /// </summary>
        public bool ReducedSpeed { get; internal set; }

        /// <summary>
        /// Flag if the Speed reduction is in effect
        /// </summary>
        public bool CutOff { get; internal set; }

        /// <summary>
        /// Profile Name of the actual "Mobiles Volumen"
        /// </summary>
        public string ProfileName { get; internal set; }

        /// <summary>
        /// The Validity Period of the "Mobiles Volumen" Profiles
        /// </summary>
        public VMValidityPeriod ValidityPeriod { get; internal set; }

        /// <summary>
        /// Remaining time
        /// </summary>
        public string RemainingTimeStr { get; internal set; }
        /// <summary>
        /// Total charge
        /// </summary>
        public string TotalChargeStr { get; internal set; }

    }
}
