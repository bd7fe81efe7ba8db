namespace MInfraIS2Mgmt
{
    using System;
    using System.ServiceModel;
    using MInfraIS2Agents;

    /// <summary>
    /// Base of the management services (ClientInfoIF, ManagMIOBSignalsIF): keeps the WCF session
    /// ID of the instance and registers it in AgentBaseStatic for as long as it lives. WCF calls
    /// Dispose when it releases the instance, which runs OnDispose of the derived service.
    /// </summary>
    public abstract class MgmtBase<IContract, IContractCallback> : MInfraIS2Core.IServiceHostBase, IDisposable
    {
        readonly string p_sessionID;

        protected MgmtBase()
        {
            // Outside a session (PerCall, in-process) a per-contract placeholder is used, as
            // AgentBase does for agents.
            if ((OperationContext.Current != null) && (OperationContext.Current.SessionId != null))
                p_sessionID = OperationContext.Current.SessionId;
            else
                p_sessionID = "none:" + typeof(IContract).Name;

            AgentBaseStatic.AddMgmt2Type(GetType(), this);
        }

        public string GetSessionID()
        {
            return p_sessionID;
        }

        /// <summary>
        /// The part from the last ';' on, or "n/a", like AgentBase.GetShortSessionID.
        /// </summary>
        public string GetShortSessionID()
        {
            int pos = p_sessionID.LastIndexOf(';');
            return (-1 != pos) ? p_sessionID.Substring(pos) : "n/a";
        }

        protected virtual void OnDispose()
        {
        }

        public void Dispose()
        {
            try
            {
                OnDispose();
            }
            finally
            {
                AgentBaseStatic.RemoveMgmt2Type(GetType(), this);
            }
        }
    }
}
