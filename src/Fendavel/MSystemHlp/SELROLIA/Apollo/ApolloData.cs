namespace Fendavel.MSystemHlp.SELROLIA.Apollo
{
    /// <summary>
    /// The data pass of a mobile connection as the carrier's volume service reports it: the pass, its
    /// volume and how much of it is used.
    /// </summary>
    public class ApolloData
    {
        public string Title { get; set; }
        public string PassName { get; set; }
        public string[] Subscriptions { get; set; }
        public bool IsRoaming { get; set; }
        public long InitialVolume { get; set; }
        public long UsedVolume { get; set; }
        public int UsedPercentage { get; set; }
        public int RemainingSeconds { get; set; }
    }
}
