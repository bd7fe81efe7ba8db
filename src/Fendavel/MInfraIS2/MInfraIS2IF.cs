using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.ServiceModel;

using Fendavel.MSystemHlp;
using SystemNetwork = Fendavel.MSystemHlp.SystemNetwork;
using WLAN = Fendavel.MSystemHlp.WLAN;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2
{
	/// <summary>
	/// The IS2 WCF scanloop parameter 
	/// </summary>
	[Serializable]
	[DataContract]
	public sealed class ServiceScanModeParams
	{
		/// <summary>
		/// The Order values fix the serialized member order. Changing or reusing them alters the
		/// data contract that peers and stored data expect.
		/// </summary>
		[DataMember(Order = 1)]
		public ScanningModus ScanMode;

		[DataMember(Order = 2)]
		public int OnDemandRepeatCount;

		public ServiceScanModeParams()
		{ }

		public override string ToString()
		{
			// The format is "ScanMode,OnDemandRepeatCount", which Parse reads back.
			return string.Format("{0},{1}", ScanMode.ToString(), OnDemandRepeatCount.ToString());
		}

		public static ServiceScanModeParams Parse(string str)
		{
			ServiceScanModeParams ret = null;

			// Split string on comma characters.
			string[] values = str.Split(',');
			// Missing trailing fields keep their defaults, and fields after the second are
			// ignored.
			ret = new ServiceScanModeParams();

			if (values.Length >= 1) 
			{
				// Enum.Parse is case-sensitive and accepts names or numbers. An empty string or an
				// unknown name throws an ArgumentException, so "" fails here rather than yielding
				// defaults.
				ret.ScanMode = (ScanningModus)Enum.Parse(typeof(ScanningModus), values[0]);
			}

			if (values.Length >= 2) 
			{
				// A non-numeric count throws a FormatException.
				ret.OnDemandRepeatCount = int.Parse(values[1]);
			}
			return ret;
		}
	}
}

