/*
 * Brings explorer windows to the foreground. The Create factory builds the helper with the
 * factory's debug tracer, and each call scans all running processes inside the trace catcher that
 * the constructor built from that tracer.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Fendavel.CommonUtils;

namespace Fendavel.DeskbandUtilities;

public class ExplorerUtils {
    ITraceFactory _tFactory;
    ITrace _tracer;
    DoWithLambdaCatch __catcher;

    ExplorerUtils(ITraceFactory tFactory) {
        ParameterTester.TestObjectArgumentsOnNull(tFactory);
        _tFactory = tFactory;
        _tracer = tFactory.GetDebugTracer();
        __catcher = LambdaCatchCreator.CreateTraceCatcher(_tracer);
    }

    public static ExplorerUtils Create(ITraceFactory tFactory) {
        return new ExplorerUtils(tFactory);
    }

    public void BringExplorerToFront() {
        __catcher.Invoke(
            () => {
                _tracer.Writeline("Trying to locate explorer process to bring to front.");
                // The match is an ordinal, case-sensitive substring test, so any process whose
                // name contains "explorer" qualifies.
                foreach(Process p in Process.GetProcesses().Where(p => p.ProcessName.Contains("explorer"))) {
                    // Only matching processes with an empty main window title are raised, each
                    // through SetForegroundWindow on its main window handle.
                    if (p.MainWindowTitle.Equals("")) {
                        _tracer.Writeline("Found process: {0}",p.ProcessName);
                        Interop.SetForegroundWindow(p.MainWindowHandle);
                    }
                }
            });
    }
}
