/*
 * Shuts down an agent connection and lazily supplies a proxy to the system-network adapter service
 * that repairs itself. Dispose sets the destroy flag, tears down the adapter framework and stops
 * the update-queue thread, then disposes and nulls each adapter component, the stop event and the
 * thread handle. The property getter returns a cached proxy only while its channel is Created,
 * Opening or Opened, and otherwise rebuilds it with SetupAdapterSystemNetwork.
 */
using System;
using System.Collections.Concurrent;
using Fendavel.MInfraIS2;
using System.ServiceModel;
using System.Text;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace App.Agent
{
  internal sealed partial class AgentConnection : AgentServiceBase, IAgentBaseCallback, IAgentSystemNetworkCallback, System.IDisposable
  {
    public void Dispose()
    {
      _DestroyFlag = true;
      TraceCon(MessageCatalog.GetString(4013));
      
      TeardownAdapterFramework();
      StopUpdateQueueThread();

      if (m_AdapterScheduler != null)
        m_AdapterScheduler.Dispose();
      m_AdapterScheduler = null;

      if (m_AdapterFramework != null)
        m_AdapterFramework.Dispose();
      m_AdapterFramework = null;

      if (m_AdapterManager != null)
        m_AdapterManager.Dispose();
      m_AdapterManager = null;

      if (m_AdapterBase != null)
      {
        m_AdapterBase.Dispose();
        m_AdapterBase = null;
      }

      if (m_StopEvent != null)
      {
        // Signals any thread waiting on the stop event before the handle is closed.
        bool bret = m_StopEvent.Set();    
        m_StopEvent.Close();
      }
      m_StopEvent = null;

      if (m_UpdateAdapterQueueThread != null)
        m_UpdateAdapterQueueThread.Close();
      m_UpdateAdapterQueueThread = null;

      m_FendavelDaemonManager = null;
      m_DaemonClient = null;
      TraceCon(MessageCatalog.GetString(4078));
    }

    private IAgentSystemNetwork m_AdapterSystemNetwork
    {
      get
      {
        if (_AdapterSystemNetwork == null)
        {
          _AdapterSystemNetwork = SetupAdapterSystemNetwork();
        }
        else
        {
          try
          {
            System.ServiceModel.ICommunicationObject ic = _AdapterSystemNetwork as System.ServiceModel.ICommunicationObject;
            // Only the Created, Opening and Opened states keep the cached proxy, so a Faulted or
            // Closed channel leads to a rebuild below.
            if (ic.State != System.ServiceModel.CommunicationState.Created)
            {
              if (ic.State != System.ServiceModel.CommunicationState.Opening)
              {
                if (ic.State != System.ServiceModel.CommunicationState.Opened)
                {
                  TraceCon(MessageCatalog.GetString(5640) + ic.State.ToString());
                  _AdapterSystemNetwork = SetupAdapterSystemNetwork();
                  System.ServiceModel.ICommunicationObject ico = _AdapterSystemNetwork as System.ServiceModel.ICommunicationObject;
                  TraceCon(MessageCatalog.GetString(5717) + ico.State.ToString());
                }
              }
            }
          }
          catch (System.Exception e)
          {
            // If the proxy is not an ICommunicationObject, the cast yields null and reading State
            // throws, so the proxy is also rebuilt here.
            TraceCon(MessageCatalog.GetString(5798) + e.Message);  
            _AdapterSystemNetwork = SetupAdapterSystemNetwork();
          }
        }

        return _AdapterSystemNetwork;
      }
      set
      {
        // A null value is still stored after tracing, so the next get builds a new proxy.
        if (value == null)
          TraceCon(MessageCatalog.GetString(5883));
        _AdapterSystemNetwork = value;
      }
    }
  }
}
