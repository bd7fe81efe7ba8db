using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class LTE_Data
    {
        /// <summary>
        /// 
        /// </summary>
        public LTE_Data()
        { }

        /// <summary>
        /// [9627]:: 9627
        /// </summary>
        [DataMember(Order = 1)]
        public String CurrentUpstreamRate { get; set; }

        /// <summary>
        /// [2496]:: 2496
        /// </summary>
        [DataMember(Order = 2)]
        public String CurrentDownstreamRate { get; set; }

        /// <summary>
        /// [28401]:: 28401<br />
        /// </summary>
        [DataMember(Order = 3)]
        public String RegisteredNetwork { get; set; }

        /// <summary>
        /// [0x2A436]:: 0x2A436<br />
        /// </summary>
        [DataMember(Order = 4)]
        public String CellID { get; set; }

        /// <summary>
        /// Signal quality in unit of bars based on mapping table.
        /// </summary>
        [DataMember(Order = 5)]
        public int SignalQuality { get; set; }

        /// <summary>
        /// [57]:: 57<br />
        /// </summary>
        [DataMember(Order = 6)]
        public int SignalStrengthRaw { get; set; }

        /// <summary>
        /// [0xB]:: 0xB<br />
        /// </summary>
        [DataMember(Order = 7)]
        public int SignalStrengthPercent { get; set; }

        /// <summary>
        /// [SIM_Status:: NORMAL]
        /// </summary>
        [DataMember(Order = 8)]
        public String SIM_Status { get; set; }

        /// <summary>
        /// [LTE_Status:: Initializing - ENABLED, Serviceable - PENDING, Admin - DISABLED, Unknown - SIM Card Ejected]
        /// </summary>
        [DataMember(Order = 9)]
        public String LTE_Status { get; set; }

        /// <summary>
        /// [LTE_Enable:: yes / no]
        /// </summary>
        [DataMember(Order = 10)]
        public Boolean LTE_Enable { get; set; }

        /// <summary>
        /// [SIMIMSI]
        /// </summary>
        [DataMember(Order = 11)]
        public String SIMIMSI { get; set; }

        /// <summary>
        /// [SIM_GroupID: 0x73], [0x163F]
        /// </summary>
        [DataMember(Order = 12)]
        public String SIM_GroupID { get; set; }

        /// <summary>
        /// [ServiceStatus: Normal]
        /// </summary>
        [DataMember(Order = 13)]
        public String ServiceStatus { get; set; }

        #region Methods
        /// <summary>
        /// 1 - Registered network slot is Telecom. And<br />
        /// 2 - SIM_GroupID matches
        /// </summary>
        /// <returns></returns>
        public Boolean Is_LTE_SIMCARD_BRIRENIX()
        {
            // Stays false unless every check below passes, so any missing or unmatched field
            // yields false.
            Boolean fcontinue = false;

            // A null or empty IMSI returns false before Substring is reached, which would
            // otherwise throw.
            if (String.IsNullOrEmpty(SIMIMSI))
                return false;

            // Requires more than six characters so that both Substring calls below stay within
            // bounds.
            if (SIMIMSI.Length > 6)
            {
                // Compares the first three characters literally against "MCC", an exact and
                // case-sensitive match.
                if ("MCC" == SIMIMSI.Substring(0, 3))
                {
                    // Characters 3 and 4 are taken as the network part; for an IMSI starting
                    // "MCC05..." this is "05".
                    string _nwk = SIMIMSI.Substring(3, 2);
                    if ("05" == (_nwk) || "09" == (_nwk))
                    {
                        // Only after the network matches is the group ID required; an empty value
                        // here means false.
                        if (String.IsNullOrEmpty(SIM_GroupID))
                            return false;

                        // Only these two exact strings are accepted, compared by case-sensitive
                        // string equality.
                        if ("0x163D" == SIM_GroupID || "0x163F" == SIM_GroupID)
                        {
                            fcontinue = true;
                        }
                    }
                }
            }

            return fcontinue;
        }
        #endregion
    }
}
