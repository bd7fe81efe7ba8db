/*
 * Gathers the facts used to name and picture one network device from its IP/MAC record, optional
 * TR-064 router data and optional UPnP device descriptions. Fill is the step that loads them: it
 * turns empty strings into null and reduces the raw records to flags and short texts. The Name
 * property then picks the best available label. The static Equals compares two containers value by
 * value and returns true only when every compared property matches.
 */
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
	/// Runtime serialization of an instance also serializes HTTPInfo, so that type must be
	/// serializable whenever HTTPInfo is set.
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

		/// <summary>
		/// Set to 0 when the IP/MAC record carries no user info.
		/// </summary>
		public Int32 UserInfoIconIndex { get; private set; }

		/// <summary>
		/// Returns the first non-empty value of NetBIOS name, UPnP friendly name and DNS name, in
		/// that order, and otherwise the IP, which may itself be null. Example: with NetbiosName
		/// null, UPnP name "Living room TV" and DNS name "tv.local", the result is "Living room
		/// TV".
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
		/// <summary>
		/// This flag, UPnPIsFritzBox3370 and IsLGNAS have public setters, unlike the other flags.
		/// They can be changed after Fill, and such a change shows up in Equals.
		/// </summary>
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
		/// <summary>
		/// Leaves all properties at their default values; Fill has to be called to load them.
		/// </summary>
		public VMDNetworkDeviceImageNameContainer()
		{
		}
		#endregion

		/// <summary>
		/// Expects a non-null ipmac, whose members are read without a check; tr64Router and
		/// upnpDevices may be null. Values that only some branches write keep whatever an earlier
		/// call left when their source is missing. These are HTTPInfo, the Speedport flags, the
		/// HomePlug texts, the TR-064 values, the UPnP flags and the friendly name.
		/// </summary>
		public void Fill(CMIOB_IPMac ipmac, CMIOB_TR64Router tr64Router,
			CMIOB_UPnPDevice[ ] upnpDevices)
		{
			this.IsFritzBox = IPMacHelper.IsFritzBox(ipmac);
			this.IsLGNAS = IPMacHelper.IsLGNAS(ipmac);

			this.IsSignaled = ipmac.isSignaled;
			this.IsDetected = ipmac.Visibility == Visibility.Detected;

			// Empty strings are stored as null, so Equals, which compares with the string !=
			// operator, sees no difference between a missing name and an empty one.
			this.NetbiosName = ipmac.NBName;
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

			// A NodeTyp value without a case here leaves Type unchanged.
			switch (ipmac.NodeTyp)
			{
				case IPMacType.Unknown:      // Unknown
					this.Type = MVNetworkDeviceType.Unknown;
					break;
				case IPMacType.Computer:
					this.Type = MVNetworkDeviceType.Computer;
					break;
				case IPMacType.Router:
					this.Type = MVNetworkDeviceType.Router;
					break;
				case IPMacType.TR064Router:  // TR064Router
					this.Type = MVNetworkDeviceType.TR064Router;
					break;
				case IPMacType.DNSName:
					this.Type = MVNetworkDeviceType.DNSName;
					break;
				case IPMacType.ComputerExtended:
					this.Type = MVNetworkDeviceType.ComputerExtended;
					break;
				case IPMacType.HomePlug:
					this.Type = MVNetworkDeviceType.HomePlug;
					break;
				case IPMacType.WLanBridge:
					this.Type = MVNetworkDeviceType.WLanBridge;
					break;
			}

			if (ipmac.HttpInfo != null)
			{
				// Special detections reuse the HTTP texts: start-page content receives the model
				// name, content type the firmware version, and title the serial number. HTTPInfo
				// is created or updated only when the special request was Found or Html_OK, and
				// HttpAvailable is not set on this path.
				if (ipmac.HttpInfo.IsSpecialDetect)
				{
					HttpInfoSpecial specDet = ipmac.HttpInfoSpecial;
					this.IsSpeedportW100Repeater = specDet.SpecialType == HTTPSpecialDetectType.Speedport_W_100_Repeater;
					this.IsSpeedportLTERouter = specDet.SpecialType == HTTPSpecialDetectType.Speedport_LTE;
					this.IsSpeedportLTE2_Router = specDet.SpecialType == HTTPSpecialDetectType.Speedport_LTE2;

					if (specDet.ReqResult == HttpReqResult.Found || specDet.ReqResult == HttpReqResult.Html_OK)
					{
						// An HTTPInfo left from an earlier Fill is reused, not replaced.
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
					// The ordinary path always builds a new HTTPInfo, whatever the request result,
					// and records that result only in HttpAvailable.
					this.HTTPInfo = new VMDNetworkDeviceHttpInfo();
					this.HTTPInfo.SetHttpNetworkDeviceType(ipmac.HttpInfo.Device);
					this.HTTPInfo.HttpStartPageContent = ipmac.HttpInfo.StartPageContent;
					this.HTTPInfo.HttpStartPageContentType = ipmac.HttpInfo.StartPageContentType;
					this.HTTPInfo.HttpStartPageTitle = ipmac.HttpInfo.StartPageTitle;


					if (ipmac.HttpInfo.ReqResult == HttpReqResult.Found || ipmac.HttpInfo.ReqResult == HttpReqResult.Html_OK)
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

				// The manufacturer is written only when PlcInfo is present; otherwise the earlier
				// value stays.
				if (ipmac.HomePlugInfo.PlcInfo != null)
				{
					this.HomePlugManufacturer = ipmac.HomePlugInfo.PlcInfo.mfg;
					if (String.IsNullOrEmpty(this.HomePlugManufacturer))
						this.HomePlugManufacturer = null;
				}
			}

			if (tr64Router != null)
			{
				// The converter's name for the router type comes first, and the router's own
				// Modelname is used only when the converter returns null or empty. Example: if the
				// converter gives "" and Modelname is "Box 1", the stored name is "Box 1".
				this.TR64RouterModelName = ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name(tr64Router.RouterType);
				if (String.IsNullOrEmpty(this.TR64RouterModelName) && !String.IsNullOrEmpty(tr64Router.Modelname))
				{
					this.TR64RouterModelName = tr64Router.Modelname;
				}

				this.TR64RouterType = View.Helper.TR64RouterTypeHelper.GetTR64RouterType4RInfoRouterType(tr64Router.RouterType);
			}
			if ((upnpDevices != null) && (upnpDevices.Length != 0))
			{
				// The helpers receive a list built from the array. All flags in this block keep
				// their earlier values when upnpDevices is null or empty.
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
				// non-empty FriendlyName found becomes UPnPFirstBestFriendlyName.
				foreach (CMIOB_UPnPDevice device in upnpDevices)
				{
					if (device.EmbeddedDevices != null
						&& device.EmbeddedDevices.Devices != null
						&& (device.EmbeddedDevices.Devices.Length != 0)
						&& !String.IsNullOrEmpty(device.EmbeddedDevices.Devices[0].FriendlyName))
					{
						this.UPnPFirstBestFriendlyName = device.EmbeddedDevices.Devices[0].FriendlyName;
						break;
					}
				}
			}
			return;
		}

		/// <summary>
		/// Two nulls count as equal and exactly one null as unequal. Otherwise strings, enums,
		/// flags and the icon index are compared by value, HTTPInfo through its own Equals, and the
		/// first difference returns false.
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

			// Object.Equals boxes both Booleans and compares their values, which gives the same
			// result as !=.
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
}
