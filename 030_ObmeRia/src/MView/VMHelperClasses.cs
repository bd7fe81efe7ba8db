using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SystemNetwork;
using MCommon.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Interfaces;
using ObmeRia.View.ValueConverter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Data;

namespace ObmeRia.MView
{
	/// <summary>
	/// Display data for one network device, filled from discovery results by Fill and compared
	/// field by field through the static Equals.
	/// </summary>
	[Serializable]
	public class VMDNetworkDeviceImageNameContainer
	{
		public String NetbiosName { get; private set; }
		public String DNSName { get; private set; }
		public String IP { get; private set; }
		public String UPnPFirstBestFriendlyName { get; private set; }
		public String TR64RouterModelName { get; private set; }
		public String UserInfoDescription { get; private set; }
		public String HomePlugManufacturer { get; private set; }
		public String HomePlugDescription { get; private set; }

		public Boolean IsDetected { get; private set; }
		public Boolean IsSignaled { get; private set; }

		public MVNetworkDeviceType Type { get; private set; }
		public View.Helper.TR64RouterType TR64RouterType { get; private set; }

		public VMDNetworkDeviceHttpInfo HTTPInfo { get; private set; }

		public Int32 UserInfoIconIndex { get; private set; }

		/// <summary>
		/// Display name falls back in a fixed order: NetBIOS name, then UPnPFirstBestFriendlyName,
		/// then DNS name, then IP. Fill stores empty strings as null, so an empty name never wins
		/// over the next source.
		/// </summary>
		public String Name
		{
			get
			{
				if (!String.IsNullOrEmpty(this.NetbiosName))
				{
					return this.NetbiosName;
				}
				if (!String.IsNullOrEmpty(this.UPnPFirstBestFriendlyName))
				{
					return this.UPnPFirstBestFriendlyName;
				}
				if (!String.IsNullOrEmpty(this.DNSName))
				{
					return this.DNSName;
				}
				return this.IP;
			}
		}

		public Boolean UPnPIsFritzBox7170 { get; private set; }
		public Boolean UPnPIsFritzBox3270 { get; private set; }
		public Boolean UPnPIsFritzBox3170 { get; private set; }
		public Boolean UPnPIsFritzBox7270 { get; private set; }
		public Boolean UPnPIsFritzBox7390 { get; set; }
		public Boolean UPnPIsFritzBox3370 { get; set; }

		public Boolean UPnPIsPrinter { get; private set; }
		public Boolean UPnPContainsMediaDevice { get; private set; }
		public Boolean UPnPIsRouter { get; private set; }
		public Boolean IsFritzBox { get; private set; }
		public Boolean IsSpeedportW100Repeater { get; private set; }
		public Boolean IsSpeedportLTERouter { get; private set; }
		public Boolean IsSpeedportLTE2_Router { get; private set; }
		public Boolean IsLGNAS { get; set; }

		#region ctor
		public VMDNetworkDeviceImageNameContainer()
		{
		}
		#endregion

