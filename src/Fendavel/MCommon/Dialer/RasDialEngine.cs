using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;

namespace MCommon.Dialer
{
	/// <summary>
	/// Dial engine for the dial-up and broadband (PPPoE) entries of the Windows phone book: dials an
	/// entry with its stored credentials through rasapi32, reports the RAS states as dial states,
	/// ONLINE once connected and OFFLINE with the RAS error mapped to a DialError otherwise.
	/// </summary>
	internal class RasDialEngine : BaseDialEngine, IDialerEngine
	{
		private IntPtr _hRasConn = IntPtr.Zero;
		/// <summary>
		/// Kept in a field, so the delegate that rasapi32 calls back lives as long as the dial.
		/// </summary>
		private readonly NativeMethods.RasDialFunc _notifier;
		private readonly object _lock = new object();

		DialerEngineType IDialerEngine.DialerEngineType
		{
			get { return _type; }
		}

		internal RasDialEngine(IEngineCallback master, string DialerID)
			: base(DialerEngineType.Ras, master, "Ras" + DialerID)
		{
			_notifier = OnRasDialEvent;
		}

		DialResult IDialerEngine.Start()
		{
			_Res.DialError = DialError.undef_IFT;
			_Res.RasResult = RasError.Success;
			_Res.error = SystemErrorCodes.ERROR_SUCCESS;
			return _Res;
		}

		DialResult IDialerEngine.Stop()
		{
			return new DialResult(_type);
		}

		/// <summary>
		/// The entry must exist in the user's phone book.
		/// </summary>
		DialResult IDialerEngine.PreCheckDialParam(DialParameter dialParamter, IntPtr Owner)
		{
			if (dialParamter == null || string.IsNullOrEmpty(dialParamter.ProfileName))
			{
				return ParamError();
			}
			RasEntry entry = new RasEntry();
			string[] devices = null;
			RasError err = RasHelper.RasGetEntryProperties(null, dialParamter.ProfileName, ref entry, ref devices);
			if (err != RasError.Success)
			{
				_Res.HasDialError = true;
				_Res.RasResult = err;
				_Res.DialError = DialError.IFT_E_DIAL_MSDUNPBKERROR;
			}
			return _Res;
		}

		private DialResult ParamError()
		{
			_Res.HasDialError = true;
			_Res.IsDialFinished = true;
			_Res.DialError = DialError.IFT_E_PARAMERROR;
			_Res.error = SystemErrorCodes.ERROR_INVALID_PARAMETER;
			return _Res;
		}

		/// <summary>
		/// Starts the dial and returns at once: RasResult is then PENDING, and the outcome comes through
		/// the engine callback.
		/// </summary>
		DialResult IDialerEngine.Dial(DialParameter dialParamter)
		{
			if (dialParamter == null || string.IsNullOrEmpty(dialParamter.ProfileName))
			{
				return ParamError();
			}
			_ProfileName = dialParamter.ProfileName;
			_Res.IsDialFinished = false;
			_Res.HasDialError = false;
			_Res.DialError = DialError.undef_IFT;
			_adapterIPAddress = null;
			_serverIPAddress = null;

			uint ret;
			try
			{
				NativeMethods.RASDIALPARAMS p = new NativeMethods.RASDIALPARAMS();
				p.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASDIALPARAMS));
				p.szEntryName = dialParamter.ProfileName;
				bool hasPassword;
				ret = NativeMethods.RasGetEntryDialParams(null, ref p, out hasPassword);
				if (ret == 0)
				{
					IntPtr hConn;
					cdialer_SignalProgressDialNumbernName(p.szPhoneNumber, dialParamter.ProfileName);
					cdialer_SignalDialStateChanged(DialState.PPP_START);
					ret = NativeMethods.RasDial(IntPtr.Zero, null, ref p, 0, _notifier, out hConn);
					lock (_lock)
					{
						_hRasConn = hConn;
					}
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				ret = (uint)RasError.ERROR_NOT_SUPPORTED;
			}

