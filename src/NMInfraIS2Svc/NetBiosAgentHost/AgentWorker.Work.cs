using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.NetBios;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;

namespace NetBiosAgentHost
{
    /// <summary>
    /// The work half of the NetBios agent's worker: each request runs on one worker thread (a new
    /// request waits for the running one to be stopped), under the caller's Windows identity where
    /// there is one; its result is kept for the Get*Result calls and handed to the callback when
    /// the client enabled it. The name request is a NetBIOS node status request (UDP 137); the
    /// share and server requests call netapi32.
    /// </summary>
    internal sealed partial class AgentWorker
    {
        internal const int NameServicePort = 137;

        private const int NameRequestTimeoutMs = 2000;

        private CallbackFlag mCallbackFlag = CallbackFlag.None;

        private readonly object mSync = new object();

        /// <summary>
        /// The port of the name service; tests point it at a loopback responder.
        /// </summary>
        internal int NamePort = NameServicePort;

        internal AgentReturn StartSession()
        {
            mParentAgentBase.SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        internal AgentReturn EndSession()
        {
            StopSavely();
            mParentAgentBase.SetState(AgentState.NotInit);
            return AgentReturn.OK;
        }

        internal void DoPause()
        {
            mPauseThread = true;
            if (mParentAgentBase.GetState().actState == AgentState.TaskRunning)
                mParentAgentBase.SetState(AgentState.TaskPaused);
        }

        internal AgentReturn DoResume()
        {
            mPauseThread = false;
            mResume = true;
            bool running = mThreadClient != null && mThreadClient.IsAlive;
            mParentAgentBase.SetState(running ? AgentState.TaskRunning : AgentState.Idle);
            return AgentReturn.OK;
        }

        internal void DoAbort()
        {
            StopSavely();
            mParentAgentBase.SetState(AgentState.Idle);
        }

        internal void ChangePrio(AgentPrio prio)
        {
            mParentAgentBase.SetPrioSuccess(prio);
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = mParentAgentBase.GetState().actState.ToString();
            footprint.Table["Callbacks"] = mCallbackFlag.ToString();
            footprint.Table["NameRequest"] = mNameReqRes == null ? "" : mNameReqRes.IP + " " + (mNameReqRes.Pairs == null ? 0 : mNameReqRes.Pairs.Length);
            footprint.Table["Shares"] = mShareResult == null || mShareResult.shareInfos == null ? "" : mShareResult.shareInfos.Length.ToString();
            footprint.Table["Servers"] = mServerResult == null ? "" : mServerResult.Length.ToString();
            return footprint;
        }

        internal void SetEnableCallback(CallbackFlag enable)
        {
            mCallbackFlag = enable;
        }

        internal NetShareEnumResult GetShareResult()
        {
            return mShareResult;
        }

        internal NetServerInfoResult[] GetServerInfoResult()
        {
            return mServerResult;
        }

        internal NBNRResult GetNBNRResult()
        {
            return mNameReqRes;
        }

        internal AgentReturn StartNameRequest(IPAddress target)
        {
            return Run(delegate
            {
                NameRequestResult name;
                NBNRResult result = NameRequest(target, out name);
                mNameReqRes = result;
                if ((mCallbackFlag & CallbackFlag.NBNameRequest) != 0 && mParentAgentBaseCallback != null)
                    mParentAgentBaseCallback.NBNRFinished(result, name);
            });
        }

        internal AgentReturn StartNetShareEnum(IPAddress target, string targetUnc, NetShareEnumLevel level)
        {
            return Run(delegate
            {
                var shares = new List<ShareInfo>();
                int error = ShareEnumNative.Enum(string.IsNullOrEmpty(targetUnc) ? target.ToString() : targetUnc, level, shares);
                if (error != 0)
                    OutputHelper.WriteLine("NetBios: NetShareEnum " + targetUnc + " failed: " + error);
                NetShareEnumResult result = new NetShareEnumResult(shares.ToArray(), target, targetUnc, level);
                mShareResult = result;
                if ((mCallbackFlag & CallbackFlag.NetShare) != 0 && mParentAgentBaseCallback != null)
                    mParentAgentBaseCallback.NetShareEnumFinished(result);
            });
        }

        internal AgentReturn StartNetServerGetInfo(IPAddress target, string targetUnc, NetServerInfoLevel level)
        {
            return Run(delegate
            {
                NetServerInfoResult result = new NetServerInfoResult { IPs = new[] { target }, UNC = targetUnc, Level = level };
                int error = ServerInfoNative.Get(string.IsNullOrEmpty(targetUnc) ? target.ToString() : targetUnc, level, result);
                if (error != 0)
                    OutputHelper.WriteLine("NetBios: NetServerGetInfo " + targetUnc + " failed: " + error);
                mServerResult = new[] { result };
                if ((mCallbackFlag & CallbackFlag.NetServerInfo) != 0 && mParentAgentBaseCallback != null)
                    mParentAgentBaseCallback.NetServerInfoSingleResult(result);
            });
        }

        /// <summary>
        /// The servers of the network neighbourhood; with name resolution each gets its addresses.
        /// </summary>
        internal AgentReturn StartNetServerEnum(bool doNameResolution)
        {
            return Run(delegate
            {
                List<NetServerInfoResult> servers = ServerEnumNative.List(false);
                foreach (NetServerInfoResult server in servers)
                {
                    if (mAbortThread)
                        break;
                    if (doNameResolution)
                    {
                        try
                        {
                            server.IPs = Dns.GetHostAddresses(server.Name);
                        }
                        catch (SocketException)
                        {
                        }
                    }
                    if ((mCallbackFlag & CallbackFlag.NetServerInfo) != 0 && mParentAgentBaseCallback != null)
                        mParentAgentBaseCallback.NetServerInfoSingleResult(server);
                }
                mServerResult = servers.ToArray();
            });
        }

        /// <summary>
        /// Runs one request on the worker thread while the agent reports TaskRunning.
        /// </summary>
        private AgentReturn Run(ThreadStart job)
        {
            lock (mSync)
            {
                StopSavely();
                mAbortThread = false;
                ServiceSecurityContext context = ServiceSecurityContext.Current;
                ClientWindowsIdentity = context == null ? null : context.WindowsIdentity;
                WindowsIdentity identity = ClientWindowsIdentity;
                mParentAgentBase.SetState(AgentState.TaskRunning);
                mThreadClient = new Thread(delegate()
                {
                    WindowsImpersonationContext impersonation = null;
                    try
                    {
                        if (identity != null)
                            impersonation = identity.Impersonate();
                        job();
                    }
                    catch (ThreadAbortException)
                    {
                        Thread.ResetAbort();
                    }
                    catch (Exception e)
                    {
                        OutputHelper.WriteLine("NetBios: request failed: " + e);
                    }
                    finally
                    {
                        if (impersonation != null)
                            impersonation.Undo();
                        var parent = mParentAgentBase;
                        if (parent != null && !mAbortThread && parent.GetState().actState == AgentState.TaskRunning)
                            parent.SetState(AgentState.Idle);
                    }
                });
                mThreadClient.IsBackground = true;
                mThreadClient.Start();
            }
            return AgentReturn.OK;
        }

        /// <summary>
        /// Stops a running request (at most 500 ms); true when no request runs any more.
        /// </summary>
        private bool StopSavely()
        {
            Thread thread = mThreadClient;
            if (thread == null || !thread.IsAlive)
                return true;
            mAbortThread = true;
            if (thread.Join(500))
                return true;
            thread.Abort();
            return thread.Join(500);
        }

        /// <summary>
        /// NetBIOS node status request (RFC 1002, 4.2.17) to the target: the names the node has
        /// registered, its unit ID (MAC address) and, from them, its computer name, workgroup or
        /// domain and roles.
        /// </summary>
        internal NBNRResult NameRequest(IPAddress target, out NameRequestResult name)
        {
            name = null;
            byte[] request = new byte[50];
            request[0] = (byte)(Environment.TickCount >> 8);
            request[1] = (byte)Environment.TickCount;
            request[5] = 1; // one question
            request[12] = 0x20; // length of the encoded name
            request[13] = (byte)('C' + ('*' >> 4));
            request[14] = (byte)('A' + ('*' & 0x0F));
            for (int i = 15; i < 45; i++)
                request[i] = (byte)'A';
            request[47] = 0x21; // NBSTAT
            request[49] = 0x01; // IN

            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                udp.Client.ReceiveTimeout = NameRequestTimeoutMs;
                udp.Send(request, request.Length, new IPEndPoint(target, NamePort));
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] answer;
                try
                {
                    answer = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    return new NBNRResult(new NBNRPair[0], target, MACAddress.Null);
                }
                return ParseNodeStatus(answer, target, out name);
            }
        }