namespace Fendavel.MInfraIS2.Info
{
	#region Classes
	/// <summary>
	/// The IS2 Adapter CMIOB entity 
	/// </summary>
	[Serializable]
	[DataContract]
	public sealed class CMIOB_Adapter : CMIOB_BaseOb, IDBHelper<CMIOB_Adapter> 
	{
		#region Constructors
		/// <summary>
		/// CMIOB_Adapter Constructor.
		/// </summary>
		/// <param name="DeviceID">Adapter DeviceID (unique identifier)</param>
		public CMIOB_Adapter(string DeviceID) : this()
		{ this.DeviceID = DeviceID; }
		/// <summary>
		/// CMIOB_Adapter Constructor.
		/// </summary>
		public CMIOB_Adapter()
			: base()
		{
			this.ID = Guid.NewGuid();
			this.Typ = CMIOBObjectType.Adapter;
			this.Description = "CMIOB Adapter";
			this.isSignaled = false;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Windows Device ID
		/// </summary>
		[DataMember(Order = 1)]
		public string DeviceID { get; set; }

		/// <summary>
		/// MAC-address of Adapter 
		/// </summary>
		[DataMember(Order = 2)]
		public string MACAddress { get; set; }

		/// <summary>
		/// CPL type of adaptor.
		/// </summary>
		[DataMember(Order = 3)]
		[Obsolete("AdapterTypeID has been deprecated in OM 2.0 and later. Please use NetwInterfaceType instead.")]
		public AdapterTypeIdValues AdapterTypeID { get; set; }

		/// <summary>
		/// 	CPL State of the Adapter.
		/// </summary>
		[DataMember(Order = 4)]
		public AdapterStateValues _AdapterState { get; set; }

        /// <summary>
        /// Name of the Adapter like : 'Ethernet 1', Marvell Avastar Wireless-AC Network Controller', 'WWAN Adapter'
        /// </summary>
		[DataMember(Order = 5)]
		public string Name { get; set; }

        /// <summary>
        /// GUI Network Connection Name. Tiny RW string.
        /// </summary>
        [DataMember(Order = 6)]
		public string NetConnectionID { get; set; }

		/// <summary>
		/// The address, subnet and gateway arrays may be null. Clone shares them by reference
		/// rather than copying them.
		/// </summary>
		[DataMember(Order = 7)]
		public string[] IPAddressv4 { get; set; }

		[DataMember(Order = 8)]
		public string[] IPAddressv6 { get; set; }

		[DataMember(Order = 9)]
		public string[] IPSubnetv4 { get; set; }

		[DataMember(Order = 10)]
		public string[] IPSubnetv6 { get; set; }

		[DataMember(Order = 11)]
		public string[] DefaultIPGatewayIPv4 { get; set; }

		[DataMember(Order = 12)]
		public string[] DefaultIPGatewayIPv6 { get; set; }

		[DataMember(Order = 13)]
		public string DHCPServer { get; set; }

		[DataMember(Order = 14)]
		public bool DHCPEnabled { get; set; }

		[DataMember(Order = 15)]
		public UInt32 Index { get; set; }

		[DataMember(Order = 16)]
		public string DNSDomain { get; set; }

		[DataMember(Order = 17)]
		public string Caption { get; set; }
		
        /// <summary>
        /// CPL Option. Not Used.
        /// </summary>
		[DataMember(Order = 18)]
		[Obsolete("AdapterOptions has been deprecated in OM 2.0 and later. Please use NetwInterfaceType instead.")]
		public AdapterOptions AdapterOptions { get; set; }

        /// <summary>
        /// Specifies the current data rate of the network connection, in bits per second. 
        /// The Speed property is always in bits per second; therefore, be sure to divide this value by 1,000,000 when specifying the megabits per second
        /// value of the network connection, or by 1,000 when specifying the kilobits per second value of the network connection.
        /// </summary>
		[DataMember(Order = 19)]
		public Int64 Speed { get; set; }

        /// <summary>
        /// Microsoft Network Driver GUID (convertable to PCI/NDIS/CIM_NetworkAdapter InstanceID
        /// (which is useful for CPL ConfigD API calls).
        /// </summary>
		[DataMember(Order = 20)]
		public Guid wmiGUID { get; set; }


		/// <summary>
		/// This is written only by the AdapterState setter, Merge, Clone and DBInit, and it holds
		/// the state before the last real transition.
		/// </summary>
		[DataMember(Order = 21)]
		public AdapterStateValues _LastAdapterState { get; set; }

		[DataMember(Order = 22)]
		public DateTime LastAdapterState2NotInitDateTime { get; set; }

		[DataMember(Order = 23)]
		public DateTime LastAdapterState2ErrorDateTime { get; set; }

		[DataMember(Order = 24)]
		public DateTime LastAdapterState2L2MediaWLan_DownDateTime { get; set; }

		[DataMember(Order = 25)]
		public DateTime LastAdapterState2L3IP_DownDateTime { get; set; }

		[DataMember(Order = 26)]
		public DateTime LastAdapterState2L3IP_UpDateTime { get; set; }

		[DataMember(Order = 27)]
		public DateTime LastAdapterState2DisabledDateTime { get; set; }

		[DataMember(Order = 28)]
		public DateTime LastAdapterState2NotFoundButInDBDateTime { get; set; }

		[DataMember(Order = 29)]
		public DateTime LastAdapterState2HardwareRemovedDateTime { get; set; }

		[DataMember(Order = 30)]
		public string[] DNSServerIPv4 { get; set; }

		[DataMember(Order = 31)]
		public string[] DNSServerIPv6 { get; set; }

		[DataMember(Order = 32)]
		public ActionMode ActionMode { get; set; }

		[DataMember(Order = 33)]
		public int MaxIPMacScans { get; set; }

		/// <summary>
		/// DBInit resets this and IPMacTestedCount to 0.
		/// </summary>
		[DataMember(Order = 34)]
		public int IPMacScanCount { get; set; }

		[DataMember(Order = 35)]
		public int IPMacTestMax { get; set; }

		[DataMember(Order = 36)]
		public int IPMacTestedCount { get; set; }

		[DataMember(Order = 37)]
		public DateTime LastIPMacScanFinished { get; set; }

		[DataMember(Order = 38)]
		public DateTime LastWLanScanFinished { get; set; }

		[DataMember(Order = 39)]
		public DateTime LastRouterScanFinished { get; set; }

		/// <summary>
		/// Current CPL State of <see cref="CMIOB_Adapter"/>.
		/// </summary>
		public AdapterStateValues AdapterState
		{
			// Reading the property has no side effects. Only the setter keeps the transition
			// history.
			get
			{
				return this._AdapterState;
			}
			set
			{
				// Timestamps and _LastAdapterState change only on a real transition. Setting the
				// current value again leaves both untouched, so each LastAdapterState2…DateTime
				// keeps the time the adapter first entered that state.
				if (!this._AdapterState.Equals(value))
				{
					// The previous state must be saved before _AdapterState is overwritten below.
					// Otherwise the outgoing value would be lost.
					this._LastAdapterState = this._AdapterState;
					switch (value)
					{
						case AdapterStateValues.NotInit:
							this.LastAdapterState2NotInitDateTime = DateTime.Now;
							break;
						case AdapterStateValues.Error:
							this.LastAdapterState2ErrorDateTime = DateTime.Now;
							break;
						case AdapterStateValues.L2MediaWLan_Down:
							this.LastAdapterState2L2MediaWLan_DownDateTime = DateTime.Now;
							break;
						case AdapterStateValues.L3IP_Down:
							this.LastAdapterState2L3IP_DownDateTime = DateTime.Now;
							break;
						case AdapterStateValues.L3IP_Up:
							this.LastAdapterState2L3IP_UpDateTime = DateTime.Now;
							break;
						case AdapterStateValues.Disabled:
							this.LastAdapterState2DisabledDateTime = DateTime.Now;
							break;
						case AdapterStateValues.NotFoundButInDB:
							this.LastAdapterState2NotFoundButInDBDateTime = DateTime.Now;
							break;
						case AdapterStateValues.HardwareRemoved:
							this.LastAdapterState2HardwareRemovedDateTime = DateTime.Now;
							break;
						// States without a case here still update _LastAdapterState and
						// _AdapterState, but they get no timestamp.
						default:
							break;
					}
					// Clone, Merge and DBInit write _AdapterState directly, so they change the
					// state without touching the transition timestamps.
					this._AdapterState = value;
				}
			}
		}

        /// <summary>
        /// Own IS2 Adapter state.
        /// </summary>
        [DataMember(Order = 40)]
		public ActionMode volActionState { get; set; }

        /// <summary>
        /// Windows WMI IntefaceType.
        /// WLan is IfType 71 (IEEE80211), Mbn is IfType 237, 243 or 244.
        /// </summary>
        [DataMember(Order = 41)]
		private EnumWrapper<SystemNetwork.NetwInterfaceTypeValues> _NetwInterfaceType { get; set; }

		/// <summary>
		/// The public enum is not serialized itself. The private _NetwInterfaceType wrapper is the
		/// member that is serialized.
		/// </summary>
		public SystemNetwork.NetwInterfaceTypeValues NetwInterfaceType
		{
			get { return this._NetwInterfaceType; }
			set { this._NetwInterfaceType = value; }
		}

		/// <summary>
        /// Collection containing Adapter State(s) of multiple PhyIndex'es
        /// Radio State == 1 is 'ON' 
        /// Radio State == 2 is 'OFF' 
        /// Radio State == 0 is 'Unknown' (uninit/default value) 
		/// </summary>
		[DataMember(Order = 42)]
		public AdapterPhyRadioState[] RadioState { get; set; }

		/// <summary>
		/// Overall Radio state...if we have 2 PHYs, one is OFF and one is ON, WiFi Radio is ON
		/// </summary>
		/// <returns>true, if no radio state is known or any PHY has neither Hard nor Soft Radio state Off</returns>
		public bool IsRadioEnabled()
		{
			bool bRet = false;

			// With no radio data at all, the radio is reported as enabled. An empty array, by
			// contrast, returns false because the loop never sets bRet.
			if (RadioState == null)
			{
				bRet = true;
			}
			else
			{
				// One PHY that is on is enough. A PHY counts as off only if either its hardware or
				// its software switch is Off, and Unknown counts as not Off.
				foreach (AdapterPhyRadioState phySt in RadioState)
				{
					if ((WLAN.WLanDot11RadioState)phySt.HardwareRadioState == WLAN.WLanDot11RadioState.Off)
						continue;
					if ((WLAN.WLanDot11RadioState)phySt.SoftwareRadioState == WLAN.WLanDot11RadioState.Off)
						continue;

					bRet = true;
					break;
				}
			}

			return bRet;
		}

		/// <summary>
		/// Microsoft Network Driver GUID (convertable to PCI/NDIS/CIM_NetworkAdapter InstanceID (which is useful for CPL ConfigD API calls).
		/// </summary>
		public Guid AdapterGUID
		{
			// This is read-only and mirrors wmiGUID, so set wmiGUID to change it.
			get { return this.wmiGUID; }
		}
		#endregion

		#region Overrides
		public override string ToString()
		{
			// DeviceID and Name must not be null here, or this throws. ToExtString guards both.
			return string.Format("{0}, {1}, {2}, {3}", DeviceID.Substring(0, Math.Min(DeviceID.Length, 5)), Name.ToString(), DeviceID.ToString(), this._AdapterState.ToString());
		}

		private string RoundSpeed(Int64 adapterSpeed)
		{
			// The unchecked cast reinterprets a negative speed as a very large unsigned value.
			// That value is then shown in GB/s instead of failing.
			ulong x = unchecked((ulong)adapterSpeed);

			string[] letter = { "GB/s", "MB/s", "KB/s", "B/s" };
            // The loop starts at the largest unit, 1000^3, and divides step by 1000 per unit. For
            // example, 54,000,000 is below 1e9 but at least 1e6, so it prints "54 MB/s".
            ulong step = (ulong)Math.Pow(1000, letter.Length - 1);

            foreach (string item in letter)
			{
				decimal ret = decimal.Divide(x, step);

				if (x >= step)
					return string.Format("{0:0.###} {1}", ret, item);

				step /= 1000;
			}

			// This is reached only when x is below 1, which means a speed of 0 returns "Unknown".
			return "Unknown";
		}

		public override string ToExtString()
		{
			// The null and empty checks keep the truncation safe. DeviceID is cut to 5 characters
			// and Name to 12, so "Ethernet Adapter 2" shows as "Ethernet Ada".
			return string.Format("{0,5} | {1,-10} | {2,-15} | {3,3} | {4}", 
				string.IsNullOrEmpty(DeviceID)        ? DeviceID        : DeviceID.Substring(0, Math.Min(DeviceID.Length, 5)),
				string.IsNullOrEmpty(Name)            ? Name            : Name.Length <= 12 ? Name.ToString() : Name.Substring(0, 12),
				_AdapterState.ToString(),
				IPMacTestedCount.ToString(),
				RoundSpeed(Speed));
		}

		#endregion

		#region Statics
		public static CMIOB_Adapter Clone(CMIOB_Adapter CMIOB_Adapter)
		{
			// The constructor assigns a fresh ID, Typ and Description, and ID is not copied, so
			// the clone has a different ID from its source. The array properties are copied by
			// reference, so both objects share the same address, DNS and RadioState arrays.
			CMIOB_Adapter returnObject = new CMIOB_Adapter(CMIOB_Adapter.DeviceID)
			{
				MACAddress = CMIOB_Adapter.MACAddress,

				AdapterTypeID = CMIOB_Adapter.AdapterTypeID,
				_AdapterState = CMIOB_Adapter._AdapterState,
				Name = CMIOB_Adapter.Name,
				NetConnectionID = CMIOB_Adapter.NetConnectionID,
				IPAddressv4 = CMIOB_Adapter.IPAddressv4,
				IPAddressv6 = CMIOB_Adapter.IPAddressv6,
				IPSubnetv4 = CMIOB_Adapter.IPSubnetv4,
				IPSubnetv6 = CMIOB_Adapter.IPSubnetv6,
				DefaultIPGatewayIPv4 = CMIOB_Adapter.DefaultIPGatewayIPv4,
				DefaultIPGatewayIPv6 = CMIOB_Adapter.DefaultIPGatewayIPv6,
				DHCPServer = CMIOB_Adapter.DHCPServer,
				DHCPEnabled = CMIOB_Adapter.DHCPEnabled,
				Index = CMIOB_Adapter.Index,
				DNSDomain = CMIOB_Adapter.DNSDomain,
				Caption = CMIOB_Adapter.Caption,

				AdapterOptions = CMIOB_Adapter.AdapterOptions,
				Speed = CMIOB_Adapter.Speed,
				wmiGUID = CMIOB_Adapter.wmiGUID,

				LastModifiedDateTime = CMIOB_Adapter.LastModifiedDateTime,
				FirstSeenDateTime = CMIOB_Adapter.FirstSeenDateTime,
				DBVersion = CMIOB_Adapter.DBVersion,
				ContOfSignals = CMIOB_Adapter.ContOfSignals,
				_LastAdapterState = CMIOB_Adapter._LastAdapterState,
				LastAdapterState2DisabledDateTime = CMIOB_Adapter.LastAdapterState2DisabledDateTime,
				LastAdapterState2ErrorDateTime = CMIOB_Adapter.LastAdapterState2ErrorDateTime,
				LastAdapterState2HardwareRemovedDateTime = CMIOB_Adapter.LastAdapterState2HardwareRemovedDateTime,
				LastAdapterState2L2MediaWLan_DownDateTime = CMIOB_Adapter.LastAdapterState2L2MediaWLan_DownDateTime,
				LastAdapterState2L3IP_DownDateTime = CMIOB_Adapter.LastAdapterState2L3IP_DownDateTime,
				LastAdapterState2L3IP_UpDateTime = CMIOB_Adapter.LastAdapterState2L3IP_UpDateTime,
				LastAdapterState2NotFoundButInDBDateTime = CMIOB_Adapter.LastAdapterState2NotFoundButInDBDateTime,
				LastAdapterState2NotInitDateTime = CMIOB_Adapter.LastAdapterState2NotInitDateTime,
				DNSServerIPv4 = CMIOB_Adapter.DNSServerIPv4,
				DNSServerIPv6 = CMIOB_Adapter.DNSServerIPv6,

				ActionMode = CMIOB_Adapter.ActionMode,
				MaxIPMacScans = CMIOB_Adapter.MaxIPMacScans,
				IPMacScanCount = CMIOB_Adapter.IPMacScanCount,
				IPMacTestMax = CMIOB_Adapter.IPMacTestMax,
				IPMacTestedCount = CMIOB_Adapter.IPMacTestedCount,
				LastIPMacScanFinished = CMIOB_Adapter.LastIPMacScanFinished,
				LastWLanScanFinished = CMIOB_Adapter.LastWLanScanFinished,
				LastRouterScanFinished = CMIOB_Adapter.LastRouterScanFinished,
				volActionState = CMIOB_Adapter.volActionState,
				NetwInterfaceType = CMIOB_Adapter.NetwInterfaceType,
				RadioState = CMIOB_Adapter.RadioState,
				
				isSignaled = CMIOB_Adapter.isSignaled
			};
			return returnObject;
		}
		#endregion
        #region IDBHelper
        /// <summary>
        /// Identity for storage is DeviceID alone. Two records with different IDs but the same
        /// DeviceID count as equal.
        /// </summary>
        public bool DBEqual(CMIOB_Adapter source)
		{
			return this.DeviceID == source.DeviceID;
		}

		/// <summary>
		/// Merge CPL Database content according to DB-Flags. DeviceID must be equal.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public int Merge(CMIOB_Adapter source)
		{
			int debugInt = 0;

			// Merging records with different DeviceIDs is refused. A null source or a null source
			// DeviceID throws a NullReferenceException here instead.
			if (!source.DeviceID.Equals(this.DeviceID))
				throw new InvalidOperationException();

			// Every field is passed through ch with the same debugInt. The returned value is
			// whatever ch and base.Merge accumulate in it.
			this.MACAddress = ch(this.MACAddress, source.MACAddress, ref debugInt);

			this.AdapterTypeID = ch<AdapterTypeIdValues>(this.AdapterTypeID, source.AdapterTypeID, ref debugInt);
			// This writes the backing field, so a merged state change records no transition
			// timestamp and does not update _LastAdapterState through the setter.
			this._AdapterState = ch<AdapterStateValues>(this._AdapterState, source._AdapterState, ref debugInt);
			this.Name = ch(this.Name, source.Name, ref debugInt);
			this.NetConnectionID = ch(this.NetConnectionID, source.NetConnectionID, ref debugInt);
			this.IPAddressv4 = ch(this.IPAddressv4, source.IPAddressv4, ref debugInt);
			this.IPAddressv6 = ch(this.IPAddressv6, source.IPAddressv6, ref debugInt);
			this.IPSubnetv4 = ch(this.IPSubnetv4, source.IPSubnetv4, ref debugInt);
			this.IPSubnetv6 = ch(this.IPSubnetv6, source.IPSubnetv6, ref debugInt);
			this.DefaultIPGatewayIPv4 = ch(this.DefaultIPGatewayIPv4, source.DefaultIPGatewayIPv4, ref debugInt);
			this.DefaultIPGatewayIPv6 = ch(this.DefaultIPGatewayIPv6, source.DefaultIPGatewayIPv6, ref debugInt);
			this.DHCPServer = ch(this.DHCPServer, source.DHCPServer, ref debugInt);
			this.DHCPEnabled = ch<bool>(this.DHCPEnabled, source.DHCPEnabled, ref debugInt);
			this.Index = ch<UInt32>(this.Index, source.Index, ref debugInt);
			this.DNSDomain = ch(this.DNSDomain, source.DNSDomain, ref debugInt);
			this.Caption = ch(this.Caption, source.Caption, ref debugInt);

			this.AdapterOptions = ch<AdapterOptions>(this.AdapterOptions, source.AdapterOptions, ref debugInt);
			this.Speed = ch<Int64>(this.Speed, source.Speed, ref debugInt);
			// wmiGUID is the only field merged with an explicit case-insensitive comparison.
			this.wmiGUID = ch<Guid>(this.wmiGUID, source.wmiGUID, ref debugInt, StringComparison.OrdinalIgnoreCase);
			this._LastAdapterState = ch<AdapterStateValues>(this._LastAdapterState, source._LastAdapterState, ref debugInt);
			this.LastAdapterState2DisabledDateTime = ch<DateTime>(this.LastAdapterState2DisabledDateTime, source.LastAdapterState2DisabledDateTime, ref debugInt);
			this.LastAdapterState2ErrorDateTime = ch<DateTime>(this.LastAdapterState2ErrorDateTime, source.LastAdapterState2ErrorDateTime, ref debugInt);
			this.LastAdapterState2HardwareRemovedDateTime = ch<DateTime>(this.LastAdapterState2HardwareRemovedDateTime, source.LastAdapterState2HardwareRemovedDateTime, ref debugInt);
			this.LastAdapterState2L2MediaWLan_DownDateTime = ch<DateTime>(this.LastAdapterState2L2MediaWLan_DownDateTime, source.LastAdapterState2L2MediaWLan_DownDateTime, ref debugInt);
			this.LastAdapterState2L3IP_DownDateTime = ch<DateTime>(this.LastAdapterState2L3IP_DownDateTime, source.LastAdapterState2L3IP_DownDateTime, ref debugInt);
			this.LastAdapterState2L3IP_UpDateTime = ch<DateTime>(this.LastAdapterState2L3IP_UpDateTime, source.LastAdapterState2L3IP_UpDateTime, ref debugInt);
			this.LastAdapterState2NotFoundButInDBDateTime = ch<DateTime>(this.LastAdapterState2NotFoundButInDBDateTime, source.LastAdapterState2NotFoundButInDBDateTime, ref debugInt);
			this.LastAdapterState2NotInitDateTime = ch<DateTime>(this.LastAdapterState2NotInitDateTime, source.LastAdapterState2NotInitDateTime, ref debugInt);

			this.DNSServerIPv4 = ch(this.DNSServerIPv4, source.DNSServerIPv4, ref debugInt);
			this.DNSServerIPv6 = ch(this.DNSServerIPv6, source.DNSServerIPv6, ref debugInt);

			this.ActionMode = ch<ActionMode>(this.ActionMode, source.ActionMode, ref debugInt);
			this.MaxIPMacScans = ch<int>(this.MaxIPMacScans, source.MaxIPMacScans, ref debugInt);
			this.IPMacScanCount = ch<int>(this.IPMacScanCount, source.IPMacScanCount, ref debugInt);
			this.IPMacTestMax = ch<int>(this.IPMacTestMax, source.IPMacTestMax, ref debugInt);
			this.IPMacTestedCount = ch<int>(this.IPMacTestedCount, source.IPMacTestedCount, ref debugInt);
			this.LastIPMacScanFinished = ch<DateTime>(this.LastIPMacScanFinished, source.LastIPMacScanFinished, ref debugInt);
			this.LastWLanScanFinished = ch<DateTime>(this.LastWLanScanFinished, source.LastWLanScanFinished, ref debugInt);
			this.LastRouterScanFinished = ch<DateTime>(this.LastRouterScanFinished, source.LastRouterScanFinished, ref debugInt);

            this.volActionState = ch<ActionMode>(this.volActionState, source.volActionState, ref debugInt);
			this.NetwInterfaceType = ch<SystemNetwork.NetwInterfaceTypeValues>(this.NetwInterfaceType, source.NetwInterfaceType, ref debugInt);
            this.RadioState = ch<AdapterPhyRadioState>(this.RadioState, source.RadioState, ref debugInt);

			// The base fields are merged last, using the same counter.
			base.Merge(source, ref debugInt);

			return debugInt;
		}

		public override void DBInit()
		{
			base.DBInit();
			// These fields are written directly, so no transition timestamp is set.
			// _LastAdapterState is forced to NotInit instead of keeping the prior state.
			this._AdapterState = AdapterStateValues.NotFoundButInDB;
			this._LastAdapterState = AdapterStateValues.NotInit;
			// Only the HardwareRemoved timestamp is cleared. The other transition timestamps keep
			// their stored values.
			this.LastAdapterState2HardwareRemovedDateTime = DateTime.MinValue;
			this.IPMacScanCount = 0;
			this.IPMacTestedCount = 0;
			this.volActionState = Fendavel.MInfraIS2.ActionMode.ScanAll;
		}
		#endregion
		#region Internal/Privates
		/// <summary>
		/// Calls to these methods are removed at compile time unless SHOWMERGEREASON is defined.
		/// </summary>
		[Conditional("SHOWMERGEREASON")]
		private void mr_change()
		{}

		[Conditional("SHOWMERGEREASON")]
		private void mr_reason(int rsn, string addendum)
		{}

		[Conditional("SHOWMERGEREASON")]
		private void mr_end()
		{}

		/// <summary>
		/// This writes output only in builds that define ADMIN_DATES. Otherwise the calls and their
		/// arguments are not evaluated.
		/// </summary>
		[Conditional("ADMIN_DATES")]
		private void other(string text)
		{ OutputHelper.WriteLine("ADMIN_DATES: " + text); }

		#endregion

		#region Adapter aux checks
        /// <summary>
        /// Returns true if adapter is neither WLan nor Mbn.
        /// </summary>
        /// <returns></returns>
		public bool IsLan() 
		{
			// Any type that is neither WLAN nor MBN counts as LAN, including unknown or
			// uninitialised interface types.
			if (IsWlan() == false && IsMbn() == false)
				return true;
			else return false;
		}

        /// <summary>
        ///  Returns true if NetwInterfaceType is IfType 71 (IEEE802.11-WiFi)
        /// </summary>
        /// <returns></returns>
		public bool IsWlan()
		{
			if (NetwInterfaceType == SystemNetwork.NetwInterfaceTypeValues.Ieee80211)
				return true;
			return false;
		}

        /// <summary>
        /// Returns true if NetwInterfaceType is IfType 244 or 237 or 243
        /// </summary>
        /// <returns></returns>
        public bool IsMbn()
		{
			// Any of the three WWAN/MBN interface types makes this true.
			if (NetwInterfaceType != SystemNetwork.NetwInterfaceTypeValues.Wwanpp) //WWAN
				if (NetwInterfaceType != SystemNetwork.NetwInterfaceTypeValues.Wwanpp2) //WWAN FAster
					if (NetwInterfaceType != SystemNetwork.NetwInterfaceTypeValues.Mbn) //MBN Broadband
						return false;
			return true;
		}


		/// <summary>
		/// Check adapter for Disabled, NotFoundButInDB, Error or HardwareRemoved state.
		/// </summary>
		/// <returns>True when adapter is in inactive state.</returns>
		public bool IsInactiveState()
		{
			// This reads through the property, whose getter has no side effects.
			if ((this.AdapterState == AdapterStateValues.Disabled)
				|| (this.AdapterState == AdapterStateValues.NotFoundButInDB)
				|| (this.AdapterState == AdapterStateValues.Error)
				|| (this.AdapterState == AdapterStateValues.HardwareRemoved))
				return true;
			return false;
		}

		/// <summary>
		/// Returns true if ownAdapterIP is in the same subnet as any NetwAdapterServerTypeValues IP 
		/// </summary>
		/// <param name="ownAdapterIP">Full Qualified IP.</param>
		/// <param name="servertype"></param>
		/// <param name="serverIPList">a list of Routers sorted by their IP.</param>
		/// <returns>True if is one of the Routers. Other return values is false.</returns>
		public bool GetServerIPv4toAdapterOwnIPfromServerList(string ownAdapterIP, NetwAdapterServerTypeValues servertype,
			out List<string> serverIPList)
		{
			serverIPList = new List<string>();
			bool boolRet = false;
			string[] serverIPs = null;

			// Only the IPv4 gateway and DNS lists are searched. Any other server type leaves
			// serverIPs null, so the method returns false with an empty list.
			switch (servertype)
			{
				case NetwAdapterServerTypeValues.GatewayIPv4:
					serverIPs = DefaultIPGatewayIPv4;
					break;
				case NetwAdapterServerTypeValues.DNSServerIPv4:
					serverIPs = DNSServerIPv4;
					break;
				default:
					break;
			}
			if (serverIPs != null)
			{
				foreach (string serverIP in serverIPs)
				{
					int x = ownAdapterIP.LastIndexOf(".");
					string OAIPSNet = ownAdapterIP.Substring(0, x);

					int y = serverIP.LastIndexOf(".");
					string OGIPSNet = serverIP.Substring(0, y);

					// Every matching server is collected, not just the first one.
					if (OAIPSNet.Equals(OGIPSNet))
					{
						serverIPList.Add(serverIP);
						boolRet = true;
					}
				}
			}
			return boolRet;
		}

		#endregion
	}

