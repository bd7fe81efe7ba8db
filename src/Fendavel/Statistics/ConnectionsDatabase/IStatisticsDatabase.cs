using System;
using System.Collections.Generic;

namespace Fendavel.Statistics.ConnectionsDatabase
{
    /// <summary>The connection statistics: the records of past connections and the one running now.</summary>
    public interface IStatisticsDatabase : IDisposable
    {
        /// <summary>A connection record began or ended.</summary>
        event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        /// <summary>The record of the connection running now (null when there is none).</summary>
        ConnectionRecord GetRecordForCurrentSession();

        /// <summary>Hands the records of the chosen kinds (DSL, WLAN, modem, hotspot) to result.</summary>
        void DoQuery(bool dsl, bool wlan, bool modem, bool hotspot, Action<IEnumerable<ConnectionRecord>> result);

        /// <summary>Ends the record of the running connection.</summary>
        void SignalConnectionEnd();

        /// <summary>Writes the records to the database file.</summary>
        void SaveDatabase();
    }
}
