using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Fendavel.RtrAgent;

namespace AgentSessions
{
	/// <summary>
	/// The run half of DetectionMonitor: a background thread detects the routers behind the
	/// default gateways with the session's TRtrAgent, again after the period of the current cycle
	/// level. A result that differs from the last one is handed on (DetectionChanged) and starts
	/// the back-off over at level 1 (5 s); an unchanged or failed detection goes one level up, to
	/// at most 80 s. The session's wake signal detects at once (level 0), its stop signal ends
	/// the thread.
	/// </summary>
	internal sealed partial class DetectionMonitor
	{
		private string m_LastSignature;

		/// <summary>
		/// The period to wait before the next detection, in milliseconds.
		/// </summary>
		internal int CurrentPeriod
		{
			get { return m_CyclePeriod[m_CycleLevel]; }
		}

		/// <summary>
		/// Starts the monitoring thread; only results of routers with the given MAC address are
		/// handed on when the filter is not empty.
		/// </summary>
		internal void _StartMonitoring(string srcMacFilter)
		{
			_StopMonitoring();
			_SrcMACFilter = srcMacFilter ?? "";
			_PrimeLabel = m_Session.GetLabel() + "#" + Interlocked.Increment(ref s_InstanceCount);
			m_CycleLevel = 0;
			m_LastSignature = null;
			m_Session.GetStopSignal().Reset();
			m_Session.GetAgent().m_TRtrAgentDetectionEventHandler += _OnDetection;
			workerThread = new Thread(_WorkLoop);
			workerThread.Name = _PrimeLabel;
			workerThread.IsBackground = true;
			workerThread.Start();
		}

		private void _StopMonitoring()
		{
			IAgentSession session = m_Session;
			Thread thread = workerThread;
			workerThread = null;
			if (session == null)
			{
				return;
			}
			ManualResetEvent stop = session.GetStopSignal();
			if (stop != null)
			{
				stop.Set();
			}
			if (thread != null && thread != Thread.CurrentThread && !thread.Join(2000))
			{
				thread.Abort();
			}
			TRtrAgent agent = session.GetAgent();
			if (agent != null)
			{
				agent.m_TRtrAgentDetectionEventHandler -= _OnDetection;
			}
		}

		private void _WorkLoop()
		{
			try
			{
				while (!m_AlreadyDisposed)
				{
					WaitHandle[] signals = { m_Session.GetStopSignal(), m_Session.GetWakeSignal() };
					int signaled = WaitHandle.WaitAny(signals, CurrentPeriod, false);
					if (signaled == 0)
					{
						return;
					}
					m_TimerOccured = signaled == WaitHandle.WaitTimeout;
					if (!m_TimerOccured)
					{
						m_CycleLevel = 0;
					}

					bool detected = false;
					foreach (string gateway in _GatewayAddresses())
					{
						try
						{
							detected |= m_Session.GetAgent().StartDetect(gateway, false, m_Session.GetId(), 0);
						}
						catch (Exception e) when (!(e is ThreadAbortException))
						{
							// e.g. the native SSDP library of TRtrAgent is missing: the next cycle tries again
							Fendavel.MSystemHlp.OutputHelper.WriteLine(_PrimeLabel + " detection failed: " + e.Message);
						}
					}
					if (!detected)
					{
						_Evaluate(null);
					}
				}
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void _OnDetection(object sender, TRtrAgentDetectionEventArgs e)
		{
			if (m_AlreadyDisposed || e == null || e.m_referer != m_Session.GetId())
			{
				return;
			}
			if (_Evaluate(e))
			{
				GenericEventHandlerRaise(e);
			}
		}

		private void GenericEventHandlerRaise(TRtrAgentDetectionEventArgs e)
		{
			var handler = DetectionChanged;
			if (handler != null)
			{
				handler(e);
			}
		}

		/// <summary>
		/// Compares a detection result (null: none) with the last one and sets the next cycle level:
		/// back to 1 when it changed, else one up. True when it changed.
		/// </summary>
		internal bool _Evaluate(TRtrAgentDetectionEventArgs e)
		{
			string signature = _Signature(e);
			bool changed = signature != m_LastSignature;
			m_LastSignature = signature;
			if (changed)
			{
				m_CycleLevel = 1;
			}
			else if (m_CycleLevel < m_CyclePeriod.Length - 1)
			{
				m_CycleLevel++;
			}
			return changed;
		}

		private string _Signature(TRtrAgentDetectionEventArgs e)
		{
			if (e == null || e.m_TDetectResult == null)
			{
				return "";
			}
			var parts = new List<string>();
			foreach (TDetectResult r in e.m_TDetectResult)
			{
				if (r == null || !r.m_bLastDetectSuccessfull)
				{
					continue;
				}
				if (_SrcMACFilter.Length > 0 && !string.Equals(_SrcMACFilter, r.m_strRouterMAcAddresse, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				parts.Add(r.m_strSerialNumber + "|" + r.m_strRouterAddress + "|" + r.m_bIsWANConnected + "|" + r.m_strWANIpAddr + "|" + r.m_ConnectionStatus);
			}
			parts.Sort(StringComparer.Ordinal);
			return string.Join(";", parts.ToArray());
		}

		/// <summary>
		/// The IPv4 default gateways of the network interfaces that are up.
		/// </summary>
		private static List<string> _GatewayAddresses()
		{
			var gateways = new List<string>();
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.OperationalStatus != OperationalStatus.Up)
				{
					continue;
				}
				foreach (GatewayIPAddressInformation gw in nic.GetIPProperties().GatewayAddresses)
				{
					string ip = gw.Address.ToString();
					if (gw.Address.AddressFamily == AddressFamily.InterNetwork && ip != "0.0.0.0" && !gateways.Contains(ip))
					{
						gateways.Add(ip);
					}
				}
			}
			return gateways;
		}
	}
}
