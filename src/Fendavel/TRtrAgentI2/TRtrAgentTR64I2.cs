using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FENLENOR;
using FENLENOR.TOTR064_I2V2_Methods;
using Fendavel.RtrAgent;

namespace TRtrAgentI2
{
	/// <summary>
	/// Agent for the TR-064 i2 routers: reads and writes the router's parameter tree (TR-181 names) through the RPC
	/// service (CRPCMethods Get/SetParameterValues, Reboot) of the CRouterProxy that DoTR64Detect builds from the
	/// description at the SSDP location. Every call returns true on success and reports the router's answer in methodResp.
	/// </summary>
	public sealed class TRtrAgentTR64I2 : ITR64_I2Agent
	{
		private const string WAN_IP = "Device.IP.Interface.1.";
		private const string WAN_PPP = "Device.PPP.Interface.1.";

		public int InitSSDPThread(bool traceOn)
		{
			return SSDPI2Discover.InitThread(traceOn);
		}

		public int FindRouters(String AdapterIP, int duration, ref List<SSDP_Data> pList)
		{
			pList = new List<SSDP_Data>();
			return SSDPI2Discover.FindRouters(AdapterIP, duration, pList);
		}

		/// <summary>
		/// Loads the description from the SSDP location, builds the proxy with its RPC service and reads the device info.
		/// </summary>
		public bool DoTR64Detect(ref TOTR64I2DataContainer con, ref TR64I2DetectResult result, ManualResetEvent breakEvent)
		{
			return DoTR64Detect(con, ref result, breakEvent);
		}

		public bool DoTR64Detect(TOTR64I2DataContainer con, ref TR64I2DetectResult result, ManualResetEvent breakEvent)
		{
			result = new TR64I2DetectResult();
			try
			{
				Uri location = new Uri(con.m_SSDPData.m_SSDP_Location);
				string strDescription;
				using (WebClient client = new WebClient())
				{
					client.Proxy = new WebProxy();
					strDescription = client.DownloadString(location);
				}
				con.m_strBase = location.GetLeftPart(UriPartial.Authority);
				con.m_Routerproxy = new CRouterProxy(strDescription, location.Host + ":" + location.Port.ToString(CultureInfo.InvariantCulture));
				con.m_Routerproxy.createServices();
				con.m_CRPCMethods = null;
				foreach (object service in con.m_Routerproxy.GetServices())
				{
					if (service is CRPCMethods)
					{
						con.m_CRPCMethods = (CRPCMethods)service;
					}
				}
				if (null == con.m_CRPCMethods)
				{
					result.methodResp.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_ERROR;
					return false;
				}
				result.m_LocalIP = GetLocalIP(location.Host, location.Port);

				Dictionary<string, object> values;
				result.methodResp = GetValues(con, breakEvent, out values, "Device.DeviceInfo.SerialNumber", "Device.DeviceInfo.ModelName", "Device.DeviceInfo.SoftwareVersion");
				if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != result.methodResp.eResult)
				{
					return false;
				}
				result.m_SerialNumber = Text(values, "Device.DeviceInfo.SerialNumber");
				result.m_ModelName = Text(values, "Device.DeviceInfo.ModelName");
				result.m_FirmwareVersion = Text(values, "Device.DeviceInfo.SoftwareVersion");
				result.m_rtrType = AGENT_RTRI2Type.TR64I2;
				result.m_bLastDetectSuccessfull = true;
				return true;
			}
			catch (Exception e)
			{
				result.methodResp = Failed(e);
				return false;
			}
		}

		public bool DoGetStatus(ref TOTR64I2DataContainer con, ref TR64I2StatusResult result, ManualResetEvent breakEvent)
		{
			return DoGetStatus(con, ref result, breakEvent);
		}

