/*
 * Runs a server manager as a Windows service. Starting the service initializes and starts the
 * shared SrvManag instance, turns tracing on when the manager reports IsOutActive, and subscribes
 * to its Faulted event so that a fault stops the service. Stopping unsubscribes and cleans up the
 * manager. A suspend notification tells the manager to stop scanning, passing the suspend time,
 * and custom command 164 recreates its TCP host. Diagnostic messages reach Trace only when both
 * symbols above are defined and the isDebug flag has been set.
 */
#define TRACE
#define DEBUGOUT

using System.ServiceProcess;
using System.Diagnostics;
using System.ComponentModel;
using System;
using MInfraIS2Server = SrvManager.MInfraIS2Server;

namespace NMInfraIS2Svc
{
    public class WinSrvHost : ServiceBase
    {
        /// <summary>
        /// Stays false until StartServiceFunction sees IsOutActive, so DebugOut messages before
        /// that point, including the one in the constructor, are dropped.
        /// </summary>
        bool isDebug=false;

        private IContainer components;

        public WinSrvHost() : base()
        {
            DebugOut("WinSrvHost() START");
            InitializeComponent();
        }

        /// <summary>
        /// This is only called because InitializeComponent sets CanHandlePowerEvent. Every status
        /// just logs except Suspend, and the base result is returned in all cases.
        /// </summary>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
             
            switch (powerStatus)
            {
                case System.ServiceProcess.PowerBroadcastStatus.BatteryLow:
                    DebugOut("The battery power is low.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.OemEvent:
                    DebugOut("An unrecognized power management event occurred.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.PowerStatusChange:
                    DebugOut("The power status has changed.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.QuerySuspend:
                    DebugOut("Request for permission to suspend the computer.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.QuerySuspendFailed:
                    DebugOut("Suspension request denied.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.ResumeAutomatic:
                    DebugOut("Operation is resuming automatically from a low-power state. This message is sent every time the system resumes.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.ResumeCritical:
                    DebugOut("Operation is resuming from a low-power state.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.ResumeSuspend:
                    DebugOut("Operation is resuming from a low-power state. This message is sent after PBT_APMRESUMEAUTOMATIC if the resume is triggered by user input, such as pressing a key.");
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.Suspend:
                    // The same captured time is passed to the manager and is the starting point
                    // for the elapsed time logged after the call.
                    DateTime stopScanTime = DateTime.Now;
                    DebugOut("The computer is about to enter a suspended state." + stopScanTime.ToLongTimeString());

                    try
                    {
                        MInfraIS2Server.SrvManag.StopScanOnPowerSusped(stopScanTime);

                        // Measures the time from capturing stopScanTime until
                        // StopScanOnPowerSusped returns.
                        TimeSpan timeInSleeping = DateTime.Now - stopScanTime;
                        DebugOut("Execution Suspend at " + DateTime.Now.ToLongTimeString() + " totally in sleeping: " + timeInSleeping.ToString());
                    }
                    catch (Exception e)
                    {
                    }
                    break;
            }

            return base.OnPowerEvent(powerStatus);
        }

        #region Service start and stop
        protected override void OnStart(string[] args)
        {            
            StartServiceFunction();
            // StartServiceFunction rethrows its exceptions, so a failed start leaves OnStart
            // before this line and the service does not start.
            base.OnStart(args);        
        }

        void StartServiceFunction()
        {
            try
            {
                // Init must come before the IsOutActive check and Start, because the check reads
                // the state that Init sets up.
                MInfraIS2Server.SrvManag.Init("");
                if (MInfraIS2Server.SrvManag.IsOutActive) { isDebug = true; }

                MInfraIS2Server.SrvManag.Start();

                //соединение для мониторинга
                MInfraIS2Server.SrvManag.Faulted += new EventHandler(ManagerFaulted);
            }
            catch (Exception ex)
            {
                DebugOut("StartServiceFunction: " + ex.ToString());
                if (ex.InnerException != null) { DebugOut("InnerException: " + ex.InnerException.ToString()); }
                throw;
            }
            finally
            {
                
            }
        }


        void StartTCPHost()
        {
            DebugOut("OnCustomCommand Start TCPHost");
            //пересоздадим хост
            MInfraIS2Server.SrvManag.StartTCPHost();
        }

        void ManagerFaulted(object sender, EventArgs e)
        {
            DebugOut("IN ManagerFaulted Stop Service");
            Stop();
        }

        protected override void OnStop()
        {
            try
            {
                DebugOut("OnStop() START");
                // Removing a new delegate works because delegates compare by target and method.
                // Removing it before Cleanup keeps a fault raised during cleanup from calling Stop
                // again.
                MInfraIS2Server.SrvManag.Faulted -= new EventHandler(ManagerFaulted);
                MInfraIS2Server.SrvManag.Cleanup();
            }
            catch (Exception ex)
            {
                DebugOut("OnStop: " + ex.ToString());
            }
            finally
            {

            }
            base.OnStop();
        }
        #endregion

        /// <summary>
        /// Calls are compiled only while DEBUGOUT is defined, and Trace.WriteLine needs TRACE; both
        /// are defined at the top of the file.
        /// </summary>
        [Conditional("DEBUGOUT")]
        void DebugOut(string message)
        {
            if(isDebug)
                Trace.WriteLine("IS2Svc-" + message);
        }

        /// <summary>
        /// Записать событие в журнал. Может быть пошатано напрямую для дебага. 
        /// Тогда не будет писать в консоль, а только в журнал. 
        /// </summary>
        void EventLogWrite(string message, EventLogEntryType eventType, int eventCode, short category)
        {
            // Log and Source are set again on every call, and the source comes from ServiceName.
            EventLog.Log = "To-Log";
            EventLog.Source = ServiceName;
            EventLog.WriteEntry(message, eventType,eventCode,category);
        }

        /// <summary>
        /// Returns the start time of the first listed process with that name that started before
        /// now. If there is no such process, the current time is returned.
        /// </summary>
        static DateTime GetProcessStartTime(string processName)
        {
            DateTime sTime = DateTime.Now;
            Process[] processes = Process.GetProcessesByName(processName);
            if (processes.Length > 0)
            {
                foreach (Process process in processes)
                    if (process.StartTime < sTime)
                    {
                        sTime = process.StartTime;
                        break;
                    }
            }
            return sTime;
        }

        protected override void OnCustomCommand(int command)
        {            
            DebugOut("OnCustomCommand command=");
            
            // Only command 164 recreates the TCP host; every command still reaches the base
            // handler.
            if (command == 164)
            {
                StartTCPHost();
            }

            base.OnCustomCommand(command);
        }



        /// <summary>
        /// Дополнительные очистки
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the name that the service is registered under, which EventLogWrite also uses as its
        /// event source.
        /// </summary>
        void InitializeComponent()
        {
            this.CanHandlePowerEvent = true;
            this.ServiceName = "To-Logbook (logbook.example)";
        }
    }
}
