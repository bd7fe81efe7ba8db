/*
 * Serializable containers for HomePlug powerline results. A HomePlugResult names the local adapter
 * by a MAC string and lists the HomePlugDevice entries found through it. Each device holds adapter
 * and PLC MACs, an identifier, and optional info, version, PHY rate and update details.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Fendavel.MSystemHlp.Container;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2.HomePlug
{
    [DataContract]
    public sealed class HomePlugResult
    {
        /// <summary>
        /// The default constructor leaves devices null, so a list must be assigned before entries
        /// can be added.
        /// </summary>
        public HomePlugResult()
        {
        }

        private string _adapterMac;

        [DataMember(Order = 1)]
        public string AdapterMac
        {
            get { return _adapterMac; }
            set { _adapterMac = value; }
        }

        private List<HomePlugDevice> _devices;

        [DataMember(Order = 2)]
        public List<HomePlugDevice> devices
        {
            get { return _devices; }
            set { _devices = value; }
        }
    }//HomePlugResult

    [DataContract]
    public sealed class HomePlugDevice
    {
        public HomePlugDevice()
        {
        }

        private MACAddress _adapterMac;

        [DataMember(Order = 1)]
        public MACAddress AdapterMac
        {
            get { return _adapterMac; }
            set { _adapterMac = value; }
        }

        private string _adapterId;

        [DataMember(Order = 2)]
        public string AdapterID
        {
            get { return _adapterId; }
            set { _adapterId = value; }
        }

        private MACAddress _plcMac;

        [DataMember(Order = 3)]
        public MACAddress PlcMac
        {
            get { return _plcMac; }
            set { _plcMac = value; }
        }

        private PlcInfo _plcInfo;

        [DataMember(Order = 4)]
        public PlcInfo PlcInfo
        {
            get { return _plcInfo; }
            set { _plcInfo = value; }
        }

        private PlcVersion _plcVersion;

        [DataMember(Order = 5)]
        public PlcVersion PlcVersion
        {
            get { return _plcVersion; }
            set { _plcVersion = value; }
        }

        private PlcPhyRateList _plcPhyRates;

        [DataMember(Order = 6)]
        public PlcPhyRateList PlcPhyRates
        {
            get { return _plcPhyRates; }
            set { _plcPhyRates = value; }
        }

        private IPMacUpdateInfo _updateInfo;

        [DataMember(Order = 7)]
        public IPMacUpdateInfo UpdateInfo
        {
            get { return _updateInfo; }
            set { _updateInfo = value; }
        }

        /// <summary>
        /// Joins the PLC MAC, a newline, and a label. The label is PlcInfo.mfg if PlcInfo exists,
        /// else PlcVersion.hardware, else the literal "Nicht vorhanden". A newline and
        /// PlcVersion.status follow only when PlcVersion exists; for example, a null PlcInfo with a
        /// set PlcVersion gives MAC, hardware and status on three lines. PlcMac is called without a
        /// null check, so it must be set.
        /// </summary>
        public override string ToString()
        {
			string[] toret = new string[] { PlcMac.ToString(), "\n" , ( PlcInfo != null ? PlcInfo.mfg : ( PlcVersion != null ? PlcVersion.hardware : "Nicht vorhanden" ) ), ( PlcVersion != null ? "\n" : "" ), ( PlcVersion != null ? PlcVersion.status.ToString() : "" ) };
			return String.Concat(toret);
        }
    }//HomePlugDevice
}//ns
