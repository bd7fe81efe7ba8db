/*
 * Gives each client session a WCF endpoint. Through it the client registers, forwards scan,
 * settings and command requests to a shared signal manager, and reads inventory lists from a
 * shared database. Register is the gate: it stores the client ID, builds a callback handler that
 * holds this session's callback channel, and hands both to the manager. Until Register succeeds,
 * ManagSignals stays null and every forwarding method does nothing; the methods that return a
 * value give a default or empty result instead. UnRegister, which OnDispose also runs when the
 * session ends, releases the manager and the handler again. Defining EXTDEBUG_OUT here keeps the
 * DebugOut calls compiled in.
 */
#define EXTDEBUG_OUT

#region Using Directives

using System;
using System.ServiceModel;
using System.Security.Principal;
using System.Collections.Generic;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using Fendavel.MSystemHlp.Container;

using MgmtShared;
using Fendavel.MInfraIS2;
using Info = Fendavel.MInfraIS2.Info;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security.Cryptography;
#endregion

namespace MInfraIS2Mgmt
{
	/// <summary>
	/// PerSession gives each client session its own instance, so the fields below hold per-session
	/// state. Reentrant lets the instance accept further calls while an operation waits on an
	/// outgoing call, such as a callback to the client.
	/// </summary>
	[System.ServiceModel.ServiceBehavior(
		Namespace = "MInfraIS2AgentsUH",
		InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Reentrant)]
	public sealed class ClientInfoIF : MgmtBase<IClientInfo, IClientInfoCallback>, IClientInfo
	{
		/// <summary>
		/// This is the manager that all forwarding goes through. It is non-null only between a
		/// successful Register and UnRegister, so it also serves as the registered flag.
		/// </summary>
		ISrvManagSignals					ManagSignals		= null;
		/// <summary>
		/// Holds this session's callback channel for the manager. It is built anew on every
		/// Register and set to null by UnRegister or by a failed registration.
		/// </summary>
		ClientInfoCallbackHandler			CallbackHandler		= null;
		/// <summary>
		/// Kept so OnDispose unregisters the same ID this session registered with.
		/// </summary>
		Guid								ClientID			= Guid.Empty;
		IClientInfoCallback					CallbackChannel		= null;
		/// <summary>
		/// The caller's Windows identity, read once from the security context that is current when
		/// the instance is created. It is null when there is no context or no Windows identity, and
		/// SetStarter passes on this stored value without reading it again.
		/// </summary>
		System.Security.Principal.WindowsIdentity	Starter     = System.ServiceModel.ServiceSecurityContext.Current?.WindowsIdentity;

		// --------------------------------------------------------------------------------

		#region Kernel-Events

		protected override void OnDispose()
		{
			DebugOut("called!");

			// If Register never succeeded, ManagSignals and CallbackHandler are already null, so
			// ending the session only logs.
			UnRegister(ClientID);
			ManagSignals = null;
			CallbackHandler = null;
		}

		#endregion

		// --------------------------------------------------------------------------------

