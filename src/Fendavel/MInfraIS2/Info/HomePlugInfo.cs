/*
 * Holds one device's powerline adapter data and merges a newer reading into it in place. Merge
 * walks the five data members in order. The text and model go through CMIOB_BaseOb.ch, while the
 * three nested objects go through the private ch overloads, and all of them add to one shared
 * counter. Those overloads either swap whole references or hand off to the nested object's own
 * merge. The explicit IFirmwareDescriptor members report a fixed product class plus model and
 * firmware text read from PlcInfo and PlcVersion, falling back to "[null]".
 */
using System;
using System.Runtime.Serialization;
using Fendavel.MSystemHlp.SELROLIA.Firmware;

namespace Fendavel.MInfraIS2.Info
{
    [Serializable]
    [DataContract]
    public sealed class HomePlugInfo : IFirmwareDescriptor
    {
        public HomePlugInfo()
        {
        }

        [DataMember(Order = 1)]
        public string description
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public HomePlugModel HomePlugModel
        {
            get;
            set;
        }

        [DataMember(Order = 3)]
        public PlcVersion PlcVersion
        {
            get;
            set;
        }

        [DataMember(Order = 4)]
        public PlcInfo PlcInfo
        {
            get;
            set;
        }

        [DataMember(Order = 5)]
        public PlcPhyRateList PlcPhyRates
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true when any member counted a change, and only then adds the local total to the
        /// caller's counter, so one caller counter can sum changes across several objects. source
        /// must be non-null because its properties are read without a check.
        /// </summary>
        public bool Merge(HomePlugInfo source, ref int ChangesBitMask)
        {
            bool mask = false;

            int TempChangesBitMask = 0;
            description = CMIOB_BaseOb.ch(description, source.description, ref TempChangesBitMask);
            HomePlugModel = CMIOB_BaseOb.ch<HomePlugModel>(HomePlugModel, source.HomePlugModel, ref TempChangesBitMask);
            PlcVersion = ch(PlcVersion, source.PlcVersion, ref TempChangesBitMask);
            PlcInfo = ch(PlcInfo, source.PlcInfo, ref TempChangesBitMask);
            PlcPhyRates = ch(PlcPhyRates, source.PlcPhyRates, ref TempChangesBitMask);

            if (TempChangesBitMask > 0)
            {
                ChangesBitMask += TempChangesBitMask;
                mask = true;
            }
            return mask;
        }


        /// <summary>
        /// All three overloads share this null handling: both null stays null with no count; only
        /// source set adopts the source reference and counts 1; only target set clears the target
        /// to null and counts 1; both set merges into the existing target.
        /// </summary>
        private PlcVersion ch(PlcVersion targetvalue, PlcVersion sourcevalue, ref int ChangesBitMask)
        {
            if (targetvalue == null)
            {
                if (sourcevalue != null)
                {
                    targetvalue = sourcevalue;
                    ChangesBitMask++;
                }
            }
            else
                if (sourcevalue == null)
                {
                    targetvalue = sourcevalue;
                    ChangesBitMask++;
                }
                else
                    targetvalue.merge_PlcVersion(sourcevalue, ref ChangesBitMask);


            // In the both-set case merge_PlcVersion adds its own inner total to the same counter,
            // instead of a single increment.
            return targetvalue;
        }

        private PlcInfo ch(PlcInfo targetvalue, PlcInfo sourcevalue, ref int ChangesBitMask)
        {
            if (targetvalue == null)
            {
                if (sourcevalue != null)
                {
                    targetvalue = sourcevalue;
                    ChangesBitMask++;
                }
            }
            else
                if (sourcevalue == null)
                {
                    targetvalue = sourcevalue;
                    ChangesBitMask++;
                }
                else
                    targetvalue.merge_PlcInfo(sourcevalue, ref ChangesBitMask);


            return targetvalue;
        }

        private PlcPhyRateList ch(PlcPhyRateList targetvalue, PlcPhyRateList sourcevalue, ref int ChangesBitMask)
        {
            if (targetvalue == null)
            {
                if (sourcevalue != null)
                {
                    targetvalue = sourcevalue;
                    ChangesBitMask++;
                }
            }
            else
                if (sourcevalue == null)
                {
                    targetvalue = sourcevalue;
                    ChangesBitMask++;
                }
                else
                {
                    // Unlike the other two overloads, a list merge adds at most 1, however much
                    // changed inside it.
                    if (targetvalue.Merge(sourcevalue))
                        ChangesBitMask++;
                }

            return targetvalue;
        }

        string IFirmwareDescriptor.ProductClass
        {
            get
            {
                return "HomePlug";
            }
        }

        string IFirmwareDescriptor.ModelName
        {
            get
            {
                // Without PlcInfo the model is the literal "[null]"; with it, mfg is returned as
                // is, even when null.
                if (PlcInfo == null)
                    return "[null]";

                return PlcInfo.mfg;
            }
        }

        string IFirmwareDescriptor.FirmwareVersion
        {
            get
            {
                if (PlcVersion == null)
                    return "[null]";

                return PlcVersion.firmware;
            }
        }

        /// <summary>
        /// Returns true only for an exact, case-sensitive match with the literal below; null or
        /// empty input gives false.
        /// </summary>
        public static bool IsBrirenixSpeedportDuo100(string pLCInfo_usr)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(pLCInfo_usr))
                if (pLCInfo_usr.Equals("SpeedportDUO"))
                    result = true;

            return result;
        }
    }
}
