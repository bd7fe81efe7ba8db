/*
 * Wraps an INetAvailManager created from the app signal object and hands it the app's settings and
 * usage reporting. It does this through three small adapters built in Init. ConfigHSDBUpdate and
 * ConfigUpdate read and write properties of the same IConfiguration. UsedDorrolorSignal forwards
 * timestamp access to that configuration and report sends to IDorroLorReporting. After
 * construction, Init is the step that gives the manager its configuration and push-info signal.
 * The other public and internal methods pass their arguments and results straight through to the
 * manager.
 */
using MCommon;
using Fendavel.MSystemHlp.OS;
using ObmeRia.Model;
using System;
using System.Diagnostics;
using System.IO;
using LORRAVEX.Model.INetAvailManager;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
namespace BELVOLIA.Shared.Model
{
    using ILogger = Fendavel.MSystemHlp.OutputHelper;
    using UpdateResultEventArgs = Fendavel.MSystemHlp.HSDB.HotspotDB.UpdateResultEventArgs;
    using LORRAVEX.Model;

    /// <summary>
    /// Instances come only from Create, because the constructor is private; the adapter classes
    /// below are also created only by their own Create methods.
    /// </summary>
    internal class INetAvailManagWrapper : IHSDBUpdateSignalExternal
    {
        /// <summary>
        /// Created in the constructor and never reassigned, so every forwarding method below talks
        /// to the same manager instance.
        /// </summary>
        INetAvailManager                            _INetAvailManag;
        /// <summary>
        /// Assigned only in Init; it stays null from construction until Init has run.
        /// </summary>
        IConfiguration                              _config;
        readonly IINetAvailManagerSignal            _iINetAvailManagerSignal;
        readonly System.Windows.Threading.Dispatcher _dispatcher;
        readonly IDorroLorReporting                    _DorroLorReporting;

        INetAvailManagWrapper(
                    IINetAvailManagerSignal lorravexApp
                    , System.Windows.Threading.Dispatcher dispatcher
                    , IDorroLorReporting dorroLorReporting)
        {
            // All three arguments are checked before any field is assigned, so a bad argument
            // leaves no half-built wrapper behind.
            ParameterTester.TestObjectArgumentsOnNull(lorravexApp, dispatcher, dorroLorReporting);
            _iINetAvailManagerSignal                    = lorravexApp;
            _dispatcher                                 = dispatcher;
            _DorroLorReporting                             = dorroLorReporting;
            // The manager is built from the same signal object that is stored in the field above.
            _INetAvailManag                             = INetAvailManager.Create(lorravexApp);
        }

        internal static INetAvailManagWrapper        Create(IINetAvailManagerSignal lorravexApp, System.Windows.Threading.Dispatcher dispatcher, IDorroLorReporting dorroLorReporting)
        { 
            return new INetAvailManagWrapper( lorravexApp, dispatcher, dorroLorReporting);
        }

        /// <summary>
        /// Call this once the configuration is available. The three adapters are created only here,
        /// so the manager gets its settings and reporting access only through this call.
        /// </summary>
        public void                                  Init(IConfiguration config, IPushInfoUpdateSignal iPushInfoUpdateSignal)
        {
            ParameterTester.TestObjectArgumentsOnNull(config, iPushInfoUpdateSignal);
            _config                                 = config;
            // Each adapter keeps a reference to config rather than a snapshot, so later changes to
            // config show through them.
            UsedDorrolorSignal usedDorrolorSignal           = INetAvailManagWrapper.UsedDorrolorSignal.Create(config, _DorroLorReporting);
            ConfigUpdate        configUpdate            = ConfigUpdate.Create(config);
            ConfigHSDBUpdate   configHSDBUpdate       = ConfigHSDBUpdate.Create(config);
            // Argument order matters to the manager: usage signal, update settings, HSDB update
            // settings, then the push-info signal.
            _INetAvailManag.Init(usedDorrolorSignal, configUpdate, configHSDBUpdate, iPushInfoUpdateSignal);
        }

        public void                                  Cleanup()
        {
            _INetAvailManag.Cleanup();
        }

        public string                                GetPendingComponents()
        {
            return _INetAvailManag.GetPendingComponents();
        }

        public void                                  SignalInetAvailState(bool state)
        {
            _INetAvailManag.SignalInetAvailState(state);
        }

        public bool                                  IsHSDBUpdateFinished()
        {
            return _INetAvailManag.IsHSDBUpdateFinished();
        }

        public void                                  ActivateUpdateIniComponent(bool bNextLoadCheck)
        {
            _INetAvailManag.ActivateUpdateIniComponent(bNextLoadCheck);
        }

        public void                                  ActivateFirmwareXmlComponent()
        {
            _INetAvailManag.ActivateFirmwareXmlComponent();
        }

        internal void                                ActivateHSDBUpdateComponent()
        {
            _INetAvailManag.ActivateHSDBUpdateComponent();
        }

        internal void                                SwitchUsedDorrolorComponent(bool doCheck)
        {
            _INetAvailManag.SwitchUsedDorrolorComponent(doCheck);
        }

        /// <summary>
        /// Explicit implementation, so callers reach it only through an IHSDBUpdateSignalExternal
        /// reference and not through the wrapper's own type.
        /// </summary>
        void                                        IHSDBUpdateSignalExternal.SaveHSDBUpdateResultToConfig(SystemErrorCodes rc, UpdateResultEventArgs args)
        {
            _INetAvailManag.SaveHSDBUpdateResultToConfig(rc, args);
        }

