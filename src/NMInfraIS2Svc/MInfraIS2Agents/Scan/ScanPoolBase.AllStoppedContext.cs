namespace MInfraIS2Agents.Scan
{
    public partial class ScanPoolBase<C>
    {
        /// <summary>
        /// The fields of the start context (ScanPoolBase.AllStoppedContext.WorkerStart.cs): the
        /// pool whose workers are started and the shared result, true until a master worker fails
        /// to start.
        /// </summary>
        private sealed partial class AllStoppedContext
        {
            private readonly ScanPoolBase<C> owner;

            private bool result = true;

            internal AllStoppedContext(ScanPoolBase<C> owner)
            {
                this.owner = owner;
            }
        }
    }
}
