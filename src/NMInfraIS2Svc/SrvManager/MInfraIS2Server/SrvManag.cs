namespace SrvManager.MInfraIS2Server
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.ServiceModel;
    using Fendavel.MInfraIS2;
    using Fendavel.MSystemHlp;
    using MInfraIS2Core;
    using MInfraIS2Mgmt;
    using MInfraIS2Mgmt.MIOBSignals;

    /// <summary>
    /// The service's manager, driven by NMInfraIS2Svc.WinSrvHost: Init fills Managers, Start opens
    /// the hosts (ClientInfoIF for the clients, the object database and the signal service for the
    /// agents), StartTCPHost (re)opens the net.tcp host of ClientInfoIF, Cleanup saves the object
    /// database and closes everything. Faulted is raised when a host faults.
    /// Settings (appSettings of NMInfraIS2Svc.exe.config): DataRootPath, IsOutActive,
    /// PipeHostAddress, TcpHostAddress, TcpHostSecurity (None or Transport), InProcBaseAddress.
    /// </summary>
    public static class SrvManag
    {
        public const string DefaultPipeAddress = "net.pipe://localhost/MInfraIS2/ClientInfo";

        static readonly object syncRoot = new object();
        static ServiceHost pipeHost;
        static ServiceHost tcpHost;
        static bool started;

        public static event EventHandler Faulted;

        /// <summary>True when the settings ask for trace output (WinSrvHost then traces).</summary>
        public static bool IsOutActive { get; private set; }

        public static string DataRootPath { get; private set; }

        public static ManagMIOBDatabase Database { get; private set; }

        public static SrvManagSignalsImpl Signals { get; private set; }

        /// <summary>The settings read by Init, Start and StartTCPHost (appSettings by default).</summary>
        public static System.Collections.Specialized.NameValueCollection Settings = ConfigurationManager.AppSettings;

        static string Setting(string name, string fallback)
        {
            string value = Settings[name];
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <param name="dataRootPath">Folder of the service's data; empty takes the setting, else
        /// the common application data folder.</param>
        public static void Init(string dataRootPath)
        {
            lock (syncRoot)
            {
                OutputHelper.AppID = "NMInfraIS2Svc";
                IsOutActive = string.Equals(Setting("IsOutActive", "false"), "true", StringComparison.OrdinalIgnoreCase);

                DataRootPath = !string.IsNullOrEmpty(dataRootPath) ? dataRootPath : Setting("DataRootPath",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NMInfraIS2Svc"));
                Directory.CreateDirectory(DataRootPath);

                InProcFactory.BaseAddress = new Uri(Setting("InProcBaseAddress", InProcFactory.BaseAddress.ToString()));

                Database = new ManagMIOBDatabase(DataRootPath);
                Signals = new SrvManagSignalsImpl(new ManagAdapter());

                Managers.MioDatabase4Signal = Database;
                Managers.ManagMIOBSignalsImplSigleton = new ManagMIOBSignalsImpl();
                Managers.SrvManagSignals = Signals;
                Managers.SrvManagSignalsCB = Signals;
                Managers.IProxyFactory = new InProcProxyFactory();
            }
        }

        /// <summary>
        /// Opens the hosts. The named pipe host is what the program on the same machine uses; where
        /// the platform has no named pipes it is left out and the net.tcp host (TcpHostAddress)
        /// serves alone.
        /// </summary>
        public static void Start()
        {
            lock (syncRoot)
            {
                if (Managers.SrvManagSignals == null)
                    throw new InvalidOperationException("SrvManag.Init was not called");
                if (started)
                    return;

                InProcFactory.Host<ManagMIOBDatabase, IManagMIOBDatabase>(Database);
                InProcFactory.Host<ManagMIOBSignalsIF, IManagMIOBSignals>(null);

                string pipeAddress = Setting("PipeHostAddress", DefaultPipeAddress);
                // Mono's named pipe transport has no duplex sessions (its listener only spins), so
                // there the net.tcp host serves alone.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    OutputHelper.WriteLine("SrvManag: no named pipe host on this runtime");
                }
                else try
                {
                    NetNamedPipeBinding binding = new NetNamedPipeBinding();
                    binding.MaxBufferSize = 0x1000000;
                    binding.MaxBufferPoolSize = 0x800000;
                    binding.MaxReceivedMessageSize = 0x1000000;
                    binding.ReaderQuotas.MaxArrayLength = 0x1000000;
                    binding.ReceiveTimeout = TimeSpan.MaxValue;
                    pipeHost = OpenHost(binding, pipeAddress);
                }
                catch (Exception ex)
                {
                    OutputHelper.WriteLine("SrvManag: no named pipe host at " + pipeAddress + ": " + ex.Message);
                    pipeHost = null;
                }

                started = true;
            }

            if (!string.IsNullOrEmpty(Setting("TcpHostAddress", null)))
                StartTCPHost();
        }

        /// <summary>
        /// Opens (or opens anew) the net.tcp host of ClientInfoIF at the TcpHostAddress setting.
        /// </summary>
        public static void StartTCPHost()
        {
            string address = Setting("TcpHostAddress", null);
            if (string.IsNullOrEmpty(address))
                return;

            lock (syncRoot)
            {
                CloseHost(tcpHost);
                tcpHost = null;

                NetTcpBinding binding = new NetTcpBinding(
                    string.Equals(Setting("TcpHostSecurity", "Transport"), "None", StringComparison.OrdinalIgnoreCase) ? SecurityMode.None : SecurityMode.Transport);
                binding.MaxBufferSize = 0x1000000;
                binding.MaxBufferPoolSize = 0x800000;
                binding.MaxReceivedMessageSize = 0x1000000;
                binding.ReaderQuotas.MaxArrayLength = 0x1000000;
                binding.ReceiveTimeout = TimeSpan.MaxValue;
                tcpHost = OpenHost(binding, address);
            }
        }

        static ServiceHost OpenHost(System.ServiceModel.Channels.Binding binding, string address)
        {
            ServiceHost host = new ServiceHost(typeof(ClientInfoIF));
            host.AddServiceEndpoint(typeof(IClientInfo), binding, address);
            host.Faulted += HostFaulted;
            host.Open();
            OutputHelper.WriteLine("SrvManag: ClientInfo host open at " + address);
            return host;
        }

        static void HostFaulted(object sender, EventArgs e)
        {
            OutputHelper.WriteLine("SrvManag: a host faulted");
            EventHandler handler = Faulted;
            if (handler != null)
                handler(sender, e);
        }

        static void CloseHost(ServiceHost host)
        {
            if (host == null)
                return;
            host.Faulted -= HostFaulted;
            try
            {
                if (host.State == CommunicationState.Opened)
                    host.Close(TimeSpan.FromSeconds(2));
                else
                    host.Abort();
            }
            catch (Exception)
            {
                host.Abort();
            }
        }

        /// <summary>
        /// Stops the scans before the machine sleeps.
        /// </summary>
        public static void StopScanOnPowerSusped(DateTime stopScanTime)
        {
            SrvManagSignalsImpl signals = Signals;
            if (signals != null)
                signals.StopScanOnPowerSuspend(stopScanTime);
        }

        /// <summary>
        /// Saves the object database, closes all hosts and clears Managers.
        /// </summary>
        public static void Cleanup()
        {
            lock (syncRoot)
            {
                if (Signals != null)
                {
                    Signals.StopScanOnPowerSuspend(DateTime.Now);
                    if (Signals.ScanManager != null)
                        Signals.ScanManager.Cleanup();
                }
                if (Database != null)
                {
                    try
                    {
                        Database.SaveAllCMIOBs();
                    }
                    catch (Exception ex)
                    {
                        OutputHelper.WriteLine("SrvManag: saving the objects failed: " + ex.Message);
                    }
                }

                CloseHost(tcpHost);
                CloseHost(pipeHost);
                tcpHost = null;
                pipeHost = null;
                InProcFactory.CloseAll();
                started = false;

                Managers.IProxyFactory = null;
                Managers.SrvManagSignals = null;
                Managers.SrvManagSignalsCB = null;
                Managers.ManagMIOBSignalsImplSigleton = null;
                Managers.MioDatabase4Signal = null;
                Signals = null;
                Database = null;
            }
        }
    }
}
