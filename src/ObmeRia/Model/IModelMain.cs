/*
 * Declares the model interfaces of the main program: IOM2b_ModelMain gives access to window
 * handling, reporting, configuration, internet availability and shutdown, and ITAHMAppModelMain
 * extends it with browser starting, dialing, connection queries, wizard launches and service
 * accessors. ITAHMAppMisMain lets a caller work on the MInfraISClientInfoMain and
 * MInfraISClientInfoCBImpl objects by passing a delegate, while ITAHMAppModelMain also hands those
 * objects out directly.
 */
using System.Windows.Threading;
using MCommon;
using System.Windows;
using System;
using Fendavel.MInfraIS2.Info;
using Fendavel.Transferrate;
using Fendavel.Statistics.ConnectionsDatabase;
using LORRAVEX.Model;
using ObmeRia.View.Controls;
using ObmeRia.MView;
using ObmeRia.Model.DoDialing;

namespace ObmeRia.Model
{
    public interface IRouterRateAdaptor
    {
        void ClearTransferrate();
        void Init();
        void Cleanup();
    }

    public interface ITAHMAppMisMain
    {
        /// <summary>
        /// The getter receives the MInfraISClientInfoMain and its result is returned, so a getter
        /// returning bool makes T bool; the Action overload is for work without a result.
        /// </summary>
        T MisMain<T>(Func<MInfraISClientInfoMain, T> getter);
        void MisMain(Action<MInfraISClientInfoMain> forcer);
        void CBMain(Action<MInfraISClientInfoCBImpl> setter);
    }

    /// <summary>
    /// ITAHMAppMisMain is listed directly and again through IOM2b_ModelMain; C# treats it as one
    /// interface, so its three members are implemented once.
    /// </summary>
    public interface ITAHMAppModelMain : IOM2b_ModelMain, ITAHMAppMisMain 
    {
        object GetINetAvailabilityIndicatorState();

        MInfraISClientInfoMain GetMInfraISClientInfoMain();
        MInfraISClientInfoCBImpl GetMInfraISClientInfoCBImpl();

        bool BrowserStarter(string strURI);
        bool BrowserStarter(string strURI, Window parentWindow);
        BrowserStartCodes BrowserStarterWithDialing(string strURI, Window parentWindow);
        BrowserStartCodes BrowserStarterWithDialing(string strURI, Window parentWindow, bool suppressImplicitDialogues);

        /// <summary>
        /// Every callback is a parameterless void delegate, so outcomes reach the caller only
        /// through the BrowserStartCodes result and what the callbacks capture.
        /// </summary>
        BrowserStartCodes DoSomethingAfterDialing(DoOnInetAvail onSuccess, DoOnIsDialing onDialing, DoOnInetNotAvail onError, DoBeforeDial onBeforeDial, Window parentWindow, bool suppressImplicitDialogues);

        bool ApplicationIsShuttingDown { get; }
        void ShutdownAppWithoutDisconnectingEstablishedConnections(int result);
        void AddAfterOnlineStartDefaultBrowserJob(string strURI);

        void SuppressImplicitBrowserActionsAfterNextDial();
        void EnableImplicitBrowserActionsAfterNextDial();

        /// <summary>
        /// Here the WLAN Guid is nullable, while DialWLan needs a non-null Guid plus a device name
        /// and returns a DialResult.
        /// </summary>
        bool DialWLANWithoutGui(String profileName, Nullable<Guid> wlanGuid, uint dialRequestReferer);
        void DialAttemptFailed();

        MCommon.Dialer.DialResult DialWLan(string name, Guid guid, String deviceName, bool suppressConnectActions, Window parentWindow);

        AutostartLinkData GetLorravexAutostartLinkData();
        void LORRAVEXPageCalledPostOnLoaded(int? pageID);

        bool DisconnectEstablishedConnectionsOnShutdown();
        bool FinishHSDBUdpateOnShutdown();

        bool CloseAllTopWindowsBeneathActiveWindow();

        string GetCurrentWANIPAddress();
        string GetCurrentConnectionName();

        CMIOB_Connection GetDefaultInetConnection();
        CMIOB_Connection GetalvoZoDefaultConnection();
        Dispatcher GetLorravexAppDispatcher();

        /// <summary>
        /// MainWindowType.None is 0, so passing default(MainWindowType) to these wizard calls means
        /// None.
        /// </summary>
        void WizConnCallCnfNew(MainWindowType prefferedWindowToSwitchTo);
        void WizConnCallCnfNewDSL(MainWindowType prefferedWindowToSwitchTo);
        void WizConnCallCnfNewWLANHS(MainWindowType prefferedWindowToSwitchTo);
        void AAKBrowserCall(string AAKRouterIP, MainWindowType prefferedWindowToSwitchTo);
        void WizAccCall(MainWindowType prefferedWindowToSwitchTo);
        void WizWLanCall(MainWindowType prefferedWindowToSwitchTo);

        string GetErrorAssistentErrorLogPath();
        string GetNMProgramDataPath();

        IHSDBUpdateSignalExternal GetIHSDBUpdateSignalExternal();

        MessageBoxResult NotificationBeforeConnectWlan(Window safeOwner, VMDConnection vMDToConnect);

        bool StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion);

        IServiceScanMode GetServiceScanMode();
        IRegisterForTransferRate GetTransferRateInformationSource();
        IRouterRateAdaptor GetRouterRateAdaptor();

        IStatisticsDatabase GetStatistics();
    }

    public interface IOM2b_ModelMain : ITAHMAppMisMain
    {
        IAppXWindowHandling GetAppXWindowHandling();
        IDorroLorReporting GetIDorroLorReporting();

        VMDMain MainState_Snap { get; }
        IVMLOM2bMainManagement GetMainStateMgmt();

        /// <summary>
        /// Three-valued: null is distinct from false, and reading .Value on a null result throws
        /// InvalidOperationException.
        /// </summary>
        Nullable<bool> IsINetAvailable();

        ModelMain GetModelMain();
        IConfiguration GetIConfiguration();

        void CloseAppFromMainMenu();

        void AboutDlgOnMainWindow();

        void ShutdownApp(int result);
        MessageBoxResult MessageBox(Window owner, string title, string message, MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage);

        Dispatcher GetOM2bAppDispatcher();

        // new concept in onlinemgr4__ wird als Fußpunkt benutzt
        bool BrowserOfflineStart(string strURI);

        // new in 4.0
        void User4UpdateCheck();
        void User4ProcessPendindUpdate();
    }

    /// <summary>
    /// Both errors are negative and Success is 10, so a result below zero marks failure; 0 is no
    /// member, so the default value matches no name.
    /// </summary>
    public enum NMRcPageChangeErrorCode
    {
        Error_PageIdNotValid = -2,
        Error = -1,
        Success = 10,
    }
}