		/// <summary>
		/// Fill only overwrites the Speedport flags when HttpInfo is present and marked special,
		/// the HomePlug fields when HomePlugInfo is present, the TR-64 fields when tr64Router is
		/// non-null, and the UPnP values when upnpDevices is non-empty. Otherwise they keep what an
		/// earlier call set.
		/// </summary>
		public void Fill(CMIOB_IPMac ipmac, CMIOB_TR64Router tr64Router,
			CMIOB_UPnPDevice[ ] upnpDevices)
		{
			this.IsFritzBox = IPMacHelper.IsFritzBox(ipmac);
			this.IsLGNAS = IPMacHelper.IsLGNAS(ipmac);

			this.IsSignaled = ipmac.isSignaled;
			this.IsDetected = ipmac.Visibility == Visibility.Visible;

			this.NetbiosName = ipmac.NBName;
			// Empty strings become null here so that Name and Equals treat "no value" the same way
			// for every source.
			if (String.IsNullOrEmpty(this.NetbiosName))
				this.NetbiosName = null;
			this.DNSName = ipmac.DNSName;
			if (String.IsNullOrEmpty(this.DNSName))
				this.DNSName = null;
			this.IP = ipmac.IPAddress;
			if (String.IsNullOrEmpty(this.IP))
				this.IP = null;

			if (ipmac.UserInfo != null)
			{
				if (!String.IsNullOrEmpty(ipmac.UserInfo.Description))
				{
					this.UserInfoDescription = ipmac.UserInfo.Description;
				}
				else
				{
					this.UserInfoDescription = null;
				}

				this.UserInfoIconIndex = ipmac.UserInfo.IconIndex;
			}
			else
			{
				this.UserInfoDescription = null;
				this.UserInfoIconIndex = 0;
			}

			// An IPMacType not listed here leaves Type unchanged.
			switch (ipmac.NodeTyp)
			{
				case IPMacType.IP:      // Unknown
					this.Type = MVNetworkDeviceType.Unknown;
					break;
				case IPMacType.Computer:
					this.Type = MVNetworkDeviceType.Computer;
					break;
				case IPMacType.Router:
					this.Type = MVNetworkDeviceType.Router;
					break;
				case IPMacType.Router2:  // TR064Router
					this.Type = MVNetworkDeviceType.TR064Router;
					break;
				case IPMacType.DNSName:
					this.Type = MVNetworkDeviceType.DNSName;
					break;
				case IPMacType.Computer2:
					this.Type = MVNetworkDeviceType.ComputerExtended;
					break;
				case IPMacType.PLCNetworkBridge:
					this.Type = MVNetworkDeviceType.HomePlug;
					break;
				case IPMacType.WLANBridge:
					this.Type = MVNetworkDeviceType.WLanBridge;
					break;
			}

			if (ipmac.HttpInfo != null)
			{
				// For special detection the start-page fields hold model name, firmware version
				// and serial number, and HttpAvailable is never set on this path.
				if (ipmac.HttpInfo.IsSpecialDetect)
				{
					HttpInfoSpecial specDet = ipmac.HttpInfoSpecial;
					this.IsSpeedportW100Repeater = specDet.SpecialType == HTTPSpecialDetectType.SpeedportW100;
					this.IsSpeedportLTERouter = specDet.SpecialType == HTTPSpecialDetectType.SpeedportLTE;
					this.IsSpeedportLTE2_Router = specDet.SpecialType == HTTPSpecialDetectType.SpeedportLTE2;

					// If the special request has not completed, HTTPInfo keeps whatever an earlier
					// Fill left in it.
					if (specDet.ReqResult == HttpReqResult.Request90_Completed)
					{
						// The existing HTTPInfo is reused here, unlike the non-special path, which
						// always replaces it.
						if (this.HTTPInfo == null)
						{
							this.HTTPInfo = new VMDNetworkDeviceHttpInfo();
						}

						this.HTTPInfo.SetHttpNetworkDeviceType(ipmac.HttpInfo.Device);

						this.HTTPInfo.HttpStartPageContent = specDet.ModelName;
						this.HTTPInfo.HttpStartPageContentType = specDet.FirmwareVersion;
						this.HTTPInfo.HttpStartPageTitle = specDet.SerialNumber;
					}
				}
				else
				{
					this.HTTPInfo = new VMDNetworkDeviceHttpInfo();
					this.HTTPInfo.SetHttpNetworkDeviceType(ipmac.HttpInfo.Device);
					this.HTTPInfo.HttpStartPageContent = ipmac.HttpInfo.StartPageContent;
					this.HTTPInfo.HttpStartPageContentType = ipmac.HttpInfo.StartPageContentType;
					this.HTTPInfo.HttpStartPageTitle = ipmac.HttpInfo.StartPageTitle;


					if (ipmac.HttpInfo.ReqResult == HttpReqResult.Request90_Completed)
					{
						this.HTTPInfo.HttpAvailable = true;
					}
					else
					{
						this.HTTPInfo.HttpAvailable = false;
					}
				}
			}

			if (ipmac.HomePlugInfo != null)
			{
				this.HomePlugDescription = ipmac.HomePlugInfo.description;
				if (String.IsNullOrEmpty(this.HomePlugDescription))
					this.HomePlugDescription = null;

				if (ipmac.HomePlugInfo.PlcInfo != null)
				{
					this.HomePlugManufacturer = ipmac.HomePlugInfo.PlcInfo.mfg;
					if (String.IsNullOrEmpty(this.HomePlugManufacturer))
						this.HomePlugManufacturer = null;
				}
			}

			if (tr64Router != null)
			{
				this.TR64RouterModelName = ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name(tr64Router.RouterType);
				// The model name from the router type wins, and the reported Modelname is used
				// only when that lookup yields nothing.
				if (String.IsNullOrEmpty(this.TR64RouterModelName) && !String.IsNullOrEmpty(tr64Router.Modelname))
				{
					this.TR64RouterModelName = tr64Router.Modelname;
				}

				this.TR64RouterType = View.Helper.TR64RouterTypeHelper.GetTR64RouterType4RInfoRouterType(tr64Router.RouterType);
			}
			if ((upnpDevices != null) && (upnpDevices.Length != 0))
			{
				List<CMIOB_UPnPDevice> list = new List<CMIOB_UPnPDevice>(upnpDevices);
				this.UPnPIsFritzBox7170 = UPnPDeviceHelper.IsFritzBox7170(list);
				this.UPnPIsFritzBox3270 = UPnPDeviceHelper.IsFritzBox3270(list);
				this.UPnPIsFritzBox3170 = UPnPDeviceHelper.IsFritzBox3170(list);
				this.UPnPIsFritzBox7270 = UPnPDeviceHelper.IsFritzBox7270(list);
				this.UPnPIsFritzBox7390 = UPnPDeviceHelper.IsFritzBox7390(list);
				this.UPnPIsFritzBox3370 = UPnPDeviceHelper.IsFritzBox3370(list);
				this.UPnPIsPrinter = UPnPDeviceHelper.IsPrinter(list);
				this.UPnPContainsMediaDevice = UPnPDeviceHelper.ContainsMediaDevice(list);
				this.UPnPIsRouter = UPnPDeviceHelper.IsRouter(list);

				// Only the first embedded device of each root device is checked, and the first
				// non-empty PresentationURL found becomes UPnPFirstBestFriendlyName.
				foreach (CMIOB_UPnPDevice device in upnpDevices)
				{
					if (device.EmbeddedDevices != null
						&& device.EmbeddedDevices.Devices != null
						&& (device.EmbeddedDevices.Devices.Length != 0)
						&& !String.IsNullOrEmpty(device.EmbeddedDevices.Devices[0].PresentationURL))
					{
						this.UPnPFirstBestFriendlyName = device.EmbeddedDevices.Devices[0].PresentationURL;
						break;
					}
				}
			}
			return;
		}

