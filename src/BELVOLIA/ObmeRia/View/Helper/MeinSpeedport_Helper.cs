/*
 * Watches main-state changes and stores temporarily held WLAN credentials in the configuration
 * once they are confirmed. They are copied as plain strings when the best connection is WLAN to a
 * TR-64 capable router whose SSID equals the held SSID, and the temporaries are then emptied.
 * Register4MainstateEvents supplies the configuration and parameter and must run before any event.
 */
using Fendavel.MSystemHlp;

using System;
using System.Security;
using System.Windows;

using ObmeRia.MView;
using ObmeRia.View.Helper;

using ObmeRia.Model;
using BELVOLIA.Shared.MView;

namespace ObmeRia.View.Helper
{
	internal class MeinSpeedport_Helper
	{
		private readonly IOM2b_ModelMain _om2bMM;

		private IConfiguration iconfig;

		private LORRAVEXAppParameter appParam;

		public MeinSpeedport_Helper()
		{
			// Null when the application does not implement IOM2b_ModelMain.
			this._om2bMM = (Application.Current as IOM2b_ModelMain);
		}

		public void Register4MainstateEvents (IConfiguration iconf
		  , LORRAVEXAppParameter param)
		{
			this.iconfig = iconf;
			this.appParam = param;
			_om2bMM.GetMainStateMgmt().MainStateChanged += new EventHandler<VMDMainStateEventArgs> (VMLPageOM2b_main_OnlineStateChanged);
		}

		private void VMLPageOM2b_main_OnlineStateChanged (Object sender, VMDMainStateEventArgs e)
		{
			// Skips any change where either state lacks a best connection, such as the first
			// connection after having none.
			if (e._newState != null && e._newState.bestConnVMD != null && e._oldState != null && e._oldState.bestConnVMD != null)
			{
				if (e._newState.bestConnVMD.Type == VMConnectionType.WLAN)
				{
					if (appParam._MeinSpeedport_WLANPassword_temp != null && appParam._MeinSpeedport_WLANSSID_temp != null)
					{
						if (e._newState.bestRtrVMD != null && (e._newState.bestRtrVMD.IsTR64Router || e._newState.bestRtrVMD.IsTR064_I2))
						{
							// Requires more than one character, so an empty or one-character held
							// SSID is never copied.
							if (appParam._MeinSpeedport_WLANSSID_temp.Length > 1)
							{
								if (SecureStringHelper.ConvertToUnsecureString (appParam._MeinSpeedport_WLANSSID_temp) == e._newState.bestConnVMD.WLANSSID)
								{
									iconfig.MeinSpeedport_WLANSSID = SecureStringHelper.ConvertToUnsecureString (appParam._MeinSpeedport_WLANSSID_temp);
									// Empty secure strings, not null, replace the held values; the
									// length test then fails on later events, so one set of
									// credentials is copied only once.
									appParam._MeinSpeedport_WLANSSID_temp = new SecureString ();

									iconfig.MeinSpeedport_WLANPassword = SecureStringHelper.ConvertToUnsecureString (appParam._MeinSpeedport_WLANPassword_temp);
									appParam._MeinSpeedport_WLANPassword_temp = new SecureString ();
								}
							}
						}
					}
				}
			}
		}

		public void UnRegister4MainstateEvents (LORRAVEXAppParameter app_param
		  , IConfiguration iconf
		  , LORRAVEXAppParameter param)
		{
			// Removing a new delegate for the same instance and method detaches the handler added
			// at registration.
			this._om2bMM.GetMainStateMgmt().MainStateChanged -= new EventHandler<VMDMainStateEventArgs> (VMLPageOM2b_main_OnlineStateChanged);
		}

		#region to clean
		[System.Diagnostics.Conditional ("DEBUG_OUT")]
		private static void Debugout (String str)
		{
			OutputHelper.WriteLine (R.B(478) + str);
		}

		[System.Diagnostics.Conditional ("EXT_DEBUGOUT")]
		private static void ExtDebugout (String str)
		{
			OutputHelper.WriteLine (R.B(478) + str);
		}
		#endregion //to clean
	}
}
