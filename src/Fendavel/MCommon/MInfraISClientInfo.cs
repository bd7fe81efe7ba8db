/*
 * Ties the machine's power and user-preference system events to the scan engine in _main and to a
 * lazily created service client. Each list getter is answered either from _cbImpl's shadow lists
 * or straight from that client. On resume, a background thread marks the sync list lost, waits up
 * to six seconds, signals the power event, reapplies the saved mask and restarts the scan; if that
 * thread cannot be started, a timer does the same work after six seconds. On suspend the power
 * event is signaled and the scan is stopped. Dispose must be called to unhook the static
 * SystemEvents handlers, which otherwise keep this instance reachable.
 */
#define DEBUG_OUT

using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using Microsoft.Win32;
using MCommon.MInfraIS2;

namespace MCommon
{

    public class MInfraISClientInfo : IDisposable
    {

        public Guid ClientGuid { get; set; }

        private readonly MInfraISClientInfoMain _main;

        private MInfraISClientInfoCBImpl _cbImpl;

        /// <summary>
        /// The resume thread waits on this with a 6000 ms timeout, so the restart is delayed by up
        /// to six seconds unless the event is signaled first.
        /// </summary>
        readonly ManualResetEvent _manuRestartEvent = new ManualResetEvent(false);

        /// <summary>
        /// Fallback timer for the resume restart, used only when the resume thread cannot be
        /// started; its own callback disposes it and sets it back to null.
        /// </summary>
        private System.Threading.Timer _stateTimer;
        /// <summary>
        /// Subscribes to static SystemEvents, so every instance needs a matching Dispose call to
        /// unsubscribe.
        /// </summary>
        public MInfraISClientInfo(MInfraISClientInfoCBImpl cbImpl, MInfraISClientInfoMain main )
        {
            _cbImpl = cbImpl;
            _main = main;

            Microsoft.Win32.SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    Debugout(">>Power-Resume -> StartScan");
                    try
                    {
                        // The instance is passed as the thread state, but the lambda also reads
                        // _main's fields through the captured this, so both refer to the same
                        // object.
                        var scThreadWatcher = new Thread((state) =>
                        {
                            try
                            {
                                Debugout(" Power-Resume -> thread ");
                                var info = (MInfraISClientInfo)state;

                                // Runs before the delay so the shadow lists are marked lost at
                                // once, not six seconds later.
                                info._cbImpl.SyncListLost();

                                _manuRestartEvent.WaitOne(6000, false);

                                Debugout(">>Power-Resume -> delayed processing StartScan");
                                info._cbImpl.SignalPowerEvent(e.Mode);
                                // The saved mask is reapplied before StartScan so the restarted
                                // scan uses the selection made before suspend, with the same
                                // priority, root path and callback.
                                info._main.SelectMask(_main._selectedMask);
                                info._main.StartScan(_main._prio, _main._ClientDataRootPath, _main._startParamsCB);
                                Debugout("<<Power-Resume -> delayed processing StartScan");
                            }
                            catch (Exception exc)
                            {
                                Debugout(" Power-Resume 3 Exception: " + exc.ToString());
                            }
                        })
                        {
                            Name = "wlanScanner AbortCleanup",
                            IsBackground = true
                        };
                        scThreadWatcher.Start(this);
                    }
                    catch (Exception )
                    {
                        try
                        {
                            // Any earlier fallback timer is disposed first, so a second resume
                            // leaves only one pending restart.
                            if (_stateTimer != null)
                            {
                                _stateTimer.Dispose();
                                _stateTimer = null;
                            }
                        }
                        catch (Exception exc)
                        {
                            Debugout(" Power-Resume 1 Exception: " + exc.ToString());
                        }


                        _cbImpl.SyncListLost();
                        // Due time and period are both 6000 ms; the second try block disposes the
                        // timer after a callback so that it does not keep firing every six
                        // seconds.
                        _stateTimer = new System.Threading.Timer((state) =>
                        {
                            try
                            {
                                Debugout(">>Power-Resume -> delayed processing StartScan");
                                var info = (MInfraISClientInfo)state;
                                info._cbImpl.SignalPowerEvent(e.Mode);
                                info._main.SelectMask(_main._selectedMask);
                                info._main.StartScan(_main._prio, _main._ClientDataRootPath, _main._startParamsCB);
                                Debugout("<<Power-Resume -> delayed processing StartScan");
                            }
                            catch (Exception exc)
                            {
                                Debugout(" Power-Resume 2 Exception: " + exc.ToString());
                            }

                            // Kept in its own try so the timer is still disposed when the restart
                            // above threw.
                            try
                            {
                                Debugout(" Power-Resume -> delayed timer delete");
                                var info = (MInfraISClientInfo)state;
                                info._stateTimer.Dispose();
                                info._stateTimer = null;
                            }
                            catch (Exception exc)
                            {
                                Debugout(" Power-Resume 3 Exception: " + exc.ToString());
                            }

                        }, this,
                            6000, 6000);
                    }
                   
                    Debugout("<<Power-Resume -> StartScan");
                    break;
                case PowerModes.Suspend:
                    Debugout(">>Power-Suspend -> StopScan");
                    // The power event is signaled before StopScan, so _cbImpl learns of the
                    // suspend before scanning stops.
                    _cbImpl.SignalPowerEvent(e.Mode);
                    _main.StopScan();
                    Debugout("<<Power-Suspend -> StopScan");
                    break;
                // Status changes and any other mode are only logged.
                case PowerModes.StatusChange:
                default:
                    Debugout("<>Power-StatusChange");
                    break;
            }
        }


