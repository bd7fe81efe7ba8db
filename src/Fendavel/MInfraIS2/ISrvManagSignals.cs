/*
 * Declares the operations a client-facing signal service offers: clients register with an id,
 * session ID and callback handler, then drive scans, push per-user settings and issue commands
 * against that id. Nearly every call after registration takes the same Guid id, so a caller keeps
 * the id it passed to Register and reuses it until UnRegister. The interface carries no
 * service-contract attributes, so it is a plain .NET interface and not a WCF contract of its own.
 */
namespace Fendavel.MInfraIS2
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Security.Principal;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Web;
    using Fendavel.MSystemHlp.Container;

    // subscriberservice
    public interface ISrvManagSignals
    {
        // ********************* connect and verbings ***************+

        ClientRegisterReturn Register(Guid id, IClientInfoCallback InfoCallbackHandler, ClientType clientType, string version, string user, string sessionID, IClientInfo client, string ShortSessionID);
        /// <summary>
        /// Takes the same callback handler, session ID and ShortSessionID that Register takes, so a
        /// caller passes back the values it registered with.
        /// </summary>
        void UnRegister(Guid id, string sessionID, IClientInfoCallback InfoCallbackHandler, string ShortSessionID);
        /// <summary>
        /// Unlike StopScan, this call carries both a priority and a parameter object; ChangePrio
        /// takes only the id and a new priority.
        /// </summary>
        void StartScan(Guid id, string sessionID, int Prio, StartScanParams StartScanParams);
        void StopScan(Guid id, string sessionID);
        void ChangePrio(Guid id,  int prio);
        void AutoScan(Guid id, bool On);
        void SetUserInfos(Guid id, Guid BaseObID, CMIOBObjectType Type, Fendavel.MInfraIS2.Info.UserInfo UserInfo);
        void SetMedienCenterInfos(string userName, WebDAVDriveInfo info);
        void SetMBDeviceInfos(string DeviceId, string FrienlyName);
        void SetUserProxy(Guid id, string sessionID, InternetProxySettings UserProxySettings);
        void SetalvoZoOverrideUrl(Guid id, string MobileOverrideUrl, bool forceReload, bool INETOFFL);
        void SeobleNorCheckParams(Guid id, string onlineCheckURI, int onlineCheckInterval);
        void SetUserRasPhonebook(Guid id, string User, string PhoneBookPath);
        void SetHotspotSsids(Guid id, Dictionary<string, List<string>> HotspotSsidsWhispr, Dictionary<string, List<string>> HotspotSsidsManual);
        void SetRouterCredentials(string RtrMac, RouterCredentials Cred);
        void IsAlive(Guid id); // just for the GUI (callback timeout)
        ServiceState GetServiceState(Guid id);
        void Command(Guid id, ServiceCmd cmd, string Param1, string Param2);
        void SetStarter(WindowsIdentity callerWindowsIdentity); // statt auf AuthStrategie, hier auf WindowsIdentity gewechselt
        WindowsIdentity GetStarter(); // statt auf AuthStrategie, hier auf WindowsIdentity gewechselt
        void StartLEASpeedportFWUpgrade(Guid id, MACAddress mac, MACAddress adapterMac, string FWPath);
        CommonReturn SelectMask(Guid id, string sessionID, CMIOBObjectMask mask);
        /// <summary>
        /// Has the same parameters as Register, while its unregister counterpart below drops
        /// ShortSessionID, so the two internal calls do not take matching arguments.
        /// </summary>
        ClientRegisterReturn RegisterInternally(Guid id, IClientInfoCallback InfoCallbackHandler, ClientType clientType, string version, string user, string sessionID, IClientInfo client, string ShortSessionID);
        void UnRegisterInternally(Guid id, string sessionID, IClientInfoCallback InfoCallbackHandler);
     }
}
