/*
 * Defines two data-contract records that are updated by folding a newer copy into an existing one.
 * MobileVolumeData is a flat record of pass, volume, speed and timing fields. CMIOB_IPMac is a
 * network node keyed by an MD5 hash of its MAC address and NetBIOS unit MAC. Each Merge passes one
 * counter by ref through every per-field ch call and list merge, then returns it. For CMIOB_IPMac,
 * the ChangeLastVisibleState methods record per-gateway visibility in Network_RefList, Merge
 * condenses that list into Changes, and DBInit rebuilds missing lists after loading.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using System.Globalization;

namespace Fendavel.MInfraIS2.Info
{
	[DataContract]
	[Serializable ]
	public sealed class MobileVolumeData : IDBHelper<MobileVolumeData>
	{

		#region All member

		/// <summary>
		/// The Order values fix the data-contract member order for both types, so renumbering or
		/// inserting members changes the serialized layout.
		/// </summary>
		[DataMember(Order = 01)]
		public EnumWrapper<SessionState> SessionState { get; set; }

		[DataMember(Order = 02)]
		public DateTime NextUpdate { get; set; }

		[DataMember(Order = 03)]
		public DateTime LastUpdate { get; set; }

		[DataMember(Order = 04)]
		public string[] Subscriptions { get; set; }

		[DataMember(Order = 05)]
		public string Title { get; set; }

		[DataMember(Order = 06)]
		public bool IsRoaming { get; set; }

		[DataMember(Order = 07)]
		public bool NeedsReconnect { get; set; }

		[DataMember(Order = 08)]
		public bool HasOffers { get; set; }

		[DataMember(Order = 09)]
		public string PassName { get; set; }

		[DataMember(Order = 10)]
		public EnumWrapper<PassStage> PassStage { get; set; }

		[DataMember(Order = 11)]
		public EnumWrapper<ValidityPeriod> ValidityPeriod { get; set; }

		[DataMember(Order = 12)]
		public long InitialVolume { get; set; }

		[DataMember(Order = 13)]
		public string InitialVolumeStr { get; set; }

		[DataMember(Order = 14)]
		public long UsedVolume { get; set; }

		[DataMember(Order = 15)]
		public string UsedVolumeStr { get; set; }

		[DataMember(Order = 16)]
		public DateTime UsedAt { get; set; }

		[DataMember(Order = 17)]
		public string TotalChargeStr { get; set; }

		[DataMember(Order = 18)]
		public int UsedPercentage { get; set; }

		[DataMember(Order = 19)]
		public string RemainingTimeStr { get; set; }

		[DataMember(Order = 20)]
		public int RemainingSeconds { get; set; }

		[DataMember(Order = 21)]
		public long DownSpeed { get; set; }

		[DataMember(Order = 22)]
		public string DownSpeedStr { get; set; }

		[DataMember(Order = 23)]
		public long UpSpeed { get; set; }

		[DataMember(Order = 24)]
		public string UpSpeedStr { get; set; }
		
		[Obsolete("NoLongerSupported has been deprecated in OM 2.0 and later. Please use SELROLIAApolloServiceAvailable instead.")]
		[DataMember(Order = 25)]
		public bool NoLongerSupported { get; set; }
			
		#endregion

		/// <summary>
		/// Missing names print as "null" and the percentage follows PassName with no space.
		/// Example: Subscriptions {"a","b"}, Title "", PassName "p", UsedPercentage 40 gives
		/// "Subscriptions:a,b Title=null PassName=p%=40".
		/// </summary>
		public override string ToString()
		{
			return string.Concat(
				"Subscriptions:",
				this.Subscriptions == null ? "null" : string.Join(",", this.Subscriptions),
				" Title=",
				string.IsNullOrEmpty(this.Title) ? "null" : this.Title,
				" PassName=",
				!string.IsNullOrEmpty(this.PassName) ? this.PassName : "null",
				"%=",
				this.UsedPercentage.ToString()
				);
		}

		#region IDBHelper<MobileVolumeData> Members

		/// <summary>
		/// Always throws NotSupportedException, so this type cannot be matched by DBEqual and
		/// callers may only Merge it.
		/// </summary>
		public bool DBEqual(MobileVolumeData source)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Folds all 25 data members from source into this instance through CMIOB_BaseOb.ch and
		/// returns the shared counter. Source must not be null, because each of its members is read
		/// directly.
		/// </summary>
		public int Merge(MobileVolumeData source)
		{
			int merge = 0;
			this.SessionState = CMIOB_BaseOb.ch(this.SessionState		, source.SessionState		, ref merge);
			this.NextUpdate= CMIOB_BaseOb.ch(this.NextUpdate		, source.NextUpdate		, ref merge);
			this.LastUpdate= CMIOB_BaseOb.ch(this.LastUpdate		, source.LastUpdate		, ref merge);
			this.Subscriptions= CMIOB_BaseOb.ch(this.Subscriptions		, source.Subscriptions		, ref merge);
			this.Title= CMIOB_BaseOb.ch(this.Title		, source.Title		, ref merge);
			this.IsRoaming= CMIOB_BaseOb.ch(this.IsRoaming		, source.IsRoaming		, ref merge);
			this.NeedsReconnect= CMIOB_BaseOb.ch(this.NeedsReconnect		, source.NeedsReconnect		, ref merge);
			this.HasOffers= CMIOB_BaseOb.ch(this.HasOffers		, source.HasOffers		, ref merge);
			this.PassName= CMIOB_BaseOb.ch(this.PassName		, source.PassName		, ref merge);
			this.PassStage = CMIOB_BaseOb.ch(this.PassStage		, source.PassStage		, ref merge);
			this.ValidityPeriod = CMIOB_BaseOb.ch(this.ValidityPeriod, source.ValidityPeriod	, ref merge);
			this.InitialVolume= CMIOB_BaseOb.ch(this.InitialVolume		, source.InitialVolume	, ref merge);
			this.InitialVolumeStr= CMIOB_BaseOb.ch(this.InitialVolumeStr		, source.InitialVolumeStr	, ref merge);
			this.UsedVolume= CMIOB_BaseOb.ch(this.UsedVolume		, source.UsedVolume		, ref merge);
			this.UsedVolumeStr= CMIOB_BaseOb.ch(this.UsedVolumeStr		, source.UsedVolumeStr	, ref merge);
			this.UsedAt= CMIOB_BaseOb.ch(this.UsedAt		, source.UsedAt		, ref merge);
			this.TotalChargeStr= CMIOB_BaseOb.ch(this.TotalChargeStr		, source.TotalChargeStr	, ref merge);
			this.UsedPercentage= CMIOB_BaseOb.ch(this.UsedPercentage		, source.UsedPercentage	, ref merge);
			this.RemainingTimeStr= CMIOB_BaseOb.ch(this.RemainingTimeStr		, source.RemainingTimeStr	, ref merge);
			this.RemainingSeconds= CMIOB_BaseOb.ch(this.RemainingSeconds		, source.RemainingSeconds	, ref merge);
			this.DownSpeed= CMIOB_BaseOb.ch(this.DownSpeed		, source.DownSpeed		, ref merge);
			this.DownSpeedStr= CMIOB_BaseOb.ch(this.DownSpeedStr		, source.DownSpeedStr		, ref merge);
			this.UpSpeed= CMIOB_BaseOb.ch(this.UpSpeed		, source.UpSpeed		, ref merge);
			this.UpSpeedStr= CMIOB_BaseOb.ch(this.UpSpeedStr		, source.UpSpeedStr		, ref merge);
			this.NoLongerSupported= CMIOB_BaseOb.ch(this.NoLongerSupported		, source.NoLongerSupported, ref merge);
						
			return merge;
		}
		#endregion
	}

	[DataContract]
	[Serializable ]
	public sealed class CMIOB_IPMac : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_IPMac>
	{
		/// <summary>
		/// Both arguments are dereferenced by ToString in ComputeMD5Hash, so neither may be a null
		/// reference. An unset unit ID must be passed as a MACAddress whose IsNull() is true.
		/// </summary>
		public CMIOB_IPMac(MACAddress MacAddress, MACAddress MACAddressNBUnitID)
		{
			// init runs first so that ID, type and the empty lists exist before the identity
			// fields are set.
			init();

			// MacHash is set only here and is never changed by Merge, so it stays the key that
			// DBEqual compares.
			this.MacHash = ComputeMD5Hash(MacAddress, MACAddressNBUnitID);
			
			this.MacAddress = MacAddress;
			this.MACAddressNBUnitID = MACAddressNBUnitID;
		}

		/// <summary>
		/// Objects built this way keep MacHash null until it is assigned, and DBEqual needs it to
		/// be non-null.
		/// </summary>
		public CMIOB_IPMac()
		{
			init(); 
		}

		
		#region All Members

		[DataMember(Order = 01)]
		public string MacHash { get; set; }
		
		[DataMember(Order = 02)]
		public MACAddress MacAddress { get; set; }
		
		[DataMember(Order = 03)]
		public string IPAddress { get; set; }

		[DataMember(Order = 04)]
		public string IPAddressSubnetMask { get; set; }

		[DataMember(Order = 05)]
		public MACAddress MACAddressNBUnitID { get; set; }

		[DataMember(Order = 06)]
		public long RTT { get; set; }

		[DataMember(Order = 07)]
		public IPMacType NodeTyp { get; set; }

		[DataMember(Order = 08)]
		public string DeviceIDAdapterLastSeen_Ref { get; set; }

		[DataMember(Order = 09)]
		public string MacAddressAdapterLastSeen_Ref { get; set; }

		[DataMember(Order = 10)]
		public string IPAdapterLastSeen_Ref { get; set; }

		[DataMember(Order = 11)]
		public string DefaultIPGatewayIPv4 { get; set; }

		[DataMember(Order = 12)]
		public MInfraIS2.Info.NBShareList NBShareList { get; set; }

		[DataMember(Order = 13)]
		public MInfraIS2.Info.NBShareList NBPrinter { get; set; }

		[DataMember(Order = 14)]
		public NBServerType NBServerType { get; set; }

		[DataMember(Order = 15)]
		public bool IsUnix { get; set; }

		[DataMember(Order = 16)]
		public string OperationSystem { get; set; }

		[DataMember(Order = 17)]
		public int MajorVersion { get; set; }

		[DataMember(Order = 18)]
		public int MinorVersion { get; set; }

		[DataMember(Order = 19)]
		public string NBName { get; set; }

		[DataMember(Order = 20)]
		public string NBWorkGroupOrDomain { get; set; }

		[DataMember(Order = 21)]
		public string NetBiosComment { get; set; }

		[DataMember(Order = 22)]
		public string SystemType { get; set; }

		[DataMember(Order = 23)]
		public string CompType { get; set; }

		[DataMember(Order = 24)]
		public string DNSName { get; set; }

		[DataMember(Order = 25)]
		public HttpInfo HttpInfo { get; set; }

		[DataMember(Order = 26)]
		public HomePlugInfo HomePlugInfo { get; set; }

		/// <summary>
		/// Stamped with local time by the Visibility setter whenever Detected is assigned, and
		/// otherwise replaced through Merge.
		/// </summary>
		[DataMember(Order = 27)]
		public DateTime LastSeenDateTime { get; set; }

		[DataMember(Order = 28)]
		public Adapter_RefList Adapter_RefList { get; set; }
		
		[DataMember(Order = 29)]
		public IPMacUpdateInfo UpdateInfo { get; set; }
		
		[DataMember(Order = 30)]
		public UPnP_RefList UPnP_RefList { get; set; }

		/// <summary>
		/// Set by ChangeLastVisibleState2Detected on a not-detected-to-detected transition, and
		/// copied from the network entry on the opposite transition.
		/// </summary>
		[DataMember(Order = 31)]
		public DateTime LastChangeToDetected { get; set; }

		[DataMember(Order = 32)]
		public DateTime LastActiveChangeToNotDetected{ get; set; }

		/// <summary>
		/// Recomputed by Merge from Network_RefList through get_isChanged instead of being merged
		/// from the source.
		/// </summary>
		[DataMember(Order = 33)]
		public IPMacChangeFlags Changes { get; set; }

		[DataMember(Order = 34)]
		public Visibility LastVisibleState { get; set; }

		/// <summary>
		/// Keyed by gateway MAC string, with MACAddress.Null's text used for an empty gateway. It
		/// is enumerated under its SyncRoot lock.
		/// </summary>
		[DataMember(Order = 35)]
		public Network_RefList Network_RefList { get; set; }
	
		#endregion

		/// <summary>
		/// Each call draws a new Guid, so every constructed object gets its own ID, including ones
		/// later filled by Merge.
		/// </summary>
		private void init()
		{
			ID = Guid.NewGuid();
			Typ = CMIOBObjectType.IPMac;
			Description = "NetObj";
			isSignaled = false;

			this.NBShareList = new NBShareList();
			this.NBPrinter = new NBShareList();
			this.Adapter_RefList = new Adapter_RefList();
			this.UpdateInfo = new IPMacUpdateInfo();
			this.UPnP_RefList = new UPnP_RefList();
			this.Network_RefList = new Network_RefList();
		}

		 	

		/// <summary>
		/// Produces "mac|ip|unit|nodetype|visibility". A missing MAC or IP prints "null", but a
		/// missing unit ID prints as an empty field.
		/// </summary>
		public override string ToString()
		{
			return 
			(
				(this.MacAddress == null) ? "null" : this.MacAddress.ToString()) +
				"|"+
				((IPAddress == null) ? "null":IPAddress.ToString()) +
				"|"+
				(this.MACAddressNBUnitID != null ? this.MACAddressNBUnitID.ToString() : string.Empty ) +
				"|"+
				this.NodeTyp.ToString() +
				"|"+
				this.Visibility.ToString()
			;
		}

		public override string ToExtString()
		{
			return this.ToString();
		}

		/// <summary>
		/// Recomputes the hash from the given pair and compares it with the stored MacHash,
		/// ignoring letter case.
		/// </summary>
		public bool VerifyMd5Hash4(MACAddress MacAddress, MACAddress MACAddressNBUnitID)
		{
			return VerifyMd5Hash(MacAddress, MACAddressNBUnitID, this.MacHash);
		}
		
		/// <summary>
		/// Builds "mac,unit", or "mac,mac" when the unit ID IsNull(), so (m, null-unit) and (m, m)
		/// yield the same hash. The unit's ToString runs before the IsNull check, so it must be a
		/// live reference.
		/// </summary>
		public static string ComputeMD5Hash(MACAddress MacAddress, MACAddress MACAddressNBUnitID)
		{
			string  InputString = MacAddress.ToString() + "," + MACAddressNBUnitID.ToString();
			if (MACAddressNBUnitID.IsNull())
				InputString = MacAddress.ToString() + "," + MacAddress.ToString();//Only Maddress-->Default NBUnitID=MAddress
			return ComputeMD5Hash(InputString);
		}

		static bool VerifyMd5Hash(MACAddress MacAddress, MACAddress MACAddressNBUnitID, string hash)
		{
			string test = ComputeMD5Hash(MacAddress, MACAddressNBUnitID);
			// Create a StringComparer an compare the hashes.
			StringComparer comparer = StringComparer.OrdinalIgnoreCase;

			if (0 == comparer.Compare(test, hash))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Uppercases the input invariantly and hashes its UTF-8 bytes with MD5. Each of the 16
		/// bytes is written as two lowercase hex digits, giving 32 characters. Casing of the input
		/// therefore never changes the result.
		/// </summary>
		public static string ComputeMD5Hash(string Input)
		{
			// Create a new StringBuilder to collect the bytes
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();
			// Create a new instance of the MD5 object.
			using (MD5 md5Hash = MD5.Create())
			{
				string InputOk = Input.ToUpper(CultureInfo.InvariantCulture);
				// Convert the input string to a byte array and compute the hash.
				byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(InputOk));
				// Loop through each byte of the hashed data 
				// and format each one as a hexadecimal string.
				for (int i = 0; i < data.Length; i++)
				{
					sBuilder.Append(data[i].ToString("x2"));
				}
			}

			// Return the hexadecimal string.
			return sBuilder.ToString();
		}

		/// <summary>
		/// Concatenates the uppercased parts with no separator, so {"ab","cd"} and {"a","bcd"} both
		/// hash "ABCD". The result also differs from the MACAddress overload, which joins with a
		/// comma. A null element throws.
		/// </summary>
		public static string ComputeMD5Hash(string[] InputArray)
		{
			// Create a new StringBuilder to collect the bytes
			StringBuilder sBuilder = new StringBuilder();
			//databuilder contains all data for generate the OneWayHash
			//1	MacAddress
			//2	NBUnitId
			foreach (string input in InputArray)
			{
				sBuilder.Append(input.ToUpper(CultureInfo.InvariantCulture));
			}

			return ComputeMD5Hash(sBuilder.ToString());
		}

		/// <summary>
		/// The setter stamps LastSeenDateTime before storing the value, so any assignment of
		/// Detected, even a repeated one, refreshes the timestamp.
		/// </summary>
		public override Visibility Visibility
		{
			get
			{
				return base.Visibility;
			}
			set
			{
				
				if (value.Equals(Visibility.Detected))
				{
					LastSeenDateTime = DateTime.Now;
				}
				base.Visibility = value;
			}
		}

		#region IDBHelper<CMIOB_IPMac> Members

		/// <summary>
		/// Ordinal, case-sensitive comparison of the two hashes. Both MacHash values must be
		/// non-null, since ToString is called on each.
		/// </summary>
		public bool DBEqual(CMIOB_IPMac source)
		{
			return this.MacHash.ToString().Equals(source.MacHash.ToString());
		}

		/// <summary>
		/// Copies address, NetBIOS, OS, HTTP, HomePlug and timing fields from source, and merges
		/// the four reference lists through their own merge helpers. MacHash, MacAddress and
		/// MACAddressNBUnitID are left untouched, so the node's identity survives the merge.
		/// </summary>
		public int Merge(CMIOB_IPMac source)
		{
			
			int merge = 0;

			this.IPAddress = ch(this.IPAddress, source.IPAddress, ref merge);

			this.IPAddressSubnetMask = ch(this.IPAddressSubnetMask, source.IPAddressSubnetMask, ref merge);
			// The unit ID is not merged; a source that brings a unit ID this record lacks only
			// produces a console warning.
			if (this.MACAddressNBUnitID.IsNull()) 
			{ 
				if (!source.MACAddressNBUnitID.IsNull()) OutputHelper.WriteLine("MMM Warning wrong MacUnitID detected"+this.MACAddressNBUnitID.ToString()); 
			}
			this.RTT= ch(this.RTT, source.RTT, ref merge); 
			this.NodeTyp= ch(this.NodeTyp, source.NodeTyp, ref merge); 
			this.DeviceIDAdapterLastSeen_Ref= ch(this.DeviceIDAdapterLastSeen_Ref, source.DeviceIDAdapterLastSeen_Ref, ref merge); 
			this.MacAddressAdapterLastSeen_Ref= ch(this.MacAddressAdapterLastSeen_Ref, source.MacAddressAdapterLastSeen_Ref, ref merge); 
			this.IPAdapterLastSeen_Ref= ch(this.IPAdapterLastSeen_Ref, source.IPAdapterLastSeen_Ref, ref merge); 
			this.DefaultIPGatewayIPv4= ch(this.DefaultIPGatewayIPv4, source.DefaultIPGatewayIPv4, ref merge); 
			this.NBShareList = NBShareList.MergeNBShareList(this.NBShareList, source.NBShareList, ref merge); 
			this.NBPrinter = NBShareList.MergeNBPrinter(this.NBPrinter, source.NBPrinter, ref merge); 
			this.NBServerType = ch(this.NBServerType, source.NBServerType, ref merge); 
			this.IsUnix = ch(this.IsUnix, source.IsUnix, ref merge); 
			this.OperationSystem = ch(this.OperationSystem, source.OperationSystem, ref merge); 
			this.MajorVersion = ch(this.MajorVersion, source.MajorVersion, ref merge);
			this.MinorVersion = ch(this.MinorVersion, source.MinorVersion, ref merge);
			this.NBName = ch(this.NBName, source.NBName, ref merge);
			this.NBWorkGroupOrDomain = ch(this.NBWorkGroupOrDomain, source.NBWorkGroupOrDomain, ref merge);
			this.NetBiosComment = ch(this.NetBiosComment, source.NetBiosComment, ref merge);
			this.SystemType = ch(this.SystemType, source.SystemType, ref merge); 
			this.CompType = ch(this.CompType, source.CompType, ref merge);
			this.DNSName = ch(this.DNSName, source.DNSName, ref merge); 
			this.HttpInfo = ch(this.HttpInfo, source.HttpInfo, ref merge); 
			this.HomePlugInfo = ch(this.HomePlugInfo, source.HomePlugInfo, ref merge); 
			this.LastSeenDateTime = ch(this.LastSeenDateTime, source.LastSeenDateTime, ref merge); 
			this.Adapter_RefList = Adapter_RefList.MergeAdapter_RefList(this.Adapter_RefList, source.Adapter_RefList, ref merge); 
			this.UpdateInfo = ch(this.UpdateInfo, source.UpdateInfo, ref merge);
			this.UPnP_RefList = UPnP_RefList.MergeUPnP_RefList(this.UPnP_RefList, source.UPnP_RefList, ref merge); 
			this.LastChangeToDetected = ch(this.LastChangeToDetected, source.LastChangeToDetected, ref merge); 
			this.LastActiveChangeToNotDetected = ch(this.LastActiveChangeToNotDetected, source.LastActiveChangeToNotDetected, ref merge); 
			this.LastVisibleState= ch(this.LastVisibleState, source.LastVisibleState, ref merge); 
			this.Network_RefList= Network_RefList.MergeNetwork_RefList(this.Network_RefList, source.Network_RefList, ref merge); 
			
			// Runs after Network_RefList has been merged, so the flags reflect the combined
			// per-network entries.
			this.Changes = get_isChanged();

			// Hands the same counter to the inherited two-argument Merge, so its changes add to
			// the count returned here.
			Merge(source, ref merge);

			return merge;
		}
		#endregion
		
		/// <summary>
		/// Considers only entries that are initial-detect-processed and currently Detected. The
		/// Changes value of the last such entry carrying LastChangeToDetected wins. If several are
		/// detected but not all carry that flag, the result is none. Example: two detected entries
		/// with one flagged gives none; one detected and flagged entry gives that entry's Changes.
		/// </summary>
		IPMacChangeFlags get_isChanged()
		{
			var flag = IPMacChangeFlags.none;
			// invalid the oen who is detected, also in the past
			int detectedCnt = 0, detectedCntTime = 0;
			
			lock(this.Network_RefList.SyncRoot)
			{
				foreach(var d in this.Network_RefList)
				{
					if(!d.Value.WasInitialDetectProcessed) continue;

					var v = d.Value;
					if(v.VisibleState != Visibility.Detected) continue;

					detectedCnt++;
					
					if((v.Changes & IPMacChangeFlags.LastChangeToDetected) == IPMacChangeFlags.LastChangeToDetected)
					{
						detectedCntTime++;
						flag = v.Changes;
					}
				}

				if( 1 < detectedCnt && detectedCntTime < detectedCnt && flag != 0)
				{
					flag = IPMacChangeFlags.none;
				}
			}
			return flag;
		}
		
		/// <summary>
		/// Writes only when NETWORKLIST_DEBUGOUT is defined for the calling code; otherwise calls
		/// to it are dropped.
		/// </summary>
		[Conditional("NETWORKLIST_DEBUGOUT")]
		void log( string str )
		{
			OutputHelper.WriteLine("@@@CIPm get_isChanged: "+str);
		}

		
		
		/// <summary>
		/// Rebuilds lists that loaded data may lack, because deserialization does not run the
		/// constructor that calls init.
		/// </summary>
		public override void DBInit()
		{
			if(this.Network_RefList==null)
			{
				// A missing network list is seeded with one entry per adapter, taken from the
				// adapter's gateway MAC, visibility and last-seen time. Any exception here is
				// swallowed, leaving whatever entries were added.
				this.Network_RefList = new Network_RefList();
				
				// workaround, update, In some case with old cloudplug, the RefList will not be updates (example TestWifiAllwayOn), hanse use the alter 
				try
				{
					if( this.Adapter_RefList != null && this.Adapter_RefList.adapters != null && 0 < this.Adapter_RefList.adapters.Length )
					{
						foreach( Adapter_Ref aref in this.Adapter_RefList.adapters )
						{
							this.Network_RefList.add(aref.GatewayMacAddressLastSeen_Ref, aref.IPMacVisibilityOnAdapter, aref.LastSeenDateTime, false);
						}
					}
				}
				catch(Exception){}
			}
			//else need to be deserialized
			Network_RefList.DBInit();

			
			// dm cloudplug does not send a "Adapter_RefList", generate this information on our side
			if(this.Adapter_RefList==null) this.Adapter_RefList = new Adapter_RefList();
			// With no adapter entries, one is made from the node-level last-seen references, its
			// own visibility and an empty network ref.
			if(this.Adapter_RefList.adapters == null || this.Adapter_RefList.adapters.Length == 0)
			{
				Adapter_RefList.Add(	this.DeviceIDAdapterLastSeen_Ref,
										this.LastSeenDateTime,
										this.Visibility,
										string.Empty, //use default network ref "null"
										false,
										this.MacAddressAdapterLastSeen_Ref,
										this.IPAdapterLastSeen_Ref,
										this.IPAddressSubnetMask);
			}

			this.Adapter_RefList.DBInit();
			// UpdateInfo, NBShareList and NBPrinter are used without null checks, so loaded data
			// must contain them.
			this.UpdateInfo.DBInit();
			this.NBShareList.DBInit();
			this.NBPrinter.DBInit();
			if(this.UPnP_RefList==null) this.UPnP_RefList = new UPnP_RefList();
			this.UPnP_RefList.DBInit();
			
			base.DBInit();
		}

			

		/// <summary>
		/// Both null: no change. Only the source set: take it and count one. Only this set: become
		/// null and count one. Both set: merge source into the existing object, which adds its own
		/// count. The HttpInfo and HomePlugInfo overloads below follow the same rules.
		/// </summary>
		private IPMacUpdateInfo ch(IPMacUpdateInfo x, IPMacUpdateInfo y, ref int contentChanged)
		{
			if (x == null)
			{
				if (y != null)
				{
					x = y;
					contentChanged++;
				}
				//both are null or y==null no change to x, we only change if isNull=!isNull
			}
			else
			{
				if (y == null) //set to y-value only if different to x-value
				{
					x = y;
					contentChanged++;
				}
				else
				{
					x.Merge(y, ref contentChanged);
				}
			}
			return x;
		}

		private HttpInfo ch(
			
			HttpInfo x, HttpInfo y,
			ref int contentChanged
			)
		{
			if (x == null )
			{
				if (y != null)
				{
					// change current data 'x' to the server one 'y'
					x = y;
					contentChanged++;
				}
				// 'y' == null && 'x' == null
				//  no change needed
			}
			else
			{
				if (y == null )
				{
					// 'x' has to be change to 'y' --> to null
					x = y;
					contentChanged++;
				}
				else
				{
					// merge current 'x' value with the ones in 'y' 
					x.merge_HttpInfo( y, ref contentChanged);
				}
			}
			return x;
		}

		private HomePlugInfo ch(HomePlugInfo x, HomePlugInfo y, ref int contentChanged)
		{
			if (x == null)
			{
				if (y != null)
				{
					x = y;
					contentChanged++;
				}
				//both are null or y==null no change to x, we only change if isNull=!isNull
			}
			else
			{
				if (y == null) //set to y-value only if different to x-value
				{
					x = y;
					contentChanged++;
				}
				else
				{
					x.Merge(y, ref contentChanged);
				}
			}
			return x;
		}

	#region Merge Debug Helper routines

		/// <summary>
		/// Calls to these three helpers run only when SHOWMERGEREASON is defined for the calling
		/// code.
		/// </summary>
		[Conditional("SHOWMERGEREASON")]
		void debug_showMerge()
		{
		}

		[Conditional("SHOWMERGEREASON")]
		void debug_show_merge(int contentChanged, string txt)
		{
		}

		[Conditional("SHOWMERGEREASON")]
		void debug_showMergeReasonStr()
		{
		}

	#endregion

		/// <summary>
		/// Returns true when the gateway already had an entry, or when addEntry created one;
		/// otherwise nothing changes and the result is false. Node-level fields change only on a
		/// detected-to-not-detected transition.
		/// </summary>
		public bool ChangeLastVisibleState2NotDetect(DateTime timestamp, string gatewayMacAddress, bool addEntry)
		{
			bool res = false;
			if(string.IsNullOrEmpty(gatewayMacAddress))
			{
				gatewayMacAddress = MACAddress.Null.ToString();
			}
			var o = this.Network_RefList.find(gatewayMacAddress);
			if (o != null)
			{
				// Read before add, because add overwrites the entry's state with NotDetected.
				var lastvisibleOnNetwork = o.VisibleState;
				this.Network_RefList.add(gatewayMacAddress, Visibility.NotDetected, timestamp, true);
				var wasactive = (lastvisibleOnNetwork == Visibility.Detected);

				if(wasactive)
				{
					this.LastVisibleState = Visibility.NotDetected;
					this.LastActiveChangeToNotDetected = timestamp;
					// Carries the entry's detection time into the node, so both transition stamps
					// describe the same network.
					this.LastChangeToDetected = o.LastChangeToDetected;
				}
				
				res = true;
			}
			else
			{
				if(addEntry)
				{
					res = true;
					this.Network_RefList.add(gatewayMacAddress, Visibility.NotDetected, timestamp, true);
				}
			}

			return res;
		}
		
		/// <summary>
		/// Mirrors ChangeLastVisibleState2NotDetect but returns nothing. Node-level fields are
		/// updated only when the gateway's previous state was anything other than Detected.
		/// </summary>
		public void ChangeLastVisibleState2Detected(DateTime timestamp, string gatewayMacAddress, bool addEntry)
		{
			if( string.IsNullOrEmpty( gatewayMacAddress ) )
			{
				gatewayMacAddress = MACAddress.Null.ToString();
			}
			var o = this.Network_RefList.find(gatewayMacAddress);
			if (o != null)
			{
				var lastvisibleOnNetwork = o.VisibleState;
				this.Network_RefList.add(gatewayMacAddress, Visibility.Detected, timestamp, true);
				var wasactive = (lastvisibleOnNetwork != Visibility.Detected);
				if(wasactive)
				{
					this.LastVisibleState = Visibility.Detected;
					this.LastChangeToDetected = timestamp;
					this.LastActiveChangeToNotDetected = o.LastActiveChangeToNotDetected;
				}
				return;
			}

			if(addEntry)
			{
				this.Network_RefList.add(gatewayMacAddress, Visibility.Detected, timestamp, true);
			}
		}

		
		/// <summary>
		/// Builds a new wrapper on every read, and yields null unless HttpInfo is present and
		/// IsSpecialDetect is set.
		/// </summary>
		public HttpInfoSpecial HttpInfoSpecial
		{
			get
			{
				if (this.HttpInfo != null && this.HttpInfo.IsSpecialDetect )
				{
					return new HttpInfoSpecial( this.HttpInfo );
				}

				return null;
			}
		}

		/// <summary>
		/// Wraps any info, unlike the property above, which first checks for null and
		/// IsSpecialDetect.
		/// </summary>
		public static HttpInfoSpecial HttpInfoAsSpecial( HttpInfo info )
		{
			return new HttpInfoSpecial( info );
		}
	}
}