        private static NBNRResult ParseNodeStatus(byte[] answer, IPAddress target, out NameRequestResult name)
        {
            name = null;
            // header 12, name 34, type/class 4, ttl 4, length 2, then the count of names
            const int countOffset = 56;
            if (answer.Length <= countOffset)
                return new NBNRResult(new NBNRPair[0], target, MACAddress.Null);
            int count = answer[countOffset];
            var pairs = new List<NBNRPair>();
            string computer = null, group = null;
            ComputerType type = 0;
            int pos = countOffset + 1;
            for (int i = 0; i < count && pos + 18 <= answer.Length; i++, pos += 18)
            {
                string text = Encoding.ASCII.GetString(answer, pos, 15).TrimEnd(' ', '\0');
                uint suffix = answer[pos + 15];
                NBNRFlags flags = (NBNRFlags)(uint)((answer[pos + 16] << 8) | answer[pos + 17]);
                pairs.Add(new NBNRPair(text, suffix, flags));
                bool isGroup = (flags & NBNRFlags.GroupName) != 0;
                if (suffix == 0x00 && !isGroup && computer == null)
                    computer = text;
                if (suffix == 0x00 && isGroup && group == null)
                    group = text;
                type |= RoleOf(suffix, isGroup);
            }
            MACAddress mac = MACAddress.Null;
            if (pos + 6 <= answer.Length)
            {
                byte[] unit = new byte[6];
                Array.Copy(answer, pos, unit, 0, 6);
                mac = new MACAddress(unit);
            }
            name = new NameRequestResult(computer, group, type, mac);
            return new NBNRResult(pairs.ToArray(), target, mac);
        }

        private static ComputerType RoleOf(uint suffix, bool isGroup)
        {
            switch (suffix)
            {
                case 0x1B: return ComputerType.DomainMasterBrowser;
                case 0x1C: return isGroup ? ComputerType.DomainController : 0;
                case 0x1D: return ComputerType.SegmentMasterBrowser;
                case 0x1E: return isGroup ? ComputerType.BackupController : 0;
                case 0x00: return isGroup ? 0 : ComputerType.WorkstationService;
                case 0x03: return ComputerType.MessengerService;
                case 0x20: return ComputerType.ServerService;
                case 0x1F: return ComputerType.NetworkDDE;
                case 0xBE: return ComputerType.uniqueNameMonitorAgent;
                case 0xBF: return ComputerType.GroupNameMonitorAgent;
                default: return 0;
            }
        }
    }
}