		#region IClientInfo Members - MgmtBase
		public ClientRegisterReturn Register(Guid id, ClientType clientType, string version,  string user)
		{
			DebugOut(string.Format("id: {0}, clienttype: {1}, version {2}, user {3}", id, clientType, version, user));

			// An empty Guid never registers; the method then returns InvalidGuid and leaves all
			// state untouched.
			ClientRegisterReturn
				eReturn = ClientRegisterReturn.InvalidGuid;

			// ----------------------------------------

			if (!id.Equals(Guid.Empty))
			{
				// Stored before the registration attempt, so OnDispose uses this ID even if the
				// registration below fails.
				ClientID = id;

				// --------------------------------

				if (CallbackHandler != null)
					CallbackHandler = null;

				// A new handler on each call means a repeated Register replaces the previous
				// handler and its channels rather than adding to them.
				CallbackHandler = new ClientInfoCallbackHandler( GetShortSessionID(), GetSessionID());

				// Taken from the current operation context, so this is the callback endpoint of
				// the client making this Register call.
				CallbackChannel = System.ServiceModel.OperationContext.Current.
					GetCallbackChannel<IClientInfoCallback>();

				// The channel is stored under the pair of client ID and session ID.
				CallbackHandler.Callbacks.Add(new KeyValuePair<Guid, string>(
					id, GetSessionID()), CallbackChannel);

				// Assigned before the call so the result check below can decide whether the
				// session keeps the reference.
				ManagSignals = Managers.SrvManagSignals;
				// Passes this instance along with the handler and both session IDs, so the manager
				// gets a reference to the session object itself.
				eReturn = ManagSignals.Register(id, CallbackHandler, clientType, version,
					user, GetSessionID(), this, GetShortSessionID());

				// AlreadyRegistered (a renewed registration) counts as success here: the session stays registered and later
				// calls are forwarded. Any other failure clears the manager and handler, so every
				// other operation turns into a no-op.
				if ((eReturn != ClientRegisterReturn.OK)
					&& (ClientRegisterReturn.AlreadyRegistered != eReturn))
				{
					ManagSignals = null;
					CallbackHandler = null;
				}
			}

			return eReturn;
		}

		/// <summary>
		/// Safe to call whether or not Register ran, because each part is released only if present,
		/// and a second call does nothing. The id argument is passed on as given and is not
		/// compared with ClientID.
		/// </summary>
		public void UnRegister(Guid id)
		{
			DebugOut(string.Format("id: {0}, sessionID: {1}", id, GetSessionID()));

			if (ManagSignals != null)
			{
				// Receives the same handler and both session IDs that Register passed in.
				ManagSignals.UnRegister(id, GetSessionID(), CallbackHandler, GetShortSessionID());
				ManagSignals = null;
			}

			if (CallbackHandler != null)
			{
				// Clearing affects the handler object itself, so any other holder of that handler
				// also sees an empty collection; only this field's reference is set to null.
				CallbackHandler.Callbacks.Clear();
				CallbackHandler = null;
			}
		}

        /// <summary>
        /// StartScanParams may be null. It is dereferenced only for logging, under the null check,
        /// and is otherwise forwarded as is together with this session's ID.
        /// </summary>
        public void StartScan(Guid id, int Prio, StartScanParams StartScanParams)
		{
			if (StartScanParams != null)
				DebugOut("PRIO: " + Prio.ToString() + " UserProxySettings:" + (StartScanParams.UserProxySettings == null ? "NULL" : StartScanParams.UserProxySettings.ToString()) + " for ID: " + id.ToString());
			else
				DebugOut("PRIO: " + Prio.ToString() + " for ID: " + id.ToString());

            if (ManagSignals != null)
                ManagSignals.StartScan(id, GetSessionID(), Prio, StartScanParams);

		}

		public void StopScan(Guid id)
		{
			DebugOut("called! for ID: " + id.ToString());

			if (ManagSignals != null)
				ManagSignals.StopScan(id, GetSessionID());
		}

		/// <summary>
		/// Unlike StartScan and StopScan, ChangePrio and AutoScan pass no session ID to the
		/// manager, only the client id.
		/// </summary>
		public void ChangePrio(Guid id, int prio)
		{
			if (ManagSignals != null)
				ManagSignals.ChangePrio(id, prio);
		}

		public void AutoScan(Guid id, bool On)
		{
			if (ManagSignals != null)
				ManagSignals.AutoScan(id, On);
		}

		public void SetUserInfos(Guid id, Guid BaseObID, CMIOBObjectType Type, Info.UserInfo UserInfo)
		{
			DebugOut("Changing User info: BaseObID: " + BaseObID.ToString() + " Type: " + Type.ToString() + " for ID: " + id.ToString());

			if (ManagSignals != null)
				ManagSignals.SetUserInfos(id, BaseObID, Type, UserInfo);
		}

