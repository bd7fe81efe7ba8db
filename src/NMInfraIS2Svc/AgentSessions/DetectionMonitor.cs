/*
 * Holds the state of the detection worker for one agent session: a label and a source MAC filter
 * that share one lock, a timer flag, a cycle level with a table of periods, and an event raised
 * for detection changes. Dispose sets the disposed flag first, then calls _StopMonitoring, and
 * only then drops the session reference.
 */
using System;
using System.Text;
using System.Timers;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MInfraIS2;
using Fendavel.RtrAgent;
using Fendavel.MInfraIS2.Info;

using MInfraIS2Agents;

namespace AgentSessions
{
	/// <summary>
	/// The worker observing the router detections.
	/// </summary>
	internal sealed partial class DetectionMonitor : WorkerBase, IDisposable
	{
		#region fields
		private bool m_TimerOccured;
		private int m_CycleLevel;
		private IAgentSession m_Session;
		private volatile bool m_AlreadyDisposed;
		/// <summary>
		/// The one lock behind both _PrimeLabel and _SrcMACFilter, so reading or writing either
		/// property waits for the other.
		/// </summary>
		private object m_syncobj = new object();
		private string m_PrimeLabel = StringResources.GetString(11767);
		private string m_SrcMACFilter = "";
		/// <summary>
		/// Starts at 0, then doubles from 5000 up to 80000.
		/// </summary>
		private int[] m_CyclePeriod = { (int)0, (int)5000, (int)10000, (int)20000, (int)40000, (int)80000 };
		private static int s_InstanceCount = 1;
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="session">The owning session</param>
		internal DetectionMonitor(IAgentSession session)
		{
			m_Session = session;
		}
		#endregion constructor

		#region event handlers
		internal event GenericEventHandler<TRtrAgentDetectionEventArgs> DetectionChanged;
		#endregion event handlers

		#region properties
		private string _PrimeLabel
		{
			get
			{
				lock (m_syncobj)
				{
					return m_PrimeLabel;
				}
			}
			set
			{
				lock (m_syncobj)
				{
					m_PrimeLabel = value;
				}
			}
		}
		/// <summary>
		/// gets/sets the SrcFilter member
		/// </summary>
		private string _SrcMACFilter
		{
			get
			{
				lock (m_syncobj)
				{
					return m_SrcMACFilter;
				}
			}
			set
			{
				lock (m_syncobj)
				{
					m_SrcMACFilter = value;
				}
			}
		}
		#endregion properties

		#region methods
		/// <summary>
		/// Dispose method
		/// </summary>
		public void Dispose()
		{
			// The flag is volatile, so other threads see it without taking m_syncobj.
			m_AlreadyDisposed = true;
			_StopMonitoring();
			m_Session = null;
		}
		#endregion methods
	}
}
