/*
 * Serializable containers for mobile broadband adapter results. An MbnResult names an adapter by a
 * MAC string and lists MbnDevice entries, each carrying a MACAddress and an identifier.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using Fendavel.MSystemHlp.Container;

namespace Fendavel.MInfraIS2.Mbn
{
	[DataContract]
	public sealed class MbnResult
	{
		public MbnResult()
		{
		}

        private string _adapterMac;

        [DataMember(Order = 1)]
        public string AdapterMac
		{
			get { return _adapterMac; }
			set { _adapterMac = value; }
        }

        private List<MbnDevice> _devices;

        [DataMember(Order = 2)]
        public List<MbnDevice> devices
		{
			get { return _devices; }
			set { _devices = value; }
        }
	}//MbnResult

    [DataContract]
    public sealed class MbnDevice
    {
        public MbnDevice()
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

        public override string ToString()
        {
			// Requires AdapterMac to be set, because the default constructor leaves it null.
			return AdapterMac.ToString();
        }
    }//MbnDevice
}//ns