		/// <summary>
		/// Takes a user name instead of a client ID. Like SetMBDeviceInfos and
		/// SetRouterCredentials, it forwards no session ID.
		/// </summary>
		public void SetMedienCenterInfos(string userName, WebDAVDriveInfo info)
		{
			DebugOut(string.Format("DisplayName:{0}, QuotaAvailable{1}, QuotaUsed {2}", info.DisplayName, info.QuotaAvailable, info.QuotaUsed));

			if (ManagSignals != null)
				ManagSignals.SetMedienCenterInfos(userName, info);
		}

		public void SetMBDeviceInfos(string DeviceID, string FriendlyName)
		{
			DebugOut(string.Format("DeviceID:{0}, FriendlyName:{1}", DeviceID, FriendlyName));

			if (ManagSignals != null)
				ManagSignals.SetMBDeviceInfos(DeviceID, FriendlyName);
		}

		/// <summary>
		/// Null proxy settings are logged as NULL and still forwarded, with this session's ID.
		/// </summary>
		public void SetUserProxy(Guid id, InternetProxySettings UserProxySettings)
		{
			DebugOut("Setting User Proxy: " + (UserProxySettings == null ? "NULL" : UserProxySettings.ToString()) + " for ID: " + id.ToString());

			if (ManagSignals != null)
				ManagSignals.SetUserProxy(id, GetSessionID(), UserProxySettings);
		}

		public void SetalvoZoOverrideUrl(Guid id, string MobileOverrideUrl, bool forceReload, bool INETOFFL)
		{
			DebugOut(string.Format("MobileOverrideUrl:{0}, forceReload:{1}, INETOFFL:{2}, for ID: {3}", MobileOverrideUrl, forceReload, INETOFFL, id.ToString()));

			if (ManagSignals != null)
				ManagSignals.SetalvoZoOverrideUrl(id, MobileOverrideUrl, forceReload, INETOFFL);
		}

        public void SeobleNorCheckParams(Guid id, string onlineCheckURI, int onlineCheckInterval)
		{
            DebugOut("SeobleNorCheckParams:" + (onlineCheckURI == null ? "NULL" : onlineCheckURI) + " Interval:"  + onlineCheckInterval + " for ID: " + id.ToString());

            if (ManagSignals != null)
                ManagSignals.SeobleNorCheckParams(id, onlineCheckURI, onlineCheckInterval);
		}

        public void SetUserRasPhonebook(Guid id, string User, string PhoneBookPath)
        {
            DebugOut("Setting: " + User + " PhoneBookPath: " + PhoneBookPath + " for ID: " + id.ToString());

            if (ManagSignals != null)
                ManagSignals.SetUserRasPhonebook(id, User, PhoneBookPath);
        }

		/// <summary>
		/// Either dictionary may be null. The log shows NULL or the key count, so a dictionary with
		/// 3 keys logs "#HotspotSsidsWhispr:3", and both dictionaries are forwarded unchanged.
		/// </summary>
		public void SetHotspotSsids(Guid id, Dictionary<string, List<string>> HotspotSsidsWhispr, Dictionary<string, List<string>> HotspotSsidsManual)
		{
			DebugOut("Setting: " + 
				"#HotspotSsidsWhispr:" + (HotspotSsidsWhispr == null ? "NULL" : HotspotSsidsWhispr.Count.ToString()) +
					" #HotspotSsidsManual:" + (HotspotSsidsManual == null ? "NULL" : HotspotSsidsManual.Count.ToString()) +
					" for ID: " + id.ToString());

			if (ManagSignals != null)
				ManagSignals.SetHotspotSsids(id, HotspotSsidsWhispr, HotspotSsidsManual);
		}

		public void SetRouterCredentials(string RtrMac, RouterCredentials Cred)
		{
			DebugOut("Setting: " + Cred.ToString() + " for ID: " + RtrMac.ToString());

			if (ManagSignals != null)
				ManagSignals.SetRouterCredentials(RtrMac, Cred);
		}

		public void IsAlive(Guid id)
		{
			DebugOut("called! for ID: " + id.ToString());

			if (ManagSignals != null)
				ManagSignals.IsAlive(id);
		}