			if (ret != 0)
			{
				HangupConnection();
				_Res.HasDialError = true;
				_Res.IsDialFinished = true;
				_Res.RasResult = (RasError)ret;
				_Res.DialError = MapRasError(ret);
				cdialer_SetDialCOMError(_Res.DialError);
			}
			else
			{
				_Res.RasResult = RasError.PENDING;
			}
			SignalAppendProtokoll("RasDial", _ProfileName + " : " + ret);
			return _Res;
		}

		/// <summary>
		/// Called by rasapi32 on its own thread for each state of the dial.
		/// </summary>
		private void OnRasDialEvent(uint unMsg, int rasconnstate, uint dwError)
		{
			if (dwError != 0)
			{
				HangupConnection();
				_Res.HasDialError = true;
				_Res.IsDialFinished = true;
				_Res.RasResult = (RasError)dwError;
				_Res.DialError = MapRasError(dwError);
				cdialer_SetDialCOMError(_Res.DialError);
				SignalAppendProtokoll("RasDialEvent", rasconnstate + " : " + dwError);
				_master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, _Res.DialError, _Res);
				return;
			}
			switch (rasconnstate)
			{
				case NativeMethods.RASCS_Authenticate:
					cdialer_SignalDialStateChanged(DialState.PPP_START);
					break;
				case NativeMethods.RASCS_Authenticated:
					cdialer_SignalDialStateChanged(DialState.PPP_OK);
					break;
				case NativeMethods.RASCS_Projected:
					cdialer_SignalDialStateChanged(DialState.IP_ADDR_AVAIL);
					break;
				case NativeMethods.RASCS_Connected:
					ReadAddresses();
					_Res.IsDialFinished = true;
					_Res.HasDialError = false;
					_Res.RasResult = RasError.Success;
					_Res.DialError = DialError.S_OK;
					cdialer_SendProgressMsg(DialState.ONLINE);
					_master.SignalOnlineStateChanged(_type, OnlineState.ONLINE, DialError.S_OK, _Res);
					break;
				case NativeMethods.RASCS_Disconnected:
					_master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, DialError.S_OK, _Res);
					break;
			}
		}

		/// <summary>
		/// The local and the server's address of the PPP link.
		/// </summary>
		private void ReadAddresses()
		{
			try
			{
				NativeMethods.RASPPPIP ip = new NativeMethods.RASPPPIP();
				ip.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASPPPIP));
				int size = ip.dwSize;
				if (NativeMethods.RasGetProjectionInfo(_hRasConn, NativeMethods.RASP_PppIp, ref ip, ref size) == 0 && ip.dwError == 0)
				{
					IPAddress address;
					if (IPAddress.TryParse(ip.szIpAddress, out address))
						_adapterIPAddress = address;
					if (IPAddress.TryParse(ip.szServerIpAddress, out address))
						_serverIPAddress = address;
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
			}
		}

		/// <summary>
		/// A dial still running is hung up and reported OFFLINE with the break request.
		/// </summary>
		DialResult IDialerEngine.Break()
		{
			if (_Res.IsDialFinished && !_Res.HasDialError)
			{
				_Res.RasResult = RasError.Success;
			}
			else
			{
				HangupConnection();
				_Res.IsDialFinished = true;
				_Res.DialError = DialError.IFT_E_DIAL_BREAKREQUEST;
				_master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, DialError.IFT_E_DIAL_BREAKREQUEST, _Res);
			}
			return _Res;
		}

		/// <summary>
		/// Hangs up the connection of the entry named in the parameters, wherever it was dialled;
		/// ERROR_NO_CONNECTION when the entry is not connected.
		/// </summary>
		DialResult IDialerEngine.Hangup(DialParameter param)
		{
			if (param == null || string.IsNullOrEmpty(param.ProfileName))
			{
				return ParamError();
			}
			RasConn[] connections;
			RasError err = RasHelper.RasEnumConnections(out connections);
			if (err == RasError.Success)
			{
				err = RasError.ERROR_NO_CONNECTION;
				foreach (RasConn conn in connections)
				{
					if (string.Equals(conn.szEntryname, param.ProfileName))
					{
						lock (_lock)
						{
							_hRasConn = conn.hrasconn;
						}
						err = RasError.Success;
						break;
					}
				}
			}
			if (err != RasError.Success)
			{
				_Res.RasResult = err;
				return _Res;
			}
			return ((IDialerEngine)this).Hangup(true);
		}

		DialResult IDialerEngine.Hangup(bool withSignal)
		{
			if (withSignal)
			{
				_master.SignalOnlineStateChanged(_type, OnlineState.DISCONNECTING, DialError.S_OK, _Res);
			}
			uint ret = HangupConnection();
			_Res.RasResult = (RasError)ret;
			_Res.IsDialFinished = true;
			if (withSignal)
			{
				_master.SignalOnlineStateChanged(_type, OnlineState.OFFLINE, DialError.S_OK, _Res);
			}
			return _Res;
		}

		/// <summary>
		/// Hangs up the current connection and waits (at most 3 s) until rasapi32 has released it, as
		/// a new dial on the same port fails while it is still closing.
		/// </summary>
		private uint HangupConnection()
		{
			IntPtr hConn;
			lock (_lock)
			{
				hConn = _hRasConn;
				_hRasConn = IntPtr.Zero;
			}
			if (hConn == IntPtr.Zero)
			{
				return (uint)RasError.ERROR_NO_CONNECTION;
			}
			try
			{
				uint ret = NativeMethods.RasHangUp(hConn);
				NativeMethods.RASCONNSTATUS status = new NativeMethods.RASCONNSTATUS();
				status.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASCONNSTATUS));
				for (int i = 0; i < 30 && NativeMethods.RasGetConnectStatus(hConn, ref status) != (uint)RasError.ERROR_INVALID_HANDLE; i++)
				{
					Thread.Sleep(100);
				}
				return ret;
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				return (uint)RasError.ERROR_NOT_SUPPORTED;
			}
		}

		/// <summary>
		/// The DialError of a RAS error code (raserror.h); codes without one of their own count as the
		/// line going offline.
		/// </summary>
		internal static DialError MapRasError(uint rasError)
		{
			switch (rasError)
			{
				case 691: return DialError.IFT_E_DIAL_MSDUNAUTHFAILS;        // ERROR_AUTHENTICATION_FAILURE
				case 649: return DialError.IFT_E_DIAL_MSDUNACCTERROR;        // ERROR_NO_DIALIN_PERMISSION
				case 647: return DialError.IFT_E_DIAL_MSDUNACCTERROR;        // ERROR_ACCT_DISABLED
				case (uint)RasError.ERROR_CANNOT_FIND_PHONEBOOK_ENTRY: return DialError.IFT_E_DIAL_MSDUNPBKERROR;
				case 633: return DialError.IFT_E_DIAL_MSDUNPORTINUSE;        // ERROR_PORT_NOT_AVAILABLE
				case 602: return DialError.IFT_E_DIAL_MSDUNPORTINUSE;        // ERROR_PORT_ALREADY_OPEN
				case 619: return DialError.IFT_E_DIAL_MSDUNPORTDISCONN;      // ERROR_PORT_DISCONNECTED
				case 628: return DialError.IFT_E_DIAL_MSDUNCONNDROPPED;      // ERROR_DISCONNECTION
				case 629: return DialError.IFT_E_DIAL_MSDUNREMOTEDISCONN;    // ERROR_REMOTE_DISCONNECTION
				case 630: return DialError.IFT_E_DIAL_MSDUNHWERROR;          // ERROR_HARDWARE_FAILURE
				case 631: return DialError.IFT_E_DIAL_MSDUNUSERBREAK;        // ERROR_USER_DISCONNECTION
				case 651: return DialError.IFT_E_DIAL_MSDUNDEVICEERROR;      // ERROR_FROM_DEVICE
				case 676: return DialError.IFT_E_DIAL_MSDUNMDMBUSY;          // ERROR_LINE_BUSY
				case 677: return DialError.IFT_E_DIAL_MSDUNMDMVOCANSW;       // ERROR_VOICE_ANSWER
				case 678: return DialError.IFT_E_DIAL_MSDUNMDMNOANSWER;      // ERROR_NO_ANSWER
				case 679: return DialError.IFT_E_DIAL_MSDUNMDMNOCARRIER;     // ERROR_NO_CARRIER
				case 680: return DialError.IFT_E_DIAL_MSDUNMDMNODIALTONE;    // ERROR_NO_DIALTONE
				case 718: return DialError.IFT_E_DIAL_MSDUNPPPTIMEOUT;       // ERROR_PPP_TIMEOUT
				case 720: return DialError.IFT_E_DIAL_MSDUNPPPPROTNOCONF;    // ERROR_PPP_NO_PROTOCOLS_CONFIGURED
				case 734: return DialError.IFT_E_DIAL_MSDUNPPPREMTERM;       // ERROR_PPP_LCP_TERMINATED
				case 735: return DialError.IFT_E_DIAL_MSDUNPPPNOIPADDR;      // ERROR_PPP_REQUIRED_ADDRESS_REJECTED
				case 736: return DialError.IFT_E_DIAL_MSDUNPPPREMTERM;       // ERROR_PPP_NCP_TERMINATED
				case 738: return DialError.IFT_E_DIAL_MSDUNPPPNOIPADDR;      // ERROR_PPP_NO_ADDRESS_ASSIGNED
				case 756: return DialError.IFT_E_DIAL_MSDUNALREADYDIALING;   // ERROR_DIAL_ALREADY_IN_PROGRESS
				case 815: return DialError.IFT_E_DIAL_MSDUNMDMNOANSWER;      // no answer from the broadband (PPPoE) server
			}
			return DialError.IFT_E_DIAL_OFFLINE;
		}

		private static class NativeMethods
		{
			public const int RASCS_Authenticate = 5;
			public const int RASCS_Authenticated = 14;
			public const int RASCS_Projected = 18;
			public const int RASCS_Connected = 0x2000;
			public const int RASCS_Disconnected = 0x2001;
			public const int RASP_PppIp = 0x8021;

			public delegate void RasDialFunc(uint unMsg, int rasconnstate, uint dwError);

			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			public struct RASDIALPARAMS
			{
				public int dwSize;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szEntryName;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szPhoneNumber;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szCallbackNumber;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szUserName;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szPassword;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szDomain;
				public int dwSubEntry;
				public IntPtr dwCallbackId;
			}

			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			public struct RASPPPIP
			{
				public int dwSize;
				public int dwError;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szIpAddress;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szServerIpAddress;
				public int dwOptions;
				public int dwServerOptions;
			}

			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			public struct RASCONNSTATUS
			{
				public int dwSize;
				public int rasconnstate;
				public int dwError;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string szDeviceType;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szDeviceName;
			}

			[DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
			public static extern uint RasGetEntryDialParams(string lpszPhonebook, ref RASDIALPARAMS lprasdialparams, [MarshalAs(UnmanagedType.Bool)] out bool lpfPassword);

			[DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
			public static extern uint RasDial(IntPtr lpRasDialExtensions, string lpszPhonebook, ref RASDIALPARAMS lpRasDialParams, uint dwNotifierType, RasDialFunc lpvNotifier, out IntPtr lphRasConn);

			[DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
			public static extern uint RasHangUp(IntPtr hrasconn);

			[DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
			public static extern uint RasGetConnectStatus(IntPtr hrasconn, ref RASCONNSTATUS lprasconnstatus);

			[DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
			public static extern uint RasGetProjectionInfo(IntPtr hrasconn, int rasprojection, ref RASPPPIP lpprojection, ref int lpcb);
		}
	}
}
