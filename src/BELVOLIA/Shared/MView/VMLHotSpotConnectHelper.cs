/*
 * Decides whether the app may go online through the strongest nearby WLAN hotspot by running
 * system checks and yes/no questions to the user in a fixed order, and returns a result that holds
 * either an error code or the chosen hotspot. The helper depends on two strategies:
 * IHSConnectSysInteraction for network and configuration queries, and IHSConnectUserInteraction
 * for dialogs. The standard factory wires in HSConnectSysInteraction, which is built from the app
 * model. HSConnectSysInteraction reads the client info and configuration objects once and
 * delegates to them, and it disconnects WLANs one at a time through a VMLConnectionHelper. Only a
 * success result carries a hotspot.
 */
using System;
using System.Collections.Generic;

using Fendavel.CommonUtils;
using BELVOLIA.Shared.MView;
using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2.Info;
using System.Net.NetworkInformation;
using System.Windows;
using ObmeRia.Model;
using MCommon;
using MCommon.Helper;
using System.Windows.Threading;
using DebugOut = Fendavel.MSystemHlp.OutputHelper.DebugOut;

namespace BELVOLIA.Shared.MView
{
	public class VMLHotSpotConnectHelper
	{
		/// <summary>
		/// These three fields are assigned only in the constructor, after the null test, and are
		/// never replaced.
		/// </summary>
		IHSConnectSysInteraction _sysInteraction;
		IHSConnectUserInteraction _userInteraction;
		DebugOut _debugOut;

		#region ProxyCapsulation/Setup

		/// <summary>
		/// The constructor is private, so instances come only from the static factories below.
		/// </summary>
		VMLHotSpotConnectHelper(IHSConnectSysInteraction sysInteraction, IHSConnectUserInteraction userInteraction, DebugOut debugOut)
		{
			ParameterTester.TestObjectArgumentsOnNull(sysInteraction, userInteraction, debugOut);
			_sysInteraction = sysInteraction;
			_userInteraction = userInteraction;
			_debugOut = debugOut;
		}

		public static VMLHotSpotConnectHelper CreateHotSpotConnectObject(
			IHSConnectSysInteraction sysInteraction, 
			IHSConnectUserInteraction userInteraction, 
			DebugOut debugOut) 
		{
			return new VMLHotSpotConnectHelper(sysInteraction, userInteraction, debugOut);
		}

		/// <summary>
		/// Uses the real system interaction and routes debug output to OutputHelper.WriteLine; only
		/// the user dialogs are supplied by the caller.
		/// </summary>
		static public VMLHotSpotConnectHelper CreateStandardHotSpotConnectObject(ITAHMAppModelMain lorravexModelMain, IHSConnectUserInteraction question)
		{
			ParameterTester.TestObjectArgumentsOnNull(lorravexModelMain, question);
			return CreateHotSpotConnectObject(
				HSConnectSysInteraction.CreateStandardSystemInteraction(lorravexModelMain),
				question,
				new DebugOut(OutputHelper.WriteLine));
		}

		#endregion

