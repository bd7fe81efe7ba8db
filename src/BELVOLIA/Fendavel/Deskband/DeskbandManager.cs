/*
 * Drives a taskbar deskband's live display for this process through a single shared manager.
 * Construction captures the calling thread's Dispatcher, maps four deskband commands to
 * IDeskbandCommands actions, and starts communication at once if the deskband is already visible.
 * StartCommunication passes the native shell a callback, sets a volatile active flag, resends the
 * last stored status and subscribes to transfer-rate updates, which are scaled and sent as
 * one-decimal strings. Commands coming back are run on the GUI dispatcher. A closing notice, or
 * the handler given to the default catcher, tears the link down, unregisters from the rate source
 * and raises DeskbandVisibilityChanged.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows;
using Fendavel.Transferrate;
using System.Collections.Generic;
using Fendavel.DeskbandUtilities;
using Fendavel.CommonUtils;

namespace Fendavel.Deskband
{
        public class DeskbandManager : IDisposable
        {
                /// <summary>
                /// Also used in the constructor to build the trace catcher, which gets its own
                /// debug tracer from this factory.
                /// </summary>
                private ITraceFactory _tFactory;

                private ITrace _tracer;

                /// <summary>
                /// Capture exceptions in passed void lambdas
                /// </summary>
                private DoWithLambdaCatch __traceCatcher;

                /// <summary>
                /// Capture all exceptions in passed void lambdas with default handler
                /// </summary>
                private DoWithLambdaCatch __defaultCatcher;

                /// <summary>
                /// Handles deskband GUI commands
                /// </summary>
                private IDeskbandCommands _deskbandCommands;

                /// <summary>
                /// Native call wrapper
                /// </summary>
                private DeskbandUtilitiesShell _deskbandCommunication;

                /// <summary>
                /// Get transfer rates for this handler
                /// </summary>
                private IRegisterForTransferRate _transfer;

                /// <summary>
                /// Called on deskband GUI commands
                /// </summary>
                private SIMPLE_MESSAGE_CALLBACK _deskbandCallback;

                /// <summary>
                /// Indicates that deskband communication is established
                /// </summary>
                private volatile bool _deskbandCommunicationIsActive;

                /// <summary>
                /// Dispatcher for GUI actions
                /// </summary>
                private Dispatcher _guiDispatcher;

                /// <summary>
                /// Singleton instance
                /// </summary>
                private static DeskbandManager _managerInstance;

                /// <summary>
                /// Mapping of deskband commands to actions
                /// </summary>
                private Dictionary<OM22DeskbandCommands, Action> _deskbandCommandHandlers;

                /// <summary>
                /// Wraps given action into a lambda and posts it towards the GUI thread
                /// </summary>
                /// <param name="act">action which will be invoked on GUI thread</param>
                private void DoOnGuiDispatcher(Action act)
                {
                        this.__traceCatcher.Invoke(() =>
                        {
                                // BeginInvoke only queues act and returns, so the trace catcher
                                // covers the posting alone; an exception thrown inside act
                                // surfaces later on the dispatcher thread, outside this wrapper.
                                _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, act);

                                return;
                        });
                }

                private void DoUsingStdErrorHandler(Action act)
                {
		}

                /// <summary>
                /// This event handler will be fired if the deskband plugin requested GUI exit or when it prepares for shutdown on user request
                /// </summary>
                public event EventHandler<DeskbandVisibility> DeskbandVisibilityChanged;

                /// <summary>
                /// Checks if deskband visibility changed and fires <see cref="DeskbandManager.DeskbandVisibilityChanged"/> accordingly
                /// </summary>
                private void FireVisibiltyChangedEvent(DeskbandStatus status)
                {
                        if (this.DeskbandVisibilityChanged != null)
                        {
                                // DeskbandVisibility turns the status into a bool, so subscribers
                                // see only visible or not visible.
                                this.DeskbandVisibilityChanged(this, DeskbandVisibility.Create(status));
                        }
                }

                private object _statusLock = new object();

                /// <summary>
                /// Starts as OM22_ONLINE, so a ResignalStatus before any SignalStatus call sends
                /// that value.
                /// </summary>
                private OM22Stati _lastStatus = OM22Stati.OM22_ONLINE;

                private DeskbandManager(ITraceFactory tFactory, DeskbandUtilitiesShell communication, IDeskbandCommands deskBandCommands, IRegisterForTransferRate transfer)
                {
                        ParameterTester.TestObjectArgumentsOnNull(tFactory, communication, deskBandCommands, transfer);

                        this._tFactory = tFactory;

                        this._deskbandCommands = deskBandCommands;

                        this._deskbandCommunication = communication;

                        this._tracer = this._tFactory.GetDebugTracer();

                        this._transfer = transfer;
                        
                        // The trace catcher guards only the posting in DoOnGuiDispatcher; every
                        // public operation goes through the default catcher.
                        this.__traceCatcher = LambdaCatchCreator.CreateTraceCatcher(tFactory.GetDebugTracer());
                        
                        // When the default catcher reports an exception, the connection is not
                        // removed on the failing thread but posted to the GUI dispatcher. That
                        // dispatcher must already be captured, which happens further down before
                        // anything can run through this catcher.
                        this.__defaultCatcher = LambdaCatchCreator.Create(ExceptionInfo.Default((Exception e) =>
                        {
                                this.DoOnGuiDispatcher(() =>
                                {
                                        this.RemoveDeskbandConnection();
                                       
                                        return;
                                });

                                return;
                        }));

                        // Dispatcher.CurrentDispatcher binds to the calling thread, so Create must
                        // be called on the GUI thread or posted work will target a dispatcher that
                        // may never run.
                        this._guiDispatcher = Dispatcher.CurrentDispatcher;

                        // Storing the method group in a field keeps one delegate instance alive
                        // for the manager's lifetime. It is set before InitDeskbandDll because
                        // StartCommunication hands exactly this delegate to the shell.
                        this._deskbandCallback = this.DeskbandCallback;

                        // The command map must exist before InitDeskbandDll, since starting
                        // communication can bring callbacks that look commands up in it.
                        this.SetupDeskbandCommandHandler();

                        this.InitDeskbandDll();
                }

                public void Dispose()
                {
                        // Clearing the flag first makes a late SourceResetted event return early
                        // instead of pushing zeros to a deskband being torn down.
                        this._deskbandCommunicationIsActive = false;

                        if (this._transfer != null)
                        {
                                this._transfer.UnregisterFromSource(this.UpdateDeskband);
                                this._transfer.SourceResetted -= _transfer_SourceResetted;
                        }

                        this._deskbandCommunication.Dispose();
                }

                private void InitDeskbandDll()
                {
                        if (this._deskbandCommunication.IsVisible())
                        {
                                this.StartCommunication();
                        }
                }
                
                /// <summary>
                /// Create singleton instance and pass dependencies
                /// </summary>
                /// <param name="tFactory">Needed for message logging</param>
                /// <param name="communication">For beeing able to interact with the deskband</param>
                /// <param name="deskBandCommands">For interaction with OM22 by using a service layer</param>
                /// <param name="transfer">To get traffic information</param>
                public static DeskbandManager Create(ITraceFactory tFactory, DeskbandUtilitiesShell communication, IDeskbandCommands deskBandCommands, IRegisterForTransferRate transfer)
                {
                        // Each call builds a new manager and overwrites the static reference
                        // without disposing the previous one; GetInstance returns null until
                        // Create has run.
                        DeskbandManager._managerInstance = new DeskbandManager(tFactory, communication, deskBandCommands, transfer);

                        return DeskbandManager._managerInstance;
                }

                public static DeskbandManager GetInstance()
                {
                        return DeskbandManager._managerInstance;
                }

                public void DeskbandSaysHelloCallback()
                {
                        this.__defaultCatcher.Invoke(() =>
                        {
                                this.StartCommunication();
                                
                                // The visible event is raised only after StartCommunication
                                // returns, so subscribers react once status and rate updates have
                                // been set up.
                                this.FireVisibiltyChangedEvent(DeskbandStatus.MDU_STATUS_DESKBAND_VISIBLE);
                        });
                }

                public void LoadDeskband()
                {
                        this.__defaultCatcher.Invoke(() =>
                        {
                                if (this.IsDeskbandVisible())
                                {
                                        this.StartCommunication();
                                }
                                else
                                {
                                        // When hidden, only ShowDeskband is called here;
                                        // communication starts later in DeskbandSaysHelloCallback,
                                        // or at construction if the deskband is already visible
                                        // then.
                                        this._deskbandCommunication.ShowDeskband();
                                }
                        });
                }
                
                /// <summary>
                /// Starts deskband communication and registers for bandwidth information notifications
                /// </summary>
                public void StartCommunication()
                {
                        this.__defaultCatcher.Invoke(() =>
                        {
                                this._deskbandCommunication.StartDeskbandLiveDisplay(this._deskbandCallback);

                                // The flag is set before ResignalStatus, which returns early while
                                // it is false, so this order is what makes the stored status reach
                                // the deskband.
                                this._deskbandCommunicationIsActive = true;

                                this.ResignalStatus();
                                
                                this._transfer.SourceResetted += _transfer_SourceResetted;
                                
                                // The same scaling function is given for both directions, so
                                // upload and download arrive already in kBit/s.
                                this._transfer.RegisterWithSource(this.UpdateDeskband, this._tracer, NormTokBitperSecond, NormTokBitperSecond, (_) => { return; }, "Deskband handler");
                        });
                }

                private void _transfer_SourceResetted(object sender, EventArgs e)
                {
                        //Only while in deskband visibility phase
                        if (!this._deskbandCommunicationIsActive)
                        {
                                return;
                        }

                        // Zeros with TransferRate_Source.notConnected pass the negative-value
                        // guard in UpdateDeskband and show 0.0 for both rates.
                        this.UpdateDeskband(0, 0, 0, TransferRate_Source.notConnected);
                }

                private double NormTokBitperSecond(double value)
                {
                        // Multiplies by 8 and divides by 1024, e.g. 1280 gives 1280 * 8 / 1024 =
                        // 10.0.
                        return ((value * 8) / 1024);
                }

                public void UnloadDeskband()
                {
                        this.__defaultCatcher.Invoke(() =>
                        {
                                this._deskbandCommunication.HideDeskband();
                        });
                }

                private void Unregister()
                {
                        this.__defaultCatcher.Invoke(() =>
                        {
                                this._transfer.UnregisterFromSource(this.UpdateDeskband);
                                this._transfer.SourceResetted -= _transfer_SourceResetted;
                        });
                }

                /// <summary>
                /// Updates the deskband with the latest values, received from the transfer provider source
                /// </summary>
                /// <param name="upload"></param>
                /// <param name="download"></param>
                /// <param name="interval"></param>
                /// <param name="transferRate_Source"></param>
                public void UpdateDeskband(double upload, double download, long interval, TransferRate_Source transferRate_Source)
                {
                        // Both values must be negative to skip the update; if only one is negative
                        // the update still goes out with that negative figure.
                        if (upload < 0 && download < 0)
                        {
                                //ignore this, since provider may reset values when it resumes
                                return;
                        }

                        this.__defaultCatcher.Invoke(() =>
                                {
                                        // Format "{0:0.0}" rounds to one decimal, e.g. 12.36
                                        // becomes "12.4", using the current culture's decimal
                                        // separator.
                                        this._deskbandCommunication.UpdateBandwidthInfo(string.Format("{0:0.0}", upload), string.Format("{0:0.0}", download), "kBit/s", "kBit/s");
                                });
                }

                private void SetupDeskbandCommandHandler()
                {
                        this._deskbandCommandHandlers = new Dictionary<OM22DeskbandCommands, Action>();
                        // The dictionary throws on a duplicate key, so each command may be added
                        // once only; commands not added here fall through to the trace line in
                        // CallDeskbandCommandHandler.
                        this._deskbandCommandHandlers.Add(OM22DeskbandCommands.OPEN_OM22, this._deskbandCommands.OpenOM22);
                        this._deskbandCommandHandlers.Add(OM22DeskbandCommands.SHOW_STATISTICS, this._deskbandCommands.ShowStatistics);
                        this._deskbandCommandHandlers.Add(OM22DeskbandCommands.SHOW_INFO, this._deskbandCommands.ShowInfo);
                        this._deskbandCommandHandlers.Add(OM22DeskbandCommands.CLOSE_OM22, this._deskbandCommands.CloseOM22);
                }

                private void CallDeskbandCommandHandler(OM22DeskbandCommands comm)
                {
                        if (this._deskbandCommandHandlers.ContainsKey(comm))
                        {
                                this._deskbandCommandHandlers[comm].Invoke();
                        }
                        else
                        {
                                this._tracer.Writeline("No command handler for deskband command: {0}", comm);
                        }
                }

                /// <summary>
                /// This function is called when a deskband requests GUI exit or is saying Hello for handshaking communication
                /// </summary>
                /// <param name="comm"></param>
                public void DeskbandCallback(OM22DeskbandCommands comm)
                {
                        // Teardown runs at once on the callback's thread. DESKBAND_IS_CLOSING has
                        // no entry in the command map, so the later dispatched lookup only writes
                        // a trace line.
                        if(comm == OM22DeskbandCommands.DESKBAND_IS_CLOSING)
                        {
                                this.RemoveDeskbandConnection();
                        }

                        this.DoOnGuiDispatcher(() =>
                        {
                                this.CallDeskbandCommandHandler(comm);
                        });
                }

                private void RemoveDeskbandConnection()
                {
                        // Clearing the flag before unregistering makes SignalStatus,
                        // ResignalStatus and reset events ignore the deskband from here on.
                        this._deskbandCommunicationIsActive = false;

                        this.Unregister();

                        this.FireVisibiltyChangedEvent(DeskbandStatus.MDU_STATUS_DESKBAND_NOT_VISIBLE);
                }

                public void SignalStatus(OM22Stati status)
                {
                        lock (this._statusLock)
                        {
                                // The status is stored even while inactive, so ResignalStatus can
                                // send it once communication starts.
                                this._lastStatus = status;
                        }

                        //While not in communication, ignore this
                        if (!this._deskbandCommunicationIsActive)
                        {
                                return;
                        }

                        this.__defaultCatcher.Invoke(() =>
                        {
                                // The send also runs under the lock, so it cannot interleave with
                                // a ResignalStatus send reading _lastStatus.
                                lock (this._statusLock)
                                {
                                        this._deskbandCommunication.SendOM22StatusToDeskband(status, this.GetMainWindowHandle());
                                }
                        });
                }

                public void ResignalStatus()
                {
                        //While not in communication, ignore this
                        if (!this._deskbandCommunicationIsActive)
                        {
                                return;
                        }

                        this.__defaultCatcher.Invoke(() =>
                        {
                                lock (this._statusLock)
                                {
                                        this._deskbandCommunication.SendOM22StatusToDeskband(this._lastStatus, this.GetMainWindowHandle());
                                }
                        });
                }

                private IntPtr GetMainWindowHandle()
                {
                        Process proc = Process.GetCurrentProcess();

                        IntPtr svcHandle = IntPtr.Zero;

                        if (proc != null)
                        {
                                // Process.MainWindowHandle is IntPtr.Zero while the process has no
                                // main window, so the deskband may receive a zero handle.
                                svcHandle = proc.MainWindowHandle;
                        }

                        return svcHandle;
                }

                public bool IsDeskbandVisible()
                {
                        bool RetVal = false;

                        this.__defaultCatcher.Invoke(() =>
                        {
                                // RetVal stays false unless this call completes, so a failed query
                                // reads as hidden.
                                RetVal = this._deskbandCommunication.IsVisible();
                        });

                        return RetVal;
                }

                public void UnregisterAllVisibilityEventHandlers()
                {
                        this.__defaultCatcher.Invoke(() =>
                        {
                                // Assigning the event's backing delegate inside the class drops
                                // every subscriber at once.
                                this.DeskbandVisibilityChanged = null;
                        });
                }
                
                public class DeskbandVisibility : EventArgs
                {
                        public readonly bool IsVisible;

                        private DeskbandVisibility(DeskbandStatus stat)
                        {
                                // Only MDU_STATUS_DESKBAND_VISIBLE yields true; every other
                                // DeskbandStatus value maps to not visible.
                                this.IsVisible = stat == DeskbandStatus.MDU_STATUS_DESKBAND_VISIBLE;
                        }

                        public static DeskbandVisibility Create(DeskbandStatus stat)
                        {
                                return new DeskbandVisibility(stat);
                        }
                }
        }
}
