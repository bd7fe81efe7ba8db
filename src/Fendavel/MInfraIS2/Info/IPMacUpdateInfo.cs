/*
 * Holds a device's firmware update status: the state, the installed and offered version text, and
 * when it was read. Merge updates it in place member by member through CMIOB_BaseOb.ch, and DBInit
 * resets it to fixed defaults.
 */
using System;
using System.Runtime.Serialization;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SELROLIA.Firmware;

namespace Fendavel.MInfraIS2.Info
{
    [Serializable]
    [DataContract]
    public sealed class IPMacUpdateInfo
    {
        public IPMacUpdateInfo()
        { 
        }

        [DataMember(Order = 1)]
        public FWUpdateState FWUpdateState
        {
            get;
            set;
        }
        [DataMember(Order = 2)]
        public string FWUpdateDeviceActVersion
        {
            get;
            set;
        }
        [DataMember(Order = 3)]
        public string FWUpdateDeviceNewVersion
        {
            get;
            set;
        }

        [DataMember(Order = 4)]
        public DateTime LastRead
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Formats as "State >> now:A, new:B"; null version strings simply vanish from the
            // text.
            return FWUpdateState.ToString() + " >> now:" + FWUpdateDeviceActVersion + ", new:" + FWUpdateDeviceNewVersion;
        }


        /// <summary>
        /// Adds the local change count to ChangesBitMask and returns true only when at least one
        /// member counted a change; source must be non-null.
        /// </summary>
        public bool Merge(IPMacUpdateInfo source, ref int ChangesBitMask)
        {
            bool mask = false;
            int TempChangesBitMask = 0;

            FWUpdateState = CMIOB_BaseOb.ch<FWUpdateState>(this.FWUpdateState, source.FWUpdateState, ref TempChangesBitMask);
            FWUpdateDeviceActVersion = CMIOB_BaseOb.ch(FWUpdateDeviceActVersion, source.FWUpdateDeviceActVersion, ref TempChangesBitMask);
            FWUpdateDeviceNewVersion = CMIOB_BaseOb.ch(FWUpdateDeviceNewVersion, source.FWUpdateDeviceNewVersion, ref TempChangesBitMask);
            LastRead = CMIOB_BaseOb.ch<DateTime>(LastRead, source.LastRead, ref TempChangesBitMask);

            if (TempChangesBitMask > 0)
            {
                ChangesBitMask += TempChangesBitMask;
                mask = true;
            }
            return mask;
        }


        /// <summary>
        /// Resets to None, empty version strings and DateTime.MinValue, overwriting whatever was
        /// loaded before.
        /// </summary>
        public void DBInit()
        {
            FWUpdateState = FWUpdateState.None;
            FWUpdateDeviceActVersion = string.Empty;
            FWUpdateDeviceNewVersion = string.Empty;
            LastRead = DateTime.MinValue;
        }
    }
}