	// BEGIN HELPER CLASSES
	/// <summary>
	/// CPL adapter Radio state helperclass.
	/// </summary>
	[Serializable()]
	[DataContract]
	public sealed class AdapterPhyRadioState : IComparable
	{
		/// <summary>
		/// WLAN Instance PHY
		/// The lowest index is 1
		/// </summary>
		[DataMember(Order = 1)]
		public UInt32 PhyIndex;

        /// <summary>
        /// Let you know if WiFi Radio was switched on. (Can be remotely controled).
        /// 
        /// Enum wraps a WLanDot11RadioState.
        /// This enumeration specifies the state of a radio toggle of a WiFi? device
		/// (WWAN,Long-LTE,LAN) for a specific PHY. 
        /// The state report HardwareRadioState of type is a union of SoftwareRadioState(software toggle - ON|OFF) and HardwareRadioState (hardware or physical (WLAN) radio switch)
        /// 
        /// Radio State == 1 is 'ON' 
		/// Radio State == 2 is 'OFF'
        /// Radio State == 0 is 'Unknown' (uninit/default value)
        /// 
        /// public enum WLAN_DOT11_RADIO_STATE
        ///    {
        ///   dot11_radio_state_unknown,
        ///    dot11_radio_state_on,
        ///    dot11_radio_state_off
        ///    }
        ///   
        /// </summary>
		[DataMember(Order = 2)]
		public EnumWrapper<WLAN.WLanDot11RadioState> SoftwareRadioState;

