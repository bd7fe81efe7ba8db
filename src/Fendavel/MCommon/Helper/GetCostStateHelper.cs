using System;

namespace MCommon.Helper
{
    /// <summary>
    /// The cost calculation profiles of the mobile volume data (Apollo): the data volume counters are
    /// read from the LTE router the connection runs over, the Speedport LTE (EconByHuawei_ETL) or the
    /// Speedport LTE II (EconByStarwind).
    /// </summary>
    public static class GetCostStateHelper
    {
        public const string EconByHuawei_ETL = "EconByHuawei_ETL";
        public const string EconByStarwind = "EconByStarwind";

        /// <summary>
        /// One line naming the profile and the router it counts on, e.g. "EconByStarwind (Speedport LTE II)";
        /// an unknown profile is named as it is.
        /// </summary>
        public static string GetApolloCostCalculationProfile(string profile)
        {
            if (string.Equals(profile, EconByHuawei_ETL, StringComparison.Ordinal))
            {
                return profile + " (" + IPMacHelper.SpeedportLTERouterName + ")";
            }
            if (string.Equals(profile, EconByStarwind, StringComparison.Ordinal))
            {
                return profile + " (" + IPMacHelper.SpeedportLTE2_RouterName + ")";
            }
            return profile ?? string.Empty;
        }
    }
}
