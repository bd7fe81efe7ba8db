/*
 * Acts as the facade the application uses to drive a ComponentListEngine of five update-related
 * components. Init builds the components, sets their first pending flags and adds them to the
 * engine in a fixed order. Afterwards the app forwards online state through SignalInetAvailState
 * and arms single components through the Activate and Switch methods. The class also serves as
 * callback target: the UpdateIni component reports parsed update.ini data here, which is fanned
 * out to the push-info component and the app. The engine reports component start and end here,
 * which become ComponentSignal calls. Every public method null-checks its component, so calls made
 * before Init do nothing or return a neutral value.
 */
using System;
using System.Diagnostics;

using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using static Fendavel.MSystemHlp.HSDB.HotspotDB;
using Fendavel.MSystemHlp.NMUpdate;
using Fendavel.MSystemHlp.Encryption;

using LORRAVEX.Model.INetAvailManager.Components;

namespace LORRAVEX.Model.INetAvailManager
{
    public class INetAvailManager : IUpdateIniSignal, IComponentEngineCB
    {
        public delegate SystemErrorCodes ActionUpdater_DoUpdate();
        
        private readonly IINetAvailManagerSignal _iINetAvailManagerSignal;
        /// <summary>
        /// Created in the constructor with this object as its callback, and used by the components
        /// as their IComponentContext.
        /// </summary>
        private readonly ComponentListEngine _CompListEngine;

        private UsedDorrolorComp _Comp_UsedDorrolor;
        private UpdateIniComp _Comp_UpdateIni;
        private HSDBUpdateComp _Comp_HSDBUpdate;
        private PushInfoUpdateComp _Comp_PushInfoUpdate;
        private FirmwareXmlComp _Comp_FirmwareXml;

        public static INetAvailManager Create(IINetAvailManagerSignal lorravexApp)
        {
            return new INetAvailManager(lorravexApp);
        }

        private INetAvailManager(IINetAvailManagerSignal lorravexApp)
        {
            ParameterTester.TestObjectArgumentsOnNull(lorravexApp);
            _iINetAvailManagerSignal = lorravexApp;
            _CompListEngine = ComponentListEngine.Create(this);
        }

        /// <summary>
        /// Must run once before the other methods have any effect. The components are added in the
        /// numbered order below, and each receives the engine as its context.
        /// </summary>
        public void Init(IUsedDorrolorSignal iUsedDorrolorSignal, IUpdateConfig iUpdateConfig, IHSDBUpdateConfig iHSDBUpdateConfig, IPushInfoUpdateSignal iPushInfoUpdateSignal)
        {
            ParameterTester.TestObjectArgumentsOnNull(iUsedDorrolorSignal, iUpdateConfig);

            // 1. UsedDorrolor
            IComponentContext context = _CompListEngine;
            _Comp_UsedDorrolor = UsedDorrolorComp.Create(context, _iINetAvailManagerSignal, iUsedDorrolorSignal);
            // Pending from the start, so the first online signal can run it.
            _Comp_UsedDorrolor.Check = true;
            _CompListEngine.AddComponent(_Comp_UsedDorrolor);

            // 2. UpdateIni
            _Comp_UpdateIni = UpdateIniComp.Create(context, _iINetAvailManagerSignal, iUpdateConfig, this);
            _Comp_UpdateIni.Check = true;
            // NextLoadCheck is enabled for the first run; ActivateUpdateIniComponent can later
            // re-arm the component with either value.
            _Comp_UpdateIni.NextLoadCheck = true;
            _CompListEngine.AddComponent(_Comp_UpdateIni);

            // 3. HSDB-Update-Check
            _Comp_HSDBUpdate = HSDBUpdateComp.Create(context, _iINetAvailManagerSignal, iHSDBUpdateConfig);
            // Not pending until ActivateHSDBUpdateComponent sets Check.
            _Comp_HSDBUpdate.Check = false;
            _CompListEngine.AddComponent(_Comp_HSDBUpdate);

            // 4. PushInfoUpdate
            _Comp_PushInfoUpdate = PushInfoUpdateComp.Create(context, iPushInfoUpdateSignal);
            // Its pending flag starts false; it is armed only when UpdateIniData delivers
            // non-empty version strings.
            _CompListEngine.AddComponent(_Comp_PushInfoUpdate);

            // 5. FirmwareXml
            _Comp_FirmwareXml = FirmwareXmlComp.Create(context, _iINetAvailManagerSignal);
            _CompListEngine.AddComponent(_Comp_FirmwareXml);
        }

        /// <summary>
        /// Removes every component from the engine. The _Comp_ fields keep their references, so the
        /// null checks in the other methods still pass afterwards.
        /// </summary>
        public void Cleanup()
        {
            _CompListEngine.RemoveAllComponents();
        }

        public string GetPendingComponents()
        {
            return _CompListEngine.PendingComponents();
        }
        