		/// <summary>
		/// Checks run in a fixed order: adapter, hotspot, existing WLAN, online state, then
		/// credentials (with an existing WLAN before it is dropped); the first failing check
		/// decides the result code.
		/// </summary>
		public HotspotConnectResult GetNearestHotspotConnectionWithUserInteraction(Window owner) 
		{
			try 
			{
				if (!_sysInteraction.DoWeHaveAWlanAdapter()) 
					return HotspotConnectResult.CreateResult(ResultCode.Error_NoWlanAdapter);

				if (!_sysInteraction.AreWeNearAHotSpot())
					return HotspotConnectResult.CreateResult(ResultCode.Error_NoHotSpotFound);
				// The hotspot is read here, before any question or disconnect, and this same
				// object is the one returned on success. AreWeNearAHotSpot has already queried the
				// strongest hotspot once, so the source is asked twice.
				CMIOB_WLanBssid bssid = _sysInteraction.GetNearestHotSpot();
			
				// There are three branches: an existing WLAN, another online connection, or no
				// connection. Each branch asks its own question. Any answer other than Yes,
				// whether No or Cancel, ends the run with Error_Canceled.
				if (_sysInteraction.DoWeHaveAWlanConnection())
				{
					if (_userInteraction.DisconnectExistingAndConnectToHS(owner) != UserAnswer.Yes)
						return HotspotConnectResult.CreateResult(ResultCode.Error_Canceled);
					// Credentials are checked before disconnecting, so a run ending in
					// Error_NoCredentials leaves the WLAN connections in place.
					if (!_sysInteraction.DoWeHaveCredentials())
						return HotspotConnectResult.CreateResult(ResultCode.Error_NoCredentials);
					if (!_sysInteraction.DisconnectWlans(_sysInteraction.GetCurrentWLANConnections()))
						return HotspotConnectResult.CreateResult(ResultCode.Error_CouldNotDisconnectWLANs);
				}
				else if (_sysInteraction.AreWeOnline())
				{
					// The current default internet connection is passed in so the dialog can show
					// what would be replaced.
					if (_userInteraction.AlreadyOnlineConnectToHSAnyway(_sysInteraction.GetCurrentConnection(), owner) != UserAnswer.Yes)
						return HotspotConnectResult.CreateResult(ResultCode.Error_Canceled); ;
				}
				else
				{
					if (_userInteraction.PossibilityToConnectExists(owner) != UserAnswer.Yes)
						return HotspotConnectResult.CreateResult(ResultCode.Error_Canceled);
				}

				// This is the only credential check on the online and offline paths. On the WLAN
				// path it repeats the earlier check.
				if (!_sysInteraction.DoWeHaveCredentials())
					return HotspotConnectResult.CreateResult(ResultCode.Error_NoCredentials);

				return HotspotConnectResult.CreateSuccessResult(bssid);
			}
			catch (Exception ex) 
			{
				// The exception is handed to generateApplicationException. If that call returns,
				// the caller receives null instead of a result object, so callers must check for
				// null before calling Succeeded.
				ParameterTester.generateApplicationException(ex, true, ex.Message);
				return null;
			}
		}

		#region HSConnectSysInteraction

		public interface IHSConnectSysInteraction 
		{
			bool DoWeHaveAWlanAdapter();
			bool DoWeHaveAWlanConnection();
			List<CMIOB_Connection> GetCurrentWLANConnections();

			bool DisconnectWlans(List<CMIOB_Connection> con);
			
			bool AreWeOnline();
			CMIOB_Connection GetCurrentConnection();

			bool DoWeHaveCredentials();
			bool AreWeNearAHotSpot();
			CMIOB_WLanBssid GetNearestHotSpot();
		}

		public class HSConnectSysInteraction : IHSConnectSysInteraction
		{
			ITAHMAppModelMain _lorravexModelMain;
			MInfraISClientInfoMain _mInfrasISClientInfoMain;
			IConfiguration _configuration;
			
			VMLConnectionHelper _connectionHelper;

			/// <summary>
			/// The client info and configuration are fetched once here. Every later query then uses
			/// these same objects instead of asking the model again.
			/// </summary>
			HSConnectSysInteraction(ITAHMAppModelMain modelMain, VMLConnectionHelper connectionHelper)
			{
				try
				{
					ParameterTester.TestObjectArgumentsOnNull(modelMain, connectionHelper);
					_lorravexModelMain = modelMain;
					_mInfrasISClientInfoMain = modelMain.GetMInfraISClientInfoMain();
					_configuration = modelMain.GetIConfiguration();
					_connectionHelper = connectionHelper;
				}
				catch (Exception ex)
				{
					ParameterTester.generateApplicationException(ex, true, ex.Message);
				}
			}

			static public HSConnectSysInteraction CreateStandardSystemInteraction(ITAHMAppModelMain modelMain) 
			{
				VMLConnectionHelper connectionHelper = new VMLConnectionHelper();
				return new HSConnectSysInteraction(modelMain, connectionHelper);
			}

			public bool DoWeHaveAWlanAdapter()
			{
				return _mInfrasISClientInfoMain.WlanAdapterExists();
			}

			public bool AreWeNearAHotSpot()
			{
				// A hotspot counts as near exactly when GetStrongestHotSpot returns something
				// other than null.
				return GetNearestHotSpot() != null;
			}

			public CMIOB_WLanBssid GetNearestHotSpot()
			{
				return _mInfrasISClientInfoMain.GetStrongestHotSpot(null);
			}

			public bool DoWeHaveAWlanConnection()
			{
				return (_mInfrasISClientInfoMain.GetCurrentlyConnectedWLAN().Count != 0);
			}

			public List<CMIOB_Connection> GetCurrentWLANConnections()
			{
				List<CMIOB_Connection> connections = _mInfrasISClientInfoMain.GetCurrentlyConnectedWLAN();
				// An empty list is turned into null, so callers see no connections as null rather
				// than as an empty list.
				if (connections.Count == 0)
					return null;
				return connections;
			}

