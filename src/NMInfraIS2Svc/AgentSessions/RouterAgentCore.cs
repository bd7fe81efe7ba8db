using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Timers;
using System.Diagnostics.Eventing.Reader;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MInfraIS2;
using Fendavel.RtrAgent;
using Fendavel.MInfraIS2.Info;
using Fendavel.RtrAgent.DS;

using MInfraIS2Agents;

namespace AgentSessions
{
	/// <summary>
	/// The implementation class handling the AgentRouter.
	/// </summary>
	internal sealed partial class RouterAgentCore : IAgentSession, IDisposable
	{
		#region nested types
		/// <summary>
		/// The phase of the router scanning
		/// </summary>
		internal enum ScanPhase : int
		{
			/// <summary>
			/// Idle is zero, so a freshly constructed core starts in Idle without explicit
			/// assignment.
			/// </summary>
			Idle = 0,
			Active = 1,
			Stopped = 2,
		}
		#endregion nested types

		#region fields
		private IAgentBaseMainProtected<IAgentRouterCallback> m_CCallingAgent;
		private TRtrAgent m_CRtrAgent = null;
		private IAgentRouterCallback m_Callback;
		private System.Timers.Timer m_Timer;
		/// <summary>
		/// The volatile event fields are swapped through properties from several threads; volatile
		/// makes each thread read the latest reference.
		/// </summary>
		private volatile ManualResetEvent m_Manual_ReseT = null;
		private volatile AutoResetEvent m_DetectionEvent = null;
		private Dictionary<string, _MDetect> m_HostnameKeys2Detect;
		private DetectionMonitor m_DetectionMonitor;
		private Guid m_PersistenceFileGuid;
		private string m_Pass;

		/// <summary>
		/// The current State
		/// </summary>
		private ScanPhase _CurrentState;

		private string m_User;
		private IManagMIOBDatabase m_DataBaseAccess;
		private Dictionary<string, MacAddress> m_DetectedSerialNumber_Keys2Mac;
		private Dictionary<string, MacAddress> m_DetectedUSN_Keys2Mac;

		private volatile bool m_AlreadyDisposed = false;

		private string m_ShortSessionID;

		/// <summary>
		/// identification number of session
		/// </summary>
		private int _SessionNbr;

		/// <summary>
		/// current static session counter
		/// </summary>
		private static volatile uint _SessionCounter = 0;

		private object m_DetectedHosts_Mutex = new object();
		/// <summary>
		/// A new session starts at priority 1 until ChangePrio changes it.
		/// </summary>
		private volatile AgentPrio m_CurrentPrio = new Fendavel.MInfraIS2.AgentPrio(1);

		/// <summary>
		/// The agent title
		/// </summary>
		private string m_AgentTitle = StringResources.GetString(11767);

		private readonly DBCMIOBWorker m_LogCMIOBWorker = new DBCMIOBWorker();
		private object m_syncobj = new object();
		private object m_EasySyncHandle = new object();
		private object m_StateSyncHandle = new object();
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="callingAgent">The calling agent object</param>
		internal RouterAgentCore(IAgentBaseMainProtected<IAgentRouterCallback> callingAgent)
		{
			m_CCallingAgent = callingAgent;
			m_ShortSessionID = m_CCallingAgent.GetShortSessionID();

			// The same DBCMIOBWorker instance serves as the database-access interface.
			m_DataBaseAccess = m_LogCMIOBWorker;
			m_Callback = m_CCallingAgent.GetCallbackInstance(); 
 			
			m_CRtrAgent = new TRtrAgent(false);
			// The result of Init is not checked here, so construction continues even when the
			// router agent fails to initialise.
			bool ok = m_CRtrAgent.Init(false);

			m_CCallingAgent.SetCapabilities(CapabilitiesFlags.None);
			// Abort timeout in milliseconds.
			m_CCallingAgent.SetAbortTimeout(500);

			// The maps are created here so lookups work before the first scan; Dispose sets them
			// to null again.
			_DetectedSerialNumber_Keys2Mac = new Dictionary<string, MacAddress>();
			_DetectedUSN_Keys2Mac = new Dictionary<string, MacAddress>();

		}
		#endregion constructor

		#region properties
		/// <summary>
		/// Getter/Setter of the AgentPrio
		/// </summary>
		internal AgentPrio Priority
		{
			get { return m_CurrentPrio; }
			set { m_CurrentPrio = value; }
		}
		/// <summary>
		/// Getter/Setter the ResetEvent
		/// </summary>
		internal ManualResetEvent StopEvent
		{
			get { return m_Manual_ReseT; }
			set { m_Manual_ReseT = value; }
		}
		/// <summary>
		/// Getter/Setter the DetectionEvent
		/// </summary>
		internal AutoResetEvent SignalEvent
		{
			get { return m_DetectionEvent; }
			set { m_DetectionEvent = value; }
		}
		/// <summary>
		/// Gets/Sets the serial number to MAC map
		/// </summary>
		private Dictionary<string, MacAddress> _DetectedSerialNumber_Keys2Mac
		{
			get
			{
				return m_DetectedSerialNumber_Keys2Mac;
			}
			set
			{
				m_DetectedSerialNumber_Keys2Mac = value;
			}
		}
		/// <summary>
		/// Gets/Sets the USN to MAC map
		/// </summary>
		private Dictionary<string, MacAddress> _DetectedUSN_Keys2Mac
		{
			get
			{
				return m_DetectedUSN_Keys2Mac;
			}
			set
			{
				m_DetectedUSN_Keys2Mac = value;
			}
		}
		/// <summary>
		/// Gets/Sets the router agent member
		/// </summary>
		internal TRtrAgent Router
		{
			get
			{
				// Router, AgentTitle and the credentials share one lock, so reads and writes from
				// timer and worker threads see whole updates.
				lock (m_syncobj)
				{
					return m_CRtrAgent;
				}
			}
			set
			{
				lock (m_syncobj)
				{
					m_CRtrAgent = value;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the agent title member
		/// </summary>
		internal string AgentTitle
		{
			get
			{
				lock (m_syncobj)
				{
					return m_AgentTitle;
				}
			}
			set
			{
				lock (m_syncobj)
				{
					m_AgentTitle = value;
				}
			}
		}

		/// <summary>
		/// Accessor to the user name
		/// </summary>
		private string hr_User
		{
			get
			{
				lock (m_syncobj)
				{
					return m_User;
				}

			}

			set
			{
				lock (m_syncobj)
				{
					m_User = value;
				}
			}
		}
		/// <summary>
		/// Accessor to the password
		/// </summary>
		private string hr_Pass
		{
			get
			{
				lock (m_syncobj)
				{
					return m_Pass;
				}
			}

			set
			{
				lock (m_syncobj)
				{
					m_Pass = value;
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
			// _Reset runs before m_AlreadyDisposed is set, so it still sees the session as live;
			// callbacks arriving after the flag is set can check it and stop.
			_Reset();

			m_AlreadyDisposed = true;

			_StopApplicationInterfaceToWindows_GUI();

			m_HostnameKeys2Detect = null;

			_DetectedSerialNumber_Keys2Mac = null;

			_DetectedUSN_Keys2Mac = null;

			m_Callback = null;
			// Dropping the calling agent and callback releases references back to the WCF
			// instance.
			m_CCallingAgent = null;
		}
		#endregion methods
	}
}