        /// <summary>
        /// Only removes the two SystemEvents handlers; the service client is released separately by
        /// setting Info to null.
        /// </summary>
        public void Dispose()
        {
            Microsoft.Win32.SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
        }
        /// <summary>
        /// Getting creates the client on first use; setting null disposes the current client, and
        /// the next get builds a fresh one. For example, Info = null followed by GetAdapterList
        /// yields a new ClientInfoClient.
        /// </summary>
        internal ClientInfoClient Info
        {
            get
            {
                if (info == null)
                {
                    info = new ClientInfoClient(_cbImpl, _cbImpl._IMInfraISSerivceWatcher);
                }
                return info;
            }
            set
            {
                // Assigning the instance already held does nothing, so it is not disposed by
                // mistake.
                if (info != value)
                {
                    if (value == null)
                    {
                        IDisposable disposable = info;
                        if (disposable != null)
                        {
                            try
                            {
                                disposable.Dispose();
                            }
                            catch (CommunicationObjectFaultedException)
                            {

                            }
                            catch (CommunicationException)
                            {

                            }
                        }
                    }
                    info = value;
                }

            }
        }
        private ClientInfoClient info;

        /// <summary>
        /// Reads the current proxy settings and passes them to the service for this ClientGuid
        /// whenever a user preference changes.
        /// </summary>
        private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            try
            {
                InternetProxySettings settings;
                var ret = IpRoutingHelper.GetProxySettings(out settings);
                // If the settings cannot be read, a default-constructed InternetProxySettings is
                // sent in their place.
                if (ret != Fendavel.MSystemHlp.OS.SystemErrorCodes.Success)
                {
                    settings = new InternetProxySettings();
                }

                try
                {
                    // The service call runs on a background thread so a slow or failing call does
                    // not block the SystemEvents handler.
                    var scThreadWatcher = new Thread(() =>
                    {
                        try
                        {
                            Info.SetUserProxy(ClientGuid, settings);

                        }
                        catch (Exception exc)
                        {
                            Debugout(" UserPreferenceChanged Exception: " + exc.ToString());
                        }
                    })
                    {
                        Name = "UserPreferenceChanged",
                        IsBackground = true
                    };
                    scThreadWatcher.Start();
                }
                catch (Exception)
                {
                    // If the thread cannot be started, the call is made synchronously; any
                    // exception then reaches the outer catch and is logged.
                    Info.SetUserProxy(ClientGuid, settings);
                }
            }
            catch (Exception exc)
            {
                Debugout(" UserPreferenceChanged Exception: " + exc.ToString());
            }
        }

        /// <summary>
        /// Every Get* method below follows this pattern: with UseShadowLists, _cbImpl builds the
        /// list using the client; otherwise the client is queried directly. The Info getter runs in
        /// both branches, so the first call creates the client.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_Adapter[] GetAdapterList()
        {
            Fendavel.MInfraIS2.Info.CMIOB_Adapter[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetAdapterList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_AdapterList();
            }
            return ret;
        }

        /// <summary>
        /// Same shadow-or-service choice as GetAdapterList, here for IP/MAC objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_IPMac[] GetIPMacObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_IPMac[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetIPMacList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_IPMacList();
            }
            return ret;
        }

        /// <summary>
        /// Same choice, here for connection objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_Connection[] GetConnectionObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_Connection[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetConnectionList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_ConnectionList();
            }
            return ret;
        }

        /// <summary>
        /// Same choice, here for TR64 router objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_TR64Router[] GetTR64RouterObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_TR64Router[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetTR64RouterList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_TR64RouterList();
            }
            return ret;
        }

        /// <summary>
        /// Same choice, here for RAS entry objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_RASEntry[] GetRASEntryObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_RASEntry[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetRASEntryList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_RASEntryList();
            }
            return ret;
        }


        /// <summary>
        /// Same choice, here for WLAN BSSID objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] GetWLanBssidObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetWLanBssidList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_WLanBssidList();
            }
            return ret;
        }



        /// <summary>
        /// Same choice, here for WLAN profile objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_WLanProfile[] GetWLanProfileObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_WLanProfile[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetWLanProfileList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_WLanProfileList();
            }
            return ret;
        }


        /// <summary>
        /// Same choice, here for extended computer objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended[] GetComputerExtendedObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetComputerExtendedList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_ComputerExtendedList();
            }
            return ret;
        }

        /// <summary>
        /// Same choice, here for UPnP device objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice[] GetUPnPDeviceObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetUPnPDeviceList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_UPnPDeviceList();
            }
            return ret;
        }

        /// <summary>
        /// Same choice, here for MedienCenter objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_MedienCenter[] GetMedienCenterObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_MedienCenter[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetMedienCenterList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_MedienCenterList();
            }
            return ret;
        }
        /// <summary>
        /// Same choice, here for MBDevice objects.
        /// </summary>
        public Fendavel.MInfraIS2.Info.CMIOB_MBDevice[] GetMBDeviceObjects()
        {
            Fendavel.MInfraIS2.Info.CMIOB_MBDevice[] ret = null;
            if (_cbImpl.UseShadowLists)
            {
                ret = _cbImpl.GetMBDeviceList(Info);

            }
            else
            {
                ret = Info.GetCMIOB_MBDeviceList();
            }
            return ret;
        }



        /// <summary>
        /// Calls to this method are compiled only where DEBUG_OUT is defined; the #define at the
        /// top of this file turns them on here. Each message gets the "mci: " prefix.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            OutputHelper.WriteLine("mci: " + str);
        }
    }
}
