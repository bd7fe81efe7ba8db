using System;
using Fendavel.MInfraIS2;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Base of the agents whose work one scan context (ScanContextBase) does: the IAgentBase
    /// operations pass AgentBase's Check* guards and go on to the context, which the agent's
    /// constructor hands over with SetScanContext and OnDispose disposes. An exception of an
    /// operation goes to HandleException and on to the caller.
    /// </summary>
    public abstract class ScanContextAgent<I, C> : AgentBase<I, C>
        where C : IAgentBaseCallback
    {
        /// <summary>
        /// Owned by this agent; null once the agent is disposed.
        /// </summary>
        private Operations scanContext;

        protected ScanContextAgent(AgentType agentType) : base(agentType, false)
        {
        }

        private protected void SetScanContext<T, P>(ScanContextBase<T, P, C> context)
            where T : ThreadScannerBase, new()
            where P : ThreadScannerStartParams
        {
            this.scanContext = new Operations<T, P>(context);
        }

        /// <summary>The agent's scan context as its own type; null once the agent is disposed.</summary>
        private protected S GetScanContext<S>() where S : class
        {
            var tScnCtxt = this.scanContext;
            return tScnCtxt == null ? null : (S)tScnCtxt.Context;
        }

        /// <summary>Called with the exception of an operation before it goes on to the caller.</summary>
        protected virtual void HandleException(Exception exc, string method)
        {
        }

        #region Overrides

        protected override void OnDispose()
        {
            this.DisposeScanContext(false);
        }

        /// <param name="dropFirst">The agent lets go of the context before disposing it.</param>
        private protected void DisposeScanContext(bool dropFirst)
        {
            var tScnCtxt = this.scanContext;
            if (dropFirst)
                this.scanContext = null;
            if (tScnCtxt != null)
                tScnCtxt.Dispose();
            this.scanContext = null;
        }

        public override StateChange GetAlive(bool WithCallback)
        {
            StateChange tStateChange = base.GetAlive(WithCallback);
            var tScnCtxt = this.scanContext;
            if (tScnCtxt != null)
                tStateChange = tScnCtxt.GetAlive(tStateChange);
            return tStateChange;
        }

        #endregion

        #region IAgentBase

        public AgentReturn Init()
        {
            AgentReturn tRet = this.CheckInit();
            if (tRet == AgentReturn.OK)
                this.AddCallback();
            return this.Forward(tRet, c => c.Init(), "Init");
        }

        public AgentReturn Cleanup()
        {
            return this.Forward(this.CheckCleanup(), c => c.Cleanup(), "Cleanup");
        }

        public AgentReturn Pause()
        {
            return this.Forward(this.CheckPause(), c => c.Pause(), "Pause");
        }

        public AgentReturn Resume()
        {
            return this.Forward(this.CheckResume(), c => c.Resume(), "Resume");
        }

        public AgentReturn Abort()
        {
            return this.Forward(this.CheckAbort(), c => c.Abort(), "Abort");
        }

        public virtual void ChangePrio(AgentPrio prio)
        {
            this.AddCallback();
            this.scanContext.ChangePrio(prio);
        }

        /// <summary>The footprint comes from the agent's own scan context.</summary>
        public abstract Footprint GetFootprintTable(int label);

        #endregion

        /// <summary>Runs the operation on the context when the guard's answer is OK, else returns that answer.</summary>
        private AgentReturn Forward(AgentReturn check, Func<Operations, AgentReturn> operation, string method)
        {
            if (check != AgentReturn.OK)
                return check;
            try
            {
                return operation(this.scanContext);
            }
            catch (Exception exc)
            {
                this.HandleException(exc, method);
                throw;
            }
        }

        /// <summary>The operations of a ScanContextBase whatever its scanner and start parameters.</summary>
        private abstract class Operations : IDisposable
        {
            public abstract object Context { get; }
            public abstract AgentReturn Init();
            public abstract AgentReturn Cleanup();
            public abstract AgentReturn Pause();
            public abstract AgentReturn Resume();
            public abstract AgentReturn Abort();
            public abstract void ChangePrio(AgentPrio prio);
            public abstract StateChange GetAlive(StateChange state);
            public abstract void Dispose();
        }

        private sealed class Operations<T, P> : Operations
            where T : ThreadScannerBase, new()
            where P : ThreadScannerStartParams
        {
            private readonly ScanContextBase<T, P, C> context;

            public Operations(ScanContextBase<T, P, C> context)
            {
                this.context = context;
            }

            public override object Context => this.context;
            public override AgentReturn Init() => this.context.Init();
            public override AgentReturn Cleanup() => this.context.Cleanup();
            public override AgentReturn Pause() => this.context.Pause();
            public override AgentReturn Resume() => this.context.Resume();
            public override AgentReturn Abort() => this.context.Abort();
            public override void ChangePrio(AgentPrio prio) => this.context.ChangePrio(prio);
            public override StateChange GetAlive(StateChange state) => this.context.GetAlive(state);
            public override void Dispose() => this.context.Dispose();
        }
    }
}