		/// <summary>
		/// Two nulls compare equal, and a null and a non-null compare unequal. Strings compare by
		/// value, and HTTPInfo compares through its own Equals.
		/// </summary>
		public static Boolean Equals(VMDNetworkDeviceImageNameContainer one,
			VMDNetworkDeviceImageNameContainer two)
		{
			if (((one == null) && (two != null)) || ((one != null) && (two == null)))
			{
				return false;
			}
			if ((one == null) && (two == null))
			{
				return true;
			}

			if (one.NetbiosName != two.NetbiosName)
				return false;

			if (one.DNSName != two.DNSName)
				return false;

			if (one.IP != two.IP)
				return false;

			if (one.UPnPFirstBestFriendlyName != two.UPnPFirstBestFriendlyName)
				return false;

			if (one.TR64RouterModelName != two.TR64RouterModelName)
				return false;

			if (one.UserInfoDescription != two.UserInfoDescription)
				return false;

			if (one.HomePlugManufacturer != two.HomePlugManufacturer)
				return false;

			if (one.HomePlugDescription != two.HomePlugDescription)
				return false;

			if (one.IsDetected != two.IsDetected)
				return false;

			if (one.IsSignaled != two.IsSignaled)
				return false;

			if (one.Type != two.Type)
				return false;

			if (one.TR64RouterType != two.TR64RouterType)
				return false;

			if (!VMDNetworkDeviceHttpInfo.Equals(one.HTTPInfo, two.HTTPInfo))
				return false;

			if (one.UserInfoIconIndex != two.UserInfoIconIndex)
				return false;

			if (!Object.Equals(one.UPnPIsFritzBox7170, two.UPnPIsFritzBox7170))
				return false;

			if (!Object.Equals(one.UPnPIsFritzBox3270, two.UPnPIsFritzBox3270))
				return false;

			if (!Object.Equals(one.UPnPIsFritzBox3170, two.UPnPIsFritzBox3170))
				return false;

			if (!Object.Equals(one.UPnPIsFritzBox7270, two.UPnPIsFritzBox7270))
				return false;

			if (!Object.Equals(one.UPnPIsFritzBox7390, two.UPnPIsFritzBox7390))
				return false;

			if (!Object.Equals(one.UPnPIsFritzBox3370, two.UPnPIsFritzBox3370))
				return false;

			if (!Object.Equals(one.UPnPIsPrinter, two.UPnPIsPrinter))
				return false;

			if (!Object.Equals(one.UPnPContainsMediaDevice, two.UPnPContainsMediaDevice))
				return false;

			if (!Object.Equals(one.UPnPIsRouter, two.UPnPIsRouter))
				return false;

			if (!Object.Equals(one.IsFritzBox, two.IsFritzBox))
				return false;

			if (!Object.Equals(one.IsLGNAS, two.IsLGNAS))
				return false;

			if (!Object.Equals(one.IsSpeedportW100Repeater, two.IsSpeedportW100Repeater))
				return false;

			if (!Object.Equals(one.IsSpeedportLTERouter, two.IsSpeedportLTERouter))
				return false;

			if (!Object.Equals(one.IsSpeedportLTE2_Router, two.IsSpeedportLTE2_Router))
				return false;

			return true;
		}
	}

