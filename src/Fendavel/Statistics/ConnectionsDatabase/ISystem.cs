using System;

namespace Fendavel.Statistics.ConnectionsDatabase
{
    /// <summary>What the statistics database asks of the program around it (BELVOLIA.Adaptor.LORRAVEXStatisticsSystemAdaptor).</summary>
    public interface ISystem
    {
        /// <summary>Now, in ticks.</summary>
        long GetCurrentTime();

        /// <summary>Number of the program run.</summary>
        ulong GetSessionNo();

        string GetUserName();

        Guid CreateGUID();

        /// <summary>The database file (created when missing).</summary>
        string GetDataBasePath();
    }
}
