namespace MInfraIS2Agents
{
    /// <summary>
    /// Trace line of the agents, written through the common trace output with an "Agents" prefix.
    /// </summary>
    public static class MTraceBase
    {
        public static void Trace(string msg)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("Agents " + msg);
        }
    }
}
