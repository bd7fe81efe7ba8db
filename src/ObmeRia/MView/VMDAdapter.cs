/*
 * Holds a copy of one network adapter's identity, addresses, gateways, DNS servers, DHCP settings
 * and speed. FillFromCMIOB_Adapter loads all of it from a CMIOB_Adapter in one pass, and a null
 * source leaves every property as it was.
 */
using Fendavel.MInfraIS2.Info;
using System;
using ObmeRia.View.ValueConverter;

namespace ObmeRia.MView
{
    public class VMDAdapter
    {
		public String DeviceID { get; set; }
		public String MACAddress { get; set; }
		public Fendavel.MSystemHlp.SystemNetwork.NetwInterfaceTypeValues NetwInterfaceTypeID { get; set; }
		public String AdapterState { get; set; }
		public String Name { get; set; }
		public String NetConnectionID { get; set; }

		public String[] IPAddressv4 { get; set; }
		public String[] IPAddressv6 { get; set; }

		public String[] IPSubnetv4 { get; set; }
		public String[] IPSubnetv6 { get; set; }

		public String[] DNSServerIPv4 { get; set; }
		public String[] DNSServerIPv6 { get; set; }

		public String[] DefaultIPGatewayIPv4 { get; set; }
		public String[] DefaultIPGatewayIPv6 { get; set; }

		public String DHCPServer { get; set; }
		public Boolean DHCPEnabled { get; set; }

		public Int64 Speed { get; set; }


		/// <summary>
		/// Each call overwrites every property from the given adapter. Until the first call they
		/// hold their default values, such as null, false and 0.
		/// </summary>
		public void FillFromCMIOB_Adapter(CMIOB_Adapter adapter)
		{
			if (adapter == null)
			{
				return;
			}


			this.DeviceID = adapter.DeviceID;
			this.MACAddress = adapter.MACAddress;
			this.NetwInterfaceTypeID = adapter.NetwInterfaceType;
			this.Name = adapter.Name;
			this.NetConnectionID = adapter.NetConnectionID;
			this.IPAddressv4 = adapter.IPAddressv4;
			this.IPAddressv6 = adapter.IPAddressv6;
			this.IPSubnetv4 = adapter.IPSubnetv4;
			this.IPSubnetv6 = adapter.IPSubnetv6;
			this.DefaultIPGatewayIPv4 = adapter.DefaultIPGatewayIPv4;
			this.DefaultIPGatewayIPv6 = adapter.DefaultIPGatewayIPv6;
			this.DNSServerIPv4 = adapter.DNSServerIPv4;
			this.DNSServerIPv6 = adapter.DNSServerIPv6;
			this.DHCPServer = adapter.DHCPServer;
			this.DHCPEnabled = adapter.DHCPEnabled;
			this.Speed = adapter.Speed;

			// AdapterState is the one value not taken as-is: the converter turns the source status
			// into text.
			this.AdapterState = ConverterNetworkAdapterStatus2String.NetworkAdapterStatus2String(adapter.AdapterState);
		}
	}
}
