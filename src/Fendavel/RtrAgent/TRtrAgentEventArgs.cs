using System;
using System.Runtime.InteropServices;
using Fendavel.RtrAgent;
using FENLENOR;
using FENLENOR.InternetGatewayDevice.DeviceConfig;
using FENLENOR.InternetGatewayDevice.DeviceInfo;
using FENLENOR.InternetGatewayDevice.ManagementServer;
using FENLENOR.InternetGatewayDevice.X_VoIP;
using FENLENOR.LANDevice.Hosts;
using FENLENOR.LANDevice.WLANConfiguration;
using FENLENOR.WANDevice.WANCommonInterfaceConfig;
using FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection;
using FENLENOR.WANDevice.WANDSLInterfaceConfig;

namespace Fendavel.RtrAgent
{
	public class TRtrAgentEventArgs : EventArgs
	{

		public int m_referer;

		public MacAddress Mac;

		public TRtrAgentEventArgs(int refer, MacAddress mac)
			: base()
		{
			this.m_referer = refer;
			this.Mac = mac;
		}

	}

	public sealed class TRtrAgentDetectionEventArgs : TRtrAgentEventArgs
	{

		public TDetectResult[] m_TDetectResult;

		public int Count;

		public TRtrAgentDetectionEventArgs(TDetectResult[] retTDetectResult, int Refer, int count)
			: base(Refer, null)
		{
			this.m_TDetectResult = retTDetectResult;
			this.Count = count;
		}

		public TRtrAgentDetectionEventArgs(TDetectResult retTDetectResult, int Refer)
			: base(Refer, null)
		{
			TDetectResult[] array = new TDetectResult[1];
			this.m_TDetectResult = array;
			array[0] = retTDetectResult;
			this.Count = 0;
		}
	}

	public sealed class TRtrAgentCheckStateEventArgs : TRtrAgentEventArgs
	{

		public TStatusResult m_TStatusResult;

		public TRtrAgentCheckStateEventArgs(TStatusResult retTStatusResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TStatusResult = retTStatusResult;
		}
	}

	public sealed class TRtrAgentDeviceInfoGetInfoEventArgs : TRtrAgentEventArgs
	{

		public TDeviceInfoGetInfoResult m_TDeviceInfoGetInfoResult;

		public TRtrAgentDeviceInfoGetInfoEventArgs(TDeviceInfoGetInfoResult m_TDeviceInfoGetInfoResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TDeviceInfoGetInfoResult = m_TDeviceInfoGetInfoResult;
		}
	}

	public sealed class TRtrAgentWLANGetInfoEventArgs : TRtrAgentEventArgs
	{

		public TWLANGetInfoResult m_TWLANGetInfoResult;

		public TRtrAgentWLANGetInfoEventArgs(TWLANGetInfoResult m_TWLANGetInfoResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TWLANGetInfoResult = m_TWLANGetInfoResult;
		}
	}

	public sealed class TRtrAgentSetWLANConfigEventArgs : TRtrAgentEventArgs
	{

		public FENLENOR.CTOTR64ActionResult m_retTActionResultSetWLANConfigResult;

		public string m_Actionname;

		public bool m_configready;

		public TRtrAgentSetWLANConfigEventArgs(FENLENOR.CTOTR64ActionResult retTActionResultSetWLANConfigResult, int Refer, MacAddress mac, string Actionname, [MarshalAs(UnmanagedType.U1)] bool configready)
			: base(Refer, mac)
		{
			this.m_retTActionResultSetWLANConfigResult = retTActionResultSetWLANConfigResult;
			this.m_Actionname = Actionname;
			this.m_configready = configready;
		}
	}

	public sealed class TRtrAgentGetEasySupportStateEventArgs : TRtrAgentEventArgs
	{

		public TGetEnableEasySupportStateResult m_TGetEnableEasySupportStateResult;

		public TRtrAgentGetEasySupportStateEventArgs(TGetEnableEasySupportStateResult pTGetEnableEasySupportStateResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TGetEnableEasySupportStateResult = pTGetEnableEasySupportStateResult;
		}
	}

	public sealed class TRtrAgentGetHostEntriesCompletedEventArgs : TRtrAgentEventArgs
	{

		public TGetHostEntryList m_TGetHostEntriesCompletedResult;

		public TRtrAgentGetHostEntriesCompletedEventArgs(TGetHostEntryList pTGetHostEntriesCompletedResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TGetHostEntriesCompletedResult = pTGetHostEntriesCompletedResult;
		}
	}

