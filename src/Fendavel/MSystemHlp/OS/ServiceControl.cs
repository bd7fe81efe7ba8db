using System;
using System.ComponentModel;
using System.ServiceProcess;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>State of a Windows service, started or stopped through the service control manager.</summary>
    public static class ServiceControl
    {
        public static bool IsDisabled(string serviceName)
        {
            return Query(serviceName, sc => sc.StartType == ServiceStartMode.Disabled);
        }

        public static bool IsRunning(string serviceName)
        {
            return Query(serviceName, sc => sc.Status == ServiceControllerStatus.Running);
        }

        public static bool IsStartPending(string serviceName)
        {
            return Query(serviceName, sc => sc.Status == ServiceControllerStatus.StartPending);
        }

        /// <summary>Starts (start) or stops the service; true when the command was accepted or it is already so.</summary>
        public static bool StartStopService(string serviceName, bool start)
        {
            return Query(serviceName, sc =>
            {
                if (start)
                {
                    if (sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.StartPending)
                        return true;
                    sc.Start();
                }
                else
                {
                    if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
                        return true;
                    sc.Stop();
                }
                return true;
            });
        }

        /// <summary>Waits until the service runs, at most timeout.</summary>
        public static void WaitForStatusRunning(string serviceName, TimeSpan timeout)
        {
            Query(serviceName, sc =>
            {
                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                return true;
            });
        }

        private static bool Query(string serviceName, Func<ServiceController, bool> action)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    return action(sc);
                }
            }
            catch (InvalidOperationException ex)
            {
                OutputHelper.WriteLine("ServiceControl(" + serviceName + "): " + ex.Message);
            }
            catch (Win32Exception ex)
            {
                OutputHelper.WriteLine("ServiceControl(" + serviceName + "): " + ex.Message);
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                OutputHelper.WriteLine("ServiceControl(" + serviceName + "): " + ex.Message);
            }
            return false;
        }
    }
}