		/// <summary>
		/// When the session is unregistered, the caller gets a newly constructed default
		/// ServiceState instead of the manager's state.
		/// </summary>
		public ServiceState GetServiceState(Guid id)
		{
			DebugOut("called! for ID: " + id.ToString());

			if (ManagSignals != null)
				return ManagSignals.GetServiceState(id);
			else
				return new ServiceState();
		}

		#endregion

		// --------------------------------------------------------------------------------

		#region IClientInfo Members - IClientInfo

		// -------------------------------------------

		[OperationBehavior(Impersonation = ImpersonationOption.Required)]
		void IClientInfo.SetStarter()
		{
			// Impersonation Required makes the caller the thread identity for this call, but the
			// method uses the Starter captured when the instance was created. If that value is
			// null, only the notice below is logged.
			if (Starter == null)
			{
				DebugOut("no starter got!");
				return;
			}

			// Like the other operations this one does nothing until Register has succeeded.
			if (ManagSignals != null)
				ManagSignals.SetStarter(Starter);

			DebugOut("Starter: " + Starter.AuthenticationType.ToString());

			// Everything from here on only logs details of the identity, and it runs even when the
			// session is not registered.
			IdentityReferenceCollection
				igroups = Starter.Groups;
			if (igroups != null)
			{
				System.Text.StringBuilder
					builder = new System.Text.StringBuilder("grp:\t");

				// Each group's Value is appended after two spaces, so two groups A and B produce
				// "grp:\t  A  B".
				foreach (IdentityReference ir in igroups)
					builder.Append("  ").Append(ir.Value.ToString());

				DebugOut(builder.ToString());
			}

			DebugOut(string.Format("imp-lvl {0}, anon {1}, auth {2}, guest {3}, syst {4}",
				Starter.ImpersonationLevel.ToString(),
				Starter.IsAnonymous.ToString(),
				Starter.IsAuthenticated.ToString(),
				Starter.IsGuest.ToString(),
				Starter.IsSystem.ToString())
				);

			DebugOut(string.Format("name {0}, owner {1}",
				Starter.Name.ToString(),
				Starter.Owner.ToString())
				);

			DebugOut(string.Format("token {0}, user {1}",
				Starter.Token.ToString(),
				Starter.User.ToString())
				);
		}

		/// <summary>
		/// Logs before and after the forwarded call, so a START line without a matching DONE marks
		/// a command that threw or has not returned.
		/// </summary>
		void IClientInfo.Command(Guid id, ServiceCmd cmd, string param1, string param2)
		{
			DebugOut("START called! CMD:" + cmd.ToString() + " " + param1 + " " + param2);

			if (ManagSignals != null)
				ManagSignals.Command(id, cmd, param1, param2);

			DebugOut("DONE  called! CMD:" + cmd.ToString() + " " + param1 + " " + param2);
		}

		/// <summary>
		/// All the inventory getters follow one pattern. ManagSignals is checked only as the
		/// registration flag, and the data comes from Managers.MioDatabase4Signal. An unregistered
		/// session or an exception yields an empty array.
		/// </summary>
		Info.CMIOB_Adapter[] IClientInfo.GetCMIOB_AdapterList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_AdapterList();
			}
			catch (Exception e)
			{
				// The exception is logged and swallowed, so the client gets an empty list instead
				// of a service fault.
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_Adapter>
				elements = new List<Info.CMIOB_Adapter>();

			return elements.ToArray();
		}

		Info.CMIOB_IPMac[] IClientInfo.GetCMIOB_IPMacList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_IPMacList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_IPMac>
				elements = new List<Info.CMIOB_IPMac>();