	public sealed class TRtrAgentSingleHostEntryEventArgs : TRtrAgentEventArgs
	{

		public HostEntry m_TSingleHostEntryResult;

		public TRtrAgentSingleHostEntryEventArgs(HostEntry pTHostEntryResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TSingleHostEntryResult = pTHostEntryResult;
		}
	}

	public sealed class TRtrAgentGetWLANConfigEventArgs : TRtrAgentEventArgs
	{

		public TWLANTransferConfigData m_retTGetWLANConfigDataResult;

		public string m_Actionname;

		public bool m_finished;

		public TRtrAgentGetWLANConfigEventArgs(TWLANTransferConfigData retTGetWLANConfigResult, int Refer, MacAddress mac, string Actionname, [MarshalAs(UnmanagedType.U1)] bool finished)
			: base(Refer, mac)
		{
			this.m_retTGetWLANConfigDataResult = retTGetWLANConfigResult;
			this.m_Actionname = Actionname;
			this.m_finished = finished;
		}
	}

	public sealed class TRtrAgenTVoIPWANGetDataEventArgs : TRtrAgentEventArgs
	{
		public TVoIPWANGetData m_retTVoIPWANGetDataResult;

		public string m_Actionname;

		public bool m_finished;

		public TRtrAgenTVoIPWANGetDataEventArgs(TVoIPWANGetData retTVoIPWANGetData, int Refer, MacAddress mac, string Actionname, [MarshalAs(UnmanagedType.U1)] bool finished)
			: base(Refer, mac)
		{
			this.m_retTVoIPWANGetDataResult = retTVoIPWANGetData;
			this.m_Actionname = Actionname;
			this.m_finished = finished;
		}
	}

	public sealed class TRtrAgenTExistingTelefonNumbersEventArgs : TRtrAgentEventArgs
	{
		public TGetExistingNumbers m_retTExistingTelefonNumbersResult;

		public string m_Actionname;

		public bool m_finished;

		public TRtrAgenTExistingTelefonNumbersEventArgs(TGetExistingNumbers retTGetExistingTelefonNumbersResult, int Refer, MacAddress mac, string Actionname, [MarshalAs(UnmanagedType.U1)] bool finished)
			: base(Refer, mac)
		{
			this.m_retTExistingTelefonNumbersResult = retTGetExistingTelefonNumbersResult;
			this.m_Actionname = Actionname;
			this.m_finished = finished;
		}
	}

	public sealed class TRtrAgentDoXXXEventArgs : TRtrAgentEventArgs
	{

		public E_ACTIONRESULT m_eResult;

		public uint m_ulTR64Errorcode;

		public string m_strTR64Errordescription;

		public string m_Actionname;

		public bool m_configready;

		public TRtrAgentDoXXXEventArgs(FENLENOR.CTOTR64ActionResult retTActionResultTRtrAgentDoXXXResult, int Refer, MacAddress mac, string Actionname, [MarshalAs(UnmanagedType.U1)] bool configready)
			: base(Refer, mac)
		{
			if (null != retTActionResultTRtrAgentDoXXXResult)
			{
				this.m_eResult = (E_ACTIONRESULT)retTActionResultTRtrAgentDoXXXResult.eResult;
				this.m_ulTR64Errorcode = retTActionResultTRtrAgentDoXXXResult.ulTR64Errorcode;
				this.m_strTR64Errordescription = retTActionResultTRtrAgentDoXXXResult.strTR64Errordescription;
				this.m_Actionname = Actionname;
				this.m_configready = configready;
			}
		}

	}

	public sealed class TRtrAgentWLANGetChannelInfoEventArgs : TRtrAgentEventArgs
	{

		public TWLANGetChannelInfoResult m_TWLANGetChannelInfoResult;

		public TRtrAgentWLANGetChannelInfoEventArgs(TWLANGetChannelInfoResult m_TWLANGetInfoResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TWLANGetChannelInfoResult = m_TWLANGetInfoResult;
		}
	}

	public sealed class TRtrAgentWANCommonGetTotalBytesEventArgs : TRtrAgentEventArgs
	{

		public TWANCommonGetTotalBytes m_TWANCommonGetTotalBytesResult;

		public TRtrAgentWANCommonGetTotalBytesEventArgs(TWANCommonGetTotalBytes m_TWANCommonGetTotalBytesResult, int Refer, MacAddress mac)
			: base(Refer, mac)
		{
			this.m_TWANCommonGetTotalBytesResult = m_TWANCommonGetTotalBytesResult;
		}
	}

}
