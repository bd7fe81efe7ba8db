using System;
using System.Windows;
using System.Windows.Threading;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.DeskbandUtilities;

//=============================================================================
//         Message callback to message queue client, like OM22
//=============================================================================
public delegate void SIMPLE_MESSAGE_CALLBACK(OM22DeskbandCommands commands);
//=============================================================================
//         Visibility change callback to Deskband queue user
//=============================================================================
public delegate void VISIBILITY_CHANGED_CALLBACK(DeskbandStatus stat);
//=============================================================================
//         Enumerates the festures used between ORF and the Deskband
//         Notice the values are fixed in Code, which means
//         that changing makes the values of these in ORF and
//         DeskbandUtils uncompatible
public enum OM22DeskbandCommands:uint {
    /// <summary>
    /// Values start at zero and must match the native helper; reordering or inserting members
    /// breaks the protocol.
    /// </summary>
    OPEN_OM22=0,SHOW_STATISTICS,SHOW_INFO,CLOSE_OM22,DESKBAND_IS_CLOSING
};
//         Status message, normally send from OM22 to Deskband
public enum OM22Stati:uint {OM22_ONLINE=0,OM22_OFFLINE,OM22_EXITING};
//         Status codes returning from DeskbandUtils calls
public enum DeskbandStatus:uint {MDU_STATUS_DESKBAND_ERROR = 0,
                                 /// <summary>
                                 /// Zero means error, so a default value never reads as visible.
                                 /// </summary>
                                 MDU_STATUS_DESKBAND_VISIBLE,MDU_STATUS_DESKBAND_NOT_VISIBLE};

/// <summary>
/// Native return codes; only MDU_SUCCESS (zero) counts as success.
/// </summary>
enum DeskbandUtilError:uint
{
    MDU_SUCCESS = 0,
    MDU_ERROR_NOT_INIT,
    MDU_DESKBAND_NOT_VISIBLE,
    MDU_ERROR_UNSPECIFIED,
};


/// <summary>
/// Wraps the native deskband helper. The calls are marshalled onto the dispatcher captured at
/// construction, so no locks are needed.
/// </summary>
public class DeskbandUtilitiesShell:IDisposable {
    //=========================================================================
    //    Delegates of interop functions
    #region InteropDeclarations

    delegate DeskbandUtilError _DeskbandFunction();

    _DeskbandFunction _showDeskband;
    _DeskbandFunction _hideDeskband;
    _DeskbandFunction _init;
    _DeskbandFunction _release;

    delegate DeskbandUtilError _StartLiveDisplay(SIMPLE_MESSAGE_CALLBACK callback);
    delegate DeskbandUtilError _UpdateBandwidthInfo(string upload, string download, string upload_unit, string download_unit);
    delegate DeskbandStatus _IsVisible();
    delegate DeskbandUtilError _SetupDeskbandWatcher(VISIBILITY_CHANGED_CALLBACK callback);
    delegate DeskbandUtilError _SendOM22StatusToDeskband(OM22Stati status, nint hwnd);

    _StartLiveDisplay _startLiveDisplay;
    _IsVisible _isVisible;
    _UpdateBandwidthInfo _updateInfo;
    _SetupDeskbandWatcher _setupWatcher;
    _SendOM22StatusToDeskband _sendStatus;

    #endregion
    // Asynchronous delgate runs on this tracer, which is not thread-
    // safe!! So should not be used in callback functions
    ITrace _tracer;
    Dispatcher _guiDispatcher;
    //========================================================================
    //        GUI Dispatcher abstraction, at the moment all is running one
    //        the gui thread, which assures that no locks are needed
    void DoOnGuiDispatcher(Action act) {
        // Queued call; the caller does not wait for it.
        _guiDispatcher.BeginInvoke(DispatcherPriority.Normal,act);
    }

    void DoSynchronouslyOnGuiDispatcher(Action act) {
        // Blocks the caller until the action has run on the dispatcher thread.
        _guiDispatcher.Invoke(DispatcherPriority.Normal,act);
    }

    //=========================================================================
    //               Factory creator
    public static DeskbandUtilitiesShell Create(ITrace tracer) {
        return new DeskbandUtilitiesShell(tracer);
    }

    //        Constructor
    DeskbandUtilitiesShell(ITrace tracer) {
        ParameterTester.TestObjectArgumentsOnNull(tracer);
        _tracer = tracer;
        // Captures the dispatcher of the constructing thread; that thread must pump messages, or
        // the synchronous calls never run.
        _guiDispatcher = Dispatcher.CurrentDispatcher;
        // Bindings must exist before the first native call, so this runs before Init.
        CreateBindings();
        // Errors from Init surface as exceptions from the constructor.
        DoSynchronouslyUsingStdErrorHandler("Init", ()=>_init());
    }

    public void Dispose() {
        DoSynchronouslyUsingStdErrorHandler("disposing", ()=>_release());
    }

    //========================================================================
    //   Abstracts the interface so that all calls look the same
    //   centralizes error handling
    #region Abstractions
    // delegates the method to the gui dispatcher
    // Synchronously
    delegate DeskbandUtilError DeskbandInterfaceAction();

