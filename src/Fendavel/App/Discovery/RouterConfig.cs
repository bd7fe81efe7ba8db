/*
 * Holds one router's settings and state on top of DeviceBase, keyed by MAC address: a session,
 * WLAN transfer and channel data, easy-support state, flags, router type and text fields.
 */
using Fendavel.RtrAgent;

namespace App.Discovery
{
	internal sealed class RouterConfig : DeviceBase
	{
		#region Variables

		public RouterSession Connection;
		public TWLANTransferConfigData TransferConfig;
		public bool IsActive;
		public bool IsLocked;
		public TSetWLANChannelData ChannelData;
		public TSetEasySupportState EasySupport;
		public MTOCFG_ROUTERTYP RouterType;
		public string Label;
		public string Address2;
		public string Password;
		public string Key;
		public string Description;

		#endregion

		#region Constructor
		/// <summary>
		/// The router starts with no session or transfer config, inactive and unlocked, with type
		/// UNKNOWN; all other fields keep their language defaults.
		/// </summary>
		public RouterConfig(MacAddress macAddress) : base(macAddress)
		{
			Connection = null;
			TransferConfig = null;
			IsActive = false;
			IsLocked = false;
			RouterType = MTOCFG_ROUTERTYP.UNKNOWN;
		}
		#endregion

	}
}
