using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2.NetBios;
using Fendavel.MInfraIS2.Proxy;
using Fendavel.MSystemHlp.Ras;
using MInfraIS2Agents;
using MInfraIS2Core;
using MInfraIS2Mgmt;
using MInfraIS2Mgmt.MIOBSignals;
using SrvManager.MInfraIS2Server;
using Tests.Service;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>Records what the RAS agent reports to its client.</summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public sealed class RasRecorder : IAgentRasCallback
    {
        public readonly ManualResetEvent BackToIdle = new ManualResetEvent(false);
        public void EntryListReceived(CMIOB_RASEntry[] entryList) { }
        public void ConnectionStateReceived(CMIOB_Connection connection) { }
        public void StateChanged(StateChange args)
        {
            if (args.actState == AgentState.Idle && args.lastState == AgentState.TaskRunning) BackToIdle.Set();
        }
        public void PrioChanged(PrioChange args) { }
        public void IsAlive() { }
    }

    /// <summary>Hands the agents' database workers the in-memory object database and the signal
    /// merge of the management directly, in place of the service's in-process hosts.</summary>
    sealed class InMemoryProxyFactory : MInfraIS2Core.IProxyFactory
    {
        public I GenerateProxy4Host<I>(object CallbackClass) where I : class
        {
            if (typeof(I) == typeof(IManagMIOBDatabase))
                return (I)(object)Managers.MioDatabase4Signal;
            if (typeof(I) == typeof(IManagMIOBSignals))
                return (I)(object)Managers.ManagMIOBSignalsImplSigleton;
            return null;
        }
    }

    [Collection("ProcessWide")] // sets the management singletons the agents' database workers reach
    public class RasCompExtendedAgentTests
    {
        /// <summary>Runs the agents as the scan manager does, on in-process hosts (a free loopback
        /// port), with the in-memory object database behind their database workers.</summary>
        static void WithHostedAgents(Action<ManagMIOBDatabase> body)
        {
            ManagMIOBDatabase db = new ManagMIOBDatabase(null);
            Managers.MioDatabase4Signal = db;
            Managers.SrvManagSignalsCB = new RecordingClient();
            Managers.ManagMIOBSignalsImplSigleton = new ManagMIOBSignalsImpl();
            Managers.IProxyFactory = new InMemoryProxyFactory();
            Uri baseAddress = InProcFactory.BaseAddress;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            InProcFactory.BaseAddress = new Uri("net.tcp://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/MInfraIS2InProc/");
            probe.Stop();
            try
            {
                body(db);
            }
            finally
            {
                InProcFactory.CloseAll();
                InProcFactory.BaseAddress = baseAddress;
                Managers.IProxyFactory = null;
                Managers.ManagMIOBSignalsImplSigleton = null;
                Managers.SrvManagSignalsCB = null;
                Managers.MioDatabase4Signal = null;
            }
        }

        static string Footprint(IAgentBase agent, string key)
        {
            return agent.GetFootprintTable(1).Table[key];
        }

        /// <summary>The drives of this machine land in its CMIOB_ComputerExtended and the client's
        /// event adapter gets Finished, at the start and on a forced drives refresh; the shares
        /// cannot be read without netapi32, so they stay unknown and the agent reports
        /// ERROR_NOT_SUPPORTED.</summary>
        [Fact]
        public void CompExtendedWritesTheDrivesOfThisMachine()
        {
            WithHostedAgents(db =>
            {
                AgentCompExtendedCB2Events events = new AgentCompExtendedCB2Events();
                AutoResetEvent finished = new AutoResetEvent(false);
                events.FinishedEvent.Add((sender, e) => finished.Set());
                InProcFactory.Host<AgentCompExtendedIF, IAgentCompExtended>(null);
                IAgentCompExtended agent = InProcFactory.CreateProxy<IAgentCompExtended>(events);
                try
                {
                    Assert.Equal(AgentReturn.ErrorNotAllowed, agent.StartWatching(600000));
                    Assert.Equal(AgentReturn.OK, agent.Init());
                    Assert.Equal(AgentReturn.OK, agent.StartWatching(600000));
                    Assert.True(finished.WaitOne(30000));

                    CMIOB_ComputerExtended computer = Assert.Single(db.GetCMIOB_ComputerExtendedList());
                    Assert.Equal(Environment.MachineName, computer.MachineName);
                    Assert.Equal(Visibility.Detected, computer.Visibility);
                    Local_Mapped_Drive[] drives = computer.LocDriveList.LocalDrives;
                    Assert.Equal(DriveInfo.GetDrives().Select(d => d.Name), drives.Select(d => d.Name));
                    Local_Mapped_Drive root = drives.First(d => d.Name == Path.GetPathRoot(Path.GetTempPath()));
                    Assert.True(root.SizeBytes > 0);
                    Assert.Equal(root.SizeBytes.ToString(), root.Size);
                    Assert.Null(computer.LocShareList.LocalShares);
                    Assert.Equal(50, agent.GetLastError());

                    agent.ForceDrivesListRefresh();
                    Assert.True(finished.WaitOne(30000));
                    Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);

                    Assert.Equal(AgentReturn.OK, agent.Abort());
                    for (int i = 0; i < 100 && agent.GetState().actState != AgentState.Idle; i++)
                        Thread.Sleep(100);
                    Assert.Equal(AgentState.Idle, agent.GetState().actState);
                    agent.Cleanup();
                }
                finally
                {
                    ((ICommunicationObject)agent).Abort();
                }
            });
        }

        /// <summary>The phone book list as it is started, set, added to and taken from; without
        /// rasapi32 the first refresh ends the watch in Idle with ERROR_NOT_SUPPORTED. Before that,
        /// an entry of a phone book taken off the list is no longer detected, while one of a listed
        /// phone book that cannot be read stays.</summary>
        [Fact]
        public void RasAgentKeepsThePhonebooksAndEndsWithoutRas()
        {
            WithHostedAgents(db =>
            {
                Guid listed = Guid.NewGuid(), dropped = Guid.NewGuid();
                db.GetOrCreateCMIOB_RASEntry(listed).PhonebookPath = "/home/anna/rasphone.pbk";
                db.GetOrCreateCMIOB_RASEntry(dropped).PhonebookPath = "/home/old/rasphone.pbk";
                foreach (CMIOB_RASEntry e in db.GetCMIOB_RASEntryList())
                    e.Visibility = Visibility.Detected;

                RasRecorder rec = new RasRecorder();
                InProcFactory.Host<AgentRasIF, IAgentRas>(null);
                IAgentRas agent = InProcFactory.CreateProxy<IAgentRas>(rec);
                try
                {
                    Assert.Equal(AgentReturn.OK, agent.Init());
                    var books = new Dictionary<string, string> { { "anna", "/home/anna/rasphone.pbk" }, { "ben", "" } };
                    Assert.Equal(AgentReturn.OK, agent.StartRasScan(new AgentPrio(1), books, new[] { "C:\\dial\\own.dll" }, null));
                    Assert.True(rec.BackToIdle.WaitOne(30000));
                    Assert.Equal((int)RasError.ERROR_NOT_SUPPORTED, agent.GetLastError());
                    Assert.Equal(Visibility.Detected, db.FindCMIOB_RASEntry(listed).Visibility);
                    Assert.Equal(Visibility.NotDetected, db.FindCMIOB_RASEntry(dropped).Visibility);

                    // a user without a phone book path is not listed
                    Assert.Equal("anna=/home/anna/rasphone.pbk", Footprint(agent, "Phonebooks"));
                    Assert.Equal(AgentReturn.OK, agent.AddPhonebook("ben", "/home/ben/rasphone.pbk"));
                    Assert.Equal(AgentReturn.ErrorParameter, agent.AddPhonebook("carl", ""));
                    Assert.Equal(AgentReturn.ErrorParameter, agent.RemovePhonebook("anna", "/home/other.pbk"));
                    Assert.Equal("anna=/home/anna/rasphone.pbk;ben=/home/ben/rasphone.pbk", Footprint(agent, "Phonebooks"));
                    Assert.Equal(AgentReturn.OK, agent.RemovePhonebook("anna", "/HOME/ANNA/RASPHONE.PBK"));
                    Assert.Equal("ben=/home/ben/rasphone.pbk", Footprint(agent, "Phonebooks"));
                    Assert.Equal(AgentReturn.OK, agent.SetPhonebookList(new Dictionary<string, string> { { "dora", "/d.pbk" } }));
                    Assert.Equal("dora=/d.pbk", Footprint(agent, "Phonebooks"));
                    agent.Cleanup();
                }
                finally
                {
                    ((ICommunicationObject)agent).Abort();
                }
            });
        }

        /// <summary>How an entry is dialed, by its custom dial DLL, and its device kind.</summary>
        [Fact]
        public void RasEntryDialerAndModemTypeFollowTheEntry()
        {
            string[] own = { "C:\\dial\\own.dll" };
            Assert.Equal(RasCustomDialOptions.UseBuildInNdisUio, RasScanContext.CustomDialOf("", own));
            Assert.Equal(RasCustomDialOptions.UseWin32Dialer, RasScanContext.CustomDialOf("c:\\DIAL\\own.dll", own));
            Assert.Equal(RasCustomDialOptions.None, RasScanContext.CustomDialOf("C:\\other\\dial.dll", own));
            Assert.Equal(RasModemType.PPPoE, RasScanContext.ModemTypeOf("PPPoE"));
            Assert.Equal(RasModemType.Unknown, RasScanContext.ModemTypeOf(null));
            Assert.Equal(RasModemType.Other, RasScanContext.ModemTypeOf("serial"));
            Assert.Equal(RasScanContext.KeyOf("/a.pbk", "DSL"), RasScanContext.KeyOf("/A.pbk", "dsl"));
            Assert.NotEqual(RasScanContext.KeyOf(null, "DSL"), RasScanContext.KeyOf("/a.pbk", "DSL"));
        }

        /// <summary>A share as NetShareEnum reports it: unlimited users, and the size of its drive
        /// when its path exists; a share with a user limit and no path on this machine.</summary>
        [Fact]
        public void SharesTakeTheirLimitAndDriveSize()
        {
            string dir = Path.GetTempPath();
            Local_Share data = CompExtendedScanContext.ToLocalShare(new ShareInfo(NetShareEnumShareType.STYPE_DISKTREE, "data", dir, "files", 2, uint.MaxValue, null, 0));
            Assert.True(data.AllowMaximum);
            Assert.Equal("", data.MaximumAllowed);
            Assert.True(data.Path_accessible);
            Assert.True(data.iSize > 0);
            Assert.Equal("2", data.CurrentConnectedUser);
            Assert.Equal(ShareType.DISK_DRIVE, data.Type);

            Local_Share printer = CompExtendedScanContext.ToLocalShare(new ShareInfo(NetShareEnumShareType.STYPE_PRINTQ, "print", null, "laser", 0, 5, null, 0));
            Assert.False(printer.AllowMaximum);
            Assert.Equal("5", printer.MaximumAllowed);
            Assert.False(printer.Path_accessible);
            Assert.Equal("n/a", printer.Size);
            Assert.Equal(ShareType.PRINT_QUEUE, printer.Type);
        }
    }
}