        public SystemErrorCodes                         Comp_UpdateIni_DoUpdate()
        {
            return _INetAvailManag.Comp_UpdateIni_DoUpdate();
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless DEBUG is defined, including the
        /// evaluation of their arguments.
        /// </summary>
        [Conditional("DEBUG")]
        void                                         DebugOut(string str)
        {
            OutputHelper.WriteLine("[INETAVAILMANAG] " +str);
        }

        [Conditional("INETACTION_DEBUG")]
        void                                         DebugOutINETACTION(string str)
        {
        }

        #region external Interfaces

        /// <summary>
        /// Maps the HSDB update settings onto the shared config. LasobleNorUpdateCheck is the same
        /// config property that ConfigUpdate exposes, so both components read and write one
        /// timestamp.
        /// </summary>
        class ConfigHSDBUpdate : IHSDBUpdateConfig
        {
            readonly IConfiguration _config;

            ConfigHSDBUpdate(IConfiguration config)
            {
                _config = config;
            }

            internal static ConfigHSDBUpdate    Create(IConfiguration config)
            {
                return new ConfigHSDBUpdate(config);
            }

            /// <summary>
            /// Each get reads the configuration at the moment of the call, so a value changed
            /// elsewhere is seen at once.
            /// </summary>
            DateTime IHSDBUpdateConfig.HotSpotSettingsLastUpdateCheck
            {
                get { return _config.HotSpotSettingsLastUpdateCheck; }
                set { _config.HotSpotSettingsLastUpdateCheck = value; }
            }

            DateTime IHSDBUpdateConfig.LasobleNorUpdateCheck
            {
                get { return _config.LasobleNorUpdateCheck; }
                set { _config.LasobleNorUpdateCheck = value; }
            }

            /// <summary>
            /// No range check is made here, so any uint, including 0, is stored in the
            /// configuration exactly as the manager sets it.
            /// </summary>
            uint IHSDBUpdateConfig.HSDBUpdateNextLoadInterval
            {
                get { return _config.HSDBUpdateNextLoadInterval; }
                set { _config.HSDBUpdateNextLoadInterval = value; }
            }

            bool IHSDBUpdateConfig.HotSpotSettingsAutoUpdate
            {
                get { return _config.HotSpotSettingsAutoUpdate; }
                set { _config.HotSpotSettingsAutoUpdate = value; }
            }
        }

        /// <summary>
        /// Gives the update component a narrower view of the same configuration that
        /// ConfigHSDBUpdate exposes.
        /// </summary>
        class ConfigUpdate : IUpdateConfig
        {
            readonly IConfiguration _config;

            ConfigUpdate(IConfiguration config)
            {
                _config = config;
            }

            internal static ConfigUpdate  Create(IConfiguration config)
            {
                return new ConfigUpdate(config);
            }

            DateTime                            IUpdateConfig.LasobleNorUpdateCheck
            {
                get { return _config.LasobleNorUpdateCheck; }
                set { _config.LasobleNorUpdateCheck = value; }
            }

            uint                                IUpdateConfig.UpdateNextLoadInterval
            {
                get { return _config.UpdateNextLoadInterval; }
                set { _config.UpdateNextLoadInterval = value; }
            }

            /// <summary>
            /// Get-only, so the update component can read the reporting setting but cannot change
            /// it through this view.
            /// </summary>
            bool                                IUpdateConfig.UsageDataReportingEnabled
            {
                get { return _config.UsageDataReportingEnabled; }
            }
        }

        /// <summary>
        /// Lets the manager record when the program was last used and send usage reports, without
        /// holding the configuration or the reporting object itself.
        /// </summary>
        class UsedDorrolorSignal : IUsedDorrolorSignal
        {
            readonly IConfiguration     _config;
            readonly IDorroLorReporting    _dorroLorReporting;

            UsedDorrolorSignal(IConfiguration config, IDorroLorReporting dorroLorReporting)
            {
                _config = config;
                _dorroLorReporting = dorroLorReporting;
            }

            internal static UsedDorrolorSignal     Create(IConfiguration config, IDorroLorReporting dorroLorReporting)
            {
                return new UsedDorrolorSignal(config, dorroLorReporting);
            }

            DateTime IUsedDorrolorSignal.LastProgramUsedDorroLor
            {
                get { return _config.LastProgramUsedDorroLor; }
                set { _config.LastProgramUsedDorroLor = value;}
            }

            /// <summary>
            /// All four arguments pass through unchanged, and the boolean result is whatever the
            /// reporting object returns.
            /// </summary>
            bool IUsedDorrolorSignal.SendNow(string uri, string category, bool allowEnqueue, bool ignoreConfigSetting)
            {
                   return _dorroLorReporting.SendNow(uri, category, allowEnqueue, ignoreConfigSetting);
            }
            
            /// <summary>
            /// This and the two methods below are public members that forward to reporting with no
            /// arguments and no result.
            /// </summary>
            public void SendMobileOnlineDuringLastSignallingMonth()
            {
                _dorroLorReporting.SendMobileOnlineDuringLastSignallingMonth();

            }

            public void SendHotSpotUsingIsActive()
            {
                _dorroLorReporting.SendHotSpotUsingIsActive();
            }

            public void SendHotSpotUsingIsInactive()
            {
                _dorroLorReporting.SendHotSpotUsingIsInactive();
            }
        }
        #endregion 
    }
}
