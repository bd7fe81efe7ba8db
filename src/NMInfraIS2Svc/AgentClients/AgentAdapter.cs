namespace AgentClients
{
	using System;
	using System.ServiceModel;
	using Fendavel.MInfraIS2;
	using MInfraIS2Core;
	#pragma warning disable 1591

	/// <summary>
	/// Client adapter for the RouterI2 agent
	/// </summary>
	internal sealed partial class RouterAgent2 : IAgentLifecycle, IAgentBaseCallback, IAgentRouterI2Callback, IDisposable
	{
		#region IDisposable Support

		public void Dispose()
		{
			// The flag is set before Close so the rest of the teardown can tell that disposal is
			// in progress.
			isDisposed = true;
			DebugOut("Disposing agent");

			((IAgentLifecycle)this).Close();
			// Drop IAgentRouterI2 proxy
			routerProxy = null;
			// Drop callback sink
			sink = null;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Setting null closes the IAgentRouterI2 proxy instance if it is open
		/// </summary>
		private IAgentRouterI2 RouterProxy
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return routerProxy; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				// Only a null assignment closes the proxy; assigning another proxy while one is
				// held replaces it without closing the old one.
				if ((value == null) && (routerProxy != null))
				{
					try
					{
						// The field is cleared only after CloseProxy returns, so an exception
						// other than a channel fault leaves the proxy in place and reaches the
						// caller.
						InProcFactory.CloseProxy<IAgentRouterI2>(routerProxy);
						DebugOut("Closed agent \"" + typeof(IAgentRouterI2).ToString());
						routerProxy = null;
					}
					catch (CommunicationObjectFaultedException ex)
					{
						DebugOut("CommunicationObjectFaultedException on Proxy Close: " + ex.Message);
						if (ex.InnerException != null) DebugOut("CommunicationObjectFaultedException on Proxy Close: " + ex.InnerException.ToString());
					}
				}
				else
				{
					routerProxy = value;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Client adapter for the WLan agent
	/// </summary>
	internal sealed partial class WLanAgent : IAgentLifecycle, IAgentBaseCallback, IAgentWLanCallback, IDisposable
	{
		#region IDisposable Support

		public void Dispose()
		{
			isDisposed = true;
			DebugOut("Disposing agent");

			((IAgentLifecycle)this).Close();
			// Drop IAgentWLan proxy
			wlanProxy = null;
			// Drop callback sink
			sink = null;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Setting null closes the IAgentWLan proxy instance if it is open
		/// </summary>
		private IAgentWLan WLanProxy
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return wlanProxy; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				// Only a null assignment closes the proxy; assigning another proxy while one is
				// held replaces it without closing the old one.
				if ((value == null) && (wlanProxy != null))
				{
					try
					{
						InProcFactory.CloseProxy<IAgentWLan>(wlanProxy);
						DebugOut("Closed agent \"" + typeof(IAgentWLan).ToString());
						wlanProxy = null;
					}
					catch (CommunicationObjectFaultedException ex)
					{
						DebugOut("CommunicationObjectFaultedException on Proxy Close: " + ex.Message);
						if (ex.InnerException != null) DebugOut("CommunicationObjectFaultedException on Proxy Close: " + ex.InnerException.ToString());
					}
				}
				else
				{
					wlanProxy = value;
				}
			}
		}
		#endregion
	}

	internal sealed partial class AgentSession : IAgentSink, IDisposable
	{
		private sealed partial class ServiceCloser<TService> where TService : class, IAgentLifecycle
		{
			internal void CloseService()
			{
				try
				{
					// Reconnect runs before Close and Dispose; a Reconnect failure is logged and
					// Close and Dispose still run, while a later failure is logged and skips the rest.
					try
					{
						service.Reconnect();
					}
					catch (Exception reconnectEx)
					{
						session.LogError(StringTable.Get(34241) + service.GetType().ToString() + StringTable.Get(22924) + reconnectEx.ToString());
					}
					service.Close();
					service.Dispose();
				}
				catch (Exception ex)
				{
					string message = StringTable.Get(34241) + service.GetType().ToString() + StringTable.Get(22924) + ex.ToString();
					session.LogError(message);
				}
				// The reference is dropped whether or not closing succeeded, so this closer never
				// retries.
				service = null;
			}
		}

		private sealed partial class ServiceReleaser<TService> where TService : class, IAgentLifecycle
		{
			internal void ReleaseService()
			{
				try
				{
					service.Close();
					service.Dispose();
				}
				catch (Exception ex)
				{
					outerScope.session.LogError(outerScope.messagePrefix + service.GetType().ToString() + StringTable.Get(22924) + ex.ToString());
				}
				// The reference is dropped even after a logged failure.
				service = null;
			}
		}
	}

#pragma warning restore 1591
}
