using ObmeRia.MView;
using System;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Represents the latest Mobile Volume user states, so that to avoid to display notification to the user while he is modifying this mobile volume within the Config page
    /// </summary>
    internal class MobileVolumeUserStates
    {
        /// <summary>
        /// Constructs "MobileVolumeUserStates"
        /// </summary>
        internal MobileVolumeUserStates()
        {
            Perc80Shown = false;
            SpeedReducedShown = false;
            UsedVolume = 0;
            UsedPerc = 0;
        }

        /// <summary>
        /// Flag when the 80% within
        /// the "Mobiles Volumen" is already shown
        /// 
        /// </summary>
        internal bool Perc80Shown { get; set; }
        /// <summary>
        /// "Mobiles Volumen" Speed reduced is already shown
        /// </summary>
        internal bool SpeedReducedShown { get; set; }
        /// <summary>
        /// Used Volume of "Mobiles Volumen"
        /// </summary>
        internal long UsedVolume { get; set; }
        /// <summary>
        /// Used Percentage of "Mobiles Volumen"
        /// </summary>
        internal int UsedPerc { get; set; }

        /// <summary>
        /// Used for logging the notification state, with the same field order as the constructor.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Perc80Shown: {0}, SpeedReducedShown {1}, UsedVolume {2}, UsedPerc {3}"
                              , Perc80Shown, SpeedReducedShown, UsedVolume, UsedPerc);
        }
    }
}