        /// <summary>
        /// Enum wraps WLanDot11RadioState
        /// This enumeration specifies the state of a radio toggle of a WiFi? device
		/// (WWAN,Long-LTE,LAN) for a specific PHY. 
        /// Can implement the same funcitons as <see cref="SoftwareRadioState"/>
        /// This radio state reflects a Hardware ON/OFF switch (physical while not WWAN).
        /// </summary>
        [DataMember(Order = 3)]
		public EnumWrapper<WLAN.WLanDot11RadioState> HardwareRadioState;

		/// <summary>
		/// A public parameterless constructor lets the serializers create instances.
		/// </summary>
		public AdapterPhyRadioState()
		{}

		// IComparable
		public int CompareTo(object obj)
		{
			// Null or any other type sorts before this instance, because 1 is returned.
			AdapterPhyRadioState rhs = obj as AdapterPhyRadioState;

			if (rhs == null)
				return 1;

			int ret = 0;

			// Objects are ordered by PhyIndex first, then by software state, then by hardware
			// state. This gives a deterministic order for radio-state arrays.
			ret = PhyIndex.CompareTo(rhs.PhyIndex);
			if (ret != 0)
				return ret;
			ret = ((uint)SoftwareRadioState.Value).CompareTo((uint)rhs.SoftwareRadioState.Value);
			if (ret != 0)
				return ret;
			ret = ((uint)HardwareRadioState.Value).CompareTo((uint)rhs.HardwareRadioState.Value);
			return ret;
		}
	}
	#endregion
	// END HELPER CLASSES
}
