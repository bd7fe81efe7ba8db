using System;
using System.Runtime.InteropServices;
using System.Timers;
using Fendavel.RtrAgent;
using FENLENOR;
using FENLENOR.InternetGatewayDevice.DeviceInfo;
using FENLENOR.InternetGatewayDevice.ManagementServer;
using FENLENOR.LANDevice.Hosts;
using FENLENOR.LANDevice.WLANConfiguration;
using FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection;
using FENLENOR.WANDevice.WANDSLInterfaceConfig;
using FENLENOR.InternetGatewayDevice.DeviceConfig;
using FENLENOR.InternetGatewayDevice.X_WANDeviceConfig;
using FENLENOR.InternetGatewayDevice.X_VoIP;
using FENLENOR.WANDevice.WANCommonInterfaceConfig;
using App.Discovery;

namespace Fendavel.RtrAgent
{
	using EmbeddedResources = App.Discovery.EmbeddedResources;
	public sealed class MacAddress : IEquatable<MacAddress>
	{
		private string address;

		public MacAddress(string mac)
		{
			this.address = mac;
		}

		public override string ToString()
		{
			return this.address;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj)
		{
			if (null == obj)
			{
				return base.Equals(obj);
			}
			Type type = obj.GetType();
			Type type2 = base.GetType();
			if (type != type2)
			{
				throw new InvalidCastException(EmbeddedResources.ao(9618));
			}
			return this.Equals((MacAddress)obj);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Equals(MacAddress other)
		{
			if (object.ReferenceEquals(null, other))
			{
				return false;
			}
			if (string.IsNullOrEmpty(this.address))
			{
				return string.IsNullOrEmpty(other.address);
			}
			if (string.IsNullOrEmpty(other.address))
			{
				return false;
			}
			string text = this.address.ToUpperInvariant();
			string text2 = other.address.ToUpperInvariant();
			return text == text2;
		}

		public override int GetHashCode()
		{
			if (string.IsNullOrEmpty(this.address))
			{
				return 0;
			}
			string text = this.address.ToUpperInvariant();
			return text.GetHashCode();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator ==(MacAddress mac1, MacAddress mac2)
		{
			return !object.ReferenceEquals(null, mac1) ? mac1.Equals(mac2) : object.ReferenceEquals(null, mac2);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator !=(MacAddress mac1, MacAddress mac2)
		{
			return !object.ReferenceEquals(null, mac1) ? !mac1.Equals(mac2) : !object.ReferenceEquals(null, mac2);
		}
	}
}