    void DoSynchronouslyUsingStdErrorHandler(string Doc, DeskbandInterfaceAction act) {
        // Stays unspecified if the action throws before assigning.
        DeskbandUtilError err = DeskbandUtilError.MDU_ERROR_UNSPECIFIED;
        try {
            DoSynchronouslyOnGuiDispatcher(()=>err=act());
        } catch(Exception e) {
            _tracer.Writeline("Catched exception: {0} while executing: {1}, referring to Errorhandler.",e.Message,Doc);
            // The exception is traced as unspecified and then passed on to the caller.
            ErrorHandler(DeskbandUtilError.MDU_ERROR_UNSPECIFIED);
            throw;
        }
        // Reached only when the action returned a code.
        if (err!=DeskbandUtilError.MDU_SUCCESS) {
            ErrorHandler(err);
        }
    }

    /// <summary>
    /// Only "not visible" and "not init" become exceptions; unspecified and any unknown code are
    /// only traced.
    /// </summary>
    void ErrorHandler(DeskbandUtilError err) {
        switch (err) {
        case DeskbandUtilError.MDU_DESKBAND_NOT_VISIBLE:
                throw new DeskbandNotVisibleException();
        case DeskbandUtilError.MDU_ERROR_NOT_INIT:
                throw new DeskbandUtilsNotInitException();
        case DeskbandUtilError.MDU_ERROR_UNSPECIFIED:
        default:
                _tracer.Writeline("Unspecified error in deskband module.");
                break;
        }
    }

    delegate void DispatcherAction();

    void CreateBindings() {
        // Picks the helper by OS architecture, not by process bitness.
        var arch =OSInfo.GetOSArchitecture();
        switch (arch) {
        case OSInfo.OSArchitecture.AMD64:
            Create64BitBindings();
            break;
        case OSInfo.OSArchitecture.X86:
            Create32BitBindings();
            break;
        default:
            // Any other architecture leaves no bindings, so construction fails.
            throw new Exception("Could not determine system architecture ??");
        }
    }

    void Create64BitBindings() {
        _tracer.Writeline("Creating bindings for 64 bit dll.");
        _init = Interop64.Init;
        _release = Interop64.Release;
        _showDeskband = Interop64.ShowDeskband;
        _hideDeskband = Interop64.HideDeskband;
        _startLiveDisplay = Interop64.StartDeskbandLiveDisplay;
        _updateInfo = Interop64.UpdateBandwidth;
        _setupWatcher = Interop64.SetupDeskbandWatcher;
        _isVisible = Interop64.IsVisible;
        _sendStatus = Interop64.SendOM22StatusToDeskband;
    }

    void Create32BitBindings() {
        _tracer.Writeline("Creating bindings for 32 bit dll.");
        _init = Interop32.Init;
        _release = Interop32.Release;
        _showDeskband = Interop32.ShowDeskband;
        _hideDeskband = Interop32.HideDeskband;
        _startLiveDisplay = Interop32.StartDeskbandLiveDisplay;
        _updateInfo = Interop32.UpdateBandwidth;
        _setupWatcher = Interop32.SetupDeskbandWatcher;
        _isVisible = Interop32.IsVisible;
        _sendStatus = Interop32.SendOM22StatusToDeskband;

    }

    #endregion

    //========================================================================
    //        Simple api to the interop calls nicely inside.
    #region SimpleAPI
    // Shows the Bandwidthinformation in the Bandwidth Deskband
    public void ShowDeskband() {
        DoSynchronouslyUsingStdErrorHandler("ShowDeskband()",()=>_showDeskband());

    }
    // Hides the Bandwidthinformation in the Bandwidth Deskband
    public void HideDeskband() {
        DoSynchronouslyUsingStdErrorHandler("HideDeskband()",()=>_hideDeskband());
    }
    // This is used to establish the communication interface to the deskband.
    // The callback gets called when events occur
    public void StartDeskbandLiveDisplay(SIMPLE_MESSAGE_CALLBACK call) {
        // The trace label differs from the method name.
        DoSynchronouslyUsingStdErrorHandler("CreatePipe()",()=>_startLiveDisplay(call));
    }
    // Simple function to update the display when deskband is visible.
    // Display can be kept updated by OM22 or Deskbandutils asynchronously
    public void UpdateBandwidthInfo(string upload, string download, string upload_unit, string download_unit) {
        DoSynchronouslyUsingStdErrorHandler("UpdateBandwidthInfo()",()=>_updateInfo(upload, download, upload_unit, download_unit));
    }
    // Sends Status information about the client process to the deskband
    // should be sent in regular intervals
    // Send OFFLINE if the process is no longer active
    // Contains a window handle (OM22 only, the application window)
    public void SendOM22StatusToDeskband(OM22Stati status,nint hwnd) {
        DoSynchronouslyUsingStdErrorHandler("SendOM22StatusToDeskband",()=>_sendStatus(status,hwnd));
    }
    // Returns true if deskband is visible, false if not
    public bool IsVisible() {
        try {
            // Calls the native helper directly on the current thread, bypassing the dispatcher and
            // the standard error handler.
            if (_isVisible()== DeskbandStatus.MDU_STATUS_DESKBAND_VISIBLE)
                return true;
            // Both the error status and the not-visible status give false.
            return false;
        } catch(Exception e) {
            _tracer.Writeline("Catched exception: {0} while executing IsVisible on DeskbandUtils.", e.Message);
            // Any failure becomes an ApplicationException; the original exception is only kept in
            // the trace.
            throw new ApplicationException("error initializing deskband");
        }
    }
    #endregion
}