		public bool DoGetStatus(TOTR64I2DataContainer con, ref TR64I2StatusResult result, ManualResetEvent breakEvent)
		{
			result = new TR64I2StatusResult();
			try
			{
				Dictionary<string, object> values;
				result.methodResp = GetValues(con, breakEvent, out values,
					"Device.DeviceInfo.ProvisioningCode", "Device.DeviceInfo.UpTime",
					WAN_IP + "Status", WAN_IP + "LastChange", WAN_IP + "IPv4Address.1.IPAddress", WAN_IP + "Stats.BytesReceived", WAN_IP + "Stats.BytesSent",
					WAN_PPP + "ConnectionStatus", WAN_PPP + "LastConnectionError", WAN_PPP + "LastChange",
					"Device.DSL.Channel.1.DownstreamCurrRate", "Device.DSL.Channel.1.UpstreamCurrRate", "Device.DSL.Line.1.LinkStatus");
				if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != result.methodResp.eResult)
				{
					return false;
				}
				result.m_ProvisioningCode = Text(values, "Device.DeviceInfo.ProvisioningCode");
				result.m_UpTime = Number(values, "Device.DeviceInfo.UpTime");
				result.m_WAN_AccessType = con.m_WANAccessType;
				result.m_LTE_Exists = con.LTE_Exists;
				result.m_Bonding_Exists = con.Bonding_Exists;
				result.m_Status_IP_WAN = Text(values, WAN_IP + "Status");
				result.m_LastChange_IP_WAN = Number(values, WAN_IP + "LastChange");
				result.m_IPAddress_IP_WAN = Text(values, WAN_IP + "IPv4Address.1.IPAddress");
				result.m_BytesReceived_IP_WAN = Number(values, WAN_IP + "Stats.BytesReceived");
				result.m_BytesSent_IP_WAN = Number(values, WAN_IP + "Stats.BytesSent");
				result.m_ConnectionStatusPPP = Text(values, WAN_PPP + "ConnectionStatus");
				result.m_LastConnectionErrorPPP = Text(values, WAN_PPP + "LastConnectionError");
				result.m_LastChangePPP = Text(values, WAN_PPP + "LastChange");
				result.m_DownstreamCurrRate_DSLChannel = Number(values, "Device.DSL.Channel.1.DownstreamCurrRate");
				result.m_UpstreamCurrRate_DSLChannel = Number(values, "Device.DSL.Channel.1.UpstreamCurrRate");
				result.m_LinkStatus_DSL_Line = Text(values, "Device.DSL.Line.1.LinkStatus");
				result.m_bWanIPDetectable = !string.IsNullOrEmpty(result.m_IPAddress_IP_WAN);
				result.m_bIsWANConnected = "Up".Equals(result.m_Status_IP_WAN) || "Connected".Equals(result.m_ConnectionStatusPPP);
				result.m_bLastStatusSuccessfull = true;
				return true;
			}
			catch (Exception e)
			{
				result.methodResp = Failed(e);
				return false;
			}
		}

		/// <summary>
		/// Reads the WLAN radios, SSIDs and access points and the phone lines; the WLAN list is also kept in the container
		/// for DoSetWLAN_Data.
		/// </summary>
		public bool DoGetExtraData(ref TOTR64I2DataContainer con, ref TR64I2ExtraData resultExtra, ManualResetEvent breakEvent)
		{
			resultExtra = new TR64I2ExtraData();
			try
			{
				Dictionary<string, object> values;
				resultExtra.methodResp = GetValues(con, breakEvent, out values, "Device.WiFi.RadioNumberOfEntries", "Device.WiFi.SSIDNumberOfEntries",
					"Device.WiFi.AccessPointNumberOfEntries", "Device.Services.VoiceServiceNumberOfEntries");
				if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != resultExtra.methodResp.eResult)
				{
					return false;
				}
				con.m_RadioNumberOfEntries = Number(values, "Device.WiFi.RadioNumberOfEntries");
				con.m_SSIDNumberOfEntries = Number(values, "Device.WiFi.SSIDNumberOfEntries");
				con.m_AccessPointNumberOfEntries = Number(values, "Device.WiFi.AccessPointNumberOfEntries");
				con.m_VoiceServiceNumberOfEntries = Number(values, "Device.Services.VoiceServiceNumberOfEntries");
				resultExtra.m_strVoiceServiceNumberOfEntries = (Int32)con.m_VoiceServiceNumberOfEntries;

				List<string> names = new List<string>();
				for (uint i = 1; i <= con.m_SSIDNumberOfEntries; i++)
				{
					string r = "Device.WiFi.Radio." + i + ".", s = "Device.WiFi.SSID." + i + ".", a = "Device.WiFi.AccessPoint." + i + ".";
					names.AddRange(new string[] { r + "OperatingFrequencyBand", r + "PossibleChannels", r + "Channel", s + "Enable", s + "Status", s + "BSSID", s + "SSID",
						a + "SSIDReference", a + "SSIDAdvertisementEnabled", a + "Security.ModesSupported", a + "Security.ModeEnabled", a + "Security.WEPKey",
						a + "Security.PreSharedKey", a + "Security.KeyPassphrase" });
				}
				if (0 < names.Count)
				{
					resultExtra.methodResp = GetValues(con, breakEvent, out values, names.ToArray());
					if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != resultExtra.methodResp.eResult)
					{
						return false;
					}
					for (int i = 1; i <= con.m_SSIDNumberOfEntries; i++)
					{
						string r = "Device.WiFi.Radio." + i + ".", s = "Device.WiFi.SSID." + i + ".", a = "Device.WiFi.AccessPoint." + i + ".";
						TR64I2ExtraDataWLAN wlan = new TR64I2ExtraDataWLAN();
						wlan.m_Index = i;
						wlan.m_R_TR181Instance = r;
						wlan.m_R_OperatingFrequencyBand = Text(values, r + "OperatingFrequencyBand");
						wlan.m_R_PossibleChannels = Text(values, r + "PossibleChannels");
						wlan.m_R_Channel = Text(values, r + "Channel");
						wlan.m_S_TR181Instance = s;
						wlan.m_S_Enable = Flag(values, s + "Enable");
						wlan.m_S_SSID_Status = Text(values, s + "Status");
						wlan.m_S_BSSID = Text(values, s + "BSSID");
						wlan.m_S_SSID = Text(values, s + "SSID");
						wlan.m_AP_TR181Instance = a;
						wlan.m_AP_SSIDReference = Text(values, a + "SSIDReference");
						wlan.m_AP_SSIDAdvertisementEnabled = Flag(values, a + "SSIDAdvertisementEnabled");
						wlan.m_AP_S_ModesSupported = Text(values, a + "Security.ModesSupported");
						wlan.m_AP_S_ModeEnabled = Text(values, a + "Security.ModeEnabled");
						wlan.m_AP_S_WEPKey = Text(values, a + "Security.WEPKey");
						wlan.m_AP_S_PreSharedKey = Text(values, a + "Security.PreSharedKey");
						wlan.m_AP_S_Passphrase = Text(values, a + "Security.KeyPassphrase");
						resultExtra.m_TR64I2ExtraDataWLAN.Add(wlan);
					}
				}
				con.m_TR64I2ExtraDataWLAN = resultExtra.m_TR64I2ExtraDataWLAN;
				resultExtra.m_valid_WLAN_GetInfo = true;

				if (0 < con.m_VoiceServiceNumberOfEntries)
				{
					const string profile = "Device.Services.VoiceService.1.VoiceProfile.1.";
					resultExtra.methodResp = GetValues(con, breakEvent, out values, profile + "LineNumberOfEntries", profile + "Enable");
					if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != resultExtra.methodResp.eResult)
					{
						return false;
					}
					uint lines = Number(values, profile + "LineNumberOfEntries");
					string profileEnable = Text(values, profile + "Enable");
					names.Clear();
					for (uint i = 1; i <= lines; i++)
					{
						names.AddRange(new string[] { profile + "Line." + i + ".DirectoryNumber", profile + "Line." + i + ".Status", profile + "Line." + i + ".Enable" });
					}
					if (0 < names.Count)
					{
						resultExtra.methodResp = GetValues(con, breakEvent, out values, names.ToArray());
						if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != resultExtra.methodResp.eResult)
						{
							return false;
						}
						for (uint i = 1; i <= lines; i++)
						{
							TR64I2ExtraPhone phone = new TR64I2ExtraPhone();
							phone.m_NW_Enable = profileEnable;
							phone.m_Line_DirectoryNumber = Text(values, profile + "Line." + i + ".DirectoryNumber");
							phone.m_Line_Status = Text(values, profile + "Line." + i + ".Status");
							phone.m_Line_Enable = Text(values, profile + "Line." + i + ".Enable");
							resultExtra.m_TR64I2ExtraPhoneNumbers.Add(phone);
						}
					}
					resultExtra.m_valid_GetExistingNumbers = true;
				}
				resultExtra.m_LastDataRead = DateTime.Now;
				return true;
			}
			catch (Exception e)
			{
				resultExtra.methodResp = Failed(e);
				return false;
			}
		}

		/// <summary>
		/// Reads a value that only the logged-in user may read; a refused login comes back as TR_SECURITY_FAILURE.
		/// </summary>
		public bool DoCheckRouterPWD(ref TOTR64I2DataContainer con, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			resultSetParam = new TR64I2SetParamValueResult();
			try
			{
				Dictionary<string, object> values;
				resultSetParam.m_SetParameterIdentifier = "Device.WiFi.AccessPoint.1.Security.KeyPassphrase";
				resultSetParam.methodResp = GetValues(con, breakEvent, out values, resultSetParam.m_SetParameterIdentifier);
			}
			catch (Exception e)
			{
				resultSetParam.methodResp = Failed(e);
			}
			return Done(resultSetParam);
		}

		/// <summary>
		/// Sets SSID, switch, key, security mode and beacon of the WLAN whose SSID is oldSSID (read by DoGetExtraData).
		/// </summary>
		public bool DoSetWLAN_Data(ref TOTR64I2DataContainer con, String oldSSID, TR64I2ExtraDataWLAN setParamValues, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			resultSetParam = new TR64I2SetParamValueResult();
			TR64I2ExtraDataWLAN wlan = con.m_TR64I2ExtraDataWLAN.Find(w => w.m_S_SSID == oldSSID);
			if (null == wlan)
			{
				resultSetParam.methodResp.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_ERROR;
				resultSetParam.m_SetParameterStatus = "SSID not found";
				return false;
			}
			Hashtable set = new Hashtable();
			set[wlan.m_S_TR181Instance + "SSID"] = setParamValues.m_S_SSID;
			set[wlan.m_S_TR181Instance + "Enable"] = setParamValues.m_S_Enable;
			set[wlan.m_AP_TR181Instance + "SSIDAdvertisementEnabled"] = setParamValues.m_AP_SSIDAdvertisementEnabled;
			if (!string.IsNullOrEmpty(setParamValues.m_AP_S_ModeEnabled))
			{
				set[wlan.m_AP_TR181Instance + "Security.ModeEnabled"] = setParamValues.m_AP_S_ModeEnabled;
			}
			if (!string.IsNullOrEmpty(setParamValues.m_AP_S_Passphrase))
			{
				set[wlan.m_AP_TR181Instance + "Security.KeyPassphrase"] = setParamValues.m_AP_S_Passphrase;
			}
			resultSetParam.m_SetParameterIdentifier = wlan.m_S_TR181Instance;
			return SetValues(con, set, ref resultSetParam, breakEvent);
		}

		public bool DoResetPPPConnection(ref TOTR64I2DataContainer con, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			resultSetParam = new TR64I2SetParamValueResult();
			Hashtable set = new Hashtable();
			set[WAN_PPP + "Reset"] = true;
			resultSetParam.m_SetParameterIdentifier = WAN_PPP + "Reset";
			return SetValues(con, set, ref resultSetParam, breakEvent);
		}

		public bool DoRequestReboot(ref TOTR64I2DataContainer con, ref TR64I2SetParamValueResult resultRebootParam, ManualResetEvent breakEvent)
		{
			resultRebootParam = new TR64I2SetParamValueResult();
			try
			{
				Prepare(con, breakEvent);
				RebootIN rebootIn = new RebootIN();
				rebootIn.CommandKey = "Reboot";
				resultRebootParam.m_SetParameterIdentifier = rebootIn.CommandKey;
				resultRebootParam.methodResp = Map(con.m_CRPCMethods.Reboot(rebootIn));
			}
			catch (Exception e)
			{
				resultRebootParam.methodResp = Failed(e);
			}
			return Done(resultRebootParam);
		}

		public bool DoGetHostEntries(ref TOTR64I2DataContainer con, ref TR64I2GetHostEntryList resultTR64I2GetHostEntryList, ManualResetEvent breakEvent)
		{
			resultTR64I2GetHostEntryList = new TR64I2GetHostEntryList();
			try
			{
				Dictionary<string, object> values;
				resultTR64I2GetHostEntryList.methodResp = GetValues(con, breakEvent, out values, "Device.Hosts.HostNumberOfEntries");
				if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != resultTR64I2GetHostEntryList.methodResp.eResult)
				{
					return false;
				}
				uint count = Number(values, "Device.Hosts.HostNumberOfEntries");
				List<string> names = new List<string>();
				for (uint i = 1; i <= count; i++)
				{
					string h = "Device.Hosts.Host." + i + ".";
					names.AddRange(new string[] { h + "IPAddress", h + "PhysAddress", h + "HostName", h + "Active", h + "AddressSource", h + "LeaseTimeRemaining", h + "Layer1Interface" });
				}
				if (0 < count)
				{
					resultTR64I2GetHostEntryList.methodResp = GetValues(con, breakEvent, out values, names.ToArray());
					if (TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK != resultTR64I2GetHostEntryList.methodResp.eResult)
					{
						return false;
					}
				}
				for (uint i = 1; i <= count; i++)
				{
					string h = "Device.Hosts.Host." + i + ".";
					HostEntry entry = new HostEntry();
					entry.IPAddress = Text(values, h + "IPAddress");
					entry.MACAddress = Text(values, h + "PhysAddress");
					entry.HostName = Text(values, h + "HostName");
					entry.Active = Flag(values, h + "Active");
					entry.LeaseTimeRemaining = (int)Number(values, h + "LeaseTimeRemaining");
					string source = Text(values, h + "AddressSource");
					entry.AddressSource = "DHCP".Equals(source) ? E_HOSTS_ADDRESS_SOURCE.DHCP : "Static".Equals(source) ? E_HOSTS_ADDRESS_SOURCE.STATIC : "AutoIP".Equals(source) ? E_HOSTS_ADDRESS_SOURCE.AUTOIP : E_HOSTS_ADDRESS_SOURCE.UNKNOWN;
					string layer1 = Text(values, h + "Layer1Interface") ?? string.Empty;
					entry.InterfaceType = layer1.Contains("WiFi") ? E_HOSTS_INTERFACE_TYP.WLAN : layer1.Contains("Ethernet") ? E_HOSTS_INTERFACE_TYP.ETHERNET : layer1.Contains("USB") ? E_HOSTS_INTERFACE_TYP.USB : E_HOSTS_INTERFACE_TYP.UNKNOWN;
					resultTR64I2GetHostEntryList.m_HostEntryList.Add(entry);
				}
				return true;
			}
			catch (Exception e)
			{
				resultTR64I2GetHostEntryList.methodResp = Failed(e);
				return false;
			}
		}

		public bool DoSetEasySupportState(ref TOTR64I2DataContainer con, bool bEnableEasySupportState, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			resultSetParam = new TR64I2SetParamValueResult();
			Hashtable set = new Hashtable();
			set["Device.ManagementServer.EnableCWMP"] = bEnableEasySupportState;
			resultSetParam.m_SetParameterIdentifier = "Device.ManagementServer.EnableCWMP";
			return SetValues(con, set, ref resultSetParam, breakEvent);
		}

		public bool GetEnableEasySupportState(ref TOTR64I2DataContainer con, ref TR64I2GetEasySupportState resultEasySupportState, ManualResetEvent breakEvent)
		{
			resultEasySupportState = new TR64I2GetEasySupportState();
			try
			{
				Dictionary<string, object> values;
				resultEasySupportState.methodResp = GetValues(con, breakEvent, out values, "Device.ManagementServer.EnableCWMP");
				resultEasySupportState.m_EasySupportState = Flag(values, "Device.ManagementServer.EnableCWMP");
			}
			catch (Exception e)
			{
				resultEasySupportState.methodResp = Failed(e);
			}
			return TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK == resultEasySupportState.methodResp.eResult;
		}

		/// <summary>
		/// Login (the stored credentials of this router, when there are any) and break event for the next call.
		/// </summary>
		private static void Prepare(TOTR64I2DataContainer con, ManualResetEvent breakEvent)
		{
			RtrCredentials credentials = null;
			bool withLogin = null != con.m_SSDPData && null != con.m_SSDPData.mac
				&& RtrCredentialStorage.Instance().TryGetValue(new MacAddress(con.m_SSDPData.mac.ToString()), out credentials);
			con.m_Routerproxy.SetAuthenticationOptions(withLogin, withLogin ? credentials.Password : string.Empty);
			con.m_Routerproxy.Set_Break_Handle(breakEvent ?? new ManualResetEvent(false));
		}

		private static TOTR64V2_MethodResponseFault GetValues(TOTR64I2DataContainer con, ManualResetEvent breakEvent, out Dictionary<string, object> values, params string[] names)
		{
			values = new Dictionary<string, object>();
			Prepare(con, breakEvent);
			GetParameterValuesIN valuesIn = new GetParameterValuesIN();
			foreach (string name in names)
			{
				con.m_CRPCMethods.AddGetParameterValuesName(name, valuesIn);
			}
			GetParameterValuesResp valuesResp = new GetParameterValuesResp();
			TOTR64V2_MethodResponseFault fault = Map(con.m_CRPCMethods.GetParameterValues(valuesIn, ref valuesResp));
			if (null != valuesResp.ParameterList)
			{
				foreach (ParameterValueStruct value in valuesResp.ParameterList)
				{
					if (null != value && null != value.Name)
					{
						values[value.Name] = value.Value;
					}
				}
			}
			return fault;
		}

		private static bool SetValues(TOTR64I2DataContainer con, Hashtable set, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			try
			{
				Prepare(con, breakEvent);
				SetParameterValuesIN valuesIn = new SetParameterValuesIN();
				valuesIn.ParameterKey = resultSetParam.m_SetParameterIdentifier;
				foreach (DictionaryEntry entry in set)
				{
					con.m_CRPCMethods.AddSetParameterValuesName((string)entry.Key, entry.Value, valuesIn);
				}
				SetParameterValuesResp valuesResp = new SetParameterValuesResp();
				resultSetParam.methodResp = Map(con.m_CRPCMethods.SetParameterValues(valuesIn, ref valuesResp));
				resultSetParam.m_SetParameterStatus = valuesResp.Status.ToString(CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				resultSetParam.methodResp = Failed(e);
			}
			return Done(resultSetParam);
		}

		/// <summary>
		/// The transport's results in the agent's terms: a refused login is TR_SECURITY_FAILURE, a router fault TR_ERROR.
		/// </summary>
		private static TOTR64V2_MethodResponseFault Map(TOTR64V2_MethodResponseFault fault)
		{
			switch (fault.eResult)
			{
				case TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK:
				case TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_USERBREAK:
					break;
				case TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_AUTHORIZATION_ERROR:
					fault.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_SECURITY_FAILURE;
					break;
				case TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_CPEERROR:
					fault.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_ERROR;
					break;
				default:
					fault.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_EXCEPTION;
					break;
			}
			return fault;
		}

		private static TOTR64V2_MethodResponseFault Failed(Exception e)
		{
			TOTR64V2_MethodResponseFault fault = new TOTR64V2_MethodResponseFault();
			fault.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_EXCEPTION;
			fault.faultstringSOAP = e.Message;
			return fault;
		}

		private static bool Done(TR64I2SetParamValueResult result)
		{
			return TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK == result.methodResp.eResult;
		}

		private static string Text(Dictionary<string, object> values, string name)
		{
			object value;
			return values.TryGetValue(name, out value) && null != value ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
		}

		private static uint Number(Dictionary<string, object> values, string name)
		{
			uint number;
			return uint.TryParse(Text(values, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
		}

		private static bool Flag(Dictionary<string, object> values, string name)
		{
			string text = Text(values, name);
			return "1".Equals(text) || "true".Equals(text, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The local address of the route to the router (the adapter the router is reached through).
		/// </summary>
		private static string GetLocalIP(string host, int port)
		{
			using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
			{
				socket.Connect(host, port);
				return ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
			}
		}
	}
}
