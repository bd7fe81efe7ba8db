using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class DeviceInfo_GetInfo
    {
        /// <summary>
        /// 
        /// </summary>
        public DeviceInfo_GetInfo()
        { }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// ManufacturerName:: AVM GmbH
        /// </summary>
        [DataMember(Order = 1)]
        public String ManufacturerName { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// ManufacturerOUI:: 0CC6AC
        /// </summary>
        [DataMember(Order = 2)]
        public String ManufacturerOUI { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// Modelname:: FRITZ!Box Fon WLAN 7270
        /// </summary>
        [DataMember(Order = 3)]
        public String Modelname { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// Description:: FRITZ!Box Fon WLAN 7270
        /// </summary>
        [DataMember(Order = 4)]
        public String Description { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// Serialnumber
        /// </summary>
        [DataMember(Order = 5)]
        public String Serialnumber { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// Firmwareversion:: 06.23
        /// </summary>
        [DataMember(Order = 6)]
        public String Firmwareversion { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// HardwareVersion:: 101
        /// </summary>
        [DataMember(Order = 7)]
        public String HardwareVersion { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// SpecVersion:: 1.1
        /// </summary>
        [DataMember(Order = 8)]
        public String SpecVersion { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// ProvisioningCode:: 1&amp;1
        /// </summary>
        [DataMember(Order = 9)]
        public String ProvisioningCode { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]<br />
        /// Uptime:: 82239
        /// </summary>
        [DataMember(Order = 10)]
        public Int64 UpTime { get; set; }

        /// <summary>
        /// [LTE_EvocWatchExt.TR64_DeviceInfo.GetInfo()]
        /// </summary>
        [DataMember(Order = 11)]
        public DateTime LastDataRead { get; set; }
    }
}
