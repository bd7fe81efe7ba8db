using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Web;
using MInfraIS2Agents;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>
    /// The internet availability agent observes the connected interface of the object database
    /// with the online check page on 127.0.0.1 and writes the online state into its connection and
    /// the WAN connection "OnlineState"; an unreachable page is offline, and after the connectivity
    /// retries the router's WAN address is written.
    /// </summary>
    [Collection("ServiceAgentsB")] // the service manager (static) holds the object database
    public class InetAvailabilityAgentTests
    {
        static readonly InternetProxySettings Direct = new InternetProxySettings();

        static CMIOB_Connection Find(IManagMIOBDatabase db, ConnectionType type, string key)
        {
            return db.FindCMIOB_Connection(type, key);
        }

        /// <summary>Waits (generously) until the connection shows the online state.</summary>
        static CMIOB_Connection WaitFor(IManagMIOBDatabase db, ConnectionType type, string key, bool online)
        {
            CMIOB_Connection c = null;
            for (int i = 0; i < 240; i++)
            {
                c = Find(db, type, key);
                if (c != null && c.bHttpINetAccessChecked && c.bHttpINetAvailable == online)
                    return c;
                Thread.Sleep(250);
            }
            return c;
        }

        /// <summary>The check page on 127.0.0.1: "/check" answers, any other page is missing; the
        /// paths asked for are recorded.</summary>
        static HttpListener Serve(int port, List<string> requests)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    lock (requests) requests.Add(ctx.Request.Url.AbsolutePath);
                    ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/check" ? 200 : 404;
                    byte[] data = Encoding.ASCII.GetBytes("online");
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void AgentWritesTheOnlineStateOfTheConnectedInterface()
        {
            int port = AgentsBTests.FreePort();
            string page = "http://127.0.0.1:" + port + "/check";
            string unreachable = "http://127.0.0.1:" + AgentsBTests.FreePort() + "/check";
            using (Serve(port, new List<string>()))
            {
                AgentsBTests.WithService(delegate
                {
                    DBCMIOBWorker worker = new DBCMIOBWorker();
                    worker.StartManagMIOBs("test");
                    // read straight from the service's database (no WCF call beside the agent's)
                    IManagMIOBDatabase db = MInfraIS2Mgmt.Managers.MioDatabase4Signal;
                    worker.TA_ConnectionCreateWriteData(ConnectionType.LAN, "lan-1", "test", (ref CMIOB_Connection c) =>
                    {
                        c.LanAdapterState = AdapterStateValues.L3IP_Up;
                        c.IsBestRoute = true;
                        return true;
                    });

                    AgentINetAvailabilityIF agent = new AgentINetAvailabilityIF();
                    IAgentINetAvailability inet = agent;
                    try
                    {
                        Assert.Equal(AgentReturn.ErrorNotAllowed, inet.StartConnectObservation(Direct, page, 1));
                        Assert.Equal(AgentReturn.OK, inet.Init());
                        Assert.Equal(AgentReturn.OK, inet.StartConnectObservation(Direct, page, 1));
                        Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);

                        // online: the interface and the WAN state that names it as the carrier
                        Assert.True(WaitFor(db, ConnectionType.LAN, "lan-1", true).bHttpINetAvailable);
                        CMIOB_Connection wan = WaitFor(db, ConnectionType.WAN, "OnlineState", true);
                        Assert.True(wan.bHttpINetAvailable);
                        Assert.Equal("LAN;lan-1", wan.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash);
                        for (int i = 0; i < 240 && !Find(db, ConnectionType.WAN, "OnlineState").ReliableINetAvailable; i++)
                            Thread.Sleep(250);
                        Assert.True(Find(db, ConnectionType.WAN, "OnlineState").ReliableINetAvailable);

                        // new check parameters: a page that does not answer is offline
                        inet.SeobleNorCheckParams(unreachable, 1);
                        Assert.False(WaitFor(db, ConnectionType.LAN, "lan-1", false).bHttpINetAvailable);
                        Assert.False(WaitFor(db, ConnectionType.WAN, "OnlineState", false).bHttpINetAvailable);
                        Assert.Contains(unreachable, Footprint(agent, "OnlineCheckURI"));

                        // offline in a row: the machine asks the router, whose WAN address goes to the WAN state
                        worker.TA_TR64RouterCreateWriteData("SN-1", "test", (ref CMIOB_TR64Router r) =>
                        {
                            r.IsWANConnected = true;
                            r.WANIpAddr = "198.51.100.7";
                            return true;
                        });
                        for (int i = 0; i < 240 && Find(db, ConnectionType.WAN, "OnlineState").ExternalIPAddress == null; i++)
                            Thread.Sleep(250);
                        Assert.Equal("198.51.100.7", Find(db, ConnectionType.WAN, "OnlineState").ExternalIPAddress);
                        Assert.True(Find(db, ConnectionType.LAN, "lan-1").RtrIsWANConnected);
                        // the router's WAN goes down: the routing decision leads back to the online check
                        worker.TA_TR64RouterFindWriteData("SN-1", "test", (ref CMIOB_TR64Router r) =>
                        {
                            r.IsWANConnected = false;
                            return true;
                        });

                        inet.SeobleNorCheckParams(page, 1);
                        Assert.True(WaitFor(db, ConnectionType.WAN, "OnlineState", true).bHttpINetAvailable);
                        Assert.True(WaitFor(db, ConnectionType.LAN, "lan-1", true).bHttpINetAvailable);

                        // abort ends the observation; the interface is no longer online
                        Assert.Equal(AgentReturn.OK, inet.Abort());
                        Assert.Equal(AgentState.Idle, agent.GetState().actState);
                        Assert.False(Find(db, ConnectionType.LAN, "lan-1").bHttpINetAvailable);
                        Assert.Equal(AgentReturn.OK, inet.Cleanup());
                    }
                    finally
                    {
                        agent.Dispose();
                        worker.StopManagMIOBs();
                    }
                });
            }
        }

        /// <summary>The override URL of the volume service reaches the mobile volume client of a
        /// connected mobile broadband connection: its scan asks the new address.</summary>
        [Fact]
        public void OverrideUrlReachesTheMobileVolumeClient()
        {
            int port = AgentsBTests.FreePort();
            List<string> requests = new List<string>();
            using (Serve(port, requests))
            {
                AgentsBTests.WithService(delegate
                {
                    DBCMIOBWorker worker = new DBCMIOBWorker();
                    worker.StartManagMIOBs("test");
                    worker.TA_ConnectionCreateWriteData(ConnectionType.MBN, "mbn-1", "test", (ref CMIOB_Connection c) =>
                    {
                        c.LanAdapterState = AdapterStateValues.L3IP_Up;
                        return true;
                    });
                    AgentINetAvailabilityIF agent = new AgentINetAvailabilityIF();
                    IAgentINetAvailability inet = agent;
                    try
                    {
                        Assert.Equal(AgentReturn.OK, inet.Init());
                        Assert.Equal(AgentReturn.OK, inet.StartConnectObservation(Direct, "http://127.0.0.1:" + port + "/check", 1));
                        for (int i = 0; i < 240 && Footprint(agent, "MobileVolume") != "mbn-1"; i++)
                            Thread.Sleep(250);
                        Assert.Equal("mbn-1", Footprint(agent, "MobileVolume"));

                        inet.SetalvoZoOverrideUrl("http://127.0.0.1:" + port + "/volume", false, false);
                        for (int i = 0; i < 240 && !requests.Contains("/volume"); i++)
                            Thread.Sleep(250);
                        lock (requests) Assert.Contains("/volume", requests);
                    }
                    finally
                    {
                        agent.Dispose();
                        worker.StopManagMIOBs();
                    }
                });
            }
        }

        static string Footprint(IAgentBase agent, string key)
        {
            string value;
            return agent.GetFootprintTable(1).Table.TryGetValue(key, out value) ? value : null;
        }
    }
}
