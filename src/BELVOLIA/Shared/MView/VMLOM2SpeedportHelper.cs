/*
 * A single shared helper that fetches, tracks and opens router user manuals, and also checks for
 * firmware updates and switches the router's EasySupport service over TR-064. A normalized model
 * name selects a download URL, and a FileRequest saves the document as a PDF in a manuals folder
 * under the program data path. Per model, a timestamp controls whether a manual hint is still
 * shown; that dictionary is loaded from a binary file when the instance is built and saved again
 * in cleanup or Dispose. The shared field _routerModel is overwritten by most public methods and
 * feeds ManualsFileName, so a path is only right for the router named in the same call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using FirmwareManager = Fendavel.MSystemHlp.SELROLIA.Firmware.Manager;
using Locations = Fendavel.MSystemHlp.SELROLIA.Firmware.Manager.Locations;
using Fendavel.MSystemHlp.OS;
using static Fendavel.MSystemHlp.OutputHelper;
using Fendavel.MSystemHlp.Web;
using MCommon;
using ObmeRia.Model;
using ObmeRia.MView;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using DlgManagerNS;
using static System.String;


namespace BELVOLIA.Shared.MView {
  /// <summary>
  /// Built only through GetInstance, because the constructor is private; init runs once, on that
  /// first creation.
  /// </summary>
  internal class VMLOM2SpeedportHelper : IDisposable {
    private const int FILEREQUEST_READTIMEOUT = 10000;
    private string _BaseDir;
    private const string MANUAL_DIR = "SpeedportHdb\\";
    private const string FILE_TYPE = ".pdf";
    private const string DBNAME = "SpeedportHdb.bin";
    /// <summary>
    /// Name of the last file DownloadManual asked for, kept so that StopDownLoad can delete the
    /// partly written file.
    /// </summary>
    private string destFileName;
    /// <summary>
    /// Normalized model of the router passed most recently to DownloadManual, GetFullManualPath or
    /// isManualAvailable2Load.
    /// </summary>
    private string _routerModel;
    /// <summary>
    /// Most recently started request; StopDownLoad stops and disposes it.
    /// </summary>
    private FileRequest fileReq;
    private string _ManualsDir;
    /// <summary>
    /// Written by DownloadResultHandler: true after a failed download, false after a successful
    /// one.
    /// </summary>
    private bool _isManualDownloadError;
    private ITAHMAppModelMain _lorravexAppMM = Application.Current as ITAHMAppModelMain;
    private object _handledRouterTypesLock = new object();
    /// <summary>
    /// Keyed by the raw ModelName, not the normalized form, mapping each model to the moment its
    /// hint window started; init replaces it with the loaded dictionary.
    /// </summary>
    private Dictionary<string, DateTime> manualForRouterTypes = new Dictionary<string, DateTime>();

    private VMLOM2SpeedportHelper() {
      init();
    }

    /// <summary>
    /// Created lazily by GetInstance and reused for every later call.
    /// </summary>
    private static VMLOM2SpeedportHelper INSTANCE = null;

    /// <summary>
    /// Keys are upper-case model names without " DIGITAL", matching ConvertRouterModel output
    /// exactly; several keys share one URL, and whatever is downloaded is saved as model plus
    /// ".pdf".
    /// </summary>
    private static Dictionary<string, string> ModelnameToManualDownloadUrl = new Dictionary<
        string, string>() {
      { "SPEEDPORT SMART", "http://download.isp.example/gepard-0100567037-0100481716-1-speed"
                              + "port_smart_smart-upc_bedienungsanleitung_46-600-048-05" },
      {
        "SPEEDPORT PRO",
        "http://download.isp.example/gepard-100416960-100414565-1-speedport_pro__speedport"
            + "pro_plus_bedienungsanleitung_46-600-158-04"
      },
      {
        "SPEEDPORT PRO PLUS",
        "http://download.isp.example/gepard-100416960-100431152-1-speedport_pro__speedport"
            + "pro_plus_bedienungsanleitung_46-600-158-04"
      },
      {
        "SPEEDPORT W 921V TYP B",
        "http://download.isp.example/gepard-0100567037-0100464689-1-speedport_w_921v-typ_b"
            + "_bedienungsanleitung_46-600-031-18"
      },
      { "SPEEDPORT W 502V", "http://download.isp.example/gepard-0100567037-0100541730-"
                                + "1-w_502v_bedienungsanleitung_46-600-036-14" },
      {
        "SPEEDPORT W 723V TYP A",
        "http://download.isp.example/gepard-0100567037-100425126-1-speedport_w_723v_typ_a_ha"
            + "ndbuch_46-600-052-13"
      },
      { "SPEEDPORT W 702V", "http://download.isp.example/gepard-0100567037-0100488356-"
                                + "1-w702v_handbuch_46-600-024-29" },
      { "SPEEDPORT W 701V", "http://download.isp.example/gepard-0100567037-0100466495-"
                                + "1-w701v_handbuch_46-600-024-11" },
      { "SPEEDPORT W 700V", "http://download.isp.example/gepard-0100567037-0100527567-1"
                                + "-w_700v_handbuch_kom_46-600-022-08" },
      { "SPEEDPORT W 724V", "http://download.isp.example/gepard-0100567037-0100489943-"
                                + "1-w724v_handbuch_46-600-036-22" },
      { "SPEEDPORT W 510V", "http://download.isp.example/gepard-0100567037-0100481847" +
                                "-1-speedport_w_510v__anleitung_46-600-046-10_v1_dt_lay__v2_ns_p" },
      { "SPEEDPORT W 501V", "http://download.isp.example/gepard-0100567037-0100489443-"
                                + "1-speedport_w_501v_handbuch_46-600-072-06" },
      { "SPEEDPORT W 700V + ADSL", "http://download.isp.example/gepard-0100567037-0100527567-1"
                                + "-w_700v_handbuch_kom_46-600-022-08" },
      { "SPEEDPORT W 920V", "http://download.isp.example/gepard-0100567037-0100430796-"
                                + "1-4_46-600-056-17-speedport_w_920v_dsl_handbuch" },
      {
        "SPEEDPORT W 921V",
        "http://download.isp.example/gepard-0100567037-0100424268-1-gepard_viewer"
            + "-0100465170-1-speedport_w_921v_handbuch_46-600-008-32"
      },
      { "SPEEDPORT W 922V", "http://download.isp.example/gepard-0100567037-0100469209-"
                                + "1-speedport_w_922v_typ_b_handbuch_46-600-022-17" },
      { "SPEEDPORT W 723V", "http://download.isp.example/gepard-0100567037-0100478222-"
                                + "1-w_723v_handbuch_kom_46-600-026-25" },
      { "SPEEDPORT W 720V", "http://download.isp.example/gepard-0100567037-0100493803-1"
                                + "-w_720v_handbuch_vld_46-600-056-16" },
      { "SPEEDPORT W 504V", "http://download.isp.example/gepard-0100567037-0100463896-"
                                + "1-speedport_w_504v__anleitung_46-600-042-07" },
      { "SPEEDPORT W 503V", "http://download.isp.example/gepard-0100567037-0100464365-"
                                + "1-speedport_w_503v__anleitung_46-600-059-07" },
      {
        "SPEEDPORT W 920V + ADSL", "http://download.isp.example/gepard-0100567037-0100430796-"
                                       + "1-4_46-600-056-17-speedport_w_920v_dsl_handbuch"
      },
      {
        "SPEEDPORT W 922V + ADSL", "http://download.isp.example/gepard-1-4_46-600-081-11"
                                    + "-speedport_w_922v_adsl_handbuch"
      }
    };

    /// <summary>
    /// Length, in days, of the window after a model's timestamp during which its hint counts as not
    /// expired.
    /// </summary>
    private static double _hintRemainDays = 14.0;

    public static VMLOM2SpeedportHelper GetInstance() {
      if (INSTANCE == null) {
        INSTANCE = new VMLOM2SpeedportHelper();
      }
      return INSTANCE;
    }

    /// <summary>
    /// Computed once and then cached; the trailing backslash lets StartDownloadAndReplace and
    /// StopDownLoad append a file name by plain concatenation.
    /// </summary>
    private string ManualsDir {
      get {
        if (IsNullOrEmpty(_ManualsDir)) {
          _ManualsDir = Path.Combine(_BaseDir, "SpeedportHdb\\");
        }
        return _ManualsDir;
      }
    }

    /// <summary>
    /// Example: ModelName "Abc 100 Digital" becomes _routerModel "ABC 100" and the file name "ABC
    /// 100.pdf".
    /// </summary>
    private string ManualsFileName { get { return _routerModel + FILE_TYPE; } }

    /// <summary>
    /// Returns null for a model with no URL or when the manual is already on disk; otherwise
    /// returns the running request, whose outcome reaches the caller's handlers.
    /// </summary>
    public FileRequest DownloadManual(
        VMDRouter tr64Router, FileRequest.DownloadResultEventHandler reqFinishedHandler,
        FileRequest.WriteSreamToFileEventHandler writeToFileHandler) {
      IDorroLorReporting mod = _lorravexAppMM.GetIDorroLorReporting();
      if (mod != null)
        mod.SendManualDownload();
      Locations loc = new Locations(_lorravexAppMM.GetNMProgramDataPath());
      _routerModel = ConvertRouterModel(tr64Router);
      if (!ModelnameToManualDownloadUrl.ContainsKey(_routerModel))
        return null;
      string url = ModelnameToManualDownloadUrl[_routerModel];
      string destinationDirectory = ManualsDir;
      destFileName = ManualsFileName;
      // Passing false for overwrite keeps an existing manual, and the call then yields null; no
      // proxy settings are given and WriteLine takes the debug text.
      return StartDownloadAndReplace(
          url, destinationDirectory, destFileName, false, null, false, WriteLine,
          reqFinishedHandler, writeToFileHandler);
    }

    /// <summary>
    /// The target path is dir plus name joined directly, so the directory must end with a
    /// separator; with overwrite set, a failed delete also ends in null.
    /// </summary>
    private FileRequest StartDownloadAndReplace(
        string url, string destinationDirectory, string destinationFilename,
        bool overwrite_existing, InternetProxySettings proxySettings, bool DontUseProxy,
        DebugOut debugOut, FileRequest.DownloadResultEventHandler reqFinishedHandler,
        FileRequest.WriteSreamToFileEventHandler writeToFileHandler) {
      SystemErrorCodes errCode = SystemErrorCodes.ERROR_INVALID_FUNCTION;
      if (File.Exists(destinationDirectory + destinationFilename)) {
        if (!overwrite_existing)
          return null;
        debugOut("Manual already exists, delete and renew it.");
        errCode = deleteFile(destinationDirectory + destinationFilename, debugOut);
        if (errCode != SystemErrorCodes.ERROR_SUCCESS)
          return null;
        debugOut("Old manual deleted successfully, go on with download.");
      }
      // Subscription order sets call order, so the caller's result handler runs before
      // DownloadResultHandler.
      fileReq = new FileRequest();
      fileReq.DownloadResult += reqFinishedHandler;
      fileReq.DownloadResult += DownloadResultHandler;
      fileReq.WriteStreamToFile += writeToFileHandler;
      errCode = fileReq.StartDownloadFile(
          url, destinationDirectory, destinationFilename, null, null,
          FILEREQUEST_READTIMEOUT, proxySettings, DontUseProxy);
      return fileReq;
    }

    /// <summary>
    /// Keeps the outcome of the latest download in _isManualDownloadError.
    /// </summary>
    private void DownloadResultHandler(object o, FileRequest.DownloadResultEventArgs e) {
      if (e.Success) {
        _isManualDownloadError = false;
        return;
      }
      _isManualDownloadError = true;
    }

    /// <summary>
    /// Does nothing until a download has been started; otherwise it also deletes ManualsDir plus
    /// the last destFileName, that is, the manual of the last DownloadManual call.
    /// </summary>
    public void StopDownLoad() {
      if (fileReq != null) {
        fileReq.StopDownloadFile();
        fileReq.Dispose();
        SystemErrorCodes errCode = deleteFile(ManualsDir + destFileName, WriteLine);
      }
    }

    /// <summary>
    /// Upper-cases first, so " DIGITAL" is removed whatever its original case; ModelName must not
    /// be null. Example: "Abc W 921v Digital" gives "ABC W 921V".
    /// </summary>
    private string ConvertRouterModel(VMDRouter tr64Router) {
      return tr64Router.ModelName.ToUpper().Replace(" DIGITAL", "");
    }

    /// <summary>
    /// Sets _routerModel as a side effect before building the path.
    /// </summary>
    private string GetFullManualPath(VMDRouter tr64Router) {
      _routerModel = ConvertRouterModel(tr64Router);
      return Path.Combine(ManualsDir, ManualsFileName);
    }

    /// <summary>
    /// True only for a TR-64 router whose normalized model has a URL entry; also sets _routerModel.
    /// </summary>
    public bool isManualAvailable2Load(VMDRouter tr64Router) {
      if (!tr64Router.IsTR64Router)
        return false;
      _routerModel = ConvertRouterModel(tr64Router);
      if (!ModelnameToManualDownloadUrl.ContainsKey(_routerModel))
        return false;
      return true;
    }

    /// <summary>
    /// Checks only that the PDF file for this model exists on disk, not that it is complete.
    /// </summary>
    public bool isManualAlreadyLoaded(VMDRouter tr64Router) {
      return File.Exists(GetFullManualPath(tr64Router));
    }

    /// <summary>
    /// A non-TR-64 router always counts as expired. The first query for a model stores the current
    /// time and returns false, which starts the window. Example: first seen at noon on day 0, a
    /// query on day 13 returns false and one at noon on day 14 returns true.
    /// </summary>
    public bool isHintExpired(VMDRouter tr64Router) {
      if (!tr64Router.IsTR64Router)
        return true;
      lock (_handledRouterTypesLock) {
        if (!manualForRouterTypes.ContainsKey(tr64Router.ModelName)) {
          manualForRouterTypes.Add(tr64Router.ModelName, DateTime.Now);
          return false;
        }
        DateTime timestamp = manualForRouterTypes[tr64Router.ModelName];
        DateTime expireDT = timestamp.AddDays(_hintRemainDays);
        return (expireDT.CompareTo(DateTime.Now) <= 0);
      }
    }

    /// <summary>
    /// Because of short-circuit evaluation, isHintExpired (and so the start of a model's window)
    /// runs only when a manual for that model exists. The second branch applies when the router
    /// reports EasySupport as DISABLED and IsFritzbox is false.
    /// </summary>
    public bool isSpeedport_Notification_Available4CardNotification(VMDRouter router) {
      bool result = false;
      if (isManualAvailable2Load(router) && !isHintExpired(router)) {
        result = true;
      } else if (
          router.eEasySupportState == EasySupportStates.DISABLED &&
          !router.IsFritzbox) {
        result = true;
      }
      return result;
    }

    /// <summary>
    /// Restarts the window for this model at the current time, adding the entry if it is missing; a
    /// null router is ignored.
    /// </summary>
    public void UpdateExpireDate(VMDRouter tr64Router) {
      if (tr64Router != null) {
        lock (_handledRouterTypesLock) {
          manualForRouterTypes[tr64Router.ModelName] = DateTime.Now;
        }
      }
    }

    /// <summary>
    /// Stores a fixed timestamp far in the past, so that timestamp plus the window has already
    /// passed and isHintExpired returns true until UpdateExpireDate resets it.
    /// </summary>
    public void IgnoreHint(VMDRouter tr64Router) {
      if (tr64Router != null) {
        lock (_handledRouterTypesLock) {
          manualForRouterTypes[tr64Router.ModelName] = new DateTime(1970, 1, 1);
        }
      }
    }

    /// <summary>
    /// An empty path or file name, or a null dictionary, gives ERROR_INVALID_PARAMETER; otherwise
    /// FileHelper.ObjectToFile's code is returned. An ArgumentException maps to invalid parameter
    /// and any other exception to the last Win32 error.
    /// </summary>
    private SystemErrorCodes SaveDictToBin(
        string strBasePath, string strBinFile, Dictionary<string, DateTime> handledRouterTypes) {
      SystemErrorCodes eRet = SystemErrorCodes.ERROR_SUCCESS;
      if (IsNullOrEmpty(strBasePath) || IsNullOrEmpty(strBinFile) || handledRouterTypes == null) {
        eRet = SystemErrorCodes.ERROR_INVALID_PARAMETER;
        return eRet;
      }
      try {
        eRet = FileHelper.ObjectToFile(
            Path.Combine(strBasePath, strBinFile), handledRouterTypes, false, true);
      } catch (ArgumentException) {
        eRet = SystemErrorCodes.ERROR_INVALID_PARAMETER;
      } catch (Exception) {
        eRet = Win32Error.GetLastError();
      }
      return eRet;
    }

    /// <summary>
    /// The out value is set to null at the start and stays null on every failure, so callers must
    /// check the returned code before using it.
    /// </summary>
    private SystemErrorCodes LoadBinIntoDict(
        string strBasePath, string strBinFile, out Dictionary<string, DateTime> handledRouterTypes) {
      SystemErrorCodes eRet = SystemErrorCodes.ERROR_SUCCESS;
      handledRouterTypes = null;
      if (IsNullOrEmpty(strBasePath) || IsNullOrEmpty(strBinFile)) {
        eRet = SystemErrorCodes.ERROR_INVALID_PARAMETER;
        return eRet;
      }
      try {
        string storePath = Path.Combine(strBasePath, strBinFile);
        object result = null;
        eRet = FileHelper.FileToObject(storePath, out result);
        if (eRet == SystemErrorCodes.ERROR_SUCCESS) {
          // Any stored object that is not exactly this dictionary type throws
          // InvalidCastException, which becomes ERROR_INVALID_PARAMETER below.
          handledRouterTypes = (Dictionary<string, DateTime>)result;
        }
      } catch (ArgumentException) {
        eRet = SystemErrorCodes.ERROR_INVALID_PARAMETER;
      } catch (InvalidCastException) {
        eRet = SystemErrorCodes.ERROR_INVALID_PARAMETER;
      } catch (DuplicateNameException) {
        eRet = SystemErrorCodes.ERROR_ALREADY_EXISTS;
      } catch (Exception) {
        eRet = Win32Error.GetLastError();
      }
      return eRet;
    }

    // =========== Router firmware-update =============

    public bool? CheckFirmware(VMDRouter router) {
      // Builds a new manager on each call and describes the router by its model name and firmware
      // version only.
      FirmwareManager manager = CreateFWUpdateManager();
      return CheckForUpdate(manager, new VMDRouterFirmwIFirmwareDescription(router));
    }

    /// <summary>
    /// Tri-state result: null when an argument is null, when the check throws, or when an update is
    /// reported without a remote version; otherwise the manager's answer. The URL and firmware
    /// objects it returns are not used.
    /// </summary>
    private bool? CheckForUpdate(
        FirmwareManager manager, IFirmwareDescriptor desc) {
      if (manager == null || desc == null) {
        return null;
      }
      string remoteVersion = null, url = null;
      Fendavel.MSystemHlp.SELROLIA.Firmware.Firmware unitFirmware = null;

      bool? updateAvailable = false;
      try {
        updateAvailable = manager.hasFirmwareUpdate(desc, out remoteVersion, out url, out unitFirmware);
        if (updateAvailable.Value && string.IsNullOrEmpty(remoteVersion)) {
          updateAvailable = null;
        }
      } catch (Exception) {
        return null;
      }
      return updateAvailable;
    }

    /// <summary>
    /// Adapts VMDRouter to IFirmwareDescriptor; ProductClass is never set, so it stays null.
    /// </summary>
    class VMDRouterFirmwIFirmwareDescription : IFirmwareDescriptor {

      public VMDRouterFirmwIFirmwareDescription(VMDRouter router) {
        ModelName = router.ModelName;
        FirmwareVersion = router.FirmwareVersion;
      }
      public string ProductClass { get; set; }
      public string ModelName { get; set; }
      public string FirmwareVersion { get; set; }
    }

    /// <summary>
    /// Uses the default factory, with locations under the program data path.
    /// </summary>
    private FirmwareManager CreateFWUpdateManager() {
      Locations locations = new Locations(_lorravexAppMM.GetNMProgramDataPath());
      return new FirmwareManager(FirmwareManager.CreateDefaultFactory(), locations);
    }

    // =========== Router firmware-update =============

    private void init() {
      // Any non-success load, such as the first run with no stored file, falls back to an empty
      // dictionary, since LoadBinIntoDict would otherwise leave the field null and later lookups
      // would throw. The manuals folder is created when missing.
      _BaseDir = _lorravexAppMM.GetNMProgramDataPath();
      SystemErrorCodes errCode = SystemErrorCodes.ERROR_SUCCESS;
      errCode = LoadBinIntoDict(_BaseDir, DBNAME, out manualForRouterTypes);
      if (errCode != SystemErrorCodes.ERROR_SUCCESS)
        manualForRouterTypes = new Dictionary<string, DateTime>();
      if (Directory.Exists(ManualsDir) == false) {
        DirectoryInfo di = Directory.CreateDirectory(ManualsDir);
      }
    }

    /// <summary>
    /// Writes the hint timestamps back to the binary file; the returned code is not acted on.
    /// </summary>
    public void cleanup() {
      SystemErrorCodes errCode = SystemErrorCodes.ERROR_SUCCESS;
      errCode = SaveDictToBin(_BaseDir, DBNAME, manualForRouterTypes);
    }

    public void Dispose() {
      cleanup();
    }

    /// <summary>
    /// Maps an IOException to ERROR_OPEN_FILES, UnauthorizedAccessException to ERROR_ACCESS_DENIED
    /// and any other exception to the last Win32 error, logging each one. File.Delete does not
    /// throw for a missing file, so that case counts as success.
    /// </summary>
    private SystemErrorCodes deleteFile(string pathToFile, DebugOut debugOut) {
      try {
        File.Delete(pathToFile);
      } catch (IOException e) {
        debugOut(Format("File seems to be still in use: {0}.", e.Message));
        return SystemErrorCodes.ERROR_OPEN_FILES;
      } catch (UnauthorizedAccessException ue) {
        debugOut(Format("Access denied: {0}.", ue.Message));
        return SystemErrorCodes.ERROR_ACCESS_DENIED;
      } catch (Exception ex) {
        debugOut(Format("Error deleting file: {0}.", ex.Message));
        return Win32Error.GetLastError();
      }
      return SystemErrorCodes.ERROR_SUCCESS;
    }

    /// <summary>
    /// Starting the PDF path lets the shell open it with its associated program; nothing happens
    /// when the file is absent.
    /// </summary>
    internal void OpenPDF(VMDRouter tr64Router, Window owner, IOM2b_ModelMain _om2bMM) {
      string pathToPDF = GetFullManualPath(tr64Router);
      try {
        if (File.Exists(pathToPDF)) {
          Process.Start(pathToPDF);
        }

      } catch (Win32Exception we) {
        // For this one ErrorCode it falls back to the system "Open with" dialog through rundll32,
        // ignoring any failure there; any other Win32Exception shows the German error box.
        if (we.ErrorCode == -2147467259) {
          try {
            string windowsSystemFolder =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System),
                             "rundll32.exe");
            Process.Start(windowsSystemFolder, " shell32.dll,OpenAs_RunDLL " + pathToPDF);
          } catch (Win32Exception) {
          }
        } else {
          _om2bMM.MessageBox(owner, "Fehler: Möglicherweise ist auf Ihrem Rechner kein " +
                                        "passendes Reader Programm (z.B. Adobe Acrobat) " +
                                        "konfiguriert.",
                             "Laden des Users Guides", MessageBoxButton.OK,
                             MessageBoxImage.Error);
        }
      }
    }

    /// <summary>
    /// Sends a TR064_Request to Speedport to enable/disable the EasySupport service
    /// </summary>
    /// <param name="newEasySupportState">new EasySupport state on the router</param>
    ///
    public void ChangeEasySupportState(VMDRouter _router, Window owner, ref string _RouterUsername,
                                       ref string _RouterPWD, bool newEasySupportState) {
      // Does nothing for a null or non-TR-64 router. The first attempt uses the credentials passed
      // in.
      IOM2b_ModelMain _om2bMM = Application.Current as IOM2b_ModelMain;
      string RouterUsername = null;
      string RouterPWD = null;
      // Check that we have all prerequisites: an active router that is tr064
      if (_router == null || !_router.IsTR64Router) {
        return;
      }
      RouterConfigManager routerManager = new RouterConfigManager();
      if (!routerManager.SetEasySupportState(owner, _router, newEasySupportState,
                                             _RouterUsername, _RouterPWD)) {
        bool bSetCredentials = false;
        // Prompts again each time the latest attempt ends in Authorization_Error; a retry ending
        // in any other error also ends the loop.
        while (BELVOLIA.Pages.Card_Network_Speed_Pwd.TR64_ReturnValues.Authorization_Error ==
               routerManager._TR64_ReturnValues) {
          bSetCredentials = false;
          // if ready with param box
          DlgPasswordResult ePwdRes = DlgPassword.Show(
              owner, "", "", DlgPassword.DlgPassword_Option.INIT, _router,
              _RouterUsername, out RouterUsername, out RouterPWD, out bSetCredentials);
          // Cancelling the dialog leaves Authorization_Error in place, and the check after the
          // loop then shows no message.
          if (ePwdRes == DlgPasswordResult.OK) {
            // then send TR64_REquest again
            routerManager.SetEasySupportState(
                owner, _router, newEasySupportState, RouterUsername, RouterPWD);
            // On success the entered password goes back through the ref parameter and is saved in
            // the configuration only when the dialog asked for that; _RouterUsername is left as it
            // was.
            if (routerManager._TR64_ReturnValues == TR64_ReturnValues.Success) {
              _RouterPWD = RouterPWD;
              if (bSetCredentials)
                _om2bMM.GetIConfiguration().Speedport_Entry_1_Device_PWD = RouterPWD;
              // execute this code asynchronously to ensure it won't be
              // blocked until all TR64 stuff has been performed
              Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                       new DispatcherOperationCallback(delegate {
                                                         _om2bMM.MisMain(mMain => {
                                                           mMain.ForceRouterAcquireEasySupportState
                                                               (_router.DeviceID);
                                                         });
                                                         return null;
                                                       }), null);
              // Leaves the loop after scheduling the refresh.
              break;
            }
          } else {
            // Any dialog result other than OK ends the prompting.
            break;
          }
        }
        // Only errors other than success or an unresolved authorization failure produce the
        // general failure message.
        if (routerManager._TR64_ReturnValues != TR64_ReturnValues.Success &&
            routerManager._TR64_ReturnValues != TR64_ReturnValues.Authorization_Error) {
          routerManager.ShowTR064Errormessage(owner, LORRAVEXRes.MsgId_EasySupportGeneralFailure,
                                              routerManager._TR64_ReturnValues);
          return;
        }
      } else if (_router != null) {
        // On success at the first attempt, the refresh runs straight away rather than through the
        // dispatcher.
        _om2bMM.MisMain(mMain => { mMain.ForceRouterAcquireEasySupportState(_router.DeviceID); });
      }
    }
  }
}