        public void SignalInetAvailState(bool state)
        {
            _CompListEngine.SignalInetAvailState(state);
        }

# region Component :: HSDBUpdateCheck
        /// <summary>
        /// Reports true when Init has not run, so callers waiting on completion are not held up.
        /// </summary>
        public bool IsHSDBUpdateFinished()
        {
            if (null == _Comp_HSDBUpdate)
            {
                return true;
            }

            return _Comp_HSDBUpdate.UpdateFinished;
        }

#endregion

# region Component :: UpdateCheck
        /// <summary>
        /// Unlike the other Activate methods, which only set a pending flag, this one also calls
        /// SignalInetAvailState(true) right away.
        /// </summary>
        public void ActivateUpdateIniComponent(bool bNextLoadCheck)
        {
            if (null == _Comp_UpdateIni)
            {
                return;
            }

            _Comp_UpdateIni.Check = true;
            _Comp_UpdateIni.NextLoadCheck = bNextLoadCheck;
            _CompListEngine.SignalInetAvailState(true); // true := iNetAvail state is "Online"

        }
# endregion

# region Component :: FirmwareXmlComp
        public void ActivateFirmwareXmlComponent()
        {
            if (null != _Comp_FirmwareXml)
            {
                _Comp_FirmwareXml.Check = true;
            }
        }
# endregion
# region Component :: HSDBUpdateComp
        public void ActivateHSDBUpdateComponent()
        {
            if (null != _Comp_HSDBUpdate)
            {
                _Comp_HSDBUpdate.Check = true;
            }
        }
# endregion

# region Component :: UsedDorrolor
        public void SwitchUsedDorrolorComponent(bool doCheck)
        {
            if (null == _Comp_UsedDorrolor)
            {
                return;
            }

            _Comp_UsedDorrolor.Check = doCheck;
        }

# endregion

        public void SaveHSDBUpdateResultToConfig(SystemErrorCodes rc, UpdateResultEventArgs args)
        {
            if (null == _Comp_HSDBUpdate)
            {
                return;
            }
            
            _Comp_HSDBUpdate.SaveHSDBUpdateResultToConfig(rc, args);
        }

# region Comp_UpdateIni
        /// <summary>
        /// Returns FAILED when Init has not run; otherwise it starts the installer through the
        /// UpdateIni component.
        /// </summary>
        public SystemErrorCodes Comp_UpdateIni_DoUpdate()
        {
            if (null == _Comp_UpdateIni)
            {
                return SystemErrorCodes.FAILED;
            }

            return _Comp_UpdateIni.DoUpdate();
        }
# endregion

# region IUpdateIniSignal
        /// <summary>
        /// Called through IUpdateIniSignal; it only marks FirmwareXml pending and leaves the engine
        /// call to a later state signal.
        /// </summary>
        void IUpdateIniSignal.ActivateDependentComponents()
        {
            if (null == _Comp_FirmwareXml)
            {
                return;
            }

            _Comp_FirmwareXml.Check = true;
        }


        /// <summary>
        /// Decrypts the two optional update.ini fields. Any missing value or failure falls back to
        /// a recheck timeout of 0 and an empty server address. Both values are always forwarded, so
        /// the app receives the defaults instead of no call.
        /// </summary>
        void FillUpdateIniDataIsNM(UpdatesIni updatedata)
        {
            int recheckTimeout = 0;
            if (!String.IsNullOrEmpty(updatedata.Data2_107))
            {
                try
                {
                    // A decrypted value that is not an integer makes Convert.ToInt32 throw, so the
                    // timeout stays 0.
                    recheckTimeout = Convert.ToInt32(
                        EncryptionHelper.UnescapeUnicodeInASCIIAndDecrypt(updatedata.Data2_107));
                }
                catch (Exception) { }
            }
            string serverSipIp = String.Empty;
            if (!String.IsNullOrEmpty(updatedata.Data1_107))
            {
                try
                {
                    serverSipIp = EncryptionHelper.UnescapeUnicodeInASCIIAndDecrypt(updatedata.Data1_107);
                }
                catch (Exception) { } // NO harm : empy sip-ip is default
            }
            _iINetAvailManagerSignal.SeobleNorCheckParams(serverSipIp, recheckTimeout);
        }

        /// <summary>
        /// On NO_ERROR, the push versions and the decrypted check parameters are distributed first.
        /// In every case, including errors, the app receives the result together with the DoUpdate
        /// method, so it can start the installer later. The return value is the app's answer, or
        /// false before Init.
        /// </summary>
        bool IUpdateIniSignal.UpdateIniData(SystemErrorCodes errorCode, UpdatesIni updatedata)
        {
            bool result = false;
            if (null != _Comp_UpdateIni)
            {
                if (errorCode == SystemErrorCodes.NO_ERROR)
                {
                    if (null != _Comp_PushInfoUpdate)
                    {
                        // Null version strings leave the push component's stored values unchanged.
                        _Comp_PushInfoUpdate.SetUpdateIniData(updatedata.PushNotificationTrigger, updatedata.PushNotificationIconsZIPTrigger);
                    }
                    FillUpdateIniDataIsNM(updatedata);
                }
                result = _iINetAvailManagerSignal.UpdateIniData(errorCode, updatedata, _Comp_UpdateIni.DoUpdate);
            }
            return result;
        }
# endregion
        private void INetAvailDebugOut(string str)
        {
            DebugOutINETACTION(str);
        }

#region trace handling

        /// <summary>
        /// Calls to this method are removed from builds that do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        void DebugOut(string str)
        {
            OutputHelper.WriteLine("iam: " + str);
        }

        [Conditional("INETACTION_DEBUG")]
        void DebugOutINETACTION(string str)
        {
        }

#endregion

# region IComponentEngineCB
        /// <summary>
        /// Maps the engine's start and end callbacks to started and finished states for the app,
        /// tagged with the component's Type.
        /// </summary>
        void IComponentEngineCB.SignalComponentStarted(IComponent iSignaller)
        {
            _iINetAvailManagerSignal.ComponentSignal(iSignaller.Type, ComponentState.started);
        }
        void IComponentEngineCB.SignalComponentEnded(IComponent iSignaller)
        {
            _iINetAvailManagerSignal.ComponentSignal(iSignaller.Type, ComponentState.finished);
        }
# endregion
    }
}