			public CMIOB_Connection GetCurrentConnection()
			{
				return _mInfrasISClientInfoMain.GetDefaultInetConnection();
			}

			/// <summary>
			/// A non-empty WLAN profile wins. Otherwise the SSID is used, even when it is empty. If
			/// the profile is empty and the SSID is null, an ApplicationException is thrown. An
			/// empty result is replaced by WlanHelper.HiddenSsidSubst. For example, profile "" and
			/// SSID "" give HiddenSsidSubst, while profile null and SSID "Cafe" give "Cafe".
			/// </summary>
			private String GetProfileName(CMIOB_Connection con) 
			{
				string profileName = null;
				if (!String.IsNullOrEmpty(con.WLANProfile))
				{
					profileName = con.WLANProfile;
				}
				else if (con.WLANSSID != null)
				{
					profileName = con.WLANSSID;
				}
				else
				{
					throw new ApplicationException(R.M(170041));
				}
				if (profileName.Length == 0)
					profileName = WlanHelper.HiddenSsidSubst;
				return profileName;
			}

			public bool DisconnectWlans(List<CMIOB_Connection> connections) 
			{
				// Stops at the first failed disconnect and returns false, leaving earlier adapters
				// already disconnected. An empty list returns true.
				foreach (CMIOB_Connection con in connections)
				{
					if (!_connectionHelper.DisconnectWLan(con.AdapterGUID, GetProfileName(con), true))
						return false;
				}
				return true;
			}

			public bool AreWeOnline()
			{
				// Only a result equal to true counts as online.
				return _lorravexModelMain.IsINetAvailable() == true;
			}

			public bool DoWeHaveCredentials()
			{
				// Both the password and the user name must be non-empty. If either one is missing,
				// the result is false.
				if (!String.IsNullOrEmpty(_configuration.EMailKennwort) && !String.IsNullOrEmpty(_configuration.EMailUser))
				{
					return true;
				}
				return false;
			}
		}

		#endregion

		#region ResultCode

		/// <summary>
		/// The constructors are private, so a result exists only through CreateResult or
		/// CreateSuccessResult. ErrorCode and NearestHotSpot cannot change after creation.
		/// </summary>
		public class HotspotConnectResult
		{
			HotspotConnectResult(ResultCode res)
			{
				ErrorCode = res;
			}

			HotspotConnectResult(CMIOB_WLanBssid nearest)
			{
				// A success result always carries a non-null hotspot, while error results leave
				// NearestHotSpot null.
				ParameterTester.TestObjectArgumentsOnNull(nearest);
				ErrorCode = ResultCode.Success;
				NearestHotSpot = nearest;
			}

			public ResultCode ErrorCode
			{
				get;
				private set;
			}
			public bool Succeeded() 
			{
				return (ErrorCode == VMLHotSpotConnectHelper.ResultCode.Success);
			}
 
			public CMIOB_WLanBssid NearestHotSpot
			{
				get;
				private set;
			}

			static public HotspotConnectResult CreateResult(ResultCode res) 
			{
				return new HotspotConnectResult(res);
			}

			static public HotspotConnectResult CreateSuccessResult(CMIOB_WLanBssid nearest) 
			{
				return new HotspotConnectResult(nearest);
			}
		}
	
		public enum ResultCode
		{ 
			Success = 0,
			Error_NoWlanAdapter = 1,
			Error_Undef = 2,
			Error_CouldNotDisconnectWLANs = 3,
			Error_Canceled = 4,
			Error_NoHotSpotFound = 5,
			Error_NoCredentials = 6
		}

		#endregion

		#region UserInteraction

		/// <summary>
		/// GetNearestHotspotConnectionWithUserInteraction continues only on Yes. No and Cancel are
		/// treated the same.
		/// </summary>
		public enum UserAnswer
		{
			Yes = 0,
			No = 1,
			Cancel = 2
		}

		/// <summary>
		/// Each question receives the owner window passed into
		/// GetNearestHotspotConnectionWithUserInteraction, so dialogs can be parented to it.
		/// </summary>
		public interface IHSConnectUserInteraction 
		{
			UserAnswer DisconnectExistingAndConnectToHS(Window parentWindow);
			UserAnswer AlreadyOnlineConnectToHSAnyway(CMIOB_Connection con, Window parentWindow);
			UserAnswer PossibilityToConnectExists(Window parentWindow);
		}

		#endregion
	}
}