	public class ChangeContentEventArgs : EventArgs
	{
		public Nullable<Int32> TargetPage { get; set; }
		public Nullable<Int32> ErrorCode { get; set; }
		public VMPageBase VM { get; set; }

		public ChangeContentEventArgs(Nullable<Int32> target)
		{
			this.TargetPage = target;
		}
	}

	public class CustomEventArgs<T> : EventArgs
	{
		public T ID { get; set; }
		public Nullable<Int32> ErrorCode { get; set; }

		public CustomEventArgs(T id)
		{
			this.ID = id;
		}
	}

	/// <summary>
	/// Observable collection whose change notifications can be paused and whose selection can be
	/// found again after its items are replaced.
	/// </summary>
	public class CustomObservableCollection<IType> :
		ObservableCollection<IType>
	{
		/// <summary>
		/// Returns the default view for this collection. It is null if that view is not a
		/// ListCollectionView, and the filter methods then throw.
		/// </summary>
		public ListCollectionView View
		{
			get
			{
				return CollectionViewSource.GetDefaultView( this )
					as ListCollectionView;
			}
		}

		public void AddFilter(Predicate<object> predobj)
		{
			this.View.Filter = predobj;
		}

		public Predicate<object> GetFilter()
		{
			return this.View.Filter;
		}

		/// <summary>
		/// Raises a Reset event so bound views rebuild after a batch of changes. It is suppressed
		/// while notifications are disabled.
		/// </summary>
		public void FireCollectionChanged()
		{
			NotifyCollectionChangedEventArgs arg =
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Reset );
			OnCollectionChanged( arg );
		}

		Boolean _signalCollectionChangedAllowed = true;

		public IType SavedSelection
		{
			get;
			set;
		}

		/// <summary>
		/// Finds the item equal to SavedSelection by VMDEquals rather than by reference, so a
		/// selection survives its item being recreated. Returns the default value when nothing is
		/// saved, the saved item offers no IVMDEquals, or nothing matches. When several items
		/// match, the first one is returned.
		/// </summary>
		public IType FindSelectionToRestore()
		{
			IType outType = default( IType );

			if (this.SavedSelection == null)
			{
				return default( IType );
			}

			IVMDEquals eqType = GetIVMDEqualsFromIType( this.SavedSelection );

			if (eqType == null)
			{
				return outType;
			}

			foreach (var innerType in this.Items)
			{
				IVMDEquals eqInnerType = GetIVMDEqualsFromIType( innerType );

				if (eqInnerType != null)
				{
					if (eqInnerType.VMDEquals( eqType ))
					{
						outType = innerType;
						break;
					}
				}
			}
			return outType;
		}

		public Boolean SaveSelection(IType selection)
		{
			// Stores the selection, whether or not it is still in the collection.
			this.SavedSelection = selection;
			return true;
		}

		/// <summary>
		/// Uses the item itself when it implements IVMDEquals, otherwise the last inner value of an
		/// IMViewTypeValueAccessor, and otherwise returns null.
		/// </summary>
		private IVMDEquals GetIVMDEqualsFromIType(IType t)
		{
			IVMDEquals retVal = null;
			retVal = t as IVMDEquals;

			if (retVal != null)
			{
				return retVal;
			}

			IMViewTypeValueAccessor acs = t as IMViewTypeValueAccessor;

			if (acs != null)
			{
				IVMDEquals eqVal = acs.GetLastInnerValueAsObject() as IVMDEquals;

				if (eqVal != null)
				{
					retVal = eqVal;
				}
			}
			return retVal;
		}

		/// <summary>
		/// While disabled, change events are dropped rather than queued, so a FireCollectionChanged
		/// after re-enabling is needed to resync bound views.
		/// </summary>
		protected override void OnCollectionChanged(
			NotifyCollectionChangedEventArgs e)
		{
			if (this._signalCollectionChangedAllowed)
			{
				base.OnCollectionChanged( e );
			}
		}

		protected override void OnPropertyChanged(
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (this._signalCollectionChangedAllowed)
			{
				base.OnPropertyChanged( e );
			}
		}

		/// <summary>
		/// Stops raising CollectionChanged and PropertyChanged notifications.
		/// </summary>
		public void DisableCollectionChangedEvents()
		{
			this._signalCollectionChangedAllowed = false;
		}

		/// <summary>
		/// Resumes raising CollectionChanged and PropertyChanged notifications.
		/// </summary>
		public void EnableCollectionChangedEvents()
		{
			this._signalCollectionChangedAllowed = true;
		}
	}
}