			return elements.ToArray();
		}

		Info.CMIOB_ComputerExtended[] IClientInfo.GetCMIOB_ComputerExtendedList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_ComputerExtendedList();
		}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_ComputerExtended>
				elements = new List<Info.CMIOB_ComputerExtended>();

			return elements.ToArray();
		}

		Info.CMIOB_Connection[] IClientInfo.GetCMIOB_ConnectionList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_ConnectionList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_Connection>
				elements = new List<Info.CMIOB_Connection>();

			return elements.ToArray();
		}

		Info.CMIOB_TR64Router[] IClientInfo.GetCMIOB_TR64RouterList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_TR64RouterList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_TR64Router>
				elements = new List<Info.CMIOB_TR64Router>();

			return elements.ToArray();
		}

		Info.CMIOB_RASEntry[] IClientInfo.GetCMIOB_RASEntryList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_RASEntryList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_RASEntry>
				elements = new List<Info.CMIOB_RASEntry>();

			return elements.ToArray();
		}

		Info.CMIOB_WLanBssid[] IClientInfo.GetCMIOB_WLanBssidList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_WLanBssidList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_WLanBssid>
				elements = new List<Info.CMIOB_WLanBssid>();

			return elements.ToArray();
		}

		Info.CMIOB_WLanProfile[] IClientInfo.GetCMIOB_WLanProfileList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_WLanProfileList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_WLanProfile>
				elements = new List<Info.CMIOB_WLanProfile>();

			return elements.ToArray();
		}

		Info.CMIOB_UPnPDevice[] IClientInfo.GetCMIOB_UPnPDeviceList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_UPnPDeviceList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_UPnPDevice>
				elements = new List<Info.CMIOB_UPnPDevice>();

			return elements.ToArray();
		}

		Info.CMIOB_MedienCenter[] IClientInfo.GetCMIOB_MedienCenterList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_MedienCenterList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_MedienCenter>
				elements = new List<Info.CMIOB_MedienCenter>();

			return elements.ToArray();
		}

		Info.CMIOB_MBDevice[] IClientInfo.GetCMIOB_MBDeviceList()
		{
			try
			{
				if (ManagSignals != null)
					return Managers.MioDatabase4Signal.GetCMIOB_MBDeviceList();
			}
			catch (Exception e)
			{
				DebugOut(e, "called: ");
			}

			List<Info.CMIOB_MBDevice>
				elements = new List<Info.CMIOB_MBDevice>();

			return elements.ToArray();
		}
		#endregion

		// --------------------------------------------------------------------------------

		#region Security-Command

        void IClientInfo.StartLEASpeedportFWUpgrade(Guid id, MACAddress mac_to_Router, MACAddress ProxyMAC, string csum)
		{

			// The checksum and both MAC addresses are forwarded without any check here; only the
			// client ID is logged.
			DebugOut("START called! for ID: " + id.ToString());
            if (ManagSignals != null)
                ManagSignals.StartLEASpeedportFWUpgrade(id, mac_to_Router, ProxyMAC,  csum);
		}

		#endregion

		#region Caching Operations

		/// <summary>
		/// Passes this session's ID along with the mask and returns the manager's result when the
		/// session is registered.
		/// </summary>
		CommonReturn IClientInfo.SelectMask(Guid id, CMIOBObjectMask SelectMask)
		{
			// InvalidCall is returned when the session is not registered.
			CommonReturn ret = CommonReturn.InvalidCall;

			DebugOut("START called! Mask:" + SelectMask.ToString());

			if (ManagSignals != null)
				ret = ManagSignals.SelectMask(id, GetSessionID(), SelectMask);

			return ret;
		}


		#endregion

		// --------------------------------------------------------------------------------

		#region Private Implementation

		[System.Diagnostics.Conditional("EXTDEBUG_OUT")]
		void DebugOut(Exception e, string msg)
		{
			// The exception's full ToString, which includes type, message and stack trace, goes on
			// the line after the caller's message.
			DebugOut("ERROR: " + msg + " Env:" + System.Environment.NewLine + e.ToString());
		}

		[System.Diagnostics.Conditional("EXTDEBUG_OUT")]
		void DebugOut(String strMessage)
		{
			// Every line is prefixed with the short session ID, so output from concurrent sessions
			// can be told apart.
			OutputHelper.WriteLine("SrvMgmtClients::ClientInfoIF Session " 
				+ GetShortSessionID() + " " + strMessage);
		}

		#endregion
	}
}
